namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class DocumentContentChanged : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.Document", "ContentChangedOn", c => c.DateTime(nullable: false));
            AddColumn("dbo.Document", "ContentChangedBy", c => c.String());
            AddColumn("dbo.DocumentVersion", "CreatedBy", c => c.String());
            DropColumn("dbo.Document", "CreationTime");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Document", "CreationTime", c => c.DateTime(nullable: false));
            DropColumn("dbo.DocumentVersion", "CreatedBy");
            DropColumn("dbo.Document", "ContentChangedBy");
            DropColumn("dbo.Document", "ContentChangedOn");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202102251320410_DocumentContentChanged"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(DocumentContentChanged));
    }
}
