namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class ChangeTrackCascadeOnDelete : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ChangeTrackCascadeOnDelete));
        
        string IMigrationMetadata.Id
        {
            get { return "202101131216139_ChangeTrackCascadeOnDelete"; }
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
            DropForeignKey("dbo.ChangeTrackProperty", "ChangeTrackId", "dbo.ChangeTrack");
            DropForeignKey("dbo.ChangeTrackRelationship", "ChangeTrackId", "dbo.ChangeTrack");
            AddForeignKey("dbo.ChangeTrackProperty", "ChangeTrackId", "dbo.ChangeTrack", "Id", cascadeDelete: true);
            AddForeignKey("dbo.ChangeTrackRelationship", "ChangeTrackId", "dbo.ChangeTrack", "Id", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ChangeTrackRelationship", "ChangeTrackId", "dbo.ChangeTrack");
            DropForeignKey("dbo.ChangeTrackProperty", "ChangeTrackId", "dbo.ChangeTrack");
            AddForeignKey("dbo.ChangeTrackRelationship", "ChangeTrackId", "dbo.ChangeTrack", "Id");
            AddForeignKey("dbo.ChangeTrackProperty", "ChangeTrackId", "dbo.ChangeTrack", "Id");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
