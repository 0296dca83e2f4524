/*
 * Supplies the attributes for Users_Organizations, linked to it through MetadataType. It sets the
 * composite key, the key length, the foreign keys and the display names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Klasse für Fremdschlüsselbeziehung
    /// </summary>
    public class Users_OrganizationsMetadata
    {
        /// <summary>
        /// The key is UserId first, then OrganizationId, so a user can belong to each organization
        /// only once. The user id is limited to 128 characters.
        /// </summary>
        [Key, Column(Order = 1)]
        [StringLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public virtual string UserId { get; set; }

        [Key, Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public virtual Guid OrganizationId { get; set; }

        /// <summary>
        /// The attributes below only set display names and input types and add no validation.
        /// </summary>
        [Display(Name = "Typ")]
        public UserType Type { get; set; }

        /// <summary>
        /// Ablaufdatum
        /// </summary>
        [DataType(DataType.Date)]
        [Display(Name = "Ablaufdatum")]
        public DateTime? ExpirationDate { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        /// <summary>
        /// The ForeignKey attributes tie each navigation to its key column.
        /// </summary>
        [ForeignKey("UserId")]
        [Display(Name = "Benutzer")]
        public virtual ApplicationUser User { get; set; }

        [ForeignKey("OrganizationId")]
        [Display(Name = "Organisation")]
        public virtual Organization Organization { get; set; }
    }
}
