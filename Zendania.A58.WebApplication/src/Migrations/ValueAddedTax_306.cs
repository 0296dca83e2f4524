/*
 * Adds three value-added-tax key rows to the ValueAddedTaxKey table and ends the validity of six
 * existing rows, using raw SQL. Down undoes both steps by matching the same fixed Ids, so the Id
 * lists in Up and Down must stay in step.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ValueAddedTax_306 : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Each insert gives the row a fixed Id, a ValidFrom at the start of 2024 and a NULL
            // ValidTo, so the new keys have no end date. The fixed Ids are what let Down find and
            // delete exactly these rows.
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('a141df55-f143-4c9d-9d6e-82cf732b5657', 1306,'Durchschnittssteuersatz 8,4 %', NULL, CAST('2024-01-01' AS DATETIME), NULL);");
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('a141df55-f144-4c9d-9d6e-82cf732b5657', 2306,'Durchschnittssteuersatz 8,4 % (netto)', NULL, CAST('2024-01-01' AS DATETIME), NULL);");
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('a141df55-f145-4c9d-9d6e-82cf732b5657', 3306,'Durchschnittssteuersatz 8,4 % (Pauschalierung, netto)', NULL, CAST('2024-01-01' AS DATETIME), NULL);");

            // The two updates close two separate groups of three rows with different ValidTo
            // values. The same two Id groups are reset in Down.
            Sql("UPDATE [dbo].[ValueAddedTaxKey] SET [ValidTo] = CAST('2023-31-12' AS DATETIME) WHERE Id = 'f6eec355-cb7d-e811-b521-005056a80946' OR Id = 'f6eec355-cc7d-e811-b521-005056a80946' OR Id = 'f7eec355-cd7d-e811-b521-005056a80946';");
            Sql("UPDATE [dbo].[ValueAddedTaxKey] SET [ValidTo] = CAST('2022-31-12' AS DATETIME) WHERE Id = 'f5eec355-ca7d-e811-b521-005056a80946' OR Id = 'f6eec355-ca7d-e811-b521-005056a80946' OR Id = 'f7eec355-ca7d-e811-b521-005056a80946';");
        }
        
        public override void Down()
        {
            // Down removes the three inserted rows by Id, then sets ValidTo to NULL on all six
            // updated rows, whatever value they held before Up ran.
            Sql("DELETE FROM [dbo].[ValueAddedTaxKey] WHERE Id = 'a141df55-f143-4c9d-9d6e-82cf732b5657' OR Id = 'a141df55-f144-4c9d-9d6e-82cf732b5657' OR Id = 'a141df55-f145-4c9d-9d6e-82cf732b5657';");

            Sql("UPDATE [dbo].[ValueAddedTaxKey] SET [ValidTo] = NULL WHERE Id = 'f6eec355-cb7d-e811-b521-005056a80946' OR Id = 'f6eec355-cc7d-e811-b521-005056a80946' OR Id = 'f7eec355-cd7d-e811-b521-005056a80946';");
            Sql("UPDATE [dbo].[ValueAddedTaxKey] SET [ValidTo] = NULL WHERE Id = 'f5eec355-ca7d-e811-b521-005056a80946' OR Id = 'f6eec355-ca7d-e811-b521-005056a80946' OR Id = 'f7eec355-ca7d-e811-b521-005056a80946';");
        }
	    // Folgendes dient dem Konfigurieren einer Datenbank, wenn diese auf einem Initializer beruht, der diesen Quellcode enthält. Beachten Sie, dass dies eventuell für verschiedene Initializer funktioniert.
	    [ChangeTracking(false)]
	    public void Seed(DatabaseContext context)
	    {
	    }
    }
}
