namespace Zendania.A58.WebApplication.Migrations
{
    using Microsoft.AspNet.Identity;
    using Microsoft.AspNet.Identity.EntityFramework;
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.IO;
    using System.Resources;

    /// <summary>
    /// Added field "TokenExpire" to the users.
    /// </summary>
    public sealed partial class TokenExpire : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            AddColumn("dbo.AspNetUsers", "TokenExpire", c => c.Double(nullable: false));
        }

        public override void Down()
        {
            DropColumn("dbo.AspNetUsers", "TokenExpire");
        }

        /// <summary>
        /// Added "WebApi" role to seed the database.
        /// </summary>
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {

            using (var store = new RoleStore<IdentityRole>(context))
            using (var manager = new RoleManager<IdentityRole>(store))
            {
                var role = new IdentityRole("WebApi");
                manager.Create(role);
            }
            context.SaveChanges();
        }
    }
}
