namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    public partial class DashboardVoucherNumber : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Nullable with a 36 character limit. Existing rows get NULL, and SQL Server rejects
            // longer values, so writers must stay within 36 characters.
            AddColumn("dbo.DashboardData", "VoucherNumber", c => c.String(maxLength: 36));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DashboardData", "VoucherNumber");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
