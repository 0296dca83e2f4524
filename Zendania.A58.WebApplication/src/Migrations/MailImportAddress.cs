namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    public partial class MailImportAddress : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Both columns are nullable and capped at 256 characters, so existing companies start
            // with NULL.
            AddColumn("dbo.Company", "MailImportAddress", c => c.String(maxLength: 256));
            AddColumn("dbo.Company", "MailImportForwardingAddress", c => c.String(maxLength: 256));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Company", "MailImportForwardingAddress");
            DropColumn("dbo.Company", "MailImportAddress");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
