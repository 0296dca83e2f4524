/*
 * Records one audited change to an entity. It stores who made the change, when, from which address
 * and client, and the key of the changed entity with its altered properties and relationships. The
 * parameterless constructor sets the id, the timestamp, an empty metadata object and empty child
 * collections. The service constructor also reads caller details from custom WCF message headers
 * and records which method made the change. The entity key is kept as a binary blob that Key
 * converts on access, and two indexed search keys allow lookups without touching that blob.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;

namespace Zendania.A58.WebApplication.Entities
{
    public class ChangeTrack
    {

        public ChangeTrack()
        {
            Id = Guid.NewGuid();
            // Uses local server time, not UTC, so the stored values depend on the server's time
            // zone.
            ChangedOn = DateTime.Now;
            Metadata = new ChangeTrackMetadata();
            Properties = new HashSet<ChangeTrackProperty>();
            Relationships = new HashSet<ChangeTrackRelationship>();
        }

        /// <summary>
        /// For service calls there is no signed-in user: ChangedById is empty and the name defaults
        /// to ServiceDaemon unless a header supplies one. Platform and Browser start empty rather
        /// than null.
        /// </summary>
        public ChangeTrack(OperationContext context, MethodBase method) : this()
        {
            ChangedById = string.Empty;
            ChangedByIp = context.GetUserHostAddress();
            ChangedByName = "ServiceDaemon";

            Metadata.Platform = string.Empty;
            Metadata.Browser = string.Empty;

            var headers = context.RequestContext.RequestMessage.Headers;

            // FindHeader returns -1 when the header is absent, so the index check skips missing
            // headers. An empty header value keeps the default.
            if (headers.FindHeader("SystemUserName", "https://headers.example") is int systemUserIndex && systemUserIndex >= 0)
            {
                var headerValue = headers.GetHeader<string>(systemUserIndex);
                if (headerValue != null && !string.IsNullOrEmpty(headerValue))
                {
                    ChangedByName = headerValue;
                }
            }

            // Appended to the name built so far. For example, SystemUserName "svc" with
            // ApplicationUserName "app" gives "svc (app)", and with no system header it gives
            // "ServiceDaemon (app)". This block must therefore stay after the system user block.
            if (headers.FindHeader("ApplicationUserName", "https://headers.example") is int applicationUserIndex && applicationUserIndex >= 0)
            {
                var headerValue = headers.GetHeader<string>(applicationUserIndex);
                if (headerValue != null && !string.IsNullOrEmpty(headerValue))
                {
                    ChangedByName = $"{ChangedByName} ({headerValue})";
                }
            }

            if (headers.FindHeader("Platform", "https://headers.example") is int platformIndex && platformIndex >= 0)
            {
                var headerValue = headers.GetHeader<string>(platformIndex);
                if (headerValue != null && !string.IsNullOrEmpty(headerValue))
                {
                    Metadata.Platform = headerValue;
                }
            }

            if (headers.FindHeader("Browser", "https://headers.example") is int browserIndex && browserIndex >= 0)
            {
                var headerValue = headers.GetHeader<string>(browserIndex);
                if (headerValue != null && !string.IsNullOrEmpty(headerValue))
                {
                    Metadata.Browser = headerValue;
                }
            }

            // Stores the calling method as its full type name plus the method name, for later
            // tracing.
            var typeName = method.DeclaringType.FullName;
            var methodName = method.Name;
            Metadata.Method = $"{typeName}.{methodName}";

        }

        [Key(), DatabaseGenerated(DatabaseGeneratedOption.None), Display(Name = "Id")]
        public Guid Id { get; set; }
        [Display(Name = "Datum")]
        public DateTime ChangedOn { get; set; }

        /// <summary>
        /// User who has changed a pervasive entity
        /// </summary>
        [Display(Name = "Benutzer (Id)")]
        public string ChangedById { get; set; }

        /// <summary>
        /// Name of the user who has changed a pervasive entity
        /// </summary>
        [Display(Name = "Benutzer (Name)")]
        public string ChangedByName { get; set; }

        /// <summary>
        /// User Host Address (IP Address) of the client changed a pervasive entity
        /// </summary>
        [Display(Name = "Benutzer (IP-Adresse)")]
        public string ChangedByIp { get; set; }

        [Display(Name = "Metadaten")]
        public ChangeTrackMetadata Metadata { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] BinaryKey { get; set; }

        /// <summary>
        /// Not mapped: the database only sees BinaryKey, and every read or write of Key goes
        /// through the Serialize and Deserialize helpers.
        /// </summary>
        [NotMapped, Display(Name = "Schlüssel")]
        public EntityKey Key
        {
            get
            {
                return BinaryKey.Deserialize<EntityKey>();
            }
            set
            {
                BinaryKey = value.Serialize();
            }
        }

        /// <summary>
        /// The index is not unique because several change records can share the same search key
        /// value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Index(IsUnique = false)]
        public Guid? SearchKeyA { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never), Index(IsUnique = false)]
        public Guid? SearchKeyB { get; set; }

        /// <summary>
        /// The persistent entity state at the time this value was created
        /// </summary>
        [Display(Name = "Status")]
        public EntityState State { get; set; }

        [Display(Name = "Eigenschaften")]
        public virtual ICollection<ChangeTrackProperty> Properties { get; set; }

        [Display(Name = "Beziehungen")]
        public virtual ICollection<ChangeTrackRelationship> Relationships { get; set; }

    }

    /// <summary>
    /// Stored inline with its change record. The service constructor fills all three values, while
    /// the parameterless one leaves them null.
    /// </summary>
    public class ChangeTrackMetadata
    {

        [Display(Name = "Methode")]
        public string Method { get; set; }

        [Display(Name = "Plattform")]
        public string Platform { get; set; }

        [Display(Name = "Browser")]
        public string Browser { get; set; }

    }

}
