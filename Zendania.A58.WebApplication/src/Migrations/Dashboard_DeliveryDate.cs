namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    public partial class Dashboard_DeliveryDate : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Not nullable and no default is declared, so existing rows get whatever value the SQL
            // generator supplies for a required date column.
            AddColumn("dbo.DashboardData", "DeliveryDate", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DashboardData", "DeliveryDate");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
