namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class DataFolderId : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(DataFolderId));
        
        string IMigrationMetadata.Id
        {
            get { return "202101220859255_DataFolderId"; }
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
            DropIndex("dbo.DocumentLink", "DocumentId_LinkType_DataFolderId_Index");
            DropPrimaryKey("dbo.SynchronizationInformation");
            AddColumn("dbo.SynchronizationInformation", "MachineName", c => c.String());
            AddColumn("dbo.SynchronizationInformation", "UserName", c => c.String());
            AlterColumn("dbo.Document", "DataFolderId", c => c.Guid(nullable: false));
            AlterColumn("dbo.Folder", "DataFolderId", c => c.Guid(nullable: false));
            AlterColumn("dbo.DocumentLink", "DataFolderId", c => c.Guid(nullable: false));
            AlterColumn("dbo.SynchronizationInformation", "DataFolderId", c => c.Guid(nullable: false));
            AlterColumn("dbo.SynchronizationInformation", "LastDownloadOn", c => c.DateTime(precision: 7, storeType: "datetime2"));
            AddPrimaryKey("dbo.SynchronizationInformation", new[] { "DataFolderId", "Area", "ConsultantId", "CompanyId" });
            CreateIndex("dbo.DocumentLink", new[] { "DocumentId", "Type", "DataFolderId" }, unique: true, name: "DocumentId_LinkType_DataFolderId_Index");
        }
        
        public override void Down()
        {
            DropIndex("dbo.DocumentLink", "DocumentId_LinkType_DataFolderId_Index");
            DropPrimaryKey("dbo.SynchronizationInformation");
            AlterColumn("dbo.SynchronizationInformation", "LastDownloadOn", c => c.DateTime());
            AlterColumn("dbo.SynchronizationInformation", "DataFolderId", c => c.String(nullable: false, maxLength: 16));
            AlterColumn("dbo.DocumentLink", "DataFolderId", c => c.String(maxLength: 16));
            AlterColumn("dbo.Folder", "DataFolderId", c => c.String(maxLength: 16));
            AlterColumn("dbo.Document", "DataFolderId", c => c.String(maxLength: 16));
            DropColumn("dbo.SynchronizationInformation", "UserName");
            DropColumn("dbo.SynchronizationInformation", "MachineName");
            AddPrimaryKey("dbo.SynchronizationInformation", new[] { "DataFolderId", "Area", "ConsultantId", "CompanyId" });
            CreateIndex("dbo.DocumentLink", new[] { "DocumentId", "Type", "DataFolderId" }, unique: true, name: "DocumentId_LinkType_DataFolderId_Index");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
