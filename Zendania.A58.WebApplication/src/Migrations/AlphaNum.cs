namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    /// <summary>
    /// Set data types alpha num
    /// </summary>
    public sealed partial class AlphaNum : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            AlterColumn("dbo.CashBookItem", "Reference", c => c.String(maxLength: 36));
            AlterColumn("dbo.CashBookItem", "InvoiceNumber", c => c.String(maxLength: 36));
            AlterColumn("dbo.CashBookItem", "AdditionalReference", c => c.String(maxLength: 36));
        }

        public override void Down()
        {
            AlterColumn("dbo.CashBookItem", "AdditionalReference", c => c.String(maxLength: 8));
            AlterColumn("dbo.CashBookItem", "InvoiceNumber", c => c.String(maxLength: 8));
            AlterColumn("dbo.CashBookItem", "Reference", c => c.String(maxLength: 8));
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
