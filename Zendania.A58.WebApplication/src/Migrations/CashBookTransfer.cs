/*
 * Entity Framework migration that adds a nullable Guid column, ReleatedCashBookItemId, to
 * dbo.CashBookItem; Seed changes no data.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.Migrations;

    public sealed partial class CashBookTransfer : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // c.Guid() is given no nullable argument, so the column allows nulls and existing rows
            // get null.
            AddColumn("dbo.CashBookItem", "ReleatedCashBookItemId", c => c.Guid());
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }
    }
}
