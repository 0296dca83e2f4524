/*
 * Supplies the German display names and validation rules that ApplicationUser picks up through its
 * MetadataType attribute. Only the attributes matter here; the properties carry no data of their
 * own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zendania.A58.WebApplication.Entities
{
    public class ApplicationUserMetadata
    {
        [Display(Name = "Vorname")]
        public string FirstName { get; set; }
        /// <summary>
        /// LastName is required but FirstName is not, so a valid user has at least a last name in
        /// FullName.
        /// </summary>
        [Required(), Display(Name = "Nachname")]
        public string LastName { get; set; }
        [Display(Name = "Geschlecht")]
        public Gender Gender { get; set; }
        [Display(Name = "Name")]
        public string FullName { get; set; }
        /// <summary>
        /// Both Email and UserName must pass the e-mail address check, so a user name in any other
        /// form fails validation.
        /// </summary>
        [Required(), EmailAddress(), Display(Name = "E-Mail")]
        public string Email { get; set; }
        [Display(Name = "Sicherheitsabfrage")]
        public bool TwoFactorEnabled { get; set; }
        [Required(), EmailAddress(), Display(Name = "Benutzername")]
        public string UserName { get; set; }
        [Display(Name = "Organisation")]
        public Guid? LastSelectedOrganization { get; set; }
        [Display(Name = "Berater")]
        public Guid? LastSelectedConsultant { get; set; }
        [Display(Name = "Betrieb")]
        public Guid? LastSelectedCompany { get; set; }
        [Display(Name = "Letzte Anmeldung")]
        public DateTime? LastLoginOn { get; set; }
        /// <summary>
        /// Requires exactly 64 characters when a value is present. StringLength accepts null, and
        /// the field is not marked Required, so it may also be left empty.
        /// </summary>
        [Display(Name = "Letzte Änderungsmitteilung"), StringLength(64, MinimumLength = 64)]
        public string LastReadMeHash { get; set; }
        [Display(Name = "Oberfläche")]
        public string Theme { get; set; }
        [Display(Name = "Token (Zeitspanne)")]
        public double TokenExpire { get; set; }
        [Display(Name = "Organisationen")]
        public virtual ICollection<Users_Organizations> Organizations { get; set; }
        [Display(Name = "Dashboard (Designer)")]
        public bool DashboardDesigner { get; set; }
        [Display(Name = "Passwort (FirstTime)")]
        public bool ChangePassword { get; set; }
        [Display(Name = "Benutzergruppen")]
        public virtual ICollection<UserGroup> UserGroups { get; set; }


    }
}
