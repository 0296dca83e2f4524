namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class Dashboard_DeliveryDate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Dashboard_DeliveryDate));
        
        string IMigrationMetadata.Id
        {
            get { return "202310041103329_Dashboard_DeliveryDate"; }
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
