/*
 * Describes an organization. It has a Guid key, a label, a numeric internal id, a description, an
 * address and collections of roles, modules, user links, consultant links and user groups. Its
 * mapping, validation and display attributes sit on OrganizationMetadata, which the MetadataType
 * attribute names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Organisateure
    /// </summary>
    [MetadataType(typeof(OrganizationMetadata))]
    public class Organization
    {
        /// <summary>
        /// Set by the constructor, so every new instance already has its key before it is saved.
        /// </summary>
        public Guid Id { get; set; }
        public string Label { get; set; }
        public int InternalId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The constructor fills this with an empty Address, so it is not null on a newly built
        /// instance.
        /// </summary>
        public Address AddressData { get; set; }

        public virtual ICollection<Role> Roles { get; set; }
        public virtual ICollection<Module> Modules { get; set; }
        public virtual ICollection<Users_Organizations> Users { get; set; }
        public virtual ICollection<Organizations_Consultants> Consultants { get; set; }
        public virtual ICollection<UserGroup> UserGroups { get; set; }

        /// <summary>
        /// The collections start empty so that related items can be added at once.
        /// </summary>
        public Organization()
        {
            Id = Guid.NewGuid();
            AddressData = new Address();
            Roles = new HashSet<Role>();
            Modules = new HashSet<Module>();
            Users = new HashSet<Users_Organizations>();
            Consultants = new HashSet<Organizations_Consultants>();
            UserGroups = new HashSet<UserGroup>();
        }
    }
}
