namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class DashboardVoucherNumber : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(DashboardVoucherNumber));
        
        string IMigrationMetadata.Id
        {
            get { return "202401180620300_DashboardVoucherNumber"; }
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
