namespace PervasiveEntities.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class D30A_FirstTime : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(D30A_FirstTime));
        
        string IMigrationMetadata.Id
        {
            get { return "202105280501411_D30A_FirstTime"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return ModelSnapshot.Current<DatabaseContext>(); }
        }
        
        string IMigrationMetadata.Target
        {
            get { return ModelSnapshot.Current<DatabaseContext>(); }
        }
    }
}
