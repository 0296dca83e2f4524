using Zendania.A58.WebApplication.Entities;

namespace Zendania.A58.WebApplication.Migrations
{
    using System.Linq;
    using System.Resources;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RoleAndUsergroupType : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RoleAndUsergroupType));

        public override void Up()
        {
            AddColumn("dbo.Role", "Type", c => c.Int(nullable: false));
            AddColumn("dbo.UserGroup", "Type", c => c.Int(nullable: false));

            Sql("UPDATE [dbo].[Role] SET Type = 1 WHERE [Label] = 'Rolle (Administratoren)' AND [Description] = 'Eine vordefinierte Rolle.';");
            Sql("UPDATE [dbo].[Role] SET Type = 2 WHERE [Label] = 'Rolle (Standard)' AND [Description] = 'Eine vordefinierte Rolle.';");

            Sql("UPDATE [dbo].[UserGroup] SET Type = 1 WHERE [Label] = 'Benutzergruppe (Administratoren)' AND [Description] = 'Eine vordefinierte Benutzergruppe.';");
            Sql("UPDATE [dbo].[UserGroup] SET Type = 2 WHERE [Label] = 'Benutzergruppe (Standard)' AND [Description] = 'Eine vordefinierte Benutzergruppe.';");
        }

        public override void Down()
        {
            DropColumn("dbo.UserGroup", "Type");
            DropColumn("dbo.Role", "Type");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            var moduleFunctions = context.ModuleFunctions.ToList();

            var nonDefaultModuleFunctions = moduleFunctions
                .Where(amf => Entities.Module.Defaults.All(m => m != amf.Module.Label))
                .ToList();

            foreach (var role in context.Roles
                .Where(r => r.Type == RoleType.Administrator || r.Type == RoleType.Standard)
                .ToList())
            {
                if (role.Type == RoleType.Administrator)
                {
                    role.ModuleFunctions.Clear();

                    foreach (var moduleFunction in moduleFunctions)
                    {
                        role.ModuleFunctions.Add(new Roles_ModuleFunctions
                        {
                            RoleId = role.Id,
                            ModuleFunctionId = moduleFunction.Id,
                            Permitted = true
                        });
                    }
                }

                if (role.Type == RoleType.Standard)
                {
                    role.ModuleFunctions.Clear();

                    foreach (var nonDefaultModuleFunction in nonDefaultModuleFunctions
                        .Where(smf => (smf.Module.Label != Module.Document.ToString() || smf.Function.Label != Function.Manage.ToString()) &&
                                      (smf.Module.Label != Module.CashBook.ToString() || smf.Function.Label != Function.Manage.ToString())))
                    {
                        role.ModuleFunctions.Add(new Roles_ModuleFunctions
                        {
                            RoleId = role.Id,
                            ModuleFunctionId = nonDefaultModuleFunction.Id,
                            Permitted = true
                        });
                    }
                }
            }

            context.SaveChanges(a58Verify: false);
        }

        string IMigrationMetadata.Id => "202010301021164_RoleAndUsergroupType";

        string IMigrationMetadata.Source => default;

        string IMigrationMetadata.Target => PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>();
    }
}
