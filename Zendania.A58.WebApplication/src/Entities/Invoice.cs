/*
 * Represents an invoice or correction with its positions and derives its discount, net, gross and
 * per-rate tax totals from the article positions, ignoring text positions. TryGetZUGFeRD maps the
 * invoice, issuing company, recipient and positions onto an Extended-profile e-invoice, validates
 * it, returns its UTF-8 XML and can embed it into a PDF file. Before validating, the static
 * validation methods load any missing Company, Recipient and ReleationshipInvoice from a fresh
 * DatabaseContext, and afterwards they set those navigations to null again. The Update overloads
 * merge edited positions into the tracked collection, and GetChangeTrackProtocol builds a history
 * from change-track rows keyed by this invoice's Id.
 */
using Zendania.A55.ERechnung;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Text;
using ERechnungValidator = Zendania.A55.ERechnung.Validation.ERechnungValidator;
using XRechnung = Zendania.A55.ERechnung.ERechnung;

namespace Zendania.A58.WebApplication.Entities
{
    using TaxRate = Zendania.A55.ERechnung.TaxRate;

    /// <summary>
    /// Besides the per-property checks, a class-level CustomValidation runs XRechnungValidation, so
    /// saving an invoice also requires that it can be exported as a valid e-invoice.
    /// </summary>
    [Description("Beleg")]
    [CustomValidation(typeof(Invoice), nameof(XRechnungValidation))]
    public class Invoice
    {
        /// <summary>
        /// One validator instance is shared by all invoices, because the field is static.
        /// </summary>
        private static readonly ERechnungValidator ERechnungValidator = new ERechnungValidator();

        /// <summary>
        /// Ausgestellt von 
        /// </summary>
        [Required]
        [Display(Name = "Betrieb")]
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Verknüpfung zu einem anderen Beleg
        /// </summary>
        [Display(Name = "Beziehung")]
        [CustomValidation(typeof(Invoice), nameof(ReleationshipInvoiceIdValidation))]
        public Guid? ReleationshipInvoiceId { get; set; }

        /// <summary>
        /// Derived from ReleationshipInvoiceId only, so it is true even when the linked invoice has
        /// not been loaded.
        /// </summary>
        [Display(Name = "Beziehung")]
        public bool HasReleationship => ReleationshipInvoiceId.HasValue;

        /// <summary>
        /// Pdf-Datei mit eingebettetem XRchenung-XML (XRechnung, ZUGFeRD etc.)
        /// </summary>
        [Display(Name = "Dokument")]
        [Index("IX_DocumentId")]
        public Guid? DocumentId { get; set; }

        /// <summary>
        /// Belegart
        /// </summary>
        [Display(Name = "Belegart")]
        public InvoiceType InvoiceType { get; set; }

        /// <summary>
        /// Festschreibung
        /// </summary>
        [Display(Name = "Festgeschrieben")]
        public bool IsCommitted { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [ChangeTrackSearchKey(ChangeTrackSearchKey.A)]
        [Display(Name = "Id")]
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Belegdatum
        /// </summary>
        [Display(Name = "Belegdatum")]
        public DateTime DateOfInvoice { get; set; } = DateTime.Now;

        /// <summary>
        /// Leistungsdatum
        /// </summary>
        [Display(Name = "Leistungsdatum")]
        [CustomValidation(typeof(Invoice), nameof(DateOfServiceValidation))]
        public DateTime DateOfService { get; set; } = DateTime.Now;

        /// <summary>
        /// Fälligkeitsdatum
        /// </summary>
        [Display(Name = "Fälligkeitsdatum")]
        public DateTime DueDate => DateOfInvoice.AddDays(DaysDueDate);

        /// <summary>
        /// Cash Discount Date
        /// </summary>
        [Display(Name = "Skontoziel")]
        public DateTime? CashDiscountDate
        {
            // Both target dates count days from DateOfInvoice, not from DateOfService: with an
            // invoice dated 1 March, DaysDueDate 30 gives a due date of 31 March.
            get
            {
                // A zero discount rate means no discount date at all, even when DaysCashDiscount
                // is set.
                if (CashDiscount == 0)
                {
                    return null;
                }

                // Example: an invoice dated 1 March with DaysCashDiscount 10 gives 11 March.
                return DateOfInvoice.AddDays(DaysCashDiscount);
            }
        }

        /// <summary>
        /// Belegnummer
        /// </summary>
        [Required]
        [Display(Name = "Nummer")]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// An
        /// </summary>
        [Required]
        [Display(Name = "Empfänger")]
        [CustomValidation(typeof(Invoice), nameof(RecipientValidation))]
        public Guid RecipientId { get; set; }

        /// <summary>
        /// Referenz
        /// </summary>
        [Display(Name = "Referenz")]
        public string Reference { get; set; }

        /// <summary>
        /// Fälligkeit in Tagen
        /// </summary>
        [Display(Name = "Fälligkeit")]
        [Range(0, int.MaxValue)]
        public int DaysDueDate { get; set; }

        /// <summary>
        /// Skontoprozent
        /// </summary>
        [Display(Name = "Skontosatz")]
        [Range(0, 100)]
        public decimal CashDiscount { get; set; }

        /// <summary>
        /// Skontoziel in Tagen
        /// </summary>
        [Display(Name = "Skontoziel")]
        [Range(0, int.MaxValue)]
        [CustomValidation(typeof(Invoice), nameof(DaysCashDiscountValidation))]
        public int DaysCashDiscount { get; set; }

        /// <summary>
        /// Zahlungsbedingungen
        /// </summary>
        [Display(Name = "Zahlungsart")]
        public PaymentType PaymentType { get; set; }

        /// <summary>
        /// Kopftext
        /// </summary>
        [Display(Name = "Kopftext")]
        public string Header { get; set; }

        /// <summary>
        /// Fußtext
        /// </summary>
        [Display(Name = "Fußtext")]
        public string Footer { get; set; }

        /// <summary>
        /// Rabatt
        /// </summary>
        [Display(Name = "Gesamtsumme (Rabatt)")]
        public decimal DiscountTotal => Positions.Where(p => p.PositionType == PositionType.Article).Sum(p => p.Discount);

        /// <summary>
        /// Netto
        /// </summary>
        [Display(Name = "Gesamtsumme (Netto)")]
        public decimal NetTotal => GetNetTotal();

        /// <summary>
        /// Brutto
        /// </summary>
        [Display(Name = "Gesamtsumme (Brutto)")]
        public decimal GrossTotal => GetGrossTotal();

        /// <summary>
        /// Umsatzsteuer
        /// </summary>
        [Display(Name = "Gesamtsumme (Steuer)")]
        public decimal TaxTotal => GrossTotal - NetTotal;

        /// <summary>
        /// Umsatzsteuergruppen
        /// </summary>
        [Display(Name = "Steuersummen")]
        public IEnumerable<TaxTotal> TaxTotals => GetTaxTotals();

        /// <summary>
        /// Positionen
        /// </summary>
        [Display(Name = "Positionen")]

        [CustomValidation(typeof(Invoice), nameof(PositionsValidation))]

        public virtual ICollection<Position> Positions { get; set; } = new HashSet<Position>();

        /// <summary>
        /// Ausgestellt von
        /// </summary>
        [ForeignKey(nameof(CompanyId))]
        [Display(Name = "Betrieb")]
        public virtual Company Company { get; set; }

        /// <summary>
        /// Ausgestellt für
        /// </summary>
        [ForeignKey(nameof(RecipientId))]
        [Display(Name = "Empfänger")]
        public virtual Customer Recipient { get; set; }

        /// <summary>
        /// Verknüpfung zu einem anderen Beleg
        /// </summary>
        [ForeignKey(nameof(ReleationshipInvoiceId))]
        [Display(Name = "Beziehung")]
        public virtual Invoice ReleationshipInvoice { get; set; }

        /// <summary>
        /// Netto
        /// </summary>
        private decimal GetNetTotal(int decimals = 2)
        {
            // Sums unrounded position net totals over article positions and rounds only the sum,
            // to two decimals by default. If Positions is null this throws, because no null check
            // comes first.
            return Math.Round(Positions.Where(p => p.PositionType == PositionType.Article).Sum(p => p.NetTotal), decimals);
        }

        /// <summary>
        /// Brutto
        /// </summary>
        private decimal GetGrossTotal(int decimals = 2)
        {
            // Rounded the same way as the net total, so TaxTotal is the difference of two rounded
            // sums. It can differ by a cent from the sum of the unrounded group values in
            // TaxTotals.
            return Math.Round(Positions.Where(p => p.PositionType == PositionType.Article).Sum(p => p.GrossTotal), decimals);
        }

        /// <summary>
        /// Umsatzsteuergruppen
        /// </summary>
        private IEnumerable<TaxTotal> GetTaxTotals()
        {
            // Nothing is returned for a null collection or one with only text positions, so
            // callers never see an empty group.
            if (Positions == null || Positions.Count(p => p.PositionType == PositionType.Article) == 0)
            {
                return Enumerable.Empty<TaxTotal>();
            }

            // Groups article positions by the article's tax rate, which requires each Article to
            // be loaded. Basis and Value are unrounded sums of the position totals, and ToList
            // fixes the result at call time.
            return Positions.Where(p => p.PositionType == PositionType.Article).GroupBy(p => p.Article.TaxRate).Select(g => new TaxTotal { Rate = g.First().Article.TaxRate, Basis = g.Sum(p => p.NetTotal), Value = g.Sum(p => p.TaxTotal) }).ToList();
        }

        /// <summary>
        /// Updatet die Positionen
        /// </summary>
        /// <param name="positions"></param>
        public void Update(List<Position> positions)
        {
            // Clear runs on the old collection before the reference is replaced, so anything still
            // holding the old collection sees it empty.
            Positions.Clear();
            Positions = positions;
        }

        /// <summary>
        /// Updatet die Invoice und vorhandene Positionen
        /// </summary>
        /// <param name="positions"></param>
        public void Update(DatabaseContext context, Invoice invoice, List<Position> positions)
        {
            // Löschung bestehender Positionen
            Positions.Where(p => positions.All(tp => tp.Id != p.Id)).ToList().ForEach(ptr =>
            {
                // Removed from the collection and also marked Deleted in the context, so the row
                // is deleted rather than only unlinked from this invoice. ToList above
                // materializes the candidates first, so removing items does not disturb the
                // enumeration.
                Positions.Remove(ptr);
                context.Entry(ptr).State = EntityState.Deleted;

            });

            // Übernahme bestehender und neuer Positionen
            foreach (Position p in positions)
            {
                // Incoming positions are matched to tracked ones by Id. A match gets its values
                // copied into the tracked entity, and an unmatched one is added as new.
                Position target = Positions.FirstOrDefault(m => m.Id == p.Id);
                if (target != null)
                {
                    // The names of the Invoice navigation and the InvoiceId foreign key are passed
                    // along so that the tracked position stays attached to this invoice.
                    p.CopyTo(target, nameof(p.Invoice), nameof(p.InvoiceId));
                }
                else
                {
                    // The incoming object itself is added, not a copy.
                    Positions.Add(p);
                }
            }

            //Übernahme der Invoice Properties
            invoice.CopyTo(this, nameof(invoice.Id), nameof(invoice.InvoiceNumber), nameof(invoice.CompanyId), nameof(invoice.Company), nameof(invoice.DocumentId), nameof(invoice.Recipient), nameof(invoice.Positions), nameof(invoice.ReleationshipInvoice));
        }

        /// <summary>
        /// Erstellt eine Kopie
        /// </summary>
        public Invoice Copy()
        {
            // The copy gets a new Id from the property initializer and the placeholder number, and
            // both dates are reset to the current time. DocumentId, IsCommitted and the navigation
            // properties are not carried over.
            Invoice copy = new Invoice()
            {
                CompanyId = CompanyId,
                ReleationshipInvoiceId = ReleationshipInvoiceId,
                InvoiceType = InvoiceType,
                InvoiceNumber = "0000-00000",
                RecipientId = RecipientId,
                DaysDueDate = DaysDueDate,
                CashDiscount = CashDiscount,
                DaysCashDiscount = DaysCashDiscount,
                PaymentType = PaymentType,
                Header = Header,
                Footer = Footer,
            };

            // Text positions are copied too, each pointing to the copy's Id. The Article
            // navigation itself is not set on the new positions.
            foreach (Position p in Positions)
            {
                // Copied positions get fresh Ids and keep ArticleComplex and VisibleIndex.
                copy.Positions.Add(new Position
                {
                    InvoiceId = copy.Id,
                    VisibleIndex = p.VisibleIndex,

                    PositionType = p.PositionType,
                    Description = p.Description,
                    Quantity = p.Quantity,
                    Discount = p.Discount,
                    ArticleComplex = p.ArticleComplex
                });
            }

            // The copy's positions exist only in memory, and nothing is saved here.
            return copy;
        }

        /// <summary>
        /// Versucht ein ZUGFeRD-Xml zu erhalten
        /// </summary>
        /// <param name="xml"></param>
        public bool TryGetZUGFeRD(out byte[] xml)
        {
            // Builds and validates the XML without touching any file, and the validation messages
            // are discarded.
            return TryGetZUGFeRD(null, out xml, out _);
        }

        /// <summary>
        /// Versucht ein ZUGFeRD-Xml zu erhalten
        /// </summary>
        /// <param name="file"></param>
        /// <param name="xml"></param>
        public bool TryGetZUGFeRD(File file, out byte[] xml)
        {
            // With a PDF file and a recipient whose export type is XRechung, the file's content is
            // replaced by the PDF with the XML attached.
            return TryGetZUGFeRD(file, out xml, out _);
        }

        /// <summary>
        /// Versucht ein ZUGFeRD-Xml zu erhalten
        /// </summary>
        /// <param name="file"></param>
        /// <param name="xml"></param>
        /// <param name="validationErrors"></param>
        private bool TryGetZUGFeRD(File file, out byte[] xml, out IEnumerable<string> validationErrors)
        {
            // These defaults are what a caller sees if an exception is thrown before they are
            // replaced.
            bool result = false;
            xml = new byte[0];
            validationErrors = new List<string>();
            // A correction's net totals are negative (Position.NetTotal); its discounts take the same sign here.
            decimal discountSign = InvoiceType == InvoiceType.Invoice ? 1 : -1;
            // Company, Recipient and each article's Article must be loaded, and a Correction needs
            // ReleationshipInvoice. A null navigation throws and is reported through the catch
            // blocks.
            try
            {
                // LineTotalAmount is the sum before allowances. Example: article positions netting
                // 90 after a 10 discount give a line total of 100, an allowance of 10 and a tax
                // basis of 90. For a correction, net -90 with sign -1 gives a line total of -100
                // and an allowance of -10.
                XRechnung document = new XRechnung(Profile.Extended)
                {
                    InvoiceNumber = InvoiceNumber,
                    BuyerReference = Recipient.LeitwegId ?? Reference ?? "<NICHT DEFINIERT>",
                    Seller = new TradeParty
                    {
                        Id = string.IsNullOrEmpty(Company.VatId) ? Company.NationalVatId : null,
                        Name = Company.AddressData.Label ?? Company.Label,
                        Country = Company.AddressData.CountryCode,
                        Postcode = Company.AddressData.PostCode,
                        City = Company.AddressData.Location,
                        ElectronicAdress = Company.AddressData.EmailAddress,
                        ElectronicAdressType = "EM",
                        VatId = Company.VatId,
                        VatNumber = Company.NationalVatId,
                        ContactName = Company.AddressData.Label ?? Company.Label,
                        ContactEmail = Company.AddressData.EmailAddress,
                        ContactPhone = Company.AddressData.PhoneNumber
                    },
                    Buyer = new TradeParty
                    {
                        Id = Recipient.CustomerNumber,
                        Name = Recipient.AddressData.Label ?? Recipient.Label,
                        Country = Recipient.AddressData.CountryCode,
                        Postcode = Recipient.AddressData.PostCode,
                        City = Recipient.AddressData.Location,
                        VatId = Recipient.VatId,
                        VatNumber = Recipient.NationalVatId,
                        ElectronicAdress = Recipient.AddressData.EmailAddress,
                        ElectronicAdressType = "EM",
                        ContactName = Recipient.AddressData.Label ?? Recipient.Label,
                        ContactEmail = Recipient.AddressData.EmailAddress,
                        ContactPhone = Recipient.AddressData.PhoneNumber
                    },
                    IssueDate = DateOfInvoice,
                    DeliveryDate = DateOfService,
                    DueDate = DueDate,
                    LineTotalAmount = NetTotal + discountSign * DiscountTotal,
                    AllowanceTotalAmount = discountSign * DiscountTotal,
                    TaxTotal = TaxTotal,
                    TaxBasisTotal = NetTotal,
                    GrandTotal = GrossTotal
                };
                // The street line is built from street and number and then trimmed, so a missing
                // number leaves no trailing space and a missing street and number give an empty
                // string.
                string seller_line_a = Company.AddressData.AdditionalLineA?.Trim();
                string seller_line_b = Company.AddressData.AdditionalLineB?.Trim();
                string seller_line_c = $"{Company.AddressData.Street} {Company.AddressData.StreetNumber}".Trim();

                switch (!string.IsNullOrEmpty(seller_line_a), !string.IsNullOrEmpty(seller_line_b))
                {
                    case (true, true):
                        document.Seller.AddressLine1 = seller_line_a;
                        document.Seller.AddressLine2 = seller_line_b;
                        document.Seller.AddressLine3 = seller_line_c;
                        break;
                    case (true, false):
                        document.Seller.AddressLine1 = seller_line_a;
                        document.Seller.AddressLine2 = seller_line_c;
                        document.Seller.AddressLine3 = null;
                        break;
                    case (false, true):
                        document.Seller.AddressLine1 = seller_line_b;
                        document.Seller.AddressLine2 = seller_line_c;
                        document.Seller.AddressLine3 = null;
                        break;
                    default:
                        document.Seller.AddressLine1 = seller_line_c;
                        document.Seller.AddressLine2 = null;
                        document.Seller.AddressLine3 = null;
                        break;
                }

                // The buyer address lines follow the same rules as the seller's.
                string buyer_line_a = Recipient.AddressData.AdditionalLineA?.Trim();
                string buyer_line_b = Recipient.AddressData.AdditionalLineB?.Trim();
                string buyer_line_c = $"{Recipient.AddressData.Street} {Recipient.AddressData.StreetNumber}".Trim();

                switch (!string.IsNullOrEmpty(buyer_line_a), !string.IsNullOrEmpty(buyer_line_b))
                {
                    case (true, true):
                        document.Buyer.AddressLine1 = buyer_line_a;
                        document.Buyer.AddressLine2 = buyer_line_b;
                        document.Buyer.AddressLine3 = buyer_line_c;
                        break;
                    case (true, false):
                        document.Buyer.AddressLine1 = buyer_line_a;
                        document.Buyer.AddressLine2 = buyer_line_c;
                        document.Buyer.AddressLine3 = null;
                        break;
                    case (false, true):
                        document.Buyer.AddressLine1 = buyer_line_b;
                        document.Buyer.AddressLine2 = buyer_line_c;
                        document.Buyer.AddressLine3 = null;
                        break;
                    default:
                        document.Buyer.AddressLine1 = buyer_line_c;
                        document.Buyer.AddressLine2 = null;
                        document.Buyer.AddressLine3 = null;
                        break;
                }

                // Only Invoice and Correction set a document type. A correction also references
                // the preceding invoice by its number and date, and any other type leaves the type
                // unset.
                switch (InvoiceType)
                {
                    case InvoiceType.Invoice:
                        {
                            document.Type = Zendania.A55.ERechnung.InvoiceType.Commercial;
                            break;
                        }
                    case InvoiceType.Correction:
                        {
                            document.Type = Zendania.A55.ERechnung.InvoiceType.CrediInvoice;
                            document.PreceedingInvoice = new ReferencedDocument(ReleationshipInvoice.InvoiceNumber, ReleationshipInvoice.DateOfInvoice);
                            break;
                        }
                    default:
                        break;
                }

                // A payment discount term is added when either the days or the rate is positive,
                // so a rate with zero days still produces a term.
                if (DaysCashDiscount > 0 || CashDiscount > 0)
                {
                    document.AddPaymentDiscountTerm(DaysCashDiscount, CashDiscount);
                }

                // A transfer uses the company's bank data and leaves the whole gross amount
                // payable. Cash counts the gross amount as already paid. Other payment types add
                // no payment means and set no paid or due amounts.
                switch (PaymentType)
                {
                    case PaymentType.Transfer:
                        document.PaymentBySepaCreditTransfer(Company.AddressData.Iban, PaymentType.Transfer.GetDisplay(), Company.AddressData.Bic, Company.AddressData.AccountOwner);
                        document.PaidAmount = 0;
                        document.DuePayable = GrossTotal;
                        break;
                    case PaymentType.Cash:
                        document.PaymentInCash(PaymentType.Cash.GetDisplay());
                        document.PaidAmount = GrossTotal;
                        document.DuePayable = 0;
                        break;
                    default:
                        break;
                }

                // The date uses the short date pattern of the current culture, so the reference
                // text depends on the culture of the running thread.
                document.PaymentReference = $"{InvoiceNumber} / {DateOfInvoice:d}";
                //Artikelpositionen
                foreach (Position p in Positions.OrderBy(p => p.VisibleIndex).Where(p => p.PositionType == PositionType.Article))
                {
                    // Article lines are ordered by VisibleIndex, which also becomes the line id.
                    // Total is the line amount before its allowance, and the allowance added next
                    // carries the signed discount.
                    var item = new LineItem
                    {
                        LineId = $"{p.VisibleIndex}",
                        ProductId = p.Article.ArticleNumber,
                        ProductName = p.Article.Label,
                        ProductDescription = p.Article.Description,
                        Quantity = p.Quantity,
                        QuantityUnit = p.Article.UnitOfMeasure.GetUnitCode(),
                        TradePrice = p.Article.Price,
                        TaxRate = new TaxRate(TaxCategory.StandardRated, p.Article.TaxRate),
                        Total = p.NetTotal + discountSign * p.Discount
                    };
                    // An allowance is added to every article line, including lines whose discount
                    // is zero.
                    item.AddAllowance(amount: discountSign * p.Discount, "", "");
                    document.AddLine(item);
                }

                //Textpositionen
                foreach (Position p in Positions.OrderBy(p => p.VisibleIndex).Where(p => p.PositionType == PositionType.Text))
                {
                    // Text lines come after all article lines in the output, whatever their
                    // VisibleIndex. They carry no quantity or price and a zero-rate,
                    // not-subject-to-VAT category, and their description is also added as a note.
                    var item = new LineItem
                    {
                        LineId = $"{p.VisibleIndex}",
                        ProductName = "Textposition",
                        ProductDescription = p.Description,
                        QuantityUnit = UnitOfMeasure.None.GetUnitCode(),
                        TaxRate = new TaxRate(TaxCategory.NotSubjectToVAT, 0),
                    };
                    // The description is written twice, once as the product description and once
                    // as a note.
                    item.AddNote(p.Description);
                    document.AddLine(item);
                }

                //Steuergruppen
                Positions.Where(p => p.PositionType == PositionType.Article)
                    .GroupBy(p => p.Article.TaxRate)
                    .Select(g => new Tax { TaxRate = new TaxRate(TaxCategory.StandardRated, g.First().Article.TaxRate), Amount = g.Sum(p => p.TaxTotal), BasisAmount = g.Sum(p => p.NetTotal) })
                    .ToList()
                    .ForEach(t => document.AddTax(t));

                // Document-level allowances are grouped per tax rate and only for positions with a
                // non-zero discount. Example: discounts of 5 and 3 at the same rate on a
                // correction yield one allowance of -8.
                Positions.Where(p => p.PositionType == PositionType.Article && p.Discount != 0)
                    .GroupBy(p => p.Article.TaxRate)
                    .Select(g => new
                    {
                        TaxRate = g.First().Article.TaxRate,

                        Amount = discountSign * g.Sum(p => p.Discount)
                    })
                    .ToList()
                    .ForEach(o => document.AddAllowance(o.Amount, "", "", new TaxRate(TaxCategory.StandardRated, o.TaxRate)));

                //Steuergruppen Textpositionen
                if (Positions.Any(p => p.PositionType == PositionType.Text))
                {
                    // One zero-rate tax entry with no amount covers all text lines, because each
                    // of them references this category.
                    document.AddTax(new Tax { TaxRate = new TaxRate(TaxCategory.NotSubjectToVAT, 0) });
                }
                if (!string.IsNullOrEmpty(Header))
                {
                    // Header and footer become separate notes with the same subject code, header
                    // first.
                    document.AddNote(Header, "ACB");
                }

                if (!string.IsNullOrEmpty(Footer))
                {
                    document.AddNote(Footer, "ACB");
                }

                // The XML is produced even when validation fails, so callers must check the return
                // value and not just whether XML exists. Each error is formatted as "message =>
                // location".
                Zendania.A55.ERechnung.Validation.ValidationResult validationResult = ERechnungValidator.Validate(document);
                result = validationResult.IsValid();
                xml = Encoding.UTF8.GetBytes(document.GetXml());
                (validationErrors as List<string>).AddRange(validationResult.Errors.Select(e => $"{e.Message} => {e.Location}"));
                if (file != null && file.IsPdf() && Recipient.ExportType == InvoiceExportType.XRechung)
                {
                    // Attaching happens only after validation and regardless of its outcome.
                    file.Content = document.AttachToPdf(file.Content);
                }

            }
            catch (Exception ex) when (ex.Source == typeof(XRechnung).Namespace)
            {
                // On an exception, xml holds the exception message encoded as UTF-8 instead of an
                // XML document.
                xml = Encoding.UTF8.GetBytes(ex.Message);
                (validationErrors as List<string>).Add(ex.Message);
                result = false;
            }
            catch (Exception ex)
            {
                // Any other exception is handled the same way, so this method does not throw.
                xml = Encoding.UTF8.GetBytes(ex.Message);
                (validationErrors as List<string>).Add(ex.Message);
                result = false;
            }

            // True only when the validator reported the document valid and no exception occurred.
            return result;
        }

        /// <summary>
        /// Ruft das ChangeTrackProtocol ab
        /// </summary>
        public ChangeTrackProtocol GetChangeTrackProtocol()
        {
            // Opens its own short-lived context, so it does not need the invoice to be tracked.
            ChangeTrackProtocol changeTrackProtocol = new ChangeTrackProtocol();
            using (DatabaseContext context = new DatabaseContext(false))
            {
                // The Id property carries search key A, so this query finds rows written for the
                // invoice and for its positions. The rows are read without tracking, include their
                // properties and relationships, and are ordered by ChangedOn.
                foreach (ChangeTrack ct in context.ChangeTracks.AsNoTracking().Include(ct => ct.Properties).Include(ct => ct.Relationships).Where(ct => ct.SearchKeyA == Id && (ct.Name.Equals(typeof(Invoice).FullName) || ct.Name.Equals(typeof(Position).FullName))).OrderBy(ct => ct.ChangedOn).ToList())
                {
                    // Entries for which GetChangeTrackItem returns null are left out of the
                    // protocol.
                    ChangeTrackItem item = GetChangeTrackItem(context, ct);
                    if (item != null)
                    {
                        // The protocol keeps the ChangedOn order of the query.
                        changeTrackProtocol.Items.Add(item);
                    }
                }
            }

            // An invoice with no matching rows yields an empty protocol.
            return changeTrackProtocol;
        }

        /// <summary>
        /// Ermittelt den Protokolleintrag
        /// </summary>
        /// <param name="context"></param>
        /// <param name="changeTrack"></param>
        private static ChangeTrackItem GetChangeTrackItem(DatabaseContext context, ChangeTrack changeTrack)
        {
            // Skips rows in which no property value changed. All is also true for a row with no
            // properties, so such rows are skipped as well.
            if (changeTrack.Properties.All(p => p.Original == p.Current))
            {
                return null;
            }

            // Type.GetType must be able to resolve the stored full type name, or the following
            // call is made on null.
            string type = Type.GetType(changeTrack.Name).GetDescription();
            string state = changeTrack.State.ToString();
            // A missing IsCommitted property or an unparsable value leaves committed false. When
            // the current value is true, the entry is labelled as a commit instead of with its
            // state.
            bool.TryParse(changeTrack.Properties.FirstOrDefault(p => p.Label.Equals(nameof(IsCommitted)))?.Current, out bool committed);
            // A non-empty "Send" value turns the entry into a dispatch entry that shows the
            // recipient value.
            string leitweg_id = changeTrack.Properties.FirstOrDefault(p => p.Label.Equals("Send"))?.Current;
            if (string.IsNullOrEmpty(leitweg_id))
            {
                // The type's Description text, the change state, the user name and the time go
                // into the entry; the first argument is always null.
                return new ChangeTrackItem(null, null, changeTrack.ChangedOn, changeTrack.ChangedByName, type, committed ? "Festschreibung" : state);
            }
            else
            {
                // Dispatch entries ignore both the state and the commit flag.
                return new ChangeTrackItem(null, $"Empfänger: {leitweg_id}", changeTrack.ChangedOn, changeTrack.ChangedByName, type, "Versand");
            }
        }

        /// <summary>
        /// This runs as the class-level validator. Any missing navigations are loaded from a fresh
        /// context before the export check.
        /// </summary>
        public static ValidationResult XRechnungValidation(Invoice invoice, ValidationContext validationContext)
        {
            // Only the object being validated is used; the invoice parameter is not read.
            if (validationContext.ObjectInstance is Invoice i)
            {
                // The check runs only when MemberName is set and is not ReleationshipInvoice. A
                // null MemberName makes the comparison null, which does not equal false, so
                // Success is returned.
                if (validationContext.MemberName?.Equals(nameof(Invoice.ReleationshipInvoice)) == false)
                {
                    try
                    {
                        // If any navigation is missing, all three are reloaded, which also
                        // replaces ones that were already set.
                        if (!(i.Company != null && i.Recipient != null && (!i.ReleationshipInvoiceId.HasValue || i.ReleationshipInvoice != null)))
                        {
                            using (DatabaseContext databaseContext = new DatabaseContext(false))
                            {
                                i.Company = databaseContext.Companies.Find(i.CompanyId);
                                i.Recipient = databaseContext.Customers.Find(i.RecipientId);
                                i.ReleationshipInvoice = databaseContext.Invoices.Find(i.ReleationshipInvoiceId);
                            }
                        }

                        // With a null file, nothing is attached to a PDF; only the XML is built
                        // and validated.
                        if (!i.TryGetZUGFeRD(file: null, out byte[] xml, out IEnumerable<string> validationErrors))
                        {
                            // Messages are separated by a blank line, and the error is reported
                            // under the validator's own name.
                            return new ValidationResult(string.Join(new string('\n', 2), validationErrors), new[] { nameof(XRechnungValidation) });
                        }
                    }
                    finally
                    {
                        // Runs whether or not the check passed, and also clears navigations the
                        // caller had set before validating, so callers must reload them
                        // afterwards.
                        i.Company = null;
                        i.Recipient = null;
                        i.ReleationshipInvoice = null;
                    }
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Only corrections need and check a linked invoice. For an ordinary invoice the link is
        /// cleared, so validating an invoice changes it.
        /// </summary>
        public static ValidationResult ReleationshipInvoiceIdValidation(Guid? releationshipInvoiceId, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is Invoice i)
            {
                // A correction without a linked invoice id fails at once, before any database
                // access.
                if (i.InvoiceType == InvoiceType.Correction && !i.ReleationshipInvoiceId.HasValue)
                {
                    return new ValidationResult("Es muss eine verbundene Rechnung für die Korrektur ausgewählt werden.", new[] { validationContext.MemberName });
                }

                if (i.InvoiceType == InvoiceType.Correction)
                {
                    try
                    {
                        // The linked invoice is loaded only if it is not already present, and a
                        // fresh context is opened for this.
                        if (i.ReleationshipInvoice == null)
                        {
                            using (DatabaseContext databaseContext = new DatabaseContext(false))
                            {
                                i.ReleationshipInvoice = databaseContext.Invoices.Find(i.ReleationshipInvoiceId);
                            }
                        }

                        // A correction must go to the same recipient as the invoice it corrects.
                        if (i.RecipientId != i.ReleationshipInvoice.RecipientId)
                        {
                            return new ValidationResult($"Der Empfänger der verbundenen Rechnung muss dem aktuellem Empfänger entsprechen.", new[] { validationContext.MemberName });
                        }
                    }
                    finally
                    {
                        // The linked invoice is cleared in every case, including when it was set
                        // before validation.
                        i.ReleationshipInvoice = null;
                    }
                }
                else if (i.InvoiceType == InvoiceType.Invoice)
                {
                    // Other invoice types keep their link unchanged.
                    i.ReleationshipInvoiceId = null;
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// The comparison includes the time of day. A service at 14:00 on the invoice day fails
        /// when the invoice is dated 09:00 that same day.
        /// </summary>
        public static ValidationResult DateOfServiceValidation(DateTime dateOfService, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is Invoice i && i.DateOfService > i.DateOfInvoice)
            {
                return new ValidationResult("Das Leistungsdatum darf nicht größer als das Belegdatum sein.", new[] { validationContext.MemberName });
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Equal values are allowed: 30 days of discount with 30 days to pay passes, while 31
        /// fails.
        /// </summary>
        public static ValidationResult DaysCashDiscountValidation(int daysCashDiscount, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is Invoice i && i.DaysCashDiscount > i.DaysDueDate)
            {
                return new ValidationResult("Das Skontoziel darf nicht größer als die Fälligkeit sein.", new[] { validationContext.MemberName });
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Needed because [Required] on a non-nullable Guid always succeeds, so Guid.Empty would
        /// otherwise pass.
        /// </summary>
        public static ValidationResult RecipientValidation(Guid recipientId, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is Invoice i)
            {
                if (i.RecipientId == Guid.Empty)
                {
                    return new ValidationResult("Ein Empfänger muss ausgewählt werden.", new[] { validationContext.MemberName });
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Positions of either type count, so an invoice with a single text position passes this
        /// check.
        /// </summary>
        public static ValidationResult PositionsValidation(ICollection<Position> positions, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is Invoice i)
            {
                if (i.Positions == null || i.Positions.Count == 0)
                {
                    return new ValidationResult("Mindestens eine Position muss hinzugefügt werden.", new[] { validationContext.MemberName });
                }
            }

            return ValidationResult.Success;
        }
    }
}
