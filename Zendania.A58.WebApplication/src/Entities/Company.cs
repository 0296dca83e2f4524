/*
 * Models a company (Betrieb) as an Entity Framework entity. Its validation attributes come from
 * CompanyMetadata, and it also holds the related collections, the invoice-module defaults and the
 * mail-import settings. Several members open their own DatabaseContext rather than using one from
 * a caller: the synchronization flag, which is cached per instance after its first query, the
 * address generator and the import-address check. GenerateMailImportAddress builds a unique
 * address under MAILADDRESSIMPORT_DOMAIN. The two static validators, attached through the
 * metadata, require that domain on the import address and forbid it on the forwarding address. On
 * create and update the current import address goes to MailImportAddress.AddOrUpdate, while delete
 * stages removal of the company's synchronization rows.
 */
using Zendania.A58.WebApplication.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using static Zendania.A58.WebApplication.Entities.File;

namespace Zendania.A58.WebApplication.Entities
{
    #region Company
    [Description("Betrieb")]
    [MetadataType(typeof(CompanyMetadata))]
    public class Company : IDeleted, IEventData
    {
        #region Constants
        /// <summary>
        /// Suffix, including the @, that generated import addresses get, that
        /// MailImportAddressValidation requires and that the forwarding address must not end with.
        /// All comparisons against it ignore case.
        /// </summary>
        public const string MAILADDRESSIMPORT_DOMAIN = "@mailimport.example";
        #endregion


        #region Properties
        public Guid Id { get; set; }

        public string Label { get; set; }

        public string Description { get; set; }

        public Address AddressData { get; set; }

        public string VatId { get; set; }

        public string NationalVatId { get; set; }

        public string MailImportAddress { get; set; }

        public string MailImportForwardingAddress { get; set; }

        public AccountSystemType AccountSystemType { get; set; }

        public bool SaveImageFilesAsPdf { get; set; }

        public PdfQualityType SavePdfFilesInQuality { get; set; }

        /// <summary>
        /// Computed on read. The first access queries the database through a separate context and
        /// caches the answer on this instance, so later changes to synchronization rows are not
        /// seen by this object.
        /// </summary>
        public bool IsSynchronizationWithDecentralizedDocumentManagementEnabled => GetIsSynchronizationWithDecentralizedDocumentManagementEnabled();

        public virtual ICollection<Consultants_Companies> Consultants { get; set; }

        public virtual ICollection<UserGroup> UserGroups { get; set; }

        public virtual ICollection<FinancialYear> FinancialYears { get; set; }

        public virtual ICollection<CashBook> CashBooks { get; set; }

        public virtual ICollection<Folder> Folders { get; set; }

        public virtual ICollection<Document> Documents { get; set; }

        public Guid? DashboardId { get; set; }

        public virtual Dashboard Dashboard { get; set; }

        /// <summary>
        /// Evaluation stops at the first true term, so the synchronization query runs first and the
        /// collections are checked only when it is false. A freshly constructed Company has empty
        /// collections and no dashboard, so this is false unless synchronization rows already exist
        /// for its Id.
        /// </summary>
        public bool HasData => IsSynchronizationWithDecentralizedDocumentManagementEnabled || CashBooks.Any() || Folders.Any() || Documents.Any() || DashboardId.HasValue || Invoices.Any() || Customers.Any() || Articles.Any();

        public DialogStatus DialogStatus { get; set; }

        public DateTime? DeletedOn { get; set; }

        public string DeletedBy { get; set; }

        public bool IsDeleted { get; set; }

        public string WikingApiIdentifier { get; set; }

        // Invoice-Module
        public int DaysDueDate { get; set; }

        public decimal CashDiscount { get; set; }

        public int DaysCashDiscount { get; set; }

        public PaymentType PaymentType { get; set; }

        public string HeaderText { get; set; }

        public string FooterText { get; set; }

        public byte[] Logo { get; set; }

        /// <summary>
        /// Update keeps the current value once the company has any invoice, so this can only be
        /// changed while Invoices is empty.
        /// </summary>
        public int InvoiceNumberStart { get; set; }

        /// <summary>
        /// Update stores both null and Guid.Empty as null, so an empty selection means no folder.
        /// </summary>
        public Guid? InvoiceFolderId { get; set; }

        public virtual ICollection<Invoice> Invoices { get; set; }

        public virtual ICollection<Customer> Customers { get; set; }

        public virtual ICollection<Article> Articles { get; set; }

        /// <summary>
        /// Always true for Company. Unlike the other IDeleted members it has no setter.
        /// </summary>
        public bool CanDeletedFromTrash { get; } = true;
        #endregion


        #region Constructors
        /// <summary>
        /// Gives each instance its own Guid, matching the metadata's DatabaseGeneratedOption.None.
        /// The collections start empty, so the Any() calls in HasData and Update work on new
        /// objects. Mail import defaults to converting images to PDF in reduced colored quality.
        /// </summary>
        public Company()
        {
            Id = Guid.NewGuid();
            AddressData = new Address();
            Consultants = new HashSet<Consultants_Companies>();
            UserGroups = new HashSet<UserGroup>();
            FinancialYears = new HashSet<FinancialYear>();
            CashBooks = new HashSet<CashBook>();
            Folders = new HashSet<Folder>();
            Documents = new HashSet<Document>();
            // Invoice-Module
            Invoices = new HashSet<Invoice>();
            Customers = new HashSet<Customer>();
            Articles = new HashSet<Article>();
            // E-mail import
            SaveImageFilesAsPdf = true;
            SavePdfFilesInQuality = PdfQualityType.ReducedColored;
        }
        #endregion


        #region Methods

        /// <summary>
        /// Liefert den aktuellen Festplattenverbrauch der Kassenbücher dieser Instanz.
        /// </summary>
        /// <param name="context">Entity-Database-Context</param>
        /// <returns>Festplattenverbrauch in Bytes</returns>
        public long GetCashBookMemoryUsage(DatabaseContext context)
        {
            // Each of the four wrappers passes a stored procedure name and this company's Id to
            // GetMemoryUsage.
            return GetMemoryUsage(context, "GetCashBookMemoryUsage", Id);
        }

        /// <summary>
        /// Liefert den aktuellen Festplattenverbrauch der Dokumente dieser Instanz.
        /// </summary>
        /// <param name="context">Entity-Database-Context</param>
        /// <returns>Festplattenverbrauch in Bytes</returns>
        public long GetDocumentMemoryUsage(DatabaseContext context)
        {
            return GetMemoryUsage(context, "GetDocumentMemoryUsage", Id);
        }

        /// <summary>
        /// Liefert den aktuellen Festplattenverbrauch des Dashboards dieser Instanz.
        /// </summary>
        /// <param name="context">Entity-Database-Context</param>
        /// <returns>Festplattenverbrauch in Bytes</returns>
        public long GetDashboardMemoryUsage(DatabaseContext context)
        {
            return GetMemoryUsage(context, "GetDashboardMemoryUsage", Id);
        }

        /// <summary>
        /// Liefert den aktuellen Festplattenverbrauch der Fakturierung dieser Instanz.
        /// </summary>
        /// <param name="context">Entity-Database-Context</param>
        /// <returns>Festplattenverbrauch in Bytes</returns>
        public long GetInvoicingMemoryUsage(DatabaseContext context)
        {
            return GetMemoryUsage(context, "GetInvoicingMemoryUsage", Id);
        }

        /// <summary>
        /// Liefert den Festplattenverbrauch (in Bytes) einer Instanz mittels einer Stored-Procedure.
        /// </summary>
        /// <param name="context">Entity-Database-Context</param>
        /// <param name="storageProcedure">Name der Stored-Procedure</param>
        /// <param name="companyId">UUID der Instanz</param>
        /// <returns>Festplattenverbrauch in Bytes</returns>
        private static long GetMemoryUsage(DatabaseContext context, string storageProcedure, Guid companyId)
        {
            // The timeout is in seconds and stays set on the passed context after this call
            // returns.
            context.Database.CommandTimeout = 180;
            var sqlParameterCompanyId = new System.Data.SqlClient.SqlParameter("@CompanyId", companyId);
            // The procedure name becomes part of the command text, while the company id goes in as
            // the @CompanyId parameter. FirstOrDefault yields null when no row comes back, and
            // GetValueOrDefault turns that null, or a null column, into 0.
            return context.Database.SqlQuery<long?>("EXECUTE " + storageProcedure + " @CompanyId", sqlParameterCompanyId).FirstOrDefault().GetValueOrDefault();
        }

        /// <summary>
        /// Überprüft, ob es Synchronisationsinformationen bezüglich der dezentralen Dokumentenverwaltung gibt,
        /// um somit festzustellen, ob die Synchronisation mit dezentraler Dokumentenverwaltung durchgeführt wird.
        /// </summary>
        private bool? _IsSynchronizationWithDecentralizedDocumentManagementEnabled;
        private bool GetIsSynchronizationWithDecentralizedDocumentManagementEnabled()
        {
            // Both true and false are cached, so the query runs at most once per instance.
            if (!_IsSynchronizationWithDecentralizedDocumentManagementEnabled.HasValue)
            {
                using (var context = new DatabaseContext(false))
                {
                    // A single row for either the Documents or the DocumentFolders area of this Id
                    // is enough to return true.
                    _IsSynchronizationWithDecentralizedDocumentManagementEnabled = context.SynchronizationInformations.Any(si => si.CompanyId == Id && (si.Area == SynchronizationInformationArea.Documents || si.Area == SynchronizationInformationArea.DocumentFolders));
                }
            }
            return _IsSynchronizationWithDecentralizedDocumentManagementEnabled.GetValueOrDefault();
        }

        /// <summary>
        /// Erstellt eine gültige E-Mail-Adresse (POP3-Import-Adresse) anhand einer Zeichenkette.
        /// </summary>
        /// <param name="label">Zeichenkette</param>
        /// <returns>Gültige E-Mail-Adresse (POP3-Import-Adresse)</returns>
        public static string GenerateMailImportAddress(string label)
        {
            // A null, empty or whitespace-only label becomes empty here, and the current time's
            // tick count is used as the local part instead.
            var emailAddress = label?.Trim().ToLower();
            // Ist die Zeichenkette leer (Label ist Pflichtfeld!?)...
            if (string.IsNullOrEmpty(emailAddress))
            {
                emailAddress = DateTime.Now.Ticks.ToString();
            }
            // ...ansonsten die Zeichenkette für eine gültige E-Mail-Adresse vorbereiten.
            else
            {
                // Example: " Müller & Söhne " is trimmed and lowered to "müller & söhne". The
                // replacements make it "mueller.&.soehne", the character filter leaves
                // "mueller..soehne", and dot collapsing yields "mueller.soehne".
                REPLACEMENTS.ForEach(r => emailAddress = emailAddress.Replace(r.Item1, r.Item2));
                // Removes every character outside ASCII letters, digits, underscore, dot and
                // hyphen, so accented letters not listed in REPLACEMENTS disappear.
                emailAddress = Regex.Replace(emailAddress, "[^a-zA-Z0-9_.-]", string.Empty, RegexOptions.IgnoreCase);
                // Collapses every run of dots to one dot and removes dots at either end.
                emailAddress = Regex.Replace(emailAddress, @"\.{2,}", ".").Trim('.');
                // A label made only of removed characters, such as "&&", ends up empty here and
                // also falls back to the tick count.
                if (string.IsNullOrEmpty(emailAddress))
                {
                    emailAddress = DateTime.Now.Ticks.ToString();
                }
            }
            using (var context = new DatabaseContext(false))
            {
                string baseEmailAddress = emailAddress;
                int counter = 0;
                // Uniqueness is checked against Companies, ignoring case. The counter is appended
                // to the unchanged base, so if mueller.soehne is taken the next try is
                // mueller.soehne1, then mueller.soehne2.
                while (context.Companies.AsNoTracking().Any(c => c.MailImportAddress.Equals(emailAddress + MAILADDRESSIMPORT_DOMAIN, StringComparison.OrdinalIgnoreCase)))
                {
                    emailAddress = $"{baseEmailAddress}{++counter}";
                }
            }
            return emailAddress + MAILADDRESSIMPORT_DOMAIN;
        }

        /// <summary>
        /// Applied in list order as plain string replacements. Spaces turn into dots, and runs of
        /// those dots are collapsed later.
        /// </summary>
        private static readonly List<(string, string)> REPLACEMENTS = new List<(string, string)> {
            ("ä", "ae"),
            ("ö", "oe"),
            ("ü", "ue"),
            ("Ä", "Ae"),
            ("Ö", "Oe"),
            ("Ü", "Ue"),
            ("ß", "ss"),
            (" ", ".")
        };

        /// <summary>
        /// Überträgt die Daten des angegebenen Betriebs auf diese Instanz.
        /// </summary>
        /// <param name="company">Betrieb</param>
        public void Update(Company company)
        {
            // Copies only the fields listed here. Id, Label, AccountSystemType, the PDF settings
            // and the navigation collections keep their current values, and AddressData is
            // replaced as a whole.
            Description = company.Description;
            AddressData = company.AddressData;
            CashDiscount = company.CashDiscount;
            DaysCashDiscount = company.DaysCashDiscount;
            DaysDueDate = company.DaysDueDate;
            FooterText = company.FooterText;
            HeaderText = company.HeaderText;
            // Die Belegnummernvorgabe kann nur geändert werden, wenn der Betrieb noch keine Rechnungen enthält.
            InvoiceNumberStart = this.Invoices.Any() ? this.InvoiceNumberStart : company.InvoiceNumberStart;
            // Treats Guid.Empty the same as null, so no folder is stored in either case.
            InvoiceFolderId = (company.InvoiceFolderId == null) || (company.InvoiceFolderId == Guid.Empty) ? (Guid?)null : company.InvoiceFolderId;
            Logo = company.Logo;
            NationalVatId = company.NationalVatId;
            PaymentType = company.PaymentType;
            VatId = company.VatId;
            MailImportAddress = company.MailImportAddress;
            MailImportForwardingAddress = company.MailImportForwardingAddress;
        }
        #endregion


        #region Validations

        /// <summary>
        /// <para>
        /// Prüft die POP3-Import-Adresse</para>
        /// <para>* Angegebene POP3-Import-Adresse muss mit dem erwarteten Domain-Namen enden.</para>
        /// <para>* Angegebene POP3-Import-Adresse muss einzigartig sein.</para>
        /// <para>* Wenn angegeben eine Weiterleitungsadresse, dann auch eine POP3-Import-Adresse!</para>
        /// </summary>
        /// <param name="value">POP3-Import-Adresse</param>
        /// <param name="validationContext">Validierungs-Instanz</param>
        /// <returns>Validierungs-Instanz</returns>
        public static ValidationResult MailImportAddressValidation(string value, ValidationContext validationContext)
        {
            // Reads the whole Company from the validation context and ignores the value argument.
            // For any other object type the check passes.
            var company = validationContext.ObjectInstance as Company;
            if (company != null)
            {
                if (!string.IsNullOrEmpty(company.MailImportAddress))
                {
                    if (company.MailImportAddress.EndsWith(MAILADDRESSIMPORT_DOMAIN, StringComparison.OrdinalIgnoreCase))
                    {
                        using (var context = new DatabaseContext(false))
                        {
                            // Uniqueness is checked against the MailImportAddresses table,
                            // ignoring case and skipping this company's own rows, so saving an
                            // unchanged address again passes.
                            if (context.MailImportAddresses.AsNoTracking().Any(mia => (mia.CompanyId != company.Id) && mia.MailAddress.Equals(company.MailImportAddress, StringComparison.OrdinalIgnoreCase)))
                            {
                                return new ValidationResult(string.Format("Die E-Mail-Adresse \"{0}\" ist bereits vergeben.", company.MailImportAddress));
                            }
                        }
                    }
                    else
                    {
                        company.MailImportAddress = company.MailImportAddress.Split('@')[0] + MAILADDRESSIMPORT_DOMAIN;
                        return new ValidationResult(string.Format("Die E-Mail-Adresse muss auf die Domäne \"{0}\" enden.", MAILADDRESSIMPORT_DOMAIN));
                    }
                }
                else if (!string.IsNullOrEmpty(company.MailImportForwardingAddress))
                {
                    // An empty import address is valid on its own, but not together with a
                    // forwarding address.
                    return new ValidationResult("Ist eine Weiterleitungsadresse vorhanden, muss auch eine Postfach-Adresse angeben werden.");
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Überprüft die POP3-Import-Weiterleitungsadresse.
        /// Angegebene POP3-Import-Weiterleitungsadresse darf nicht mit dem erwarteten Domain-Namen enden.
        /// </summary>
        public static ValidationResult MailImportForwardingAddressValidation(string value, ValidationContext validationContext)
        {
            var company = validationContext.ObjectInstance as Company;
            // An empty forwarding address passes. The domain test ignores case.
            if ((company != null) && !string.IsNullOrEmpty(company.MailImportForwardingAddress) && company.MailImportForwardingAddress.EndsWith(MAILADDRESSIMPORT_DOMAIN, StringComparison.OrdinalIgnoreCase))
            {
                return new ValidationResult(string.Format("Die E-Mail-Adresse darf nicht auf die Domäne \"{0}\" enden.", MAILADDRESSIMPORT_DOMAIN));
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Bezeichnung der Entität.
        /// </summary>
        /// <returns>Bezeichnung der Entität</returns>
        public override string ToString()
        {
            // Returns null when no label is set.
            return Label;
        }
        #endregion


        #region Eventhandlers
        public void OnCreate(DatabaseContext context, System.Data.Entity.Core.Objects.ObjectStateEntry entry)
        {
            // Called on creation and again on every update with the Id and the current import
            // address, which may be null or empty.
            Zendania.A58.WebApplication.Entities.MailImportAddress.AddOrUpdate(Id, MailImportAddress);
        }

        public void OnUpdate(DatabaseContext context, System.Data.Entity.Core.Objects.ObjectStateEntry entry)
        {
            Zendania.A58.WebApplication.Entities.MailImportAddress.AddOrUpdate(Id, MailImportAddress);
        }

        /// <summary>
        /// Kaskadierendes Löschen von Synchronisationdaten des Betriebs.
        /// </summary>
        /// <param name="context">Datenbank-Kontext</param>
        /// <param name="entry">Ausgelöster State-Eintrag</param>
        public void OnDelete(DatabaseContext context, System.Data.Entity.Core.Objects.ObjectStateEntry entry)
        {
            // Loads every synchronization row of this company and marks it for removal in the
            // given context. Nothing is deleted until that context saves.
            var synchronizationInformations = context.SynchronizationInformations.Where(si => si.CompanyId == Id).ToList();
            context.SynchronizationInformations.RemoveRange(synchronizationInformations);
        }

        public bool OnChangeTracking(DatabaseContext context, ChangeTrack changeTrack)
        {
            // Accepts every change track without checking it.
            return true;
        }
        #endregion
    }
    #endregion
}
