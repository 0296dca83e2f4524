/*
 * Entity Framework migration that adds nullable ValidTo dates to account systems and value-added
 * tax keys, then seeds a change of tax rates. Seed closes four existing keys on 30 June 2020. It
 * adds four keys valid for the second half of 2020 and four open-ended keys from 1 January 2021.
 * Seed writes the ValidTo column that Up creates, so it needs Up's schema in place first.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using Zendania.A58.WebApplication.Entities;
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.Migrations;

    public partial class ValueAddedTax : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            AddColumn("dbo.AccountSystem", "ValidTo", c => c.DateTime());
            AddColumn("dbo.ValueAddedTaxKey", "ValidTo", c => c.DateTime());
        }

        public void Seed(DatabaseContext context)
        {
            // Set end date for 19 % and 7 % prices
            ValueAddedTaxKey A55_ECR_11_EXPENSE01_242_19 = context.ValueAddedTaxKeys.Find(new Guid("EEEEC355-CA7D-E811-B521-005056A80946"));
            ValueAddedTaxKey A55_ECR_11_INCOME01_243_19 = context.ValueAddedTaxKeys.Find(new Guid("EFEEC355-CA7D-E811-B521-005056A80946"));

            A55_ECR_11_EXPENSE01_242_19.Label = "Regelsteuersatz 19,0 % (bis 30.06.2020)";
            // The end date has no time part, so it is midnight at the start of 30 June 2020,
            // unlike the 23:59:59 end used for the keys added below.
            A55_ECR_11_EXPENSE01_242_19.ValidTo = new DateTime(year: 2020, month: 06, day: 30);

            A55_ECR_11_INCOME01_243_19.Label = "Steuersatz 7,0 % (bis 30.06.2020)";
            A55_ECR_11_INCOME01_243_19.ValidTo = new DateTime(year: 2020, month: 06, day: 30);

            // Set end date for 19 % and 7 % prices (net)
            ValueAddedTaxKey A55_ECR_11_EXPENSE01_242_19_NET = context.ValueAddedTaxKeys.Find(new Guid("F0EEC355-CA7D-E811-B521-005056A80946"));
            ValueAddedTaxKey A55_ECR_11_INCOME01_243_19_NET = context.ValueAddedTaxKeys.Find(new Guid("F1EEC355-CA7D-E811-B521-005056A80946"));

            // The net keys get the same end date and a label that adds "netto" before the date.
            A55_ECR_11_EXPENSE01_242_19_NET.Label = "Regelsteuersatz 19,0 % (netto, bis 30.06.2020)";
            A55_ECR_11_EXPENSE01_242_19_NET.ValidTo = new DateTime(year: 2020, month: 06, day: 30);

            A55_ECR_11_INCOME01_243_19_NET.Label = "Steuersatz 7,0 % (netto, bis 30.06.2020)";
            A55_ECR_11_INCOME01_243_19_NET.ValidTo = new DateTime(year: 2020, month: 06, day: 30);

            // Keys 1160 and 1055 run from 1 July to 31 December 2020; their ValidTo of 23:59:59
            // keeps times up to that second on 31 December inside the period.
            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 1160,
                    Label = "Regelsteuersatz 16,0 % (ab 01.07.2020)",
                    ValidFrom = new DateTime(year: 2020, month: 07, day: 01),
                    ValidTo = new DateTime(year: 2020, month: 12, day: 31, hour: 23, minute: 59, second: 59)
                });

            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 1055,
                    Label = "Steuersatz 5,0 % (ab 01.07.2020)",
                    ValidFrom = new DateTime(year: 2020, month: 07, day: 01),
                    ValidTo = new DateTime(year: 2020, month: 12, day: 31, hour: 23, minute: 59, second: 59)
                });

            // Keys 2160 and 2055 are the net counterparts of the two keys above, with the same
            // period.
            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 2160,
                    Label = "Regelsteuersatz 16,0 % (netto, ab 01.07.2020)",
                    ValidFrom = new DateTime(year: 2020, month: 07, day: 01),
                    ValidTo = new DateTime(year: 2020, month: 12, day: 31, hour: 23, minute: 59, second: 59)
                });

            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 2055,
                    Label = "Steuersatz 5,0 % (netto, ab 01.07.2020)",
                    ValidFrom = new DateTime(year: 2020, month: 07, day: 01),
                    ValidTo = new DateTime(year: 2020, month: 12, day: 31, hour: 23, minute: 59, second: 59)
                });

            // From 1 January 2021 the 19,0 % and 7,0 % rates come back as new keys rather than by
            // reopening the old ones; a null ValidTo leaves them without an end.
            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 1190,
                    Label = "Regelsteuersatz 19,0 % (ab 01.01.2021)",
                    ValidFrom = new DateTime(year: 2021, month: 01, day: 01),
                    ValidTo = null
                });

            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 1070,
                    Label = "Steuersatz 7,0 % (ab 01.01.2021)",
                    ValidFrom = new DateTime(year: 2021, month: 01, day: 01),
                    ValidTo = null
                });

            // Keys 2190 and 2070 are the net counterparts, also without an end date.
            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 2190,
                    Label = "Regelsteuersatz 19,0 % (netto, ab 01.01.2021)",
                    ValidFrom = new DateTime(year: 2021, month: 01, day: 01),
                    ValidTo = null
                });

            context.ValueAddedTaxKeys.Add(
                new ValueAddedTaxKey()
                {
                    Key = 2070,
                    Label = "Steuersatz 7,0 % (netto, ab 01.01.2021)",
                    ValidFrom = new DateTime(year: 2021, month: 01, day: 01),
                    ValidTo = null
                });

            // One SaveChanges call writes the four edited keys and the eight new ones together, so
            // if it fails none of them are stored by this call.
            context.SaveChanges();
        }
    }
}
