/*
 * Holds one customer of a company: number, label, address, tax ids, public routing id and invoice
 * format, tied to the company by CompanyId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Represents a customer of a company, the recipient of its invoices.
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// The key is set on the client when the object is created, so it is known before the save.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// CompanyId and CustomerNumber form one unique index: a number may repeat across
        /// companies, but not within one company.
        /// </summary>
        [Required]
        [Display(Name = "Betrieb")]
        [Index("CompanyId_CustomerNumber_Index", IsUnique = true, Order = 1)]
        public Guid CompanyId { get; set; }

        [Required]
        [Display(Name = "Kundennummer")]
        [StringLength(60)]
        [Index("CompanyId_CustomerNumber_Index", IsUnique = true, Order = 2)]
        public string CustomerNumber { get; set; }

        [Required]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        /// <summary>
        /// Starts with an empty Address, so a new customer never has a null address.
        /// </summary>
        [Display(Name = "Adressdaten")]
        public Address AddressData { get; set; } = new Address();

        [Display(Name = "USt-IdNr.")]
        [StringLength(14)]
        public string VatId { get; set; }

        [Display(Name = "Steuernummer")]
        [StringLength(15)]
        public string NationalVatId { get; set; }

        /// <summary>
        /// Routing id of a public recipient; the e-invoice's buyer reference.
        /// </summary>
        [Display(Name = "Leitweg-ID")]
        public string LeitwegId { get; set; }

        /// <summary>
        /// Chooses the format its invoices are exported in.
        /// </summary>
        [Display(Name = "Rechnungsformat")]
        public InvoiceExportType ExportType { get; set; }

        [ForeignKey(nameof(CompanyId))]
        [Display(Name = "Betrieb")]
        public virtual Company Company { get; set; }
    }
}
