namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class CompanySavePdfFilesInQuality : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CompanySavePdfFilesInQuality));
        
        string IMigrationMetadata.Id
        {
            get { return "202102240727154_CompanySavePdfFilesInQuality"; }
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
            AddColumn("dbo.Company", "SavePdfFilesInQuality", c => c.Int(nullable: false, defaultValue: 3));
            DropColumn("dbo.Company", "SavePdfFilesInReducedQuality");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Company", "SavePdfFilesInReducedQuality", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.Company", "SavePdfFilesInQuality");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
