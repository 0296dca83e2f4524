// Zendania.A55.ERechnung.Validation: the e-invoice library's validator, with the members Entities/Invoice.cs calls.
// It checks the Cross Industry Invoice that ERechnung writes against the EN 16931
// business rules that the invoice's data can break (parties, addresses, identifiers, dates, line, document and VAT
// sums), and the address rules of the German CIUS (XRechnung: city and post code of seller and buyer), and reports
// each failure with the rule's message and the XPath of the element it concerns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Zendania.A55.ERechnung.Validation
{
    /// <summary>
    /// Describes one failed business rule and where in the generated invoice XML it was found.
    /// </summary>
    public class ValidationError
    {
        /// <summary>
        /// Always written as "[rule]-text" by Validate's Check helper, for example "[BR-02]-An
        /// Invoice shall have an Invoice number (BT-1).".
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// XPath built by PathOf for the element the rule concerns. A step gets a 1-based position
        /// only when siblings share its name.
        /// </summary>
        public string Location { get; set; }
    }

    public class ValidationResult
    {
        /// <summary>
        /// Errors are added in the order Validate runs its checks. Nothing removes them.
        /// </summary>
        public List<ValidationError> Errors { get; } = new List<ValidationError>();

        /// <summary>
        /// True only when no check failed; an empty error list means valid.
        /// </summary>
        public bool IsValid()
        {
            return Errors.Count == 0;
        }
    }

    public class ERechnungValidator
    {
        /// <summary>
        /// Only the "ram" prefix is registered, so every path given to Find, Has or Amount uses
        /// ram: steps. The rsm-level elements are reached with Element and ERechnung.RsmNs instead.
        /// </summary>
        private static readonly XmlNamespaceManager Namespaces = CreateNamespaces();

        public ValidationResult Validate(ERechnung document)
        {
            var result = new ValidationResult();
            // The document is serialized once, and every check reads that XML, so what is checked
            // is what ToXml writes rather than the object's properties.
            XElement invoice = document.ToXml().Root;
            XElement exchanged = invoice.Element(ERechnung.RsmNs + "ExchangedDocument");
            XElement transaction = invoice.Element(ERechnung.RsmNs + "SupplyChainTradeTransaction");
            // Find tolerates a null context and returns null, so a missing agreement or settlement
            // yields null here instead of throwing.
            XElement agreement = Find(transaction, "ram:ApplicableHeaderTradeAgreement");
            XElement settlement = Find(transaction, "ram:ApplicableHeaderTradeSettlement");
            XElement totals = Find(settlement, "ram:SpecifiedTradeSettlementHeaderMonetarySummation");

            // Local helper that captures result. PathOf runs only when a check fails, which lets
            // callers pass a null location for checks that cannot fail when that element is
            // absent.
            void Check(bool valid, XElement at, string rule, string message)
            {
                if (!valid)
                {
                    result.Errors.Add(new ValidationError { Message = $"[{rule}]-{message}", Location = PathOf(at) });
                }
            }

            Check(Has(exchanged, "ram:ID"), exchanged, "BR-02", "An Invoice shall have an Invoice number (BT-1).");
            Check(Has(exchanged, "ram:IssueDateTime"), exchanged, "BR-03", "An Invoice shall have an Invoice issue date (BT-2).");

            XElement seller = Find(agreement, "ram:SellerTradeParty");
            XElement buyer = Find(agreement, "ram:BuyerTradeParty");
            // When the party is missing, the error points at the trade agreement, so the location
            // passed to PathOf is never null.
            Check(Has(seller, "ram:Name"), seller ?? agreement, "BR-06", "An Invoice shall contain the Seller name (BT-27).");
            Check(Has(buyer, "ram:Name"), buyer ?? agreement, "BR-07", "An Invoice shall contain the Buyer name (BT-44).");
            Check(Has(seller, "ram:PostalTradeAddress"), seller ?? agreement, "BR-08", "An Invoice shall contain the Seller postal address (BG-5).");
            // Passes when there is no seller address, since BR-08 already reports that. It fails
            // only when the address exists, so its location is never null on failure.
            Check(!Has(seller, "ram:PostalTradeAddress") || Has(seller, "ram:PostalTradeAddress/ram:CountryID"), Find(seller, "ram:PostalTradeAddress"), "BR-09", "The Seller postal address (BG-5) shall contain a Seller country code (BT-40).");
            Check(Has(buyer, "ram:PostalTradeAddress"), buyer ?? agreement, "BR-10", "An Invoice shall contain the Buyer postal address (BG-8).");
            Check(!Has(buyer, "ram:PostalTradeAddress") || Has(buyer, "ram:PostalTradeAddress/ram:CountryID"), Find(buyer, "ram:PostalTradeAddress"), "BR-11", "The Buyer postal address shall contain a Buyer country code (BT-55).");

            void CheckAddress(XElement party, string role, string cityRule, string cityTerm, string postcodeRule, string postcodeTerm)
            {
                // German CIUS: an address given names its city and post code.
                XElement address = Find(party, "ram:PostalTradeAddress");
                // A missing address passes both checks, which keeps the null address out of
                // PathOf.
                Check(address == null || Has(address, "ram:CityName"), address, cityRule, $"Das Element \"{role} city\" ({cityTerm}) muss übermittelt werden.");
                Check(address == null || Has(address, "ram:PostcodeCode"), address, postcodeRule, $"Das Element \"{role} post code\" ({postcodeTerm}) muss übermittelt werden.");
            }

            CheckAddress(seller, "Seller", "BR-DE-3", "BT-37", "BR-DE-4", "BT-38");
            CheckAddress(buyer, "Buyer", "BR-DE-8", "BT-52", "BR-DE-9", "BT-53");
            // Accepts either the seller's own ID or a tax registration ID whose schemeID is VA.
            // Has treats an empty element as absent.
            Check(Has(seller, "ram:ID") || Has(seller, "ram:SpecifiedTaxRegistration/ram:ID[@schemeID='VA']"), seller ?? agreement, "BR-CO-26",
                "In order for the buyer to automatically identify a supplier, the Seller identifier (BT-29), the Seller legal registration identifier (BT-30) and/or the Seller VAT identifier (BT-31) shall be present.");

            List<XElement> lines = transaction.Elements(ERechnung.RamNs + "IncludedSupplyChainTradeLineItem").ToList();
            // The location is the transaction element, because there is no line to point at.
            Check(lines.Count > 0, transaction, "BR-16", "An Invoice shall have at least one Invoice line (BG-25).");
            foreach (XElement line in lines)
            {
                Check(Has(line, "ram:AssociatedDocumentLineDocument/ram:LineID"), line, "BR-21", "Each Invoice line (BG-25) shall have an Invoice line identifier (BT-126).");
                Check(Has(line, "ram:SpecifiedTradeProduct/ram:Name"), line, "BR-25", "Each Invoice line (BG-25) shall contain the Item name (BT-153).");
            }

            // Document sums.
            decimal lineSum = lines.Sum(l => Amount(l, "ram:SpecifiedLineTradeSettlement/ram:SpecifiedTradeSettlementLineMonetarySummation/ram:LineTotalAmount") ?? 0);
            List<XElement> allowances = settlement.Elements(ERechnung.RamNs + "SpecifiedTradeAllowanceCharge").ToList();
            List<XElement> breakdown = settlement.Elements(ERechnung.RamNs + "ApplicableTradeTax").ToList();
            // These stay nullable, so a missing or unparsable total makes its equality check fail.
            // Decimal equality is numeric, so 150 equals 150.00.
            decimal? lineTotal = Amount(totals, "ram:LineTotalAmount");
            decimal allowanceTotal = Amount(totals, "ram:AllowanceTotalAmount") ?? 0;
            decimal? basisTotal = Amount(totals, "ram:TaxBasisTotalAmount");
            decimal taxTotal = Amount(totals, "ram:TaxTotalAmount") ?? 0;
            decimal? grandTotal = Amount(totals, "ram:GrandTotalAmount");
            decimal? duePayable = Amount(totals, "ram:DuePayableAmount");
            // With the sample lines, a LineTotalAmount of 150 passes, while 149.99 or no value
            // fails.
            Check(lineTotal == lineSum, totals, "BR-CO-10", "Sum of Invoice line net amount (BT-106) = Σ Invoice line net amount (BT-131).");
            Check(allowanceTotal == allowances.Sum(a => Amount(a, "ram:ActualAmount") ?? 0), totals, "BR-CO-11", "Sum of allowances on document level (BT-107) = Σ Document level allowance amount (BT-92).");
            Check(basisTotal == lineSum - allowanceTotal, totals, "BR-CO-13", "Invoice total amount without VAT (BT-109) = Σ Invoice line net amount (BT-131) - Sum of allowances on document level (BT-107) + Sum of charges on document level (BT-108).");
            Check(taxTotal == breakdown.Sum(t => Amount(t, "ram:CalculatedAmount") ?? 0), totals, "BR-CO-14", "Invoice total VAT amount (BT-110) = Σ VAT category tax amount (BT-117).");
            Check(grandTotal == basisTotal + taxTotal, totals, "BR-CO-15", "Invoice total amount with VAT (BT-112) = Invoice total amount without VAT (BT-109) + Invoice total VAT amount (BT-110).");
            // A missing TotalPrepaidAmount counts as 0. For example, a grand total of 119.00 with
            // 19.00 prepaid requires DuePayableAmount 100.00.
            Check(duePayable == grandTotal - (Amount(totals, "ram:TotalPrepaidAmount") ?? 0), totals, "BR-CO-16", "Amount due for payment (BT-115) = Invoice total amount with VAT (BT-112) -Paid amount (BT-113) +Rounding amount (BT-114).");
            // A missing due amount compares as not positive and passes. With 119.00 due, a
            // SpecifiedTradePaymentTerms element with non-empty text is required.
            Check(!(duePayable > 0) || Has(settlement, "ram:SpecifiedTradePaymentTerms"), settlement, "BR-CO-25", "In case the Amount due for payment (BT-115) is positive, either the Payment due date (BT-9) or the Payment terms (BT-20) shall be present.");
            Check(breakdown.Count > 0, settlement, "BR-CO-18", "An Invoice shall at least have one VAT breakdown group (BG-23).");

            // VAT breakdown: one per category and rate used, its basis the lines less the allowances of that category
            // and rate, its tax the basis times the rate (less than 1 off either way where standard rated, as the lines' tax
            // is rounded line by line; zero where not subject to VAT).
            var used = lines.Select(l => Find(l, "ram:SpecifiedLineTradeSettlement/ram:ApplicableTradeTax")).Concat(allowances.Select(a => Find(a, "ram:CategoryTradeTax")));
            // Distinct keys give one check per category and rate. For example, two lines at S 19
            // and one at S 7 produce "S 19.00" and "S 7.00".
            foreach (string key in used.Select(TaxKey).Where(k => k != null).Distinct())
            {
                // Keys are compared as formatted strings, so a breakdown rate of 19 matches a line
                // rate of 19.000.
                XElement group = breakdown.FirstOrDefault(t => TaxKey(t) == key);
                // The category is the key text before the space, for example "S" from "S 19.00" or
                // "O" from "O".
                string category = key.Split(' ')[0];
                Check(group != null, settlement, $"BR-{category}-01", $"An Invoice that contains an Invoice line or a Document level allowance where the VAT category code is \"{category}\" shall contain in the VAT breakdown (BG-23) at least one VAT category code (BT-118) equal to \"{category}\" with the same VAT rate.");
            }

            foreach (XElement group in breakdown)
            {
                string key = TaxKey(group);
                string category = key?.Split(' ')[0];
                decimal basis = Amount(group, "ram:BasisAmount") ?? 0;
                // Expected basis for this group: net amounts of lines with the same category and
                // rate, minus allowances with the same category and rate. Lines at 100.00 and
                // 50.00 with a 10.00 allowance give 140.00.
                decimal expectedBasis = lines.Where(l => TaxKey(Find(l, "ram:SpecifiedLineTradeSettlement/ram:ApplicableTradeTax")) == key)
                    .Sum(l => Amount(l, "ram:SpecifiedLineTradeSettlement/ram:SpecifiedTradeSettlementLineMonetarySummation/ram:LineTotalAmount") ?? 0)
                    - allowances.Where(a => TaxKey(Find(a, "ram:CategoryTradeTax")) == key).Sum(a => Amount(a, "ram:ActualAmount") ?? 0);
                // Equality is exact. The actual basis is taken as 0 when the group has none.
                Check(basis == expectedBasis, group, $"BR-{category}-08", "The VAT category taxable amount (BT-116) in a VAT breakdown (BG-23) shall equal the sum of Invoice line net amounts (BT-131) minus the sum of Document level allowance amounts (BT-92) of that VAT category code and VAT rate.");
                // The rate counts only for category S. Every other category gets rate 0, so its
                // expected tax is 0.
                decimal rate = category == "S" ? Amount(group, "ram:RateApplicablePercent") ?? 0 : 0;
                // Expected tax is rounded to cents with halves away from zero. For example, 33.33
                // at 19 percent is 6.3327, which rounds to 6.33.
                decimal tax = Amount(group, "ram:CalculatedAmount") ?? 0, expectedTax = Math.Round(basis * rate / 100, 2, MidpointRounding.AwayFromZero);
                // Standard rated groups pass when within 1 of the expected tax (6.80 against 6.33
                // passes). Other categories must match 0 exactly.
                Check(category == "S" ? Math.Abs(tax - expectedTax) < 1 : tax == expectedTax, group, $"BR-{category}-09",
                    category == "S" ? "The VAT category tax amount (BT-117) in a VAT breakdown (BG-23) where VAT category code (BT-118) is \"Standard rated\" shall equal the VAT category taxable amount (BT-116) multiplied by the VAT category rate (BT-119)."
                                    : $"The VAT category tax amount (BT-117) in a VAT breakdown (BG-23) where the VAT category code (BT-118) is \"{category}\" shall be 0 (zero).");
            }

            return result;
        }

        /// <summary>
        /// VAT category code and rate of a tax element, e.g. "S 19.00" or "O".
        /// </summary>
        private static string TaxKey(XElement tax)
        {
            // The explicit string cast of XElement gives null for a missing element, so a null tax
            // element also yields a null key.
            string category = (string)Find(tax, "ram:CategoryCode");
            if (category == null)
            {
                return null;
            }

            // A rate that is missing or unparsable leaves the key as the bare category code.
            decimal? rate = Amount(tax, "ram:RateApplicablePercent");
            // Fixed two decimals in the invariant culture make 19, 19.0 and 19.000 all produce "S
            // 19.00".
            return rate.HasValue ? $"{category} {rate.Value.ToString("0.00", CultureInfo.InvariantCulture)}" : category;
        }

        private static XElement Find(XElement context, string path)
        {
            // Returns the first match of the path, or null when the context or the match is
            // missing.
            return context?.XPathSelectElement(path, Namespaces);
        }

        private static bool Has(XElement context, string path)
        {
            // The string cast joins all descendant text. A missing element, or one whose text is
            // empty, counts as absent.
            return !string.IsNullOrEmpty((string)Find(context, path));
        }

        private static decimal? Amount(XElement context, string path)
        {
            string text = (string)Find(context, path);
            // NumberStyles.Number in the invariant culture accepts a sign, a dot as the decimal
            // separator and comma group separators. Missing or unparsable text gives null, which
            // callers either keep or replace with 0.
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value : (decimal?)null;
        }

        /// <summary>
        /// XPath of the element, with a position where siblings share its name.
        /// </summary>
        private static string PathOf(XElement element)
        {
            // AncestorsAndSelf lists from the element up to the root. Reversing it builds the path
            // root first.
            return string.Concat(element.AncestorsAndSelf().Reverse().Select(e =>
            {
                // Each step uses the prefix that the document itself declares for the element's
                // namespace.
                string step = "/" + e.GetPrefixOfNamespace(e.Name.Namespace) + ":" + e.Name.LocalName;
                List<XElement> siblings = e.Parent?.Elements(e.Name).ToList();
                // For example, the second of several line items becomes
                // ".../ram:IncludedSupplyChainTradeLineItem[2]". A line item with no same-named
                // siblings gets no index.
                return siblings != null && siblings.Count > 1 ? $"{step}[{siblings.IndexOf(e) + 1}]" : step;
            }));
        }

        private static XmlNamespaceManager CreateNamespaces()
        {
            // Built once for the static Namespaces field and shared by every validator instance.
            var namespaces = new XmlNamespaceManager(new NameTable());
            namespaces.AddNamespace("ram", ERechnung.RamNs.NamespaceName);
            return namespaces;
        }
    }
}
