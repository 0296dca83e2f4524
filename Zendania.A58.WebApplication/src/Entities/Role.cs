/*
 * Describes a role inside one organization. It is linked to user groups and, through
 * Roles_ModuleFunctions rows, to the module functions it may use. Labels are unique only within
 * one organization. The IDeleted members add a soft-delete flag, with who deleted the role and
 * when. A new role gets a fresh Guid, type None and empty collections. The second constructor also
 * binds the role to an organization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// d_eine Rolle, die von einem Benutzer bekleidet werden kann
    /// </summary>
    [System.ComponentModel.Description("Rolle")]
    public class Role : IDeleted
    {
        /// <summary>
        /// The key is not generated by the database; the constructor assigns it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// This is the first column of a composite unique index with Label. The same label may
        /// exist in different organizations but not twice in one.
        /// </summary>
        [Required]
        [Index("OrganizationId_Label_Index", IsUnique = true, Order = 1)]
        /// <summary>
        /// Organisation
        /// </summary>
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// Second column of the same composite index, after OrganizationId.
        /// </summary>
        [Required]
        [StringLength(256)]
        [Index("OrganizationId_Label_Index", IsUnique = true, Order = 2)]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        /// <summary>
        /// Starts as RoleType.None through the constructor.
        /// </summary>
        [Display(Name = "Typ")]
        public RoleType Type { get; set; }


        #region Verkn.
        [ForeignKey("OrganizationId")]
        [Display(Name = "Organisation")]
        public virtual Organization Organization { get; set; }

        [Display(Name = "Benutzergruppen")]
        public virtual ICollection<UserGroup> UserGroups { get; set; }

        /// <summary>
        /// berechtigte Funktionen
        /// </summary>
        [Display(Name = "Modulfunktionen")]
        public virtual ICollection<Roles_ModuleFunctions> ModuleFunctions { get; set; }


        #endregion


        #region Lösch-Flag

        /// <summary>
        /// Soft-delete fields; nothing shown here sets them.
        /// </summary>
        [Display(Name = "Gelöscht am")]
        public System.DateTime? DeletedOn { get; set; }
        [Display(Name = "Gelöscht von")]
        public string DeletedBy { get; set; }
        [Display(Name = "Gelöscht")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Getter-only and always true for every role.
        /// </summary>
        public bool CanDeletedFromTrash { get; } = true; 

        #endregion



        public Role()
        {
            Id = Guid.NewGuid();
            Type = RoleType.None;
            UserGroups = new HashSet<UserGroup>();
            ModuleFunctions = new HashSet<Roles_ModuleFunctions>();
        }

        /// <summary>
        /// Reads organization.Id, so a null argument throws. Setting both the key and the
        /// navigation keeps them in agreement before the role is saved.
        /// </summary>
        public Role(Organization organization): this()
        {
            this.OrganizationId = organization.Id;
            this.Organization = organization;
        }

    }
}
