namespace Zendania.A58.WebApplication.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class AlphaNum : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AlphaNum));
        
        string IMigrationMetadata.Id {
            get { return "202201010712310_AlphaNum"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }
    }
}
