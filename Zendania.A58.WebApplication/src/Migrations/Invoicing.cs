using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using Zendania.A58.WebApplication.Properties;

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

    public sealed partial class Invoicing : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        /// <summary>
        /// Tables are created in dependency order: Customer before Invoice, which refers to it, and
        /// Invoice before Position. dbo.Company must already exist.
        /// </summary>
        public override void Up()
        {
            // The unique index makes ArticleNumber unique only within one company, so two
            // companies may use the same number. ArticleNumber has a maxLength of 60 because SQL
            // Server cannot use an nvarchar(max) column as an index key.
            CreateTable(
                "dbo.Article",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        CompanyId = c.Guid(nullable: false),
                        ArticleNumber = c.String(nullable: false, maxLength: 60),
                        Name = c.String(nullable: false),
                        Description = c.String(),
                        Quantity = c.Int(nullable: false),
                        UnitPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxRate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxCode = c.String(),
                        Unit = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId, cascadeDelete: true)
                .Index(t => new { t.CompanyId, t.ArticleNumber }, name: "CompanyId_ArticleNumber_Index", unique: true);
            
            // CustomerNumber is unique per company in the same way and is limited to 60 for the
            // same reason. Iban and Bic allow 34 and 11 characters, the longest forms those
            // standards define. CountryCode holds a two-letter code.
            CreateTable(
                "dbo.Customer",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        CompanyId = c.Guid(nullable: false),
                        CustomerNumber = c.String(nullable: false, maxLength: 60),
                        Name = c.String(nullable: false),
                        Street = c.String(),
                        Nationality = c.Int(nullable: false),
                        Zip = c.String(maxLength: 44),
                        Label = c.String(),
                        Location = c.String(),
                        AdditionalLineA = c.String(),
                        AdditionalLineB = c.String(),
                        Language = c.String(),
                        TaxId = c.String(),
                        TaxNumber = c.String(),
                        CountryCode = c.String(maxLength: 2),
                        EmailAddress = c.String(),
                        PhoneNumber = c.String(),
                        WebAddress = c.String(),
                        AccountOwner = c.String(),
                        CreditInstitution = c.String(),
                        Iban = c.String(maxLength: 34),
                        Bic = c.String(maxLength: 11),
                        RegisterType = c.Int(nullable: false),
                        RegisterCourt = c.String(),
                        RegisterNumber = c.String(maxLength: 15),
                        RegisterLabel = c.String(),
                        RegisterLocation = c.String(),
                        Management = c.String(),
                        VatId = c.String(maxLength: 14),
                        NationalVatId = c.String(maxLength: 15),
                        Notes = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId, cascadeDelete: true)
                .Index(t => new { t.CompanyId, t.CustomerNumber }, name: "CompanyId_CustomerNumber_Index", unique: true);
            
            // Only the Company key cascades. If RecipientId cascaded too, SQL Server would have
            // two cascade paths from Company to Invoice, one direct and one through Customer, and
            // it rejects that. So a customer that still has invoices cannot be deleted. The
            // self-reference through ReleationshipInvoiceId cannot cascade either.
            CreateTable(
                "dbo.Invoice",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        CompanyId = c.Guid(nullable: false),
                        DocumentId = c.Guid(),
                        ReleationshipInvoiceId = c.Guid(),
                        ReccuranceInterval = c.Int(nullable: false),
                        IsNextInvoice = c.Boolean(nullable: false),
                        InvoiceDate = c.DateTime(nullable: false),
                        DueDate = c.DateTime(nullable: false),
                        Number = c.String(nullable: false),
                        RecipientId = c.Guid(nullable: false),
                        LabelingInterpreterKey = c.String(),
                        IntendedRepitition = c.Int(nullable: false),
                        Remittance = c.Decimal(nullable: false, precision: 18, scale: 2),
                        DaysDueDate = c.Int(nullable: false),
                        DaysCashDiscount = c.Int(nullable: false),
                        PaymentType = c.String(),
                        Status = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Customer", t => t.RecipientId)
                .ForeignKey("dbo.Invoice", t => t.ReleationshipInvoiceId)
                .ForeignKey("dbo.Company", t => t.CompanyId, cascadeDelete: true)
                .Index(t => t.CompanyId)
                .Index(t => t.ReleationshipInvoiceId)
                .Index(t => t.RecipientId)
                .Index(t => t.DocumentId, name:"IX_DocumentId");
            
            // Deleting an invoice removes its positions through the cascading key.
            CreateTable(
                "dbo.Position",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        InvoiceId = c.Guid(nullable: false),
                        PositionNumber = c.Int(nullable: false),
                        Quatity = c.Int(nullable: false),
                        DeliveryNote = c.String(),
                        UnitPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Discount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OrderPositionId = c.Guid(nullable: false),
                        OrderNumber = c.String(),
                        DeliveryNotePosition = c.String(),
                        DeliveryNoteDate = c.String(),
                        TaxKey = c.Int(nullable: false),
                        TaxRate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Total = c.Decimal(nullable: false, precision: 18, scale: 2),
                        FreeText = c.String(),
                        Unit = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Invoice", t => t.InvoiceId, cascadeDelete: true)
                .Index(t => t.InvoiceId);
            
            // Some columns below are added as non-nullable: RegisterType, DaysDueDate,
            // CashDiscount, DaysCashDiscount, PaymentType and InvoiceNumberStart. Existing rows
            // get the type's default, so current rows start with 0 in each of them until set.
            AddColumn("dbo.Company", "AddressData_Label", c => c.String());
            AddColumn("dbo.Company", "AddressData_AdditionalLineA", c => c.String());
            AddColumn("dbo.Company", "AddressData_AdditionalLineB", c => c.String());
            AddColumn("dbo.Company", "AddressData_CountryCode", c => c.String(maxLength: 2));
            AddColumn("dbo.Company", "AddressData_EmailAddress", c => c.String());
            AddColumn("dbo.Company", "AddressData_PhoneNumber", c => c.String());
            AddColumn("dbo.Company", "AddressData_WebAddress", c => c.String());
            AddColumn("dbo.Company", "AddressData_AccountOwner", c => c.String());
            AddColumn("dbo.Company", "AddressData_CreditInstitution", c => c.String());
            AddColumn("dbo.Company", "AddressData_Iban", c => c.String(maxLength: 34));
            AddColumn("dbo.Company", "AddressData_Bic", c => c.String(maxLength: 11));
            AddColumn("dbo.Company", "AddressData_RegisterType", c => c.Int(nullable: false));
            AddColumn("dbo.Company", "AddressData_RegisterCourt", c => c.String());
            AddColumn("dbo.Company", "AddressData_RegisterNumber", c => c.String(maxLength: 15));
            AddColumn("dbo.Company", "AddressData_RegisterLabel", c => c.String());
            AddColumn("dbo.Company", "AddressData_RegisterLocation", c => c.String());
            AddColumn("dbo.Company", "AddressData_Management", c => c.String());
            AddColumn("dbo.Company", "VatId", c => c.String(maxLength: 14));
            AddColumn("dbo.Company", "NationalVatId", c => c.String(maxLength: 15));
            AddColumn("dbo.Company", "DaysDueDate", c => c.Int(nullable: false));
            AddColumn("dbo.Company", "CashDiscount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.Company", "DaysCashDiscount", c => c.Int(nullable: false));
            AddColumn("dbo.Company", "PaymentType", c => c.Int(nullable: false));
            AddColumn("dbo.Company", "HeaderText", c => c.String());
            AddColumn("dbo.Company", "FooterText", c => c.String());
            AddColumn("dbo.Company", "Logo", c => c.Binary());
            AddColumn("dbo.Company", "InvoiceNumberStart", c => c.Int(nullable: false));
            AddColumn("dbo.Company", "InvoiceFolderId", c => c.Guid());
            AddColumn("dbo.Consultant", "AddressData_Label", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_AdditionalLineA", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_AdditionalLineB", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_CountryCode", c => c.String(maxLength: 2));
            AddColumn("dbo.Consultant", "AddressData_EmailAddress", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_PhoneNumber", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_WebAddress", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_AccountOwner", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_CreditInstitution", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_Iban", c => c.String(maxLength: 34));
            AddColumn("dbo.Consultant", "AddressData_Bic", c => c.String(maxLength: 11));
            AddColumn("dbo.Consultant", "AddressData_RegisterType", c => c.Int(nullable: false));
            AddColumn("dbo.Consultant", "AddressData_RegisterCourt", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_RegisterNumber", c => c.String(maxLength: 15));
            AddColumn("dbo.Consultant", "AddressData_RegisterLabel", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_RegisterLocation", c => c.String());
            AddColumn("dbo.Consultant", "AddressData_Management", c => c.String());
            AddColumn("dbo.Organization", "AddressData_Label", c => c.String());
            AddColumn("dbo.Organization", "AddressData_AdditionalLineA", c => c.String());
            AddColumn("dbo.Organization", "AddressData_AdditionalLineB", c => c.String());
            AddColumn("dbo.Organization", "AddressData_CountryCode", c => c.String(maxLength: 2));
            AddColumn("dbo.Organization", "AddressData_EmailAddress", c => c.String());
            AddColumn("dbo.Organization", "AddressData_PhoneNumber", c => c.String());
            AddColumn("dbo.Organization", "AddressData_WebAddress", c => c.String());
            AddColumn("dbo.Organization", "AddressData_AccountOwner", c => c.String());
            AddColumn("dbo.Organization", "AddressData_CreditInstitution", c => c.String());
            AddColumn("dbo.Organization", "AddressData_Iban", c => c.String(maxLength: 34));
            AddColumn("dbo.Organization", "AddressData_Bic", c => c.String(maxLength: 11));
            AddColumn("dbo.Organization", "AddressData_RegisterType", c => c.Int(nullable: false));
            AddColumn("dbo.Organization", "AddressData_RegisterCourt", c => c.String());
            AddColumn("dbo.Organization", "AddressData_RegisterNumber", c => c.String(maxLength: 15));
            AddColumn("dbo.Organization", "AddressData_RegisterLabel", c => c.String());
            AddColumn("dbo.Organization", "AddressData_RegisterLocation", c => c.String());
            AddColumn("dbo.Organization", "AddressData_Management", c => c.String());

            // These updates must come after the AddColumn calls above. They only fill rows that
            // exist now. Rows inserted later do not get 'DE', because the columns have no default.
            // Company also copies its existing Label into AddressData_Label.
            Sql("UPDATE [dbo].[Organization] SET [AddressData_CountryCode] = 'DE';");
            Sql("UPDATE [dbo].[Consultant] SET [AddressData_CountryCode] = 'DE';");
            Sql("UPDATE [dbo].[Company] SET [AddressData_Label] = [Label], [AddressData_CountryCode] = 'DE';");

            // CompanyId is passed as text of length 36, which is a Guid in hyphenated form: 32 hex
            // digits plus 4 hyphens. The procedure body comes from the project resources.
            CreateStoredProcedure(
                "GetInvoicingMemoryUsage",
                p => new
                {
                    CompanyId = p.String(36),
                },
                Properties.Resources.Body_GetInvoicingMemoryUsage);
        }

        public override void Down()
        {
            // Foreign keys are dropped first, then indexes, then tables, so nothing still refers
            // to a table when it is dropped.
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
            // These two indexes were created with explicit names, so they are dropped by name
            // rather than by column list.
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
            // Tables are dropped in reverse of their creation order: Position before Invoice, and
            // Invoice before Customer.
            DropTable("dbo.Position");
            DropTable("dbo.Invoice");
            DropTable("dbo.Customer");
            DropTable("dbo.Article");
            DropStoredProcedure("dbo.GetInvoicingMemoryUsage");
        }
        
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            // This guard makes the seed safe to run again. Once a module labelled "Invoice"
            // exists, nothing is added, so this label must stay equal to the one set below.
            if (context.Modules.FirstOrDefault(m => m.Label == "Invoice") != null)
                return;

            Entities.Module module = new Entities.Module { Label = "Invoice", Description = WebApplication.Module.Invoice.GetDescription() };
            context.Modules.Add(module);

            // ToList() loads all functions before the loop starts. The organization and role
            // queries inside it then run with no reader from this query still open on the same
            // connection.
            foreach (Entities.Function function in context.Functions.Where(f => f.Label != "Manage").ToList())
            {
                ModuleFunction moduleFunction = new ModuleFunction
                {
                    ModuleId = module.Id,
                    FunctionId = function.Id,
                    Description = function.Description
                };
                context.ModuleFunctions.Add(moduleFunction);

                // Every organization is given the Invoice module.
                foreach (Organization organization in context.Organizations.ToList())
                {
                    module.Organizations.Add(organization);
                }

                // Roles of type None get no entry. Every other role is granted each new module
                // function with Permitted set to true.
                foreach (Role role in context.Roles.Where(r => r.Type != RoleType.None).ToList())
                {
                    role.ModuleFunctions.Add(new Roles_ModuleFunctions { RoleId = role.Id, ModuleFunctionId = moduleFunction.Id, Permitted = true });
                }
            }

            // This single call writes the module, its module functions, the organization links and
            // the role permissions. Nothing is stored before it.
            context.SaveChanges(false);
        }
    }
}
