using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using Zendania.A58.WebApplication.Properties;

namespace Zendania.A58.WebApplication.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class Invoicing : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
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

            Sql("UPDATE [dbo].[Organization] SET [AddressData_CountryCode] = 'DE';");
            Sql("UPDATE [dbo].[Consultant] SET [AddressData_CountryCode] = 'DE';");
            Sql("UPDATE [dbo].[Company] SET [AddressData_Label] = [Label], [AddressData_CountryCode] = 'DE';");

            CreateStoredProcedure(
                "GetInvoicingMemoryUsage",
                p => new
                {
                    CompanyId = p.String(36),
                },
                Resources.Body_GetInvoicingMemoryUsage);
        }
    }
}
