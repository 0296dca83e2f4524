namespace Zendania.A58.WebApplication.Migrations
{
    using System.Resources;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class ModuleCustomLayout : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModuleCustomLayout));

        public override void Up()
        {
            CreateTable(
                "dbo.ModuleCustomLayout",
                c => new
                    {
                        UserId = c.String(nullable: false, maxLength: 128),
                        ModuleId = c.Guid(nullable: false),
                        Layout = c.String(),
                    })
                .PrimaryKey(t => new { t.UserId, t.ModuleId });
        }

        public override void Down()
        {
            DropTable("dbo.ModuleCustomLayout");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }

        string IMigrationMetadata.Id => "202011180618259_ModuleCustomLayout";

        string IMigrationMetadata.Source => default;

        string IMigrationMetadata.Target => PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>();
    }
}
