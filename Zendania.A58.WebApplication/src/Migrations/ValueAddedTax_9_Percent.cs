namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed partial class ValueAddedTax_9_Percent : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('f6eec355-cb7d-e811-b521-005056a80946', 1302,'Durchschnittssteuersatz 9,0 %', NULL, CAST('2023-01-01' AS DATETIME), NULL);");
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('f6eec355-cc7d-e811-b521-005056a80946', 2302,'Durchschnittssteuersatz 9,0 % (netto)', NULL, CAST('2023-01-01' AS DATETIME), NULL);");
            Sql("INSERT INTO [dbo].[ValueAddedTaxKey] ([Id] ,[Key] ,[Label] ,[Description] ,[ValidFrom] ,[ValidTo]) VALUES ('f7eec355-cd7d-e811-b521-005056a80946', 3302,'Durchschnittssteuersatz 9,0 % (Pauschalierung, netto)', NULL, CAST('2023-01-01' AS DATETIME), NULL);");
        }

        public override void Down()
        {
            Sql("DELETE FROM [dbo].[ValueAddedTaxKey] WHERE Id = 'f6eec355-cb7d-e811-b521-005056a80946' OR Id = 'f6eec355-cc7d-e811-b521-005056a80946' OR Id = 'f7eec355-cd7d-e811-b521-005056a80946';");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
