namespace Zendania.A58.WebApplication.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class LicenseManagement : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(LicenseManagement));
        
        string IMigrationMetadata.Id {
            get { return "202201011208480_LicenseManagement"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }
    }
}
