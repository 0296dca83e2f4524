/*
 * Describes a chart of accounts stored by Entity Framework. It holds a type, a required label, a
 * free-text description and a validity range. Both dates in that range keep only their day part.
 * The codes and accounts that belong to it start out as empty sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Kontenrahmen
    /// </summary>
    public class AccountSystem
    {
        /// <summary>
        /// The constructor does not assign Id. With Identity generation the database supplies the
        /// value when the row is inserted.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Display(Name = "Kontenrahmen")]
        public AccountSystemType AccountSystemType { get; set; }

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
            // Reading also strips the time, so the value is always midnight of the stored day.
            get { return m_ValidFrom.Date; }
            // A value of 14:30 on some day is stored as 00:00 of that same day.
            set { m_ValidFrom = value.Date; }
        }

        private DateTime? m_ValidTo { get; set; }

        [DataType(DataType.Date)]
        [Display(Name = "Gültig bis")]
        public DateTime? ValidTo
        {
            get { return m_ValidTo?.Date; }
            // Null stays null; any other value loses its time of day, as with ValidFrom.
            set { m_ValidTo = value?.Date; }
        }

        [Display(Name = "Codes")]
        public virtual ICollection<AccountCode> AccountCodes { get; set; }

        [Display(Name = "Konten")]
        public virtual ICollection<Account> Accounts { get; set; }

        /// <summary>
        /// Both collections are created up front, so codes and accounts can be added before the
        /// entity is saved or loaded.
        /// </summary>
        public AccountSystem()
        {
            AccountCodes = new HashSet<AccountCode>();
            Accounts = new HashSet<Account>();
        }
    }
}
