/*
 * Represents a consultant entity that takes its annotations from ConsultantMetadata. It is linked
 * to organizations and companies through join entities and directly to user groups.
 */
using Zendania.A58.WebApplication.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zendania.A58.WebApplication.Entities
{
    #region Consultant
    [MetadataType(typeof(ConsultantMetadata))]
    public class Consultant
    {
        public Guid Id { get; set; }

        public string Label { get; set; }

        public int InternalId { get; set; }

        public string Description { get; set; }

        public Address AddressData { get; set; }

        public virtual ICollection<Organizations_Consultants> Organizations { get; set; }

        public virtual ICollection<Consultants_Companies> Companies { get; set; }

        public virtual ICollection<UserGroup> UserGroups { get; set; }

        /// <summary>
        /// Assigns the Guid key locally and starts with empty collections, so a new consultant can
        /// be filled in before it is saved.
        /// </summary>
        public Consultant()
        {
            Id = Guid.NewGuid();
            AddressData = new Address();
            Organizations = new HashSet<Organizations_Consultants>();
            Companies = new HashSet<Consultants_Companies>();
            UserGroups = new HashSet<UserGroup>();
        }
    }
    #endregion
}
