namespace Zendania.A58.WebApplication.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Signature : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Both columns are required. Default 0 gives every existing document a value so the
            // columns can be added to a filled table.
            AddColumn("dbo.Document", "SignState", c => c.Int(nullable: false, defaultValue: 0));
            AddColumn("dbo.Document", "SignWorkflowId", c => c.Int(nullable: false, defaultValue: 0));
        }
        
        public override void Down()
        {
            // Drops in reverse order of Up.
            DropColumn("dbo.Document", "SignWorkflowId");
            DropColumn("dbo.Document", "SignState");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
