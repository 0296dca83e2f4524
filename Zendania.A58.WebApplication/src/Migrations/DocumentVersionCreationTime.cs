namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class DocumentVersionCreationTime : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(DocumentVersionCreationTime));
        
        string IMigrationMetadata.Id
        {
            get { return "202102231015549_DocumentVersionCreationTime"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.Document", "CreationTime", c => c.DateTime(nullable: false));
            AddColumn("dbo.DocumentVersion", "CreationTime", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DocumentVersion", "CreationTime");
            DropColumn("dbo.Document", "CreationTime");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
