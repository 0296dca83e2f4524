namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    public partial class ChangePassword : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Non-nullable with default false, so every existing user row gets false and the
            // column can be added to a table that already holds rows.
            AddColumn("dbo.AspNetUsers", "ChangePassword", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            // Rolling back discards every stored flag.
            DropColumn("dbo.AspNetUsers", "ChangePassword");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
