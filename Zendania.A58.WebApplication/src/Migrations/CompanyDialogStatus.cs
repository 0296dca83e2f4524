namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class CompanyDialogStatus : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CompanyDialogStatus));

        public override void Up()
        {
            this.AddColumn("dbo.Company", "DialogStatus", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            this.DropColumn("dbo.Company", "DialogStatus");
        }

        /// <summary>
        /// Entity Framework Migration Seed.
        /// </summary>
        /// <param name="context">Database Context.</param>
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }

        /// <summary>
        /// Gets the migration id.
        /// </summary>
        string IMigrationMetadata.Id => "202408060953269_CompanyDialogStatus";

        /// <summary>
        /// Gets the source model.
        /// </summary>
        string IMigrationMetadata.Source => null;

        /// <summary>
        /// Gets the resource string.
        /// </summary>
        /// <value>
        /// The resource string.
        /// </value>
        string IMigrationMetadata.Target => PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>();
    }
}
