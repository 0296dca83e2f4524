namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class ChangePassword : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ChangePassword));
        
        string IMigrationMetadata.Id
        {
            get { return "202308171606247_ChangePassword"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }
    }
}
