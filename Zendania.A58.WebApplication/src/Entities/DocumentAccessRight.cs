/*
 * Grants one user group within one organization access to a set of document types and a set of
 * folders. The types are kept as integers in a PersistableIntCollection. Both collections start
 * empty, and the key is assigned in code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    public class DocumentAccessRight
    {
        [Key]
        [DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        public Guid OrganizationId { get; set; }

        [Required]
        public Guid UserGroupId { get; set; }

        [Display(Name = "Dokumentenarten")]
        public PersistableIntCollection Types { get; set; }

        [Display(Name = "Akten")]
        public virtual ICollection<Folder> Folders { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("OrganizationId")]
        [Display(Name = "Organisation")]
        public virtual Organization Organization { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("UserGroupId")]
        [Display(Name = "Benutzergruppe")]
        public virtual UserGroup UserGroup { get; set; }

        /// <summary>
        /// Id comes from Guid.NewGuid because the database does not generate it. Both collections
        /// are created here so callers can add to them right after construction.
        /// </summary>
        public DocumentAccessRight()
        {
            this.Id = Guid.NewGuid();
            this.Types = new PersistableIntCollection();
            this.Folders = new HashSet<Folder>();
        }

        public DocumentAccessRight(Guid organizationId, Guid userGroupId) : this()
        {
            this.OrganizationId = organizationId;
            this.UserGroupId = userGroupId;
        }
    }
}
