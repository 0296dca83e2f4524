/*
 * Builds complete invoices in memory and runs the e-invoice jobs on them: TryGetZUGFeRD for the
 * CII XML and for a PDF with that XML attached, Invoice.XRechnungValidation for the German rules,
 * and ERechnungValidator directly on a hand-built document. The XML results are read back with
 * LINQ to XML under the ram and udt namespaces, and amounts are parsed with the invariant culture.
 * NewInvoice gives every test the same two lines, at 19 and 7 percent, so the expected sums can be
 * traced by hand.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;
using Zendania.A55.ERechnung;
using Zendania.A55.ERechnung.Validation;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;
using File = Zendania.A58.WebApplication.Entities.File;
using InvoiceType = Zendania.A58.WebApplication.InvoiceType;
using TaxRate = Zendania.A55.ERechnung.TaxRate;

namespace Zendania.Tests.ERechnung
{
    /// <summary>
    /// The e-invoice jobs, run through Invoice.TryGetZUGFeRD and Invoice.XRechnungValidation.
    /// </summary>
    public class InvoiceERechnungTests
    {
        /// <summary>
        /// Namespace of the CII building blocks that carry the amounts, parties and references read
        /// back below.
        /// </summary>
        private static readonly XNamespace Ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";
        private static readonly XNamespace Udt = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100";

        /// <summary>
        /// Two article lines: 2 × 60 at 19 percent with a discount of 20, and 3 × 50 at 7 percent.
        /// Each position points back to its invoice.
        /// </summary>
        private static Invoice NewInvoice(InvoiceType type = InvoiceType.Invoice, string number = "RE-2024-0001")
        {
            var invoice = new Invoice
            {
                InvoiceNumber = number,
                InvoiceType = type,
                DateOfInvoice = new DateTime(2024, 3, 1),
                DateOfService = new DateTime(2024, 2, 28),
                DaysDueDate = 30,
                PaymentType = PaymentType.Transfer,
                Company = new Company
                {
                    Label = "Muster GmbH",
                    VatId = "DE123456789",
                    AddressData = new Address { Street = "Hauptstraße", StreetNumber = "1", PostCode = "10115", Location = "Berlin", EmailAddress = "info@muster.de", PhoneNumber = "030 123456", Iban = "DE02120300000000202051", Bic = "BYLADEM1001", AccountOwner = "Muster GmbH" }
                },
                Recipient = new Customer
                {
                    CustomerNumber = "K-1000",
                    Label = "Kunde AG",
                    AddressData = new Address { Street = "Marienplatz", StreetNumber = "2", PostCode = "80331", Location = "München", EmailAddress = "einkauf@kunde.de" }
                }
            };
            invoice.Positions.Add(new Position { Invoice = invoice, VisibleIndex = 1, PositionType = PositionType.Article, Quantity = 2, Discount = 20, Article = new Article { ArticleNumber = "B-1", Label = "Beratung", Price = 60, TaxRate = 19, UnitOfMeasure = UnitOfMeasure.Piece } });
            invoice.Positions.Add(new Position { Invoice = invoice, VisibleIndex = 2, PositionType = PositionType.Article, Quantity = 3, Article = new Article { ArticleNumber = "L-7", Label = "Fachbuch", Price = 50, TaxRate = 7, UnitOfMeasure = UnitOfMeasure.Piece } });
            return invoice;
        }

        /// <summary>
        /// Reads the first element of that name in document order, so passing the whole document
        /// returns its first occurrence anywhere; the invariant culture matches the XML's dot
        /// decimal separator.
        /// </summary>
        private static decimal Amount(XContainer xml, string name)
        {
            return decimal.Parse(xml.Descendants(Ram + name).First().Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void Xml_CarriesTheInvoiceSums_PerTaxRate_WithDiscountAndCashDiscount()
        {
            Invoice invoice = NewInvoice();
            invoice.CashDiscount = 2;
            invoice.DaysCashDiscount = 10;

            // GetString runs before the assertion, so bytes must not be null here; on failure the
            // bytes are shown as text.
            Assert.True(invoice.TryGetZUGFeRD(out byte[] bytes), System.Text.Encoding.UTF8.GetString(bytes));

            XDocument xml = XDocument.Load(new MemoryStream(bytes));
            XElement totals = xml.Descendants(Ram + "SpecifiedTradeSettlementHeaderMonetarySummation").Single();
            // Line sums are 120 + 150 = 270; the discount of 20 comes off the 19 percent line,
            // giving a basis of 250. Tax is 100 × 19% = 19.00 plus 150 × 7% = 10.50, which makes
            // 29.50, and the grand total 279.50.
            Assert.Equal(270.00m, Amount(totals, "LineTotalAmount"));
            Assert.Equal(20.00m, Amount(totals, "AllowanceTotalAmount"));
            Assert.Equal(250.00m, Amount(totals, "TaxBasisTotalAmount"));
            Assert.Equal(29.50m, Amount(totals, "TaxTotalAmount"));
            Assert.Equal(279.50m, Amount(totals, "GrandTotalAmount"));
            // The 2 percent cash discount appears only in the payment terms; the amount due stays
            // at the full 279.50.
            Assert.Equal(279.50m, Amount(totals, "DuePayableAmount"));
            Assert.Equal(invoice.GrossTotal, Amount(totals, "GrandTotalAmount"));

            var taxes = xml.Descendants(Ram + "ApplicableHeaderTradeSettlement").Elements(Ram + "ApplicableTradeTax")
                .ToDictionary(t => (string)t.Element(Ram + "RateApplicablePercent"), t => (Amount(t, "BasisAmount"), Amount(t, "CalculatedAmount")));
            Assert.Equal((100.00m, 19.00m), taxes["19.00"]);
            Assert.Equal((150.00m, 10.50m), taxes["7.00"]);

            XElement terms = xml.Descendants(Ram + "SpecifiedTradePaymentTerms").Single();
            // The due date is the invoice date plus DaysDueDate of 30, written as a yyyyMMdd
            // string.
            Assert.Equal("20240331", terms.Element(Ram + "DueDateDateTime").Element(Udt + "DateTimeString").Value);
            Assert.Equal("10", terms.Descendants(Ram + "BasisPeriodMeasure").Single().Value);
            Assert.Equal(2.00m, Amount(terms, "CalculationPercent"));
            // 380 is the plain invoice type code.
            Assert.Equal("380", xml.Descendants(Ram + "TypeCode").First().Value);
            Assert.Equal("DE02120300000000202051", xml.Descendants(Ram + "IBANID").Single().Value);
        }

        [Fact]
        public void CorrectionInvoice_IsACreditNote_ReferencingItsPredecessor()
        {
            Invoice original = NewInvoice();
            Invoice correction = NewInvoice(InvoiceType.Correction, "RK-2024-0001");
            // ReleationshipInvoice links the correction to the invoice it corrects, which supplies
            // the reference checked below.
            correction.ReleationshipInvoice = original;

            Assert.True(correction.TryGetZUGFeRD(out byte[] bytes), System.Text.Encoding.UTF8.GetString(bytes));

            XDocument xml = XDocument.Load(new MemoryStream(bytes));
            // 381 is the credit note type code, as the test name says.
            Assert.Equal("381", xml.Descendants(Ram + "TypeCode").First().Value);
            XElement reference = xml.Descendants(Ram + "InvoiceReferencedDocument").Single();
            Assert.Equal("RE-2024-0001", reference.Element(Ram + "IssuerAssignedID").Value);
            // The last descendant of the reference is the original's invoice date in yyyyMMdd
            // form.
            Assert.Equal("20240301", reference.Descendants().Last().Value);
            // The correction negates the invoice: 2 x 60 less 20 discount and 3 x 50, both with the sign of the net totals.
            Assert.Equal(-120.00m, Amount(xml.Descendants(Ram + "IncludedSupplyChainTradeLineItem").First(), "LineTotalAmount"));
            Assert.Equal(-270.00m, Amount(xml.Descendants(Ram + "SpecifiedTradeSettlementHeaderMonetarySummation").Single(), "LineTotalAmount"));
            Assert.Equal(-20.00m, Amount(xml, "AllowanceTotalAmount"));
            Assert.Equal(-250.00m, Amount(xml, "TaxBasisTotalAmount"));
            Assert.Equal(-279.50m, Amount(xml, "GrandTotalAmount"));
        }

        [Fact]
        public void Pdf_GetsTheXmlAsItsAttachedInvoiceFile()
        {
            Invoice invoice = NewInvoice();
            // The recipient's export type is set to XRechung before the PDF call.
            invoice.Recipient.ExportType = InvoiceExportType.XRechung;
            byte[] pdf;
            using (var document = new PdfDocument())
            using (var stream = new MemoryStream())
            {
                document.AddPage();
                document.Save(stream, false);
                pdf = stream.ToArray();
            }
            var file = new File { ContentType = "application/pdf", Content = pdf };

            // This overload writes the PDF with the attachment back into file.Content, which is
            // read below, and returns the attached XML in xml.
            Assert.True(invoice.TryGetZUGFeRD(file, out byte[] xml));

            // Import mode is enough here, since the document is only inspected.
            using (PdfDocument document = PdfReader.Open(new MemoryStream(file.Content), PdfDocumentOpenMode.Import))
            {
                // The catalog's /Names tree lists the embedded files as name, file specification
                // pairs: index 0 is the name and index 1 the specification.
                PdfArray names = document.Internals.Catalog.Elements.GetDictionary("/Names").Elements.GetDictionary("/EmbeddedFiles").Elements.GetArray("/Names");
                Assert.Equal("factur-x.xml", names.Elements.GetString(0));
                PdfDictionary specification = (PdfDictionary)names.Elements.GetObject(1);
                Assert.Equal("/Alternative", specification.Elements.GetName("/AFRelationship"));
                // The same file specification must also appear in the catalog's /AF array, the
                // associated-file list.
                Assert.Same(specification, document.Internals.Catalog.Elements.GetArray("/AF").Elements.GetObject(0));
                PdfDictionary embedded = specification.Elements.GetDictionary("/EF").Elements.GetDictionary("/F");
                // The unfiltered stream is the XML before compression, so it must match the
                // returned bytes exactly.
                Assert.Equal(xml, embedded.Stream.UnfilteredValue);
            }
        }

        [Fact]
        public void Validation_PassesACompleteInvoice_AndNamesAMissingBuyerAddress()
        {
            Invoice complete = NewInvoice();
            Assert.Equal(System.ComponentModel.DataAnnotations.ValidationResult.Success, Invoice.XRechnungValidation(complete, new ValidationContext(complete) { MemberName = nameof(Invoice) }));

            Invoice withoutAddress = NewInvoice();
            // An address with only a label has no city or post code.
            withoutAddress.Recipient.AddressData = new Address { Label = "Kunde AG" };
            var result = Invoice.XRechnungValidation(withoutAddress, new ValidationContext(withoutAddress) { MemberName = nameof(Invoice) });

            const string address = "/rsm:CrossIndustryInvoice/rsm:SupplyChainTradeTransaction/ram:ApplicableHeaderTradeAgreement/ram:BuyerTradeParty/ram:PostalTradeAddress";
            // Each violated rule gives one line: rule tag, German message, " => " and the XPath of
            // the element concerned. The lines are joined by a blank line, so two rules give
            // exactly two lines.
            Assert.Equal(
                $"[BR-DE-8]-Das Element \"Buyer city\" (BT-52) muss übermittelt werden. => {address}\n\n" +
                $"[BR-DE-9]-Das Element \"Buyer post code\" (BT-53) muss übermittelt werden. => {address}",
                result.ErrorMessage);
            // The failure is reported under XRechnungValidation as the member name.
            Assert.Equal(new[] { nameof(Invoice.XRechnungValidation) }, result.MemberNames);
        }

        [Fact]
        public void TaxRoundedPerLine_MayDifferByACentFromTheBreakdownsBasisTimesRate()
        {
            Invoice invoice = NewInvoice();
            invoice.Positions.Clear();
            // Four lines of 1.15 at 19 percent: each line's tax of 0.2185 rounds to 0.22, and the
            // four add up to 0.88, whereas the basis of 4.60 × 19% = 0.874 would round to 0.87.
            for (int i = 1; i <= 4; i++)
                invoice.Positions.Add(new Position { Invoice = invoice, VisibleIndex = i, PositionType = PositionType.Article, Quantity = 1, Article = new Article { ArticleNumber = "S-1", Label = "Schraube", Price = 1.15m, TaxRate = 19, UnitOfMeasure = UnitOfMeasure.Piece } });

            Assert.True(invoice.TryGetZUGFeRD(out byte[] bytes), System.Text.Encoding.UTF8.GetString(bytes));

            XElement tax = XDocument.Load(new MemoryStream(bytes)).Descendants(Ram + "ApplicableHeaderTradeSettlement").Elements(Ram + "ApplicableTradeTax").Single();
            Assert.Equal((4.60m, 0.88m), (Amount(tax, "BasisAmount"), Amount(tax, "CalculatedAmount")));
            // Validation is expected to accept that one-cent difference.
            Assert.Equal(System.ComponentModel.DataAnnotations.ValidationResult.Success, Invoice.XRechnungValidation(invoice, new ValidationContext(invoice) { MemberName = nameof(Invoice) }));
        }

        [Fact]
        public void Validator_ReportsSumsThatDoNotAddUp()
        {
            // Header sums are set by hand and disagree with the single line on purpose: the line
            // adds up to 90 while line total, tax basis and tax breakdown basis all say 100, and
            // the tax of 20 is not 100 × 19% = 19.
            var document = new Zendania.A55.ERechnung.ERechnung(Profile.Extended)
            {
                InvoiceNumber = "1",
                IssueDate = new DateTime(2024, 3, 1),
                DueDate = new DateTime(2024, 3, 31),
                Seller = new TradeParty { Id = "12/345/67890", Name = "Muster GmbH", Country = "DE", City = "Berlin", Postcode = "10115" },
                Buyer = new TradeParty { Name = "Kunde AG", Country = "DE", City = "München", Postcode = "80331" },
                LineTotalAmount = 100, TaxBasisTotal = 100, TaxTotal = 20, GrandTotal = 120, DuePayable = 120
            };
            document.AddLine(new LineItem { LineId = "1", ProductName = "Beratung", Quantity = 1, TradePrice = 90, Total = 90, TaxRate = new TaxRate(TaxCategory.StandardRated, 19) });
            document.AddTax(new Tax { TaxRate = new TaxRate(TaxCategory.StandardRated, 19), BasisAmount = 100, Amount = 20 });

            // Keeps only the leading rule tag of each message, up to and including the first ']',
            // for example "[BR-S-09]".
            var errors = new ERechnungValidator().Validate(document).Errors.Select(e => e.Message.Substring(0, e.Message.IndexOf(']') + 1)).ToList();

            // the tax is 1 off basis x rate (19.00): past the tolerance of BR-S-09
            Assert.Equal(new[] { "[BR-CO-10]", "[BR-CO-13]", "[BR-S-08]", "[BR-S-09]" }, errors);
        }
    }
}
