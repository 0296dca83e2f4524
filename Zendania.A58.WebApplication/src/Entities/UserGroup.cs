using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Eine BenutzerGruppe.<br />
    /// BenutzerGruppen spielen im Hinblick auf Datenraum-Sichtbarkeiten, Module, Funktionen und Rollen eine Rolle.<br />
    /// BenutzerGruppen sind die Granularität, mit der man die Login-Berechtigungen der daran hängenden Benutzer definiert.<br />
    /// BenutzerGruppen sind die Granularität, mit der man die Operations-Berechtigungen der daran hängenden Benutzer difiniert.<br />
    /// Zusätzlich sind vom Benutzer nur jene Datenräume (i.e. Betriebe, Personen, Regulatorien) sichtbar, die von seinen BenutzerGruppen zugeangelt wurden.<br />
    /// Existiert der Datenraum Betrieb, dört die Zugangsberechtigung des Benutzers zu allen darin eingesammelten Daten auf, was zu einem spezifischerem Verhalten führt.<br />
    /// </summary>
    [System.ComponentModel.Description("Benutzergruppe")]
    public class UserGroup : IDeleted
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// OrganizationId and Label form a composite unique index, so a group label is unique only
        /// within its organisation.
        /// </summary>
        [Required]
        [Index("OrganizationId_Label_Index", IsUnique = true, Order = 1)]
        /// <summary>
        /// Organisation
        /// </summary>
        public Guid OrganizationId { get; set; }

        [Required]
        [StringLength(256)]
        [Index("OrganizationId_Label_Index", IsUnique = true, Order = 2)]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        /// <summary>
        /// The backing value always holds 23:59:59 on the given day, or null.
        /// </summary>
        private DateTime? m_ExpirationDate { get; set; }
        /// <summary>
        /// gibt an, bis wann die erteilte Berechtigung gilt, sprich: BG-Mitgliedschaft und enthaltene Rollen gelten
        /// </summary>
        [DataType(DataType.Date)]
        [Display(Name = "Ablaufdatum")]
        public DateTime? ExpirationDate
        {
            get
            {
                // A null expiry is passed through unchanged and means no expiry date.
                if (!m_ExpirationDate.HasValue)
                    return m_ExpirationDate;
                return new DateTime(m_ExpirationDate.Value.Year, m_ExpirationDate.Value.Month, m_ExpirationDate.Value.Day, 23, 59, 59);
            }
            set { m_ExpirationDate = value == null ? value : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59); }

        }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        [Display(Name = "Typ")]
        public RoleType Type { get; set; }


        #region Verkn.
        [ForeignKey("OrganizationId")]
        [Display(Name = "Organisation")]
        public virtual Organization Organization { get; set; }

        [Display(Name = "Berater")]
        public virtual ICollection<Consultant> Consultants { get; set; }
        [Display(Name = "Betriebe")]
        public virtual ICollection<Company> Companies { get; set; }
        [Display(Name = "Rollen")]
        public virtual ICollection<Role> Roles { get; set; }
        [Display(Name = "Benutzer")]
        public virtual ICollection<ApplicationUser> Users { get; set; }
        [Display(Name = "Kassenbücher")]
        public virtual ICollection<CashBook> CashBooks { get; set; }
        #endregion


        #region Lösch-Flag

        /// <summary>
        /// Deletion is soft. The row stays with IsDeleted set, and the related collections are not
        /// cleared by it.
        /// </summary>
        [Display(Name = "Gelöscht am")]
        public DateTime? DeletedOn { get; set; }
        [Display(Name = "Gelöscht von")]
        public string DeletedBy { get; set; }
        [Display(Name = "Gelöscht")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// This property is read-only and always true, so every user group may be removed from the
        /// trash.
        /// </summary>
        public bool CanDeletedFromTrash { get; } = true;



        #endregion




        /// <summary>
        /// The Id is created here because the database does not generate it. All five collections
        /// start empty, and Type starts as RoleType.None.
        /// </summary>
        public UserGroup()
        {
            Id = Guid.NewGuid();
            Type = RoleType.None;
            Consultants = new HashSet<Consultant>();
            Companies = new HashSet<Company>();
            Roles = new HashSet<Role>();
            Users = new HashSet<ApplicationUser>();
            CashBooks = new HashSet<CashBook>();
        }
    }
}
