namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed partial class ValueAddedTax_9_5_Percent : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Adding the tax keys.

            // To recover from the deprecated migration:
            Sql("UPDATE [dbo].[ValueAddedTaxKey] SET [ValidTo] = CAST('2021-31-12' AS DATETIME) WHERE [ValidTo] IS NULL AND ([Key] = 1305 OR [Key] = 2305 OR [Key] = 3305);");
            Sql("DELETE FROM [dbo].[ValueAddedTaxKey] WHERE Id = 'f5eec355-ca7d-e811-b521-005056a80946' OR Id = 'f6eec355-ca7d-e811-b521-005056a80946' OR Id = 'f7eec355-ca7d-e811-b521-005056a80946';");

            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('f5eec355-ca7d-e811-b521-005056a80946', 1303,'Durchschnittssteuersatz 9,5 %', NULL, CAST('2022-01-01' AS DATETIME), NULL);");
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('f6eec355-ca7d-e811-b521-005056a80946', 2303,'Durchschnittssteuersatz 9,5 % (netto)', NULL, CAST('2022-01-01' AS DATETIME), NULL);");
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('f7eec355-ca7d-e811-b521-005056a80946', 3303,'Durchschnittssteuersatz 9,5 % (Pauschalierung, netto)', NULL, CAST('2022-01-01' AS DATETIME), NULL);");
        }

        public override void Down()
        {
            // To recover from the deprecated migration:
            Sql("UPDATE [dbo].[ValueAddedTaxKey] SET [ValidTo] = NULL WHERE [ValidTo] = CAST('2021-31-12' AS DATETIME) AND ([Key] = 1305 OR [Key] = 2305 OR [Key] = 3305);");

            Sql("DELETE FROM [dbo].[ValueAddedTaxKey] WHERE Id = 'f5eec355-ca7d-e811-b521-005056a80946' OR Id = 'f6eec355-ca7d-e811-b521-005056a80946' OR Id = 'f7eec355-ca7d-e811-b521-005056a80946';");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
