namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class IsTemporaryFile : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.File", "IsTemporary", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.File", "IsTemporary");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202103260909158_IsTemporaryFile"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(IsTemporaryFile));
    }
}
