namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    public partial class RefreshToken : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Keyed by Guid only. Subject and ProtectedTicket have no length limit and may be
            // NULL, while both timestamps are required.
            CreateTable(
                "dbo.Token",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Subject = c.String(),
                        IssuedUtc = c.DateTime(nullable: false),
                        ExpiresUtc = c.DateTime(nullable: false),
                        ProtectedTicket = c.Binary(),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            // Dropping the table removes every stored refresh token along with its ticket.
            DropTable("dbo.Token");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
