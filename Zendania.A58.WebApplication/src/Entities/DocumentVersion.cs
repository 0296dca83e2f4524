/*
 * Stores one version of a document, linked to its Document and to a File, with creation and write
 * metadata. It has a code-assigned Guid key and a second id taken from
 * DocumentExtensions.RandomLong. GetChangeTrackProtocol opens its own database context and turns
 * the change-track entries recorded for this version into a ChangeTrackProtocol, oldest first.
 */
using Microsoft.AspNet.Identity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    public class DocumentVersion
    {
        /// <summary>
        /// Id carries search key B and DocumentId carries search key A; GetChangeTrackProtocol
        /// finds this version's history by matching SearchKeyB against Id.
        /// </summary>
        [Key]
        [DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        [ChangeTrackSearchKey(ChangeTrackSearchKey.B)]
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Id")]
        public Int64 InternalId { get; set; }

        [Required]
        [Display(Name = "Id")]
        [ChangeTrackSearchKey(ChangeTrackSearchKey.A)]
        public Guid DocumentId { get; set; }

        public Guid FileId { get; set; }

        [ForeignKey("FileId")]
        [Display(Name = "Datei")]
        public virtual File File { get; set; }

        [Display(Name = "Erstellt am")]
        public DateTime CreationTime { get; set; }

        [Display(Name = "Erstellt von")]
        public string CreatedBy { get; set; }

        [Display(Name = "Zuletzt geändert")]
        public DateTime LastWriteTime { get; set; }

        [ForeignKey("DocumentId")]
        [Display(Name = "Dokument")]
        public virtual Document Document { get; set; }

        public DocumentVersion()
        {
            this.Id = Guid.NewGuid();
            this.InternalId = DocumentExtensions.RandomLong();
        }

        /// <summary>
        /// The version gets a new File instance, filled through File.Update from the given file,
        /// instead of referencing the passed object.
        /// </summary>
        public DocumentVersion(File file, DateTime creationTime, string createdBy, DateTime lastWriteTime) : this()
        {
            this.File = new File();
            this.File.Update(file);
            this.CreationTime = creationTime;
            this.CreatedBy = createdBy;
            this.LastWriteTime = lastWriteTime;
        }

        public ChangeTrackProtocol GetChangeTrackProtocol()
        {
            var protocol = new ChangeTrackProtocol();

            // The context is disposed at the end of this block, so the query is turned into a list
            // inside it. Entries are read without tracking, together with their Properties and
            // Relationships.
            using(var context = new DatabaseContext(false))
            {
                var changes = context.ChangeTracks.AsNoTracking()
                                .Include(ct => ct.Properties)
                                .Include(ct => ct.Relationships)
                                .Where(ct => ct.SearchKeyB == this.Id && ct.Name.Equals(typeof(DocumentVersion).FullName))
                                .OrderBy(ct => ct.ChangedOn);
                foreach (var change in changes.ToList())
                {
                    var entityDescription = System.Type.GetType(change.Name).GetDescription();
                    var item = new ChangeTrackItem(null, null, change.ChangedOn, change.ChangedByName, entityDescription, change.State.ToString());
                    // A Modified entry appears only if some property's Original differs from its
                    // Current, and each difference becomes one detail. For example, two recorded
                    // properties with one changed give one item with one detail, and none changed
                    // drops the entry. Entries in any other state are always added, without
                    // details.
                    if (change.State == EntityState.Modified)
                    {
                        var properties = change.Properties.Where(p => p.Original != p.Current);
                        if (properties.Count() > 0)
                        {
                            foreach (var property in properties)
                            {
                                item.Details.Add(new ChangeTrackItemDetail(typeof(Document), property.Label, property.Original, property.Current));
                            }
                            protocol.Items.Add(item);
                        }
                    }
                    else
                    {
                        protocol.Items.Add(item);
                    }
                }
            }

            return protocol;
        }
    }
}
