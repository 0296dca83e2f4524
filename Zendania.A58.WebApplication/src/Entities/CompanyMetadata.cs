/*
 * Supplies the data annotations that Company picks up through its MetadataType attribute: display
 * names, lengths, ranges and the two mail-import validators. Its properties match those of Company
 * by name, and it implements IDeleted as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Metadaten des Betriebs
    /// </summary>
    public class CompanyMetadata : IDeleted
    {
        #region Base
        /// <summary>
        /// Not generated by the database, because Company's constructor assigns a new Guid.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        [Display(Name = "Adressdaten")]
        public Address AddressData { get; set; }

        /// <summary>
        /// Both tax numbers are limited in length only, with no format check: 14 characters here
        /// and 15 for NationalVatId.
        /// </summary>
        [Display(Name = "USt-IdNr.")]
        [StringLength(14)]
        public string VatId { get; set; }

        [Display(Name = "Steuernummer")]
        [StringLength(15)]
        public string NationalVatId { get; set; }

        /// <summary>
        /// Both the custom check and the EmailAddress format check run. The custom one reads the
        /// whole Company and can rewrite this address when its domain is wrong.
        /// </summary>
        [Display(Name = "E-Mail-Adresse für Belegein- und ausgang")]
        [CustomValidation(typeof(Company), nameof(Company.MailImportAddressValidation))]
        [EmailAddress]
        [StringLength(256)]
        public string MailImportAddress { get; set; }

        /// <summary>
        /// The custom check rejects any address ending in the import domain, ignoring case.
        /// </summary>
        [Display(Name = "Weiterleitungsadresse")]
        [CustomValidation(typeof(Company), nameof(Company.MailImportForwardingAddressValidation))]
        [EmailAddress]
        [StringLength(256)]
        public string MailImportForwardingAddress { get; set; }

        /// <summary>
        /// The lower bound of 1 rejects the enum value 0, which Company's constructor leaves in
        /// place, so an account system must be chosen before a company validates.
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "Wählen Sie einen gültigen Kontenrahmen aus.")]
        [Display(Name = "Kontenrahmen")]
        public AccountSystemType AccountSystemType { get; set; }

        [Display(Name = "Bilder (*.jpg usw.) in durchsuchbare PDF-Dateien umwandeln")]
        public bool SaveImageFilesAsPdf { get; set; }

        [Display(Name = "PDF-Dateien während der Zeichenerkennung (OCR) optimieren")]
        public Zendania.A58.WebApplication.Entities.File.PdfQualityType SavePdfFilesInQuality { get; set; }

        /// <summary>
        /// Company computes this value from synchronization rows and offers no setter, so here it
        /// only supplies the display name.
        /// </summary>
        [Display(Name = "Synchronisation mit dezentraler Dokumentenverwaltung")]
        public bool IsSynchronizationWithDecentralizedDocumentManagementEnabled { get; set; }

        [Display(Name = "Berater")]
        public virtual ICollection<Consultants_Companies> Consultants { get; set; }

        [Display(Name = "Benutzergruppen")]
        public virtual ICollection<UserGroup> UserGroups { get; set; }

        [Display(Name = "Wirtschaftsjahre")]
        public virtual ICollection<FinancialYear> FinancialYears { get; set; }

        [Display(Name = "Kassenbücher")]
        public virtual ICollection<CashBook> CashBooks { get; set; }

        [Display(Name = "Akten")]
        public virtual ICollection<Folder> Folders { get; set; }

        [Display(Name = "Dokumente")]
        public virtual ICollection<Document> Documents { get; set; }

        [Display(Name = "Dashboard")]
        public Guid? DashboardId { get; set; }

        [Display(Name = "Dashboard")]
        public virtual Dashboard Dashboard { get; set; }

        /// <summary>
        /// Wiking
        /// </summary>
        [NotMapped]
        [Display(Name = "Wiking (API-Identifikation)")]
        public string WikingApiIdentifier { get; set; }
        #endregion


        #region Invoice-Module
        /// <summary>
        /// Zero days is allowed, and so is any positive count.
        /// </summary>
        [Display(Name = "Fälligkeit")]
        [Range(0, int.MaxValue)]
        public int DaysDueDate { get; set; }

        /// <summary>
        /// Accepts any decimal from 0 to 100 inclusive.
        /// </summary>
        [Display(Name = "Skontosatz")]
        [Range(0, 100)]
        public decimal CashDiscount { get; set; }

        [Display(Name = "Skontoziel")]
        [Range(0, int.MaxValue)]
        public int DaysCashDiscount { get; set; }

        [Display(Name = "Zahlungsart")]
        public PaymentType PaymentType { get; set; }

        [Display(Name = "Kopftext")]
        public string HeaderText { get; set; }

        [Display(Name = "Fußtext")]
        public string FooterText { get; set; }

        [Display(Name = "Firmenlogo")]
        public byte[] Logo { get; set; }

        /// <summary>
        /// The upper bound stops 100000 below int.MaxValue. Company.Update ignores changes once
        /// invoices exist.
        /// </summary>
        [Display(Name = "Belegnummern (Vorgabe)")]
        [Range(0, int.MaxValue - 100000)]
        public int InvoiceNumberStart { get; set; }

        /// <summary>
        /// Company.Update turns Guid.Empty into null.
        /// </summary>
        [Display(Name = "Dokumentenverwaltung (Akte)")]
        public Guid? InvoiceFolderId { get; set; }

        [Display(Name = "Rechnungen")]
        public virtual ICollection<Invoice> Invoices { get; set; }

        [Display(Name = "Kunden")]
        public virtual ICollection<Customer> Customers { get; set; }

        [Display(Name = "Artikel")]
        public virtual ICollection<Article> Articles { get; set; }
        #endregion


        #region IDeleted
        [Display(Name = "Gelöscht am")]
        public DateTime? DeletedOn { get; set; }

        [Display(Name = "Gelöscht von")]
        public string DeletedBy { get; set; }

        [Display(Name = "Gelöscht")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Getter-only, so it supplies nothing here; Company always returns true.
        /// </summary>
        public bool CanDeletedFromTrash { get; }
        #endregion
    }
}
