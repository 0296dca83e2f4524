namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    public partial class DatevId : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Nullable Guid with no default. Existing documents hold NULL, so readers must accept
            // a missing id.
            AddColumn("dbo.Document", "DatevId", c => c.Guid());
        }
        
        public override void Down()
        {
            // Rolling back loses all stored ids.
            DropColumn("dbo.Document", "DatevId");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
