/*
 * Describes a value-added tax key. It has a database-generated Guid, an integer key with a
 * three-digit display form, a required label, a description and a validity range. Both dates in
 * that range are cut down to the day.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Umsatzsteuerschlüssel
    /// </summary>
    public class ValueAddedTaxKey
    {
        /// <summary>
        /// No constructor sets Id; with Identity generation the database supplies it on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Display(Name = "Schlüssel")]
        public int Key { get; set; }

        /// <summary>
        /// Computed from Key and not stored. D3 sets a minimum of three digits: 7 gives "007", 1234
        /// stays "1234", and -5 gives "-005".
        /// </summary>
        [Display(Name = "Schlüssel")]
        public string Number { get { return this.Key.ToString("D3"); } }

        [Required]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        private DateTime m_ValidFrom { get; set; }

        [DataType(DataType.Date)]
        [Display(Name = "Gültig ab")]
        public DateTime ValidFrom
        {
            // The value is returned without its time, always at midnight.
            get { return m_ValidFrom.Date; }
            // Any time of day is dropped before the value is stored.
            set { m_ValidFrom = value.Date; }
        }

        private DateTime? m_ValidTo { get; set; }

        [DataType(DataType.Date)]
        [Display(Name = "Gültig bis")]
        public DateTime? ValidTo
        {
            get { return m_ValidTo?.Date; }
            // Null stays null; any other value keeps only its date.
            set { m_ValidTo = value?.Date; }
        }
    }
}
