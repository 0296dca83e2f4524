/*
 * Supplies the annotations that Consultant picks up through its MetadataType attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Metadaten des Beraters
    /// </summary>
    public class ConsultantMetadata
    {
        #region Base
        /// <summary>
        /// Not generated by the database, because Consultant's constructor assigns a new Guid.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        /// <summary>
        /// Unique across consultants and ranging from 1 to 999999. It is shown zero-padded to six
        /// digits, so 42 appears as 000042, whereas CompanyExtendedMetadata pads company numbers to
        /// five.
        /// </summary>
        [Required]
        [Index(IsUnique = true)]
        [Display(Name = "Nummer")]
        [Range(1, 999999)]
        [DisplayFormat(DataFormatString = "{0:D6}")]
        public int InternalId { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        [Display(Name = "Adressdaten")]
        public Address AddressData { get; set; }

        [Display(Name = "Organisationen")]
        public virtual ICollection<Organizations_Consultants> Organizations { get; set; }

        [Display(Name = "Betriebe")]
        public virtual ICollection<Consultants_Companies> Companies { get; set; }

        [Display(Name = "Benutzergruppen")]
        public virtual ICollection<UserGroup> UserGroups { get; set; }
        #endregion
    }
}
