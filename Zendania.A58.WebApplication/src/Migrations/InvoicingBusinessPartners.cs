/*
 * Defines a schema migration whose Up builds five invoicing tables and whose Down removes them.
 * Two of the tables hold business-partner address and contact data and point to the existing
 * dbo.BusinessPartners table. The other three stand alone: a lookup table, an invoice header table
 * and an invoice line table. The last two have no database-level links to any other table. Up and
 * Down must stay mirror images, so a column, key or index added to one needs its matching removal
 * or creation in the other.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    // A migration against tables of another schema: without migration metadata, so Entity Framework never runs it here.
    public partial class InvoicingBusinessPartners : DbMigration
    {
        /// <summary>
        /// Creates every table in a single pass; only the two partner tables declare foreign keys,
        /// and both target dbo.BusinessPartners, which this migration never creates, so that table
        /// must already exist when Up runs.
        /// </summary>
        public override void Up()
        {
            // ItemId is the primary key, while the unique index on RecordId separately allows each
            // RecordId only once. BusinessPartner_RecordId is a nullable Guid, so a row may have
            // no linked partner. This table carries IBAN (44), BIC (12) and BankName, which the
            // next table lacks.
            CreateTable(
                "dbo.BusinessPartnerInvoices",
                c => new
                    {
                        ItemId = c.Guid(nullable: false),
                        RecordId = c.Guid(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ChangeDate = c.DateTime(nullable: false),
                        Username = c.String(nullable: false, maxLength: 200),
                        ModifyingUser = c.Guid(nullable: false),
                        BusinessPartner_RecordId = c.Guid(),
                        CommercePartner = c.String(maxLength: 60),
                        FunctionRole = c.String(maxLength: 60),
                        BusinessPartnerNr = c.Int(nullable: false),
                        IBAN = c.String(maxLength: 44),
                        BIC = c.String(maxLength: 12),
                        BankName = c.String(),
                        Street = c.String(maxLength: 100),
                        Street2 = c.String(maxLength: 100),
                        HouseNumber = c.String(maxLength: 100),
                        PostOfficeBox = c.String(maxLength: 100),
                        ZipCode = c.String(maxLength: 100),
                        PostalCity = c.String(maxLength: 100),
                        Country = c.String(maxLength: 2),
                        CountryName = c.String(maxLength: 100),
                        SalutationName = c.String(maxLength: 100),
                        FormOfAddress = c.String(maxLength: 100),
                        NameTitle = c.String(maxLength: 10),
                        Title = c.String(maxLength: 34),
                        Name = c.String(maxLength: 11),
                        FirstName = c.String(maxLength: 15),
                        LastName = c.String(maxLength: 100),
                        Organisation = c.String(maxLength: 200),
                        Email = c.String(maxLength: 127),
                        Note = c.String(),
                    })
                .PrimaryKey(t => t.ItemId)
                .ForeignKey("dbo.BusinessPartners", t => t.BusinessPartner_RecordId)
                .Index(t => t.RecordId, unique: true)
                .Index(t => t.BusinessPartner_RecordId);
            
            // Has the same audit, address and name columns as dbo.BusinessPartnerInvoices, with
            // the same limits, for example Name at 11 characters and FirstName at 15, but has no
            // bank columns. It has the same unique RecordId index and optional partner foreign
            // key.
            CreateTable(
                "dbo.InvoicingBusinessPartners",
                c => new
                    {
                        ItemId = c.Guid(nullable: false),
                        RecordId = c.Guid(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ChangeDate = c.DateTime(nullable: false),
                        Username = c.String(nullable: false, maxLength: 200),
                        ModifyingUser = c.Guid(nullable: false),
                        BusinessPartnerNr = c.Int(nullable: false),
                        CommercePartner = c.String(maxLength: 60),
                        FunctionRole = c.String(maxLength: 60),
                        Street = c.String(maxLength: 100),
                        Street2 = c.String(maxLength: 100),
                        HouseNumber = c.String(maxLength: 100),
                        PostOfficeBox = c.String(maxLength: 100),
                        ZipCode = c.String(maxLength: 100),
                        PostalCity = c.String(maxLength: 100),
                        Country = c.String(maxLength: 2),
                        CountryName = c.String(maxLength: 100),
                        SalutationName = c.String(maxLength: 100),
                        FormOfAddress = c.String(maxLength: 100),
                        NameTitle = c.String(maxLength: 10),
                        Title = c.String(maxLength: 34),
                        Name = c.String(maxLength: 11),
                        FirstName = c.String(maxLength: 15),
                        LastName = c.String(maxLength: 100),
                        Organisation = c.String(maxLength: 200),
                        Email = c.String(maxLength: 127),
                        Note = c.String(),
                        BusinessPartner_RecordId = c.Guid(),
                    })
                .PrimaryKey(t => t.ItemId)
                .ForeignKey("dbo.BusinessPartners", t => t.BusinessPartner_RecordId)
                .Index(t => t.RecordId, unique: true)
                .Index(t => t.BusinessPartner_RecordId);
            
            // Declares no index and no foreign key, so nothing in the database stops duplicate
            // RecordId values. IsDeleted is an int column here, while dbo.InvoicePositions uses a
            // boolean column. UType allows at most one character and UKindArt at most three.
            CreateTable(
                "dbo.InvoicingULookups",
                c => new
                    {
                        ItemId = c.Guid(nullable: false),
                        RecordId = c.Guid(nullable: false),
                        IsDeleted = c.Int(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ChangeDate = c.DateTime(nullable: false),
                        Username = c.String(nullable: false, maxLength: 200),
                        ModifyingUser = c.Guid(nullable: false),
                        UType = c.String(maxLength: 1),
                        UKindArt = c.String(maxLength: 3),
                        UKind = c.String(maxLength: 15),
                        UArt = c.String(maxLength: 15),
                        UName = c.String(maxLength: 30),
                        UEmail = c.String(maxLength: 100),
                        UContent = c.String(),
                        UAlternateText = c.String(),
                        UCode = c.String(maxLength: 10),
                    })
                .PrimaryKey(t => t.ItemId);
            
            // Only InvoiceNumber and InvoiceType are required strings. Every other text column may
            // be null, and many have no length limit. RecordId is not indexed, so it is not unique
            // here. IBAN and BIC are capped at 34 and 11 characters, narrower than the 44 and 12
            // used in dbo.BusinessPartnerInvoices. The table has no creation or change audit
            // columns.
            CreateTable(
                "dbo.Invoices",
                c => new
                    {
                        ItemId = c.Guid(nullable: false),
                        RecordId = c.Guid(nullable: false),
                        InvoiceNumber = c.String(nullable: false, maxLength: 60),
                        InvoiceType = c.String(nullable: false),
                        Currency = c.String(),
                        BusinessPartnerNr = c.Int(nullable: false),
                        BuyerReference = c.String(maxLength: 44),
                        Organisation = c.String(),
                        Street = c.String(),
                        Street2 = c.String(),
                        HouseNumber = c.String(),
                        PostOfficeBox = c.String(),
                        ZipCode = c.String(),
                        PostalCity = c.String(),
                        Country = c.String(maxLength: 2),
                        CountryName = c.String(),
                        ContactName = c.String(),
                        Phone = c.String(),
                        Email = c.String(),
                        VatId = c.String(),
                        IBAN = c.String(maxLength: 34),
                        BIC = c.String(maxLength: 11),
                        PaymentTermDays = c.Int(nullable: false),
                        BankName = c.String(),
                        TaxNumber = c.String(maxLength: 15),
                        AccountHolder = c.String(),
                        PaymentReference = c.String(),
                        Note = c.String(),
                        RegisterNumber = c.String(maxLength: 14),
                        CustomerNumber = c.String(maxLength: 15),
                        Remark = c.String(),
                    })
                .PrimaryKey(t => t.ItemId);
            
            // InvoiceId and ArticleId are nullable Guids with no foreign key or index, so the
            // database does not check that they point at existing invoices or articles. UnitPrice
            // is decimal(18, 2), which keeps two fractional digits and up to 16 integer digits:
            // 1234.5 is stored as 1234.50. TaxRate and Discount are ints, so they hold whole
            // numbers only.
            CreateTable(
                "dbo.InvoicePositions",
                c => new
                    {
                        ItemId = c.Guid(nullable: false),
                        RecordId = c.Guid(nullable: false),
                        InvoiceId = c.Guid(),
                        ArticleId = c.Guid(),
                        PositionNumber = c.Int(nullable: false),
                        IsDeleted = c.Boolean(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ChangeDate = c.DateTime(nullable: false),
                        Username = c.String(nullable: false),
                        ModifyingUser = c.Guid(nullable: false),
                        Description = c.String(),
                        Quantity = c.Int(nullable: false),
                        UnitPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxRate = c.Int(nullable: false),
                        Discount = c.Int(nullable: false),
                        Unit = c.String(),
                        Note = c.String(),
                    })
                .PrimaryKey(t => t.ItemId);
            
        }
        
        /// <summary>
        /// Undoes Up in reverse. Constraints and indexes go first, then the tables, in the opposite
        /// order to their creation. dbo.BusinessPartners itself is left in place.
        /// </summary>
        public override void Down()
        {
            // Removes only the constraint that points from this table to dbo.BusinessPartners. The
            // referenced table and its rows stay as they are.
            DropForeignKey("dbo.BusinessPartnerInvoices", "BusinessPartner_RecordId", "dbo.BusinessPartners");
            // Both partner tables hold their own constraint to dbo.BusinessPartners, so each
            // constraint has to be dropped separately.
            DropForeignKey("dbo.InvoicingBusinessPartners", "BusinessPartner_RecordId", "dbo.BusinessPartners");
            // DropIndex with column names targets the index by Entity Framework's default name
            // built from those columns. If Up's index is renamed, this call must name it
            // explicitly.
            DropIndex("dbo.InvoicingBusinessPartners", new[] { "BusinessPartner_RecordId" });
            // Drops the unique RecordId index created in Up, which until now stopped duplicate
            // RecordId values in this table.
            DropIndex("dbo.InvoicingBusinessPartners", new[] { "RecordId" });
            // Applies the same index cleanup to dbo.BusinessPartnerInvoices as the two calls above
            // did for dbo.InvoicingBusinessPartners.
            DropIndex("dbo.BusinessPartnerInvoices", new[] { "BusinessPartner_RecordId" });
            // After this call, no constraint or index created by Up remains on
            // dbo.BusinessPartnerInvoices.
            DropIndex("dbo.BusinessPartnerInvoices", new[] { "RecordId" });
            // Created last in Up, so it is dropped first. No constraint references it.
            DropTable("dbo.InvoicePositions");
            // No foreign key links invoice lines to this table, so it can be dropped right after
            // them without extra steps.
            DropTable("dbo.Invoices");
            // Has no keys besides its primary key, so it is dropped directly.
            DropTable("dbo.InvoicingULookups");
            // Can be dropped safely now that its constraint and indexes are gone.
            DropTable("dbo.InvoicingBusinessPartners");
            // Created first in Up, so it is removed last.
            DropTable("dbo.BusinessPartnerInvoices");
        }
    }
}
