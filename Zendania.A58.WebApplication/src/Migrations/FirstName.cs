/*
 * Entity Framework migration that redefines AspNetUsers.FirstName as a string column with no
 * length or nullability argument; Seed changes no data.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.Migrations;

    public partial class FirstName : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            AlterColumn("dbo.AspNetUsers", "FirstName", c => c.String());
        }

        public void Seed(DatabaseContext context)
        {
        }
    }
}
