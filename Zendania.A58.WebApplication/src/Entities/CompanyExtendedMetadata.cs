/*
 * Extends the company annotations with an organization, a consultant and a required number from 1
 * to 99999. The number is shown zero-padded to five digits, so 42 appears as 00042, and
 * CompanyExtended.InternalIdValidation checks it further.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Metadaten des ergänzten Betriebs
    /// </summary>
    public class CompanyExtendedMetadata : CompanyMetadata
    {
        [Display(Name = "Organisation")]
        public Organization Organization { get; set; }

        [Display(Name = "Berater")]
        public Consultant Consultant { get; set; }

        [Required]
        [Display(Name = "Nummer")]
        [Range(1, 99999)]
        [DisplayFormat(DataFormatString = "{0:D5}")]
        [CustomValidation(typeof(CompanyExtended), nameof(CompanyExtended.InternalIdValidation))]
        public int InternalId { get; set; }
    }
}
