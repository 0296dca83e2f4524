/*
 * Holds the attributes for Organization, one property for each Organization property. Organization
 * points here through MetadataType. This class carries no data of its own; only its attributes
 * matter. It defines uniqueness, length and range rules plus display names and formats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Organisateure
    /// </summary>
    public class OrganizationMetadata
    {
        /// <summary>
        /// With generation set to None, the key must come from the application, which
        /// Organization's constructor provides through Guid.NewGuid().
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name="Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The label is required, at most 256 characters long, and must be unique across all
        /// organizations.
        /// </summary>
        [Required]
        [StringLength(256)]
        [Index(IsUnique = true)]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        /// <summary>
        /// Must be unique and lie between 1 and 99999999, so the default 0 fails validation. The D8
        /// format pads the number for display: 42 appears as 00000042.
        /// </summary>
        [Required]
        [Index(IsUnique = true)]
        [Display(Name = "Nummer")]
        [Range(1, 99999999)]
        [DisplayFormat(DataFormatString = "{0:D8}")]
        public int InternalId { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        /// <summary>
        /// The address is not virtual and is not a collection, unlike the relations below.
        /// </summary>
        [Display(Name = "Adressdaten")]
        public Address AddressData { get; set; }

        [Display(Name = "Rollen")]
        public virtual ICollection<Role> Roles { get; set; }
        [Display(Name = "Module")]
        public virtual ICollection<Module> Modules { get; set; }

        [Display(Name = "Benutzer")]
        public virtual ICollection<Users_Organizations> Users { get; set; }
        [Display(Name = "Berater")]
        public virtual ICollection<Organizations_Consultants> Consultants { get; set; }
        [Display(Name = "Benutzergruppen")]
        public virtual ICollection<UserGroup> UserGroups { get; set; }

    }
}
