/*
 * Links a consultant to an organization through an Entity Framework entity. Its composite key is
 * OrganizationId followed by ConsultantId, both supplied by the caller, so each pair can appear
 * only once. The navigation properties resolve those keys to the related organization and
 * consultant.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Beschreibt die Zuordnung von Beratern zu Organisationen
    /// </summary>
    public class Organizations_Consultants
    {
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public virtual Guid OrganizationId { get; set; }

        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public virtual Guid ConsultantId { get; set; }

        [Display(Name = "Organisation"), ForeignKey("OrganizationId")]
        public virtual Organization Organization { get; set; }

        [Display(Name = "Berater"), ForeignKey("ConsultantId")]
        public virtual Consultant Consultant { get; set; }
    }
}
