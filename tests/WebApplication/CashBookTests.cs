/*
 * Drives a CashBook through its booking rules, then checks the GoBD export. The private CSV
 * writers are called by reflection, and their column counts are compared with the index.xml
 * resource after it has been validated against the DTD resource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.Tests.WebApplication
{
    public class CashBookTests
    {
        [Fact]
        public void CashBook_BalanceValidationFixTransferCancelCopy()
        {
            DateTime today = DateTime.Now.Date;
            var book = new CashBook { Label = "Kasse", OpeningBalance = 100m, OpeningBalanceDate = today.AddDays(-10), AutoReferenceFormat = "K{0}" };
            var income = new CashBookItem(book) { BookingDate = today.AddDays(-5), Value = 50m };
            book.CashBookItems.Add(income);
            // AutoReferenceFormat "K{0}" with the first serial number gives K1.
            Assert.Equal("K1", income.Reference);

            var tooMuch = new CashBookItem(book) { BookingDate = today.AddDays(-4), Value = -200m };
            // Opening 100, plus 50, minus 200 would leave -50, so the item is refused and Value is
            // named as the field.
            Assert.Equal(CaskBookItemValidationResult.NeagtivValue, book.Validate(tooMuch, out string field, out _));
            Assert.Equal(nameof(CashBookItem.Value), field);
            var tooEarly = new CashBookItem { CashBookId = book.Id, BookingDate = today.AddDays(-11), Value = 1m };
            // Day -11 falls before the opening date at day -10.
            Assert.Equal(CaskBookItemValidationResult.DateOutOfRange, book.Validate(tooEarly, out _, out _));
            var expense = new CashBookItem(book) { BookingDate = today.AddDays(-4), Value = -120m };
            Assert.Equal(CaskBookItemValidationResult.Ok, book.Validate(expense, out _, out _));
            book.CashBookItems.Add(expense);
            // 100 + 50 - 120 = 30.
            Assert.Equal(30m, book.Balance);

            Guid user = Guid.NewGuid();
            Assert.True(book.Lock(user, "session 1"));
            Assert.False(book.Lock(Guid.NewGuid(), "session 2"));
            // While the book is locked, validating an item returns Error.
            Assert.Equal(CaskBookItemValidationResult.Error, book.Validate(expense, out _, out _));
            Assert.True(book.UnLock(user, "session 1"));

            Assert.False(book.Validate(new CashBook { IsArchived = true }, out field, out _));
            Assert.Equal(nameof(CashBook.IsArchived), field);
            // Both items are counted up to today and both are counted for transfer, and afterwards
            // every item carries both flags.
            Assert.Equal(2, book.GetCashBookItemsToFix(out _, today));
            Assert.Equal(2, book.GetCashBookItemsToTransfer(out _));
            Assert.All(book.CashBookItems, i => Assert.True(i.IsFixed && i.IsTransferred));

            // Reversing the +50 income would take the balance from 30 to -20, so it is refused.
            Assert.Equal(CaskBookItemValidationResult.NeagtivValue, income.Cancel(out _, out _));
            Assert.Equal(CaskBookItemValidationResult.Ok, expense.Cancel(out CashBookItem reversal, out _));
            // The reversal carries the opposite value, 120, and points back at the cancelled item.
            Assert.Equal((120m, expense.Id, 4), (reversal.Value, reversal.CanceledId.Value, reversal.SerialNumber));
            Assert.True(expense.IsCanceled);
            book.CashBookItems.Add(reversal);

            CashBook copy = book.Copy();
            // The copy opens with the current balance: 30 + 120 from the reversal = 150. The
            // original is archived.
            Assert.Equal(("Kasse - Kopie", 150m), (copy.Label, copy.OpeningBalance));
            Assert.True(book.IsArchived);
        }

        /// <summary>
        /// Invokes a private static export method with (list, stream), then reads the written bytes
        /// back with Encoding.Default.
        /// </summary>
        private static string Csv(string method, object list)
        {
            using (var stream = new MemoryStream())
            {
                typeof(CashBook).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { list, stream });
                return new StreamReader(new MemoryStream(stream.ToArray()), Encoding.Default).ReadToEnd();
            }
        }

        /// <summary>
        /// Reads a string from the internal Properties.Resources class by reflection.
        /// </summary>
        private static string Resource(string name) =>
            (string)typeof(CashBook).Assembly.GetType("Zendania.A58.WebApplication.Properties.Resources").GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void GoBDExport_IndexDtdAndCsvTablesAgree()
        {
            var book = new CashBook { Label = "Kasse \"Markt\"", OpeningBalance = 12.5m, OpeningBalanceDate = new DateTime(2024, 1, 1), FinancialAccount = "19.097" };
            var item = new CashBookItem(book) { BookingDate = new DateTime(2024, 1, 2), Value = -3.75m, Description = "Porto", Voucher = new Zendania.A58.WebApplication.Entities.File { Id = Guid.NewGuid(), Name = "porto.pdf" } };
            item.VoucherId = item.Voucher.Id;

            string[] books = Csv("ExportGoBD_CashBooks", new List<CashBook> { book }).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] items = Csv("ExportGoBD_CashBookItems", new List<CashBookItem> { item }).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Quotes inside text are doubled and empty text is written as "". Dates are
            // yyyy-MM-dd, decimals use a point and booleans are lower case.
            Assert.Equal($"{book.Id};\"Kasse \"\"Markt\"\"\";\"\";19.097;;None;2024-01-01;12.5;false", Assert.Single(books));
            Assert.StartsWith($"{book.Id};1;2024-01-02;\"\";-3.75;\"Porto\";", Assert.Single(items));
            // The voucher is written as documents\ plus its id in N format, an underscore and the
            // file name.
            Assert.EndsWith($";documents\\{item.VoucherId:N}_porto.pdf", items[0]);

            new XmlDocument().LoadXml(Resource("Index_Xml"));   // as ExportGoBD loads it, without the DTD at hand

            // index.xml is valid against the DTD shipped beside it and declares as many columns as the CSV lines hold.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, ValidationType = ValidationType.DTD, XmlResolver = new DtdResolver(Resource("GDPdU_01_03_2019_Dtd")) };
            // Any DTD error fails the test.
            settings.ValidationEventHandler += (sender, e) => throw e.Exception;
            var index = new XmlDocument();
            // The base URI makes the DTD reference absolute, and the resolver answers it with the
            // DTD resource.
            using (var reader = XmlReader.Create(new StringReader(Resource("Index_Xml")), settings, "file:///export/index.xml")) index.Load(reader);
            // Counts the key and column declarations of the table with the given URL.
            int Columns(string url) => index.SelectNodes($"//Table[URL='{url}']/VariableLength/*[self::VariablePrimaryKey or self::VariableColumn]").Count;
            Assert.Equal(books[0].Split(';').Length, Columns("cashbooks.csv"));
            Assert.Equal(items[0].Split(';').Length, Columns("cashbookitems.csv"));
        }

        /// <summary>
        /// Returns the DTD text for every entity requested, whatever the URI.
        /// </summary>
        private class DtdResolver : XmlUrlResolver
        {
            private readonly string dtd;

            public DtdResolver(string dtd) => this.dtd = dtd;

            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) =>
                new MemoryStream(Encoding.UTF8.GetBytes(dtd));
        }
    }
}
