namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class ValueAddedTax_306 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ValueAddedTax_306));
        
        string IMigrationMetadata.Id
        {
            get { return "202311061426162_ValueAddedTax_306"; }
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
