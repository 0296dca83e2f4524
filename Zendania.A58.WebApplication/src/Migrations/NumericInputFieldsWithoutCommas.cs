namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    /// <summary>
    /// Added field "NumericInputFieldsWithoutCommas" to the cash book.
    /// </summary>
    public sealed partial class NumericInputFieldsWithoutCommas : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            AddColumn("dbo.CashBook", "NumericInputFieldsWithoutCommas", c => c.Boolean(nullable: false, defaultValue: false));
        }

        public override void Down()
        {
            DropColumn("dbo.CashBook", "NumericInputFieldsWithoutCommas");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
