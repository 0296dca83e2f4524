using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Web;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Represents an association between <see cref="Folder" /> and <see cref="Document" />
    /// </summary>
    [Description("Verknüpfung (Akte)")]
    public class Folders_Documents : IEventData
    {
        /// <summary>
        /// Primary key
        /// </summary>
        /// <value>
        /// The folder id.
        /// </value>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public virtual Guid FolderId { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        /// <value>
        /// The document id.
        /// </value>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [ChangeTrackSearchKey(ChangeTrackSearchKey.A)]
        public virtual Guid DocumentId { get; set; }

        #region Navigation

        /// <summary>
        /// An instance of <see cref="Folder" />
        /// </summary>
        [ForeignKey(nameof(FolderId))]
        [Display(Name = "Akte")]
        public virtual Folder Folder { get; set; }

        /// <summary>
        /// An instance of <see cref="Document" />
        /// </summary>
        [ForeignKey(nameof(DocumentId))]
        [Display(Name = "Dokument")]
        public virtual Document Document { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Folders_Documents"/> class.
        /// </summary>
        public Folders_Documents()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Folders_Documents"/> class.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="documentId">The document id.</param>
        public Folders_Documents(Guid folderId, Guid documentId)
        {
            // Both ids together form the composite key, with FolderId first and DocumentId second.
            // Setting them is enough to create the link without loading either entity.
            FolderId = folderId;
            DocumentId = documentId;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the instance is created
        /// </summary>
        /// <param name="context">An instance of <see cref="DatabaseContext" />.</param>
        /// <param name="entry">An instance of,<see cref="ObjectStateEntry" />.</param>
        public void OnCreate(DatabaseContext context, ObjectStateEntry entry)
        {
            OnEventData(context, entry);
        }

        /// <summary>
        /// Raised when the instance is updated
        /// </summary>
        /// <param name="context">An instance of <see cref="DatabaseContext" />.</param>
        /// <param name="entry">An instance of,<see cref="ObjectStateEntry" />.</param>
        public void OnUpdate(DatabaseContext context, ObjectStateEntry entry)
        {
            // nothing to do here
        }

        /// <summary>
        /// Raised when the instance is deleted
        /// </summary>
        /// <param name="context">An instance of <see cref="DatabaseContext" />.</param>
        /// <param name="entry">An instance of,<see cref="ObjectStateEntry" />.</param>
        public void OnDelete(DatabaseContext context, ObjectStateEntry entry)
        {
            OnEventData(context, entry);
        }

        /// <summary>
        /// Raised when a change track has to be added
        /// </summary>
        /// <param name="context">An instance of <see cref="DatabaseContext" />.</param>
        /// <param name="changeTrack">An instance of, <see cref="ChangeTrack" />.</param>
        public bool OnChangeTracking(DatabaseContext context, ChangeTrack changeTrack)
        {
            // The Document navigation may not be loaded, so the document is looked up by id. Find
            // checks the entities already tracked by the context before querying the database.
            var document = Document ?? context.Documents.Find(DocumentId);

            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_Id", DocumentId, DocumentId));
            // Snapshot values, the same as old and new, from the document found above.
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_InternalId", document?.InternalId, document?.InternalId));
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_Label", document?.Label, document?.Label));
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_Type", document?.Type, document?.Type));
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_FinancialYear", document?.FinancialYear, document?.FinancialYear));

            return true;
        }

        /// <summary>
        /// Handles the folder id based on the object state by deleting or updating
        /// </summary>
        /// <param name="context">An instance of <see cref="DatabaseContext" />.</param>
        /// <param name="entry">An instance of,<see cref="ObjectStateEntry" />.</param>
        private void OnEventData(DatabaseContext context, ObjectStateEntry entry)
        {
            // This evaluates to "Document_Folders". The match uses EndsWith because Entity
            // Framework prefixes relationship names with the model namespace.
            const string relationName = nameof(Document) + "_" + nameof(Document.Folders);

            var relatedEnd = entry
                .RelationshipManager
                .GetAllRelatedEnds()
                .Where(re => re.RelationshipName.EndsWith(relationName))
                .FirstOrDefault();

            if (relatedEnd != null)
            {
                // This finds the document on the other end of this link. If the relationship is
                // not found, nothing happens.
                var document = relatedEnd.CreateSourceQuery().Cast<Document>().FirstOrDefault();

                if (document != null)
                {
                    // The document is changed only if the context already tracks it. Untracked
                    // documents are left as they are.
                    if (entry.ObjectStateManager.TryGetObjectStateEntry(document, out var documentEntry))
                    {
                        // allow a folder only to be deleted on web application
                        var dataFolderId = HttpContext.Current != null ? null : document.DataFolderId;

                        // The document is only changed when its own entry is unchanged. This
                        // avoids overwriting an edit to the document that is part of the same
                        // save. Inside an HTTP request its DataFolderId is cleared.
                        if (document.DataFolderId != dataFolderId && documentEntry.State.HasFlag(EntityState.Unchanged))
                        {
                            document.DataFolderId = dataFolderId;
                            // The whole document entry is marked Modified, so every column of the
                            // document is written, not just DataFolderId.
                            documentEntry.ChangeState(EntityState.Modified);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
