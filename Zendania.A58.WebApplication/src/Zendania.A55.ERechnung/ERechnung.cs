// Zendania.A55.ERechnung: the product's e-invoice library, with the members Entities/Invoice.cs calls.
// It builds a UN/CEFACT Cross Industry Invoice (the ZUGFeRD/Factur-X syntax of EN 16931)
// and embeds it into a PDF as its attached invoice file (PDFsharp).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Zendania.A55.ERechnung
{
    /// <summary>
    /// Its only member is Extended. ToXml lowercases the name and appends it to the guideline ID,
    /// giving "urn:cen.eu:en16931:2017#conformant#urn:factur-x.eu:1p0:extended".
    /// </summary>
    public enum Profile
    {
        Extended
    }

    /// <summary>
    /// ToXml writes TypeCode 381 for CrediInvoice and 380 for every other value.
    /// </summary>
    public enum InvoiceType
    {
        Commercial,
        CrediInvoice
    }

    /// <summary>
    /// Decides both the category code and whether a rate is written: StandardRated gives "S" plus
    /// RateApplicablePercent, while NotSubjectToVAT gives "O" and no rate element.
    /// </summary>
    public enum TaxCategory
    {
        StandardRated,
        NotSubjectToVAT
    }

    /// <summary>
    /// Immutable pair of category and percentage, shared by lines, tax breakdowns and document
    /// allowances. The percentage is written with two decimals, so 19 becomes "19.00".
    /// </summary>
    public class TaxRate
    {
        public TaxRate(TaxCategory category, decimal rate)
        {
            Category = category;
            Rate = rate;
        }

        internal TaxCategory Category { get; }

        internal decimal Rate { get; }

        /// <summary>
        /// VAT category code (UNTDID 5305): S standard rated, O not subject to VAT.
        /// </summary>
        internal string CategoryCode => Category == TaxCategory.StandardRated ? "S" : "O";
    }

    /// <summary>
    /// One VAT breakdown entry. Each added Tax becomes its own ApplicableTradeTax in the
    /// settlement, in the order added, with both amounts rounded to two places; nothing checks them
    /// against the lines.
    /// </summary>
    public class Tax
    {
        public TaxRate TaxRate { get; set; }

        public decimal Amount { get; set; }

        public decimal BasisAmount { get; set; }
    }

    /// <summary>
    /// Written as InvoiceReferencedDocument, with its issue date as eight digits (year, month, day)
    /// in format 102.
    /// </summary>
    public class ReferencedDocument
    {
        public ReferencedDocument(string id, DateTime issueDate)
        {
            Id = id;
            IssueDate = issueDate;
        }

        internal string Id { get; }

        internal DateTime IssueDate { get; }
    }

    /// <summary>
    /// An empty or null string here leaves its element out of the party. The contact and address
    /// blocks disappear entirely when all of their fields are empty.
    /// </summary>
    public class TradeParty
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public string Postcode { get; set; }
        public string City { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        /// <summary>
        /// Becomes URIUniversalCommunication only when non-empty; a null ElectronicAdressType falls
        /// back to scheme "EM".
        /// </summary>
        public string ElectronicAdress { get; set; }
        public string ElectronicAdressType { get; set; }
        /// <summary>
        /// VatId is written with scheme VA and VatNumber with scheme FC; each is left out when
        /// empty.
        /// </summary>
        public string VatId { get; set; }
        public string VatNumber { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
    }

    public class LineItem
    {
        /// <summary>
        /// Filled only by AddAllowance, so these allowances never carry a tax rate and get no
        /// CategoryTradeTax. Those with an amount of zero are skipped when the line is written.
        /// </summary>
        internal readonly List<AllowanceCharge> Allowances = new List<AllowanceCharge>();
        internal readonly List<string> Notes = new List<string>();

        public string LineId { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        /// <summary>
        /// Written with four decimals, so 2.5 becomes "2.5000".
        /// </summary>
        public decimal Quantity { get; set; }
        /// <summary>
        /// A null unit still writes the unitCode attribute, with an empty value.
        /// </summary>
        public string QuantityUnit { get; set; }
        /// <summary>
        /// Net price, rounded to two places half away from zero, so 1.005 becomes "1.01".
        /// </summary>
        public decimal TradePrice { get; set; }
        /// <summary>
        /// When null, the line tax is written with TypeCode VAT only, because TaxCategoryAndRate
        /// yields nothing for a null rate.
        /// </summary>
        public TaxRate TaxRate { get; set; }

        /// <summary>
        /// Invoice line net amount (BT-131), written as given.
        /// </summary>
        public decimal Total { get; set; }

        public void AddAllowance(decimal amount, string reason, string reasonCode)
        {
            Allowances.Add(new AllowanceCharge(amount, reason, reasonCode, null));
        }

        public void AddNote(string text)
        {
            Notes.Add(text);
        }
    }

    internal class AllowanceCharge
    {
        internal AllowanceCharge(decimal amount, string reason, string reasonCode, TaxRate taxRate)
        {
            Amount = amount;
            Reason = reason;
            ReasonCode = reasonCode;
            TaxRate = taxRate;
        }

        internal decimal Amount { get; }
        internal string Reason { get; }
        internal string ReasonCode { get; }
        internal TaxRate TaxRate { get; }
    }

    public class ERechnung
    {
        /// <summary>
        /// The four Cross Industry Invoice namespaces. ToXml declares them on the root with the
        /// prefixes rsm, ram, qdt and udt, so the output uses those prefixes.
        /// </summary>
        internal static readonly XNamespace RsmNs = "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100";
        internal static readonly XNamespace RamNs = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";
        internal static readonly XNamespace QdtNs = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100";
        internal static readonly XNamespace UdtNs = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100";

        /// <summary>
        /// Name of the attached invoice file in the PDF (Factur-X 1.0 / ZUGFeRD 2.x).
        /// </summary>
        private const string AttachmentName = "factur-x.xml";

        /// <summary>
        /// Used only for InvoiceCurrencyCode and as the currencyID of TaxTotalAmount; no other
        /// amount carries a currency attribute.
        /// </summary>
        private const string Currency = "EUR";

        private readonly Profile _profile;
        private readonly List<LineItem> _lines = new List<LineItem>();
        private readonly List<Tax> _taxes = new List<Tax>();
        private readonly List<AllowanceCharge> _allowances = new List<AllowanceCharge>();
        /// <summary>
        /// Header notes, kept in the order added. Each becomes an IncludedNote even when its text
        /// is empty; only its Content and SubjectCode drop out.
        /// </summary>
        private readonly List<(string Text, string SubjectCode)> _notes = new List<(string, string)>();
        /// <summary>
        /// Discount terms in the order added; PaymentTerms turns each one into its own
        /// SpecifiedTradePaymentTerms.
        /// </summary>
        private readonly List<(int Days, decimal Percent)> _discountTerms = new List<(int, decimal)>();
        /// <summary>
        /// Payment means are built when they are added and stored as finished elements. LINQ to XML
        /// copies an element that already has a parent when it is added again, so every ToXml call
        /// can reuse them.
        /// </summary>
        private readonly List<XElement> _paymentMeans = new List<XElement>();

        public ERechnung(Profile profile)
        {
            _profile = profile;
        }

        public string InvoiceNumber { get; set; }
        public string BuyerReference { get; set; }
        public string PaymentReference { get; set; }
        public TradeParty Seller { get; set; }
        public TradeParty Buyer { get; set; }
        public InvoiceType Type { get; set; }
        public ReferencedDocument PreceedingInvoice { get; set; }
        /// <summary>
        /// A default DateTime counts as unset and leaves the issue date out; DeliveryDate and
        /// DueDate are treated the same way.
        /// </summary>
        public DateTime IssueDate { get; set; }
        public DateTime DeliveryDate { get; set; }
        public DateTime DueDate { get; set; }
        /// <summary>
        /// These totals are written as given, rounded to two places. None is computed from the
        /// lines, taxes or allowances, so the caller must keep them consistent. Zero is written as
        /// "0.00", not left out.
        /// </summary>
        public decimal LineTotalAmount { get; set; }
        public decimal AllowanceTotalAmount { get; set; }
        public decimal TaxTotal { get; set; }
        public decimal TaxBasisTotal { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal DuePayable { get; set; }

        /// <summary>
        /// Cash discount (Skonto): percent off when paid within days of the issue date.
        /// </summary>
        public void AddPaymentDiscountTerm(int days, decimal percent)
        {
            _discountTerms.Add((days, percent));
        }

        /// <summary>
        /// Information and AccountName are dropped when empty, and the BIC block is dropped when
        /// bic is empty. The account element itself is always written.
        /// </summary>
        public void PaymentBySepaCreditTransfer(string iban, string text, string bic, string accountOwner)
        {
            // Payment means code 58: SEPA credit transfer.
            _paymentMeans.Add(Ram("SpecifiedTradeSettlementPaymentMeans",
                Ram("TypeCode", "58"),
                Ram("Information", text),
                Ram("PayeePartyCreditorFinancialAccount", Ram("IBANID", iban), Ram("AccountName", accountOwner)),
                string.IsNullOrEmpty(bic) ? null : Ram("PayeeSpecifiedCreditorFinancialInstitution", Ram("BICID", bic))));
        }

        /// <summary>
        /// Writes only type code 10 and the optional Information, with no account.
        /// </summary>
        public void PaymentInCash(string text)
        {
            // Payment means code 10: in cash.
            _paymentMeans.Add(Ram("SpecifiedTradeSettlementPaymentMeans", Ram("TypeCode", "10"), Ram("Information", text)));
        }

        public void AddLine(LineItem item)
        {
            _lines.Add(item);
        }

        public void AddTax(Tax tax)
        {
            _taxes.Add(tax);
        }

        /// <summary>
        /// Document level allowance (BG-20) in the given VAT category and rate.
        /// </summary>
        public void AddAllowance(decimal amount, string reason, string reasonCode, TaxRate taxRate)
        {
            _allowances.Add(new AllowanceCharge(amount, reason, reasonCode, taxRate));
        }

        public void AddNote(string text, string subjectCode)
        {
            _notes.Add((text, subjectCode));
        }

        /// <summary>
        /// The invoice as Cross Industry Invoice XML.
        /// </summary>
        public string GetXml()
        {
            using (var writer = new Utf8StringWriter())
            {
                ToXml().Save(writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Embeds the invoice XML into the given PDF as its attached invoice file (file specification with
        /// AFRelationship Alternative, listed in the catalog's AF and EmbeddedFiles) and returns the new PDF.
        /// An invoice file attached before is replaced. PDFsharp writes the document's XMP metadata itself on save.
        /// </summary>
        public byte[] AttachToPdf(byte[] pdf)
        {
            // Size counts UTF-8 bytes, not characters, so it matches the stream created from the
            // same array.
            byte[] xml = Encoding.UTF8.GetBytes(GetXml());
            using (var input = new MemoryStream(pdf))
            using (PdfDocument document = PdfReader.Open(input, PdfDocumentOpenMode.Modify))
            {
                // Params of the embedded file: its byte size and a modification time in local
                // time.
                var parameters = new PdfDictionary(document);
                parameters.Elements.SetInteger("/Size", xml.Length);
                parameters.Elements.SetDateTime("/ModDate", DateTime.Now);

                var embeddedFile = new PdfDictionary(document);
                embeddedFile.Elements.SetName("/Type", "/EmbeddedFile");
                embeddedFile.Elements.SetName("/Subtype", "/text/xml");
                embeddedFile.Elements["/Params"] = parameters;
                embeddedFile.CreateStream(xml);
                // Registered as an indirect object so that the EF dictionary below can reference
                // it through both /F and /UF.
                document.Internals.AddObject(embeddedFile);

                var files = new PdfDictionary(document);
                files.Elements.SetReference("/F", embeddedFile);
                files.Elements.SetReference("/UF", embeddedFile);

                var fileSpecification = new PdfDictionary(document);
                fileSpecification.Elements.SetName("/Type", "/Filespec");
                fileSpecification.Elements.SetString("/F", AttachmentName);
                fileSpecification.Elements.SetString("/UF", AttachmentName);
                fileSpecification.Elements.SetString("/Desc", "Rechnung (EN 16931, Cross Industry Invoice)");
                fileSpecification.Elements.SetName("/AFRelationship", "/Alternative");
                fileSpecification.Elements["/EF"] = files;
                // Also made indirect, because both the EmbeddedFiles name tree and the catalog's
                // AF array refer to it.
                document.Internals.AddObject(fileSpecification);

                PdfDictionary catalog = document.Internals.Catalog;
                // An existing Names dictionary is reused so its other entries stay; a new one is
                // created when the catalog has none.
                PdfDictionary names = catalog.Elements.GetDictionary("/Names");
                if (names == null)
                {
                    names = new PdfDictionary(document);
                    catalog.Elements["/Names"] = names;
                }

                // A fresh name tree holding this single name and file pair replaces any
                // EmbeddedFiles entry, and AF below is replaced the same way. This is how an
                // invoice file attached earlier drops out.
                var embeddedFiles = new PdfDictionary(document);
                embeddedFiles.Elements["/Names"] = new PdfArray(document, new PdfString(AttachmentName), fileSpecification.Reference);
                names.Elements["/EmbeddedFiles"] = embeddedFiles;
                catalog.Elements["/AF"] = new PdfArray(document, fileSpecification.Reference);

                using (var output = new MemoryStream())
                {
                    document.Save(output, false);
                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// The invoice as Cross Industry Invoice document; the validator checks this.
        /// </summary>
        internal XDocument ToXml()
        {
            // Builds the header blocks first. A Ram call with only element content still yields
            // its element, while string-valued fields such as BuyerReference drop out when empty.
            var agreement = Ram("ApplicableHeaderTradeAgreement",
                Ram("BuyerReference", BuyerReference),
                Party("SellerTradeParty", Seller),
                Party("BuyerTradeParty", Buyer));

            // The delivery block is always written; it is empty when no delivery date is set.
            var delivery = Ram("ApplicableHeaderTradeDelivery",
                DeliveryDate == default ? null : Ram("ActualDeliverySupplyChainEvent", Date("OccurrenceDateTime", DeliveryDate)));

            // Children come out in argument order, so moving an argument moves the element in the
            // written sequence.
            var settlement = Ram("ApplicableHeaderTradeSettlement",
                Ram("PaymentReference", PaymentReference),
                Ram("InvoiceCurrencyCode", Currency),
                _paymentMeans,
                _taxes.Select(t => Ram("ApplicableTradeTax",
                    Amount("CalculatedAmount", t.Amount),
                    Ram("TypeCode", "VAT"),
                    Amount("BasisAmount", t.BasisAmount),
                    TaxCategoryAndRate(t.TaxRate))),
                _allowances.Select(a => Allowance(a)),
                PaymentTerms(),
                Ram("SpecifiedTradeSettlementHeaderMonetarySummation",
                    Amount("LineTotalAmount", LineTotalAmount),
                    Amount("AllowanceTotalAmount", AllowanceTotalAmount),
                    Amount("TaxBasisTotalAmount", TaxBasisTotal),
                    new XElement(RamNs + "TaxTotalAmount", new XAttribute("currencyID", Currency), Format(TaxTotal)),
                    Amount("GrandTotalAmount", GrandTotal),
                    Amount("TotalPrepaidAmount", PaidAmount),
                    Amount("DuePayableAmount", DuePayable)),
                PreceedingInvoice == null ? null : Ram("InvoiceReferencedDocument",
                    Ram("IssuerAssignedID", PreceedingInvoice.Id),
                    new XElement(RamNs + "FormattedIssueDateTime",
                        new XElement(QdtNs + "DateTimeString", new XAttribute("format", "102"), PreceedingInvoice.IssueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture)))));

            // The context ID names the profile, and the header holds the number, type code, issue
            // date and notes. Line items come before the agreement, delivery and settlement blocks
            // in the transaction.
            return new XDocument(new XDeclaration("1.0", "UTF-8", null),
                new XElement(RsmNs + "CrossIndustryInvoice",
                    new XAttribute(XNamespace.Xmlns + "rsm", RsmNs),
                    new XAttribute(XNamespace.Xmlns + "qdt", QdtNs),
                    new XAttribute(XNamespace.Xmlns + "ram", RamNs),
                    new XAttribute(XNamespace.Xmlns + "udt", UdtNs),
                    new XElement(RsmNs + "ExchangedDocumentContext",
                        Ram("GuidelineSpecifiedDocumentContextParameter", Ram("ID", "urn:cen.eu:en16931:2017#conformant#urn:factur-x.eu:1p0:" + _profile.ToString().ToLowerInvariant()))),
                    new XElement(RsmNs + "ExchangedDocument",
                        Ram("ID", InvoiceNumber),
                        // Document type code (UNTDID 1001): 380 commercial invoice, 381 credit note.
                        Ram("TypeCode", Type == InvoiceType.CrediInvoice ? "381" : "380"),
                        IssueDate == default ? null : Date("IssueDateTime", IssueDate),
                        _notes.Select(n => Ram("IncludedNote", Ram("Content", n.Text), Ram("SubjectCode", n.SubjectCode)))),
                    new XElement(RsmNs + "SupplyChainTradeTransaction",
                        _lines.Select(Line),
                        agreement,
                        delivery,
                        settlement)));
        }

        /// <summary>
        /// Builds one IncludedSupplyChainTradeLineItem from a LineItem; its notes and allowances
        /// keep the order in which they were added.
        /// </summary>
        private XElement Line(LineItem item)
        {
            return Ram("IncludedSupplyChainTradeLineItem",
                Ram("AssociatedDocumentLineDocument",
                    Ram("LineID", item.LineId),
                    item.Notes.Select(n => Ram("IncludedNote", Ram("Content", n)))),
                Ram("SpecifiedTradeProduct",
                    Ram("SellerAssignedID", item.ProductId),
                    Ram("Name", item.ProductName),
                    Ram("Description", item.ProductDescription)),
                Ram("SpecifiedLineTradeAgreement",
                    Ram("NetPriceProductTradePrice", Amount("ChargeAmount", item.TradePrice))),
                Ram("SpecifiedLineTradeDelivery",
                    new XElement(RamNs + "BilledQuantity", new XAttribute("unitCode", item.QuantityUnit ?? ""), item.Quantity.ToString("0.0000", CultureInfo.InvariantCulture))),
                Ram("SpecifiedLineTradeSettlement",
                    Ram("ApplicableTradeTax", Ram("TypeCode", "VAT"), TaxCategoryAndRate(item.TaxRate)),
                    // An allowance of nothing is left out.
                    item.Allowances.Where(a => a.Amount != 0).Select(Allowance),
                    Ram("SpecifiedTradeSettlementLineMonetarySummation", Amount("LineTotalAmount", item.Total))));
        }

        /// <summary>
        /// Returns null for a null party, which LINQ to XML ignores as content, so that party
        /// element is simply missing.
        /// </summary>
        private XElement Party(string name, TradeParty party)
        {
            if (party == null)
            {
                return null;
            }

            // The phone and email wrappers are always built, then dropped by NonEmpty when their
            // inner Ram received no text.
            XElement contact = Ram("DefinedTradeContact",
                Ram("PersonName", party.ContactName),
                NonEmpty(Ram("TelephoneUniversalCommunication", Ram("CompleteNumber", party.ContactPhone))),
                NonEmpty(Ram("EmailURIUniversalCommunication", Ram("URIID", party.ContactEmail))));
            XElement address = Ram("PostalTradeAddress",
                Ram("PostcodeCode", party.Postcode),
                Ram("LineOne", party.AddressLine1),
                Ram("LineTwo", party.AddressLine2),
                Ram("LineThree", party.AddressLine3),
                Ram("CityName", party.City),
                Ram("CountryID", party.Country));

            return Ram(name,
                Ram("ID", party.Id),
                Ram("Name", party.Name),
                NonEmpty(contact),
                NonEmpty(address),
                string.IsNullOrEmpty(party.ElectronicAdress) ? null : Ram("URIUniversalCommunication",
                    new XElement(RamNs + "URIID", new XAttribute("schemeID", party.ElectronicAdressType ?? "EM"), party.ElectronicAdress)),
                TaxRegistration("VA", party.VatId),
                TaxRegistration("FC", party.VatNumber));
        }

        /// <summary>
        /// A non-empty id gives SpecifiedTaxRegistration holding an ID with the given schemeID
        /// attribute. An empty id returns null, so nothing is written.
        /// </summary>
        private static XElement TaxRegistration(string scheme, string id)
        {
            return string.IsNullOrEmpty(id) ? null : Ram("SpecifiedTaxRegistration", new XElement(RamNs + "ID", new XAttribute("schemeID", scheme), id));
        }

        /// <summary>
        /// ChargeIndicator is always false, so every entry is an allowance and never a charge.
        /// ReasonCode and Reason drop out when empty.
        /// </summary>
        private static XElement Allowance(AllowanceCharge allowance)
        {
            return Ram("SpecifiedTradeAllowanceCharge",
                Ram("ChargeIndicator", new XElement(UdtNs + "Indicator", "false")),
                Amount("ActualAmount", allowance.Amount),
                Ram("ReasonCode", allowance.ReasonCode),
                Ram("Reason", allowance.Reason),
                allowance.TaxRate == null ? null : Ram("CategoryTradeTax", Ram("TypeCode", "VAT"), TaxCategoryAndRate(allowance.TaxRate)));
        }

        /// <summary>
        /// A null rate yields nothing: CategoryCode goes through the string overload of Ram and is
        /// dropped, and the rate condition is false.
        /// </summary>
        private static IEnumerable<XElement> TaxCategoryAndRate(TaxRate rate)
        {
            yield return Ram("CategoryCode", rate?.CategoryCode);
            // Not subject to VAT carries no rate.
            if (rate?.Category == TaxCategory.StandardRated)
            {
                yield return Ram("RateApplicablePercent", rate.Rate.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Loops at least once so that a due date without discount terms still gets a terms block.
        /// Example: a due date and two terms (14 days at 2, 30 days at 1) give two blocks, the
        /// first with the due date plus 14 and "2.00", the second with 30 and "1.00". With no due
        /// date and no terms, nothing is yielded, because the single empty block fails HasElements.
        /// </summary>
        private IEnumerable<XElement> PaymentTerms()
        {
            // The due date goes into the first terms, each discount term into terms of its own.
            for (int i = 0; i < Math.Max(1, _discountTerms.Count); i++)
            {
                XElement terms = Ram("SpecifiedTradePaymentTerms",
                    i > 0 || DueDate == default ? null : Date("DueDateDateTime", DueDate),
                    i >= _discountTerms.Count ? null : Ram("ApplicableTradePaymentDiscountTerms",
                        new XElement(RamNs + "BasisPeriodMeasure", new XAttribute("unitCode", "DAY"), _discountTerms[i].Days),
                        Ram("CalculationPercent", _discountTerms[i].Percent.ToString("0.00", CultureInfo.InvariantCulture))));
                if (terms.HasElements)
                {
                    yield return terms;
                }
            }
        }

        private static XElement Date(string name, DateTime date)
        {
            return Ram(name, new XElement(UdtNs + "DateTimeString", new XAttribute("format", "102"), date.ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Never dropped, because Format always returns digits, so amount elements are always
        /// written.
        /// </summary>
        private static XElement Amount(string name, decimal amount)
        {
            return Ram(name, Format(amount));
        }

        /// <summary>
        /// Rounds to two places, half away from zero, in invariant culture: 2.345 gives "2.35",
        /// -2.345 gives "-2.35", and 7 gives "7.00".
        /// </summary>
        private static string Format(decimal amount)
        {
            return Math.Round(amount, 2, MidpointRounding.AwayFromZero).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A ram: element with text; left out (null) when the text is empty.
        /// </summary>
        private static XElement Ram(string name, string text)
        {
            // Overload resolution picks this one whenever the second argument is typed string, so
            // a null or empty value removes the whole element.
            return string.IsNullOrEmpty(text) ? null : new XElement(RamNs + name, text);
        }

        /// <summary>
        /// Always creates the element. Null content is ignored, and sequences such as those from
        /// Select or TaxCategoryAndRate are added item by item.
        /// </summary>
        private static XElement Ram(string name, params object[] content)
        {
            return new XElement(RamNs + name, content);
        }

        /// <summary>
        /// The element, or null when nothing was put into it.
        /// </summary>
        private static XElement NonEmpty(XElement element)
        {
            // Looks at child elements only, so an element holding just text would count as empty;
            // it is applied to wrapper elements only.
            return element.HasElements ? element : null;
        }

        /// <summary>
        /// A StringWriter reports UTF-16 by default, which XDocument.Save would write into the
        /// declaration. This one reports UTF-8 without a byte order mark, matching the
        /// Encoding.UTF8 bytes that AttachToPdf produces.
        /// </summary>
        private sealed class Utf8StringWriter : StringWriter
        {
            /// <summary>
            /// Uses the invariant culture as the format provider, so the current culture does not
            /// affect what the writer formats.
            /// </summary>
            public Utf8StringWriter() : base(CultureInfo.InvariantCulture)
            {
            }

            public override Encoding Encoding => new UTF8Encoding(false);
        }
    }
}

// Namespaces the product imports (InvoiceAndDocumentEnums.cs, Article.cs) without using a member of them.
namespace Zendania.A55.ERechnung.CII { }

namespace Zendania.A55.ERechnung.Unece.Codes { }
