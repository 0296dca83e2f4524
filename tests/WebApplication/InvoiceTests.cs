/*
 * Checks invoice and position arithmetic, the sign flip of corrections, copying, the validation
 * messages, parsing of dashboard export cells and the token string form. NewInvoice builds one
 * fixed invoice: an article at 19 % with a discount, an article at 7 %, and a text position. The
 * first test reads totals from it, then changes it step by step: it makes it a correction, copies
 * it, trims its positions and breaks its dates. So the later assertions depend on the earlier
 * steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.Tests.WebApplication
{
    public class InvoiceTests
    {
        /// <summary>
        /// The article number is built from the price, so the two articles in NewInvoice get
        /// different numbers ("A19.99", "A10").
        /// </summary>
        private static Article Article(decimal price, decimal taxRate) =>
            new Article { Id = Guid.NewGuid(), ArticleNumber = "A" + price, Label = "Artikel", Price = price, TaxRate = taxRate, UnitOfMeasure = UnitOfMeasure.KiloGram };

        private static Invoice NewInvoice()
        {
            // The service date lies before the invoice date, so this invoice starts out valid; 14
            // days to pay, 2 cash discount within 7 days.
            var invoice = new Invoice { CompanyId = Guid.NewGuid(), RecipientId = Guid.NewGuid(), InvoiceNumber = "2024-00001", DateOfInvoice = new DateTime(2024, 3, 1), DateOfService = new DateTime(2024, 2, 28), DaysDueDate = 14, CashDiscount = 2, DaysCashDiscount = 7 };
            invoice.Positions.Add(new Position { Invoice = invoice, InvoiceId = invoice.Id, PositionType = PositionType.Article, Article = Article(19.99m, 19), Quantity = 3, Discount = 5 });
            invoice.Positions.Add(new Position { Invoice = invoice, InvoiceId = invoice.Id, PositionType = PositionType.Article, Article = Article(10m, 7), Quantity = 2 });
            invoice.Positions.Add(new Position { Invoice = invoice, InvoiceId = invoice.Id, PositionType = PositionType.Text, Description = "Lieferung frei Haus" });
            return invoice;
        }

        [Fact]
        public void Invoice_TotalsUpdateCopyAndValidation()
        {
            Invoice invoice = NewInvoice();
            Position first = invoice.Positions.First();
            // 19.99 × 3 = 59.97, less the discount of 5 gives net 54.97; 19 % of that is 10.4443,
            // rounded to 10.44, so gross is 65.41.
            Assert.Equal((54.97m, 65.41m, 10.44m), (first.NetTotal, first.GrossTotal, first.TaxTotal));
            // The second article adds net 20 and tax 1.40, and the text position adds nothing: net
            // 74.97, tax 11.84, gross 86.81; only the first position's 5 counts as discount.
            Assert.Equal((74.97m, 86.81m, 11.84m, 5m), (invoice.NetTotal, invoice.GrossTotal, invoice.TaxTotal, invoice.DiscountTotal));
            // One entry per tax rate, 19 before 7, each with its net basis and rounded tax.
            Assert.Equal(new[] { (19m, 54.97m, 10.44m), (7m, 20m, 1.4m) }, invoice.TaxTotals.Select(t => (t.Rate, t.Basis, t.Value)));
            // Due date is 1 March + 14 days = 15 March; cash discount date is 1 March + 7 days = 8
            // March.
            Assert.Equal((new DateTime(2024, 3, 15), new DateTime(2024, 3, 8)), (invoice.DueDate, invoice.CashDiscountDate.Value));

            invoice.InvoiceType = InvoiceType.Correction;
            // Setting the type to Correction alone negates the totals; the positions themselves
            // are unchanged.
            Assert.Equal(-74.97m, invoice.NetTotal);

            int index = 0;
            foreach (Position p in invoice.Positions) p.VisibleIndex = ++index;
            // The visible indexes were numbered 1 to 3 just before this, so the copy can be
            // checked against them.
            Invoice copy = invoice.Copy();
            // The copy gets the placeholder number "0000-00000" and keeps all three positions.
            Assert.Equal(("0000-00000", 3), (copy.InvoiceNumber, copy.Positions.Count));
            Assert.Equal(new[] { 1, 2, 3 }, copy.Positions.Select(p => p.VisibleIndex).OrderBy(i => i));   // the order, and the e-invoice's line ids
            // Every copied position has a new Id, so none is shared with the source invoice.
            Assert.DoesNotContain(copy.Positions, p => invoice.Positions.Any(o => o.Id == p.Id));
            // After the position list is replaced by the first position alone, net is 54.97 and
            // stays negative because of the Correction type.
            invoice.Update(new List<Position> { first });
            Assert.Equal(54.97m, -invoice.NetTotal);

            // A correction without its invoice, a service after the invoice date and a discount period past the due date.
            invoice.DateOfService = invoice.DateOfInvoice.AddDays(1);
            // 1 March + 20 days = 21 March, past the 15 March due date.
            invoice.DaysCashDiscount = 20;
            var results = new List<ValidationResult>();
            // Passing true validates all properties, so all three rule breaches are reported
            // together; both sides are sorted, so their order doesn't matter.
            Assert.False(Validator.TryValidateObject(invoice, new ValidationContext(invoice), results, true));
            Assert.Equal(new[]
            {
                "Das Leistungsdatum darf nicht größer als das Belegdatum sein.",
                "Es muss eine verbundene Rechnung für die Korrektur ausgewählt werden.",
                "Das Skontoziel darf nicht größer als die Fälligkeit sein."
            }.OrderBy(m => m), results.Select(r => r.ErrorMessage).OrderBy(m => m));
        }

        [Fact]
        public void Position_IsValidChecksItsOwnRules()
        {
            var text = new Position { PositionType = PositionType.Text };
            // A text position without a description yields exactly one result.
            Assert.False(text.IsValid(out var results));
            Assert.Equal("Eine Beschreibung muss angegeben werden.", results.Single().ErrorMessage);

            // The discount of 11 exceeds the 10 that one article at 10 costs, so only the discount
            // rule fails.
            var article = new Position { PositionType = PositionType.Article, Article = Article(10m, 19), Quantity = 1, Discount = 11 };
            Assert.False(article.IsValid(out results));
            Assert.StartsWith("Der Rabatt darf nicht größer", results.Single().ErrorMessage);
        }

        [Fact]
        public void DashboardData_FromExportCells()
        {
            // The row has 73 cells; cells left empty must not raise errors.
            string[] cells = Enumerable.Repeat(string.Empty, 73).ToArray();
            cells[0] = "20230101"; cells[4] = "20230315"; cells[5] = "nonsense"; cells[7] = "12"; cells[18] = "19.097"; cells[42] = "R-7";
            cells[53] = "Aufwand"; cells[54] = "Porto";
            var data = new DashboardData(Guid.NewGuid(), cells);
            // Cells 0 and 4 are parsed as yyyyMMdd; with cell 5 set to "nonsense",
            // FinancialYearEnd stays DateTime.MinValue.
            Assert.Equal((new DateTime(2023, 1, 1), new DateTime(2023, 3, 15), DateTime.MinValue), (data.FinancialYearBegin, data.Date, data.FinancialYearEnd));
            // Cell 7 gives the value 12, while the account number stays the string "19.097" and is
            // not read as a number.
            Assert.Equal((12m, "19.097", "R-7", (DashboardItemType)0), (data.Value, data.AccountNumber, data.VoucherNumber, data.ItemType));
            // Cells 53 and 54 produce exactly one group, of type BackReport, tied to the new
            // record's Id.
            DashboardGroup group = data.Groups.Single();
            Assert.Equal((DashboardGroupType.BackReport, "Aufwand", "Porto", data.Id), (group.Type, group.GroupA, group.GroupB, group.DashboardDataId));
        }

        [Fact]
        public void Token_StringMadeByAnotherProcessIsAccepted()
        {
            // A fixed Id and fixed UTC times make the serialized string repeatable between runs.
            var token = new Token("jdoe", new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc), new DateTime(2024, 5, 1, 19, 0, 0, DateTimeKind.Utc)) { Id = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e") };
            // Written by an earlier test process.
            const string made = "bpi6Ov7sqnOUUEWzQh2gOzX1KoaBXOl9NQ2l0yVf6X1fUVpQ6DTHKw==";
            // The string must equal the stored one, so ToString gives the same output for the same
            // token in any process.
            Assert.Equal(made, token.ToString());
            Token read = Token.FromString(made);
            Assert.Equal((token.Id, "jdoe", token.Issued, token.Expires), (read.Id, read.Name, read.Issued, read.Expires));
            // A string with its first four characters cut off gives null instead of an exception.
            Assert.Null(Token.FromString(token.ToString().Substring(4)));
        }
    }
}
