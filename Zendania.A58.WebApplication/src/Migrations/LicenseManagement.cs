namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Linq;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Data migration to seed the database with module and permissions.
    /// </summary>
    public sealed partial class LicenseManagement : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
        }

        public override void Down()
        {
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            if (context.Modules.FirstOrDefault(m => m.Label == "LicenseManagement") == null)
            {
                var module = new Entities.Module
                {
                    Label = "LicenseManagement",
                    Description = WebApplication.Module.LicenseManagement.GetDescription()
                };
                context.Modules.Add(module);

                foreach (var function in context.Functions.Where(f => f.Label != "Manage").ToList())
                {
                    var moduleFunction = new Entities.ModuleFunction()
                    {
                        ModuleId = module.Id,
                        FunctionId = function.Id,
                        Description = function.Description
                    };
                    context.ModuleFunctions.Add(moduleFunction);
                    foreach (var organization in context.Organizations.ToList())
                    {
                        module.Organizations.Add(organization);
                    }
                    foreach (var role in context.Roles.Where(r => r.Type != RoleType.None).ToList())
                    {
                        if (role.Type == RoleType.Administrator || function.Label == "Read")
                            role.ModuleFunctions.Add(new Entities.Roles_ModuleFunctions() { RoleId = role.Id, ModuleFunctionId = moduleFunction.Id, Permitted = true });
                    }
                }
                context.SaveChanges(false);
            }
        }
    }
}
