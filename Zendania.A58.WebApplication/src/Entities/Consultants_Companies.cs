/*
 * Assigns a company to a consultant within an organization as an Entity Framework entity. Its
 * composite key is OrganizationId, ConsultantId and CompanyId, in that column order, and the
 * caller supplies all three Guids because the database does not generate them. The navigation
 * properties resolve each Guid to its related entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Beschreibt die Zuordnung von Betrieben zu Beratern
    /// </summary>
    public class Consultants_Companies
    {
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public virtual Guid OrganizationId { get; set; }

        /// <summary>
        /// ConsultantId is the first column of a unique index whose second column is InternalId, so
        /// one consultant cannot use the same number for two companies.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Index("ConsultantId_InternalId_Index", 1, IsUnique = true)]
        public virtual Guid ConsultantId { get; set; }

        [Key]
        [Column(Order = 3)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public virtual Guid CompanyId { get; set; }

        [Display(Name = "Organization"), ForeignKey("OrganizationId")]
        public virtual Organization Organization { get; set; }

        [Display(Name = "Berater"), ForeignKey("ConsultantId")]
        public virtual Consultant Consultant { get; set; }

        [Display(Name = "Betrieb"), ForeignKey("CompanyId")]
        public virtual Company Company { get; set; }

        /// <summary>
        /// The value is displayed padded to five digits, so 42 shows as 00042, and the range keeps
        /// every value within that width.
        /// </summary>
        [Required]
        [Display(Name = "Nummer")]
        [Range(1, 99999)]
        [DisplayFormat(DataFormatString = "{0:D5}")]
        [Index("ConsultantId_InternalId_Index", 2, IsUnique = true)]
        public int InternalId { get; set; }
    }
}
