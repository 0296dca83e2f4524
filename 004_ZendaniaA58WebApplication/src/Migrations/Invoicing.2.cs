namespace Zendania.A58.WebApplication.Migrations
{
    using Entities;
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Linq;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class Invoicing : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Invoicing));
        
        string IMigrationMetadata.Id
        {
            get { return "202406060553522_Invoicing"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Down()
        {
            DropForeignKey("dbo.Invoice", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.Customer", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.Invoice", "RecipientId", "dbo.Customer");
            DropForeignKey("dbo.Position", "InvoiceId", "dbo.Invoice");
            DropForeignKey("dbo.Position", "Article_Id", "dbo.Article");
            DropForeignKey("dbo.Article", "CompanyId", "dbo.Company");
            DropIndex("dbo.Position", new[] { "Article_Id" });
            DropIndex("dbo.Position", new[] { "InvoiceId" });
            DropIndex("dbo.Invoice", new[] { "RecipientId" });
            DropIndex("dbo.Invoice", new[] { "CompanyId" });
            DropIndex("dbo.Customer", "CompanyId_CustomerNumber_Index");
            DropIndex("dbo.Article", "CompanyId_ArticleNumber_Index");
            DropColumn("dbo.Organization", "AddressData_Bic");
            DropColumn("dbo.Organization", "AddressData_Iban");
            DropColumn("dbo.Organization", "AddressData_CreditInstitution");
            DropColumn("dbo.Organization", "AddressData_AccountOwner");
            DropColumn("dbo.Organization", "AddressData_WebAddress");
            DropColumn("dbo.Organization", "AddressData_PhoneNumber");
            DropColumn("dbo.Organization", "AddressData_EmailAddress");
            DropColumn("dbo.Organization", "AddressData_CountryCode");
            DropColumn("dbo.Organization", "AddressData_Label");
            DropColumn("dbo.Organization", "AddressData_RegisterType");
            DropColumn("dbo.Organization", "AddressData_RegisterCourt");
            DropColumn("dbo.Organization", "AddressData_RegisterNumber");
            DropColumn("dbo.Organization", "AddressData_RegisterLabel");
            DropColumn("dbo.Organization", "AddressData_RegisterLocation");
            DropColumn("dbo.Organization", "AddressData_Management");
            DropColumn("dbo.Consultant", "AddressData_Bic");
            DropColumn("dbo.Consultant", "AddressData_Iban");
            DropColumn("dbo.Consultant", "AddressData_CreditInstitution");
            DropColumn("dbo.Consultant", "AddressData_AccountOwner");
            DropColumn("dbo.Consultant", "AddressData_WebAddress");
            DropColumn("dbo.Consultant", "AddressData_PhoneNumber");
            DropColumn("dbo.Consultant", "AddressData_EmailAddress");
            DropColumn("dbo.Consultant", "AddressData_CountryCode");
            DropColumn("dbo.Consultant", "AddressData_Label");
            DropColumn("dbo.Consultant", "AddressData_RegisterType");
            DropColumn("dbo.Consultant", "AddressData_RegisterCourt");
            DropColumn("dbo.Consultant", "AddressData_RegisterNumber");
            DropColumn("dbo.Consultant", "AddressData_RegisterLabel");
            DropColumn("dbo.Consultant", "AddressData_RegisterLocation");
            DropColumn("dbo.Consultant", "AddressData_Management");
            DropColumn("dbo.Company", "InvoiceNumberStart");
            DropColumn("dbo.Company", "Logo");
            DropColumn("dbo.Company", "FooterText");
            DropColumn("dbo.Company", "HeaderText");
            DropColumn("dbo.Company", "PaymentType");
            DropColumn("dbo.Company", "DaysCashDiscount");
            DropColumn("dbo.Company", "CashDiscount");
            DropColumn("dbo.Company", "DaysDueDate");
            DropColumn("dbo.Company", "VatId");
            DropColumn("dbo.Company", "NationalVatId");
            DropColumn("dbo.Company", "AddressData_Bic");
            DropColumn("dbo.Company", "AddressData_Iban");
            DropColumn("dbo.Company", "AddressData_CreditInstitution");
            DropColumn("dbo.Company", "AddressData_AccountOwner");
            DropColumn("dbo.Company", "AddressData_WebAddress");
            DropColumn("dbo.Company", "AddressData_PhoneNumber");
            DropColumn("dbo.Company", "AddressData_EmailAddress");
            DropColumn("dbo.Company", "AddressData_CountryCode");
            DropColumn("dbo.Company", "AddressData_Label");
            DropColumn("dbo.Company", "AddressData_RegisterType");
            DropColumn("dbo.Company", "AddressData_RegisterCourt");
            DropColumn("dbo.Company", "AddressData_RegisterNumber");
            DropColumn("dbo.Company", "AddressData_RegisterLabel");
            DropColumn("dbo.Company", "AddressData_RegisterLocation");
            DropColumn("dbo.Company", "AddressData_Management");
            DropTable("dbo.Position");
            DropTable("dbo.Invoice");
            DropTable("dbo.Customer");
            DropTable("dbo.Article");
            DropStoredProcedure("dbo.GetInvoicingMemoryUsage");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            if (context.Modules.FirstOrDefault(m => m.Label == "Invoice") != null)
                return;

            Entities.Module module = new Entities.Module { Label = "Invoice", Description = Module.Invoice.GetDescription() };
            context.Modules.Add(module);

            foreach (Entities.Function function in context.Functions.Where(f => f.Label != "Manage").ToList())
            {
                ModuleFunction moduleFunction = new ModuleFunction
                {
                    ModuleId = module.Id,
                    FunctionId = function.Id,
                    Description = function.Description
                };
                context.ModuleFunctions.Add(moduleFunction);

                foreach (Organization organization in context.Organizations.ToList())
                {
                    module.Organizations.Add(organization);
                }

                foreach (Role role in context.Roles.Where(r => r.Type != RoleType.None).ToList())
                {
                    role.ModuleFunctions.Add(new Roles_ModuleFunctions { RoleId = role.Id, ModuleFunctionId = moduleFunction.Id, Permitted = true });
                }
            }

            context.SaveChanges(false);
        }
    }
}
