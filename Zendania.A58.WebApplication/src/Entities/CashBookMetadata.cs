/*
 * Carries the data annotations for a cash book: key settings, German labels, ranges and custom
 * validators that point to static methods on CashBook. It also implements IDeleted, so the
 * deletion date, deleting user and deleted flag are part of its contract. Navigation properties
 * link the book to its company, user groups and items. The last members expose item counts and the
 * highest reference number and booking date for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    public class CashBookMetadata : IDeleted
    {
        /// <summary>
        /// The application assigns Id, not the database. Id also serves as search key A for change
        /// tracking.
        /// </summary>
        [Key(), DatabaseGenerated(DatabaseGeneratedOption.None), ChangeTrackSearchKey(ChangeTrackSearchKey.A), Display(Name = "Id")]
        public Guid Id { get; set; }
        [Required()]
        public Guid CompanyId { get; set; }

        [Required(), Display(Name = "Bezeichnung")]
        public string Label { get; set; }
        [Display(Name = "Belegnummernformat")]
        public AutoReferenceType AutoReferenceType { get; set; }
        /// <summary>
        /// Validated by CashBook.AutoReferenceFormatValidation, which is looked up by name at run
        /// time. Renaming that method breaks validation without a compile error.
        /// </summary>
        [Display(Name = "Belegnummernformat"), CustomValidation(typeof(CashBook), "AutoReferenceFormatValidation")]
        public string AutoReferenceFormat { get; set; }
        [DataType(DataType.MultilineText), Display(Name = "Beschreibung")]
        public string Description { get; set; }
        [Display(Name = "Nächste laufende Nummer")]
        public int NextSerialNumber { get; set; }
        /// <summary>
        /// Accepts 0 to 999999999, so a negative opening balance fails validation.
        /// </summary>
        [Display(Name = "Anfangsbestand"), DataType(DataType.Currency), Range(0, 999999999)]
        public decimal OpeningBalance { get; set; }
        [Display(Name = "Anfangsdatum"), DataType(DataType.Date)]
        public DateTime OpeningBalanceDate { get; set; }
        [Display(Name = "Bestand"), DataType(DataType.Currency)]
        public decimal Balance { get; set; }
        /// <summary>
        /// FinancialAccount is required and DefaultCounterAccount is optional. Both are checked by
        /// CashBook.AccountValidation, which is also looked up by name.
        /// </summary>
        [Required, Display(Name = "Finanzkonto"), CustomValidation(typeof(CashBook), "AccountValidation")]
        public string FinancialAccount { get; set; }
        [Display(Name = "Gegenkonto (Standard)"), CustomValidation(typeof(CashBook), "AccountValidation")]
        public string DefaultCounterAccount { get; set; }
        /// <summary>
        /// A range starting at 1 rejects the enum value 0, so a chart of accounts other than that
        /// value must be chosen.
        /// </summary>
        [Range(1, Int32.MaxValue, ErrorMessage = "Wählen Sie einen gültigen Kontenrahmen aus."), Display(Name = "Kontenrahmen")]
        public AccountSystemType AccountSystemType { get; set; }
        [Display(Name = "Belegvorschau erweitern")]
        public bool ShowPreviewAtStartup { get; set; }
        [Display(Name = "Erfassung ohne Dezimalkomma")]
        public bool NumericInputFieldsWithoutCommas { get; set; }
        [Display(Name = "Archiviert")]
        public bool IsArchived { get; set; }
        [Display(Name = "Zwischensumme")]
        public GroupIntervalDate GroupInterval { get; set; }
        [Display(Name = "Zusatzfelder")]
        public AdditionalFields AdditionalFields { get; set; }

        [ForeignKey("CompanyId"), Display(Name = "Betrieb")]
        public virtual Company Company { get; set; }
        [Display(Name = "Benutzergruppen")]
        public virtual ICollection<UserGroup> UserGroups { get; set; }
        [Display(Name = "Datensätze")]
        public virtual ICollection<CashBookItem> CashBookItems { get; set; }
        [Display(Name = "Gelöscht am")]
        public DateTime? DeletedOn { get; set; }
        [Display(Name = "Gelöscht von")]
        public string DeletedBy { get; set; }
        [Display(Name = "Gelöscht")]
        public bool IsDeleted { get; set; }
        public bool CanDeletedFromTrash { get; }
        public bool HasTransferedItems { get; set; }
        public bool HasReleatedItems { get; set; }
        /// <summary>
        /// The {0} placeholder in these labels is replaced with the count. For example, an
        /// ItemsToFix of 3 yields the sentence with 3 in it.
        /// </summary>
        [Display(Name = "Es stehen {0} Datensätze für die Festschreibung zur Verfügung.")]
        public int ItemsToFix { get; set; }
        [Display(Name = "Es stehen {0} Datensätze zum Abholen durch Ihren Berater bereit.")]
        public int ItemsToTransfer { get; set; }
        [Display(Name = "Höchste Belegnummer")]
        public int HighestReference { get; set; }
        [Display(Name = "Höchstes Buchungsdatum"), DataType(DataType.Date)]
        public DateTime HighestBookingDate { get; set; }

    }
}
