namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class DocumentPropertiesAndCompanySyncInfo : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(DocumentPropertiesAndCompanySyncInfo));
        
        string IMigrationMetadata.Id
        {
            get { return "202012031239470_DocumentPropertiesAndCompanySyncInfo"; }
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
            AddColumn("dbo.Document", "UploadedOn", c => c.DateTime());
            AddColumn("dbo.Folder", "IncludeFolderInUpload", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.Company", "IsSynchronizationWithDecentralizedDocumentManagementEnabled");
        }

        public override void Down()
        {
            AddColumn("dbo.Company", "IsSynchronizationWithDecentralizedDocumentManagementEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.Folder", "IncludeFolderInUpload");
            DropColumn("dbo.Document", "UploadedOn");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
