/*
 * Narrows string columns on the invoicing line table, the legal companies, the description
 * proposals, the cash book items and the cash books, and widens both item quantities to double
 * precision. Up sets the new limits and makes several columns required. Down restores the wider
 * lengths and single precision, and makes the company and cash book account system columns
 * nullable again. Down applies the same columns in reverse order.
 */
namespace Zendania.A58.WebApplication.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    // A migration against tables of another schema: without migration metadata, so Entity Framework never runs it here.
    public sealed partial class InvoicingColumnLimits : DbMigration {
        /// <summary>
        /// Shrinking a column fails if stored data is longer than the new limit, and a nullable:
        /// false change fails if the column holds nulls, so existing rows must fit before Up runs.
        /// </summary>
        public override void Up() {
            AlterColumn("dbo.T_ERECHNUNG_ID", "CURRENCY_CODE", c => c.String(nullable: false, maxLength: 3));
            AlterColumn("dbo.T_ERECHNUNG_ID", "LINE_ID", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.T_ERECHNUNG_ID", "QUANTITY", c => c.String(nullable: false, maxLength: 30));
            AlterColumn("dbo.T_ERECHNUNG_ID", "QUANTITY_UNIT", c => c.String(nullable: false, maxLength: 3));
            // The four ZENDANIA_ columns stay nullable and only their lengths change: the tax code
            // from 50 to 11, the other three from 100 to 15.
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_TAX_CODE", c => c.String(maxLength: 11));
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_COST_UNIT", c => c.String(maxLength: 15));
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_FORCAST_UNIT", c => c.String(maxLength: 15));
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_CONTRACT_UNIT", c => c.String(maxLength: 15));
            // The AccountSystemType columns here and on dbo.CASHBOOKS become required at the same
            // 50-character length; Down keeps the length and drops the requirement.
            AlterColumn("dbo.LEGAL_COMPANIES", "AccountSystemType", c => c.String(nullable: false, maxLength: 50));
            // The five code columns get the same 50-character limit in the proposal table and in
            // the item table, so a proposal value fits the matching item column unchanged.
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "CounterAccount", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "InventoryNumber", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "CostCentre_1", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "CostCentre_2", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "ValueAddedTaxKey", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_ITEMS", "CounterAccount", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_ITEMS", "InventoryNumber", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_ITEMS", "CostCentre_1", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_ITEMS", "CostCentre_2", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_ITEMS", "ValueAddedTaxKey", c => c.String(maxLength: 50));
            // Double maps to float in SQL Server; Down reverts to Single.
            AlterColumn("dbo.CASHBOOK_ITEMS", "Quantity_1", c => c.Double());
            AlterColumn("dbo.CASHBOOK_ITEMS", "Quantity_2", c => c.Double());
            AlterColumn("dbo.CASHBOOK_ITEMS", "InvoiceNumber", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_ITEMS", "AdditionalReference", c => c.String(maxLength: 50));
            // Shareholder is limited to 10 characters, far below the 50 of the other item text
            // columns.
            AlterColumn("dbo.CASHBOOK_ITEMS", "Shareholder", c => c.String(maxLength: 10));
            AlterColumn("dbo.CASHBOOKS", "AccountSystemType", c => c.String(nullable: false, maxLength: 50));
        }
        
        /// <summary>
        /// Restores 255 for the cash book item and proposal text columns and 100 for most invoicing
        /// line columns.
        /// </summary>
        public override void Down() {
            AlterColumn("dbo.CASHBOOKS", "AccountSystemType", c => c.String(maxLength: 50));
            AlterColumn("dbo.CASHBOOK_ITEMS", "Shareholder", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_ITEMS", "AdditionalReference", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_ITEMS", "InvoiceNumber", c => c.String(maxLength: 255));
            // Converting back to Single keeps about seven significant digits, so a quantity such
            // as 1234567.891 comes back as 1234568.
            AlterColumn("dbo.CASHBOOK_ITEMS", "Quantity_2", c => c.Single());
            AlterColumn("dbo.CASHBOOK_ITEMS", "Quantity_1", c => c.Single());
            AlterColumn("dbo.CASHBOOK_ITEMS", "ValueAddedTaxKey", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_ITEMS", "CostCentre_2", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_ITEMS", "CostCentre_1", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_ITEMS", "InventoryNumber", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_ITEMS", "CounterAccount", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "ValueAddedTaxKey", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "CostCentre_2", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "CostCentre_1", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "InventoryNumber", c => c.String(maxLength: 255));
            AlterColumn("dbo.CASHBOOK_DESCRIPTION_PROPOSAL", "CounterAccount", c => c.String(maxLength: 255));
            AlterColumn("dbo.LEGAL_COMPANIES", "AccountSystemType", c => c.String(maxLength: 50));
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_CONTRACT_UNIT", c => c.String(maxLength: 100));
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_FORCAST_UNIT", c => c.String(maxLength: 100));
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_COST_UNIT", c => c.String(maxLength: 100));
            AlterColumn("dbo.T_ERECHNUNG_ID", "ZENDANIA_TAX_CODE", c => c.String(maxLength: 50));
            AlterColumn("dbo.T_ERECHNUNG_ID", "QUANTITY_UNIT", c => c.String(maxLength: 100));
            AlterColumn("dbo.T_ERECHNUNG_ID", "QUANTITY", c => c.String(maxLength: 100));
            // LINE_ID keeps length 100 but loses its nullable: false flag, so this call only
            // relaxes nullability.
            AlterColumn("dbo.T_ERECHNUNG_ID", "LINE_ID", c => c.String(maxLength: 100));
            AlterColumn("dbo.T_ERECHNUNG_ID", "CURRENCY_CODE", c => c.String(maxLength: 100));
        }
    }
}
