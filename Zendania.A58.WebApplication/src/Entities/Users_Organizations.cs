/*
 * Records a user's membership in an organization, with a user type, an optional expiry and a
 * description. The key and display attributes are declared on Users_OrganizationsMetadata.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Klasse für Fremdschlüsselbeziehung
    /// </summary>
    [MetadataType(typeof(Users_OrganizationsMetadata))]
    public class Users_Organizations
    {
        public virtual string UserId { get; set; }
        public virtual Guid OrganizationId { get; set; }
        public UserType Type { get; set; }
        /// <summary>
        /// Backing store for ExpirationDate; it already holds the end-of-day time written by the
        /// setter.
        /// </summary>
        private DateTime? m_ExpirationDate { get; set; }
        /// <summary>
        /// Ablaufdatum
        /// </summary>
        public DateTime? ExpirationDate
        {
            get
            {
                if (!m_ExpirationDate.HasValue) { return m_ExpirationDate; }
                // Returns the last second of the stored day, so the membership counts for the
                // whole of its final day.
                return new DateTime(m_ExpirationDate.Value.Year, m_ExpirationDate.Value.Month, m_ExpirationDate.Value.Day, 23, 59, 59);
            }
            // Null stays null. Otherwise the time becomes 23:59:59 of the same day: a value at
            // 08:00 is stored as 23:59:59 on that date.
            set { m_ExpirationDate = value == null ? value : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 23, 59, 59); }
        }
        public string Description { get; set; }
        public virtual ApplicationUser User { get; set; }
        public virtual Organization Organization { get; set; }
    }
}
