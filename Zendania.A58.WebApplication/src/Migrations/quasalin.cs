namespace Zendania.A58.WebApplication.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Linq;
    using System.Resources;
    using Microsoft.AspNet.Identity;
    using Microsoft.AspNet.Identity.EntityFramework;
    using Zendania.A58.WebApplication.Entities;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class quasalin : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(quasalin));

        public override void Up()
        {
        }
        
        public override void Down()
        {
        }

        /// <summary>
        /// Entity Framework Migration Seed.
        /// </summary>
        /// <param name="context">Database Context.</param>
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            var applicationUsers = context.Users.Where(u => u.TokenExpire == 0.0).ToList();
            if (applicationUsers.Count > 0)
            {
                using (RoleStore<IdentityRole> roleStore = new RoleStore<IdentityRole>(context))
                using (RoleManager<IdentityRole> roleManager = new RoleManager<IdentityRole>(roleStore))
                {
                    var webApiRole = roleManager.FindByName("WebApi");
                    if (webApiRole != null)
                    {
                        using (UserStore<ApplicationUser> userStore = new UserStore<ApplicationUser>(context))
                        using (UserManager<ApplicationUser> userManager = new UserManager<ApplicationUser>(userStore))
                        {
                            foreach (var applicationUser in applicationUsers)
                            {
                                applicationUser.TokenExpire = 15;
                                userManager.AddToRole(applicationUser.Id, webApiRole.Name);
                            }
                        }
                    }
                }

                context.SaveChanges(false);
            }
        }

        /// <summary>
        /// Gets the migration id.
        /// </summary>
        string IMigrationMetadata.Id => "202406050601346_quasalin";

        /// <summary>
        /// Gets the source model.
        /// </summary>
        string IMigrationMetadata.Source => null;

        /// <summary>
        /// Gets the resource string.
        /// </summary>
        /// <value>
        /// The resource string.
        /// </value>
        string IMigrationMetadata.Target => PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>();
    }
}
