namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class ApiKey : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApiKey));

        public override void Up()
        {
            this.CreateTable(
                "dbo.ApiKey",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Value = c.String(nullable: false, maxLength: 256),
                        ExpirationDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            this.DropTable("dbo.ApiKey");
        }

        /// <summary>
        /// Entity Framework Migration Seed.
        /// </summary>
        /// <param name="context">Database Context.</param>
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            var apiKey = new Entities.ApiKey("Default")
            {
                Id = Guid.Empty,
            };
            
            context.ApiKeys.Add(apiKey);
            context.SaveChanges(false);
        }

        /// <summary>
        /// Gets the migration id.
        /// </summary>
        string IMigrationMetadata.Id => "202406050615248_ApiKey";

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
