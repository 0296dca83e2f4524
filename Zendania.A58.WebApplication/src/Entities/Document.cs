/*
 * Defines the stored document entity: its database fields, the permission checks that gate
 * editing, moving, splitting, stapling and deleting, and the save-time hooks that run when it is
 * written. The constructors normalize the financial year and derive the label from the file name.
 * Update merges an incoming copy into a tracked instance and archives the old file as a version
 * when the content changes. GetChangeTrackProtocol and GetChangeTrackItem turn stored change-track
 * rows into readable history items. On creation the document is posted as JSON to a remote HTTP
 * API through one shared static HttpClient. The file also holds validation helpers and ZIP export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Threading.Tasks;
using System.IO.Compression;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Zendania.A55.DocumentProcessor;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Web;
using System.Net.Http;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Validation;
using System.IO;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// OnCreate, OnUpdate, OnDelete and OnChangeTracking receive the DatabaseContext of the save
    /// that is in progress; OnChangeTracking adds extra "__" properties that GetChangeTrackItem
    /// reads back.
    /// </summary>
    [Description("Dokument")]
    public class Document : IPermanentlyDeleted, IDeleted, IEventData
    {
        /// <summary>
        /// Editing is blocked while a signing workflow runs, or while any enabled link of type
        /// Elster exists; disabled Elster links do not block.
        /// </summary>
        public static Func<Document, bool> CanEditedFilter = (Document d) =>
        {
            return !d.IsSignWorkflowRunning && !d.Links.Any(l => l.Enabled && l.Type == LinkType.Elster);
        };

        /// <summary>
        /// Moving needs a document that never belonged to a fixed booking record, has no enabled
        /// links, and has no signing workflow running.
        /// </summary>
        public static Func<Document, bool> CanMovedFilter = (Document d) =>
        {
            return !d.WasAssociatedWithFixedBookingRecord && !d.HasLinks && !d.IsSignWorkflowRunning;
        };

        /// <summary>
        /// If File is null the content type falls back to an empty string, so the comparison fails
        /// and the &amp;&amp; stops before File.IsPdfReadonly is called.
        /// </summary>
        public static Func<Document, bool> CanSplitFilter = (Document d) =>
        {
            return (d.File?.ContentType ?? string.Empty).Equals("application/pdf", StringComparison.OrdinalIgnoreCase) && !d.File.IsPdfReadonly() && !d.IsSigned;
        };

        /// <summary>
        /// Uses the same rule as CanSplitFilter: a PDF content type, not read-only, and unsigned.
        /// </summary>
        public static Func<Document, bool> CanStapledFilter = (Document d) =>
        {
            return (d.File?.ContentType ?? string.Empty).Equals("application/pdf", StringComparison.OrdinalIgnoreCase) && !d.File.IsPdfReadonly() && !d.IsSigned;
        };

        private const string WIKING_BASEADDRESS = "https://wikchange.wiking-online.de/datenservice/wboapi/";
        private const string WIKING_APIKEY = "<WIKING_API_KEY>";
        /// <summary>
        /// Product code passed to IsLicensed by IsWikingApiProductAvailable.
        /// </summary>
        private const string WIKING_APIPRODUCT = "C308";

        /// <summary>
        /// Not generated by the database; the parameterless constructor assigns a new Guid, so the
        /// id is known before saving and can be used for the Folders_Documents rows.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [ChangeTrackSearchKeyAttribute(ChangeTrackSearchKey.A)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The constructor fills this from DocumentExtensions.RandomLong, and Update overwrites it
        /// with the incoming value.
        /// </summary>
        [Required]
        [Display(Name = "Id")]
        public long InternalId { get; set; }

        [Required]
        [Display(Name = "Betrieb")]
        [ChangeTrackSearchKeyAttribute(ChangeTrackSearchKey.B)]
        public Guid CompanyId { get; set; }

        /// <summary>
        /// The length and required checks apply to the sanitized value, because the setter cleans
        /// the name before storing it.
        /// </summary>
        [Required]
        [StringLength(150)]
        [Display(Name = "Dateiname")]
        [CustomValidation(typeof(Document), "LabelValidation")]
        public string Label
        {
            get
            {
                return _Label;
            }
            // Invalid file-name characters and special characters are removed first, then the
            // result is copied into File.Name so that the label and the file name stay the same;
            // if File is still null, only the label is stored.
            set
            {
                _Label = ExtentionMethods.ReplaceInvalidFileNameChars(ExtentionMethods.GetFileNameWithoutSpecialChars(value));
                if (File != null)
                {
                    File.Name = _Label;
                }
            }
        }

        [Display(Name = "Dokumentenart")]
        public DocumentType Type { get; set; }

        public Guid FileId { get; set; }

        [Required]
        [ForeignKey("FileId")]
        [Display(Name = "Datei")]
        public virtual File File { get; set; }

        [Display(Name = "Notiz")]
        [StringLength(5000)]
        public string Description { get; set; }

        [Display(Name = "Dokumenteninhalt geändert am")]
        public DateTime ContentChangedOn { get; set; }

        [Display(Name = "Dokumenteninhalt geändert von")]
        public string ContentChangedBy { get; set; }

        [Display(Name = "Zuletzt geändert")]
        public DateTime LastWriteTime { get; set; }

        [Display(Name = "Importmethode")]
        public ImportType ImportType { get; set; }

        [Display(Name = "War mit festgeschriebenem Geldvorgang verknüpft")]
        public bool WasAssociatedWithFixedBookingRecord { get; set; }

        [Display(Name = "Ausblenden im Belegassistenten")]
        public bool HideInAssistant { get; set; }

        [Display(Name = "Hochgeladen")]
        public DateTime? UploadedOn { get; set; }

        [Display(Name = "Benutzerkreis")]
        [CustomValidation(typeof(Document), "GroupValidation")]
        public DocumentGroup Group { get; set; }

        [Display(Name = "Wirtschaftsjahr")]
        public Guid? FinancialYearId { get; set; }

        [ForeignKey("FinancialYearId")]
        [Display(Name = "Wirtschaftsjahr")]
        public virtual FinancialYear FinancialYear { get; set; }

        [ForeignKey("CompanyId")]
        [Display(Name = "Betrieb")]
        public virtual Company Company { get; set; }

        /// <summary>
        /// Joins, with ";", the folder ids of join rows that belong to this document and have a
        /// loaded Folder, sorted by folder label; for folders labelled "B" and "A" the id of "A"
        /// comes first.
        /// </summary>
        [Display(Name = "Akten")]
        public string FolderIds => string.Join(";", Folders.Where(f => f.DocumentId == Id && f.Folder != null).OrderBy(f => f.Folder.Label).Select(f => f.FolderId));

        [Display(Name = "Akten")]
        public virtual ICollection<Folders_Documents> Folders { get; set; }

        [Display(Name = "Versionen")]
        public virtual ICollection<DocumentVersion> Versions { get; set; }

        [Display(Name = "Verknüpfungen")]
        public virtual ICollection<DocumentLink> Links { get; set; }

        /// <summary>
        /// Counts only enabled links, so a document whose links are all disabled has none.
        /// </summary>
        [Display(Name = "Verknüpfungen")]
        public bool HasLinks => Links.Any(l => l.Enabled);

        [Display(Name = "Verlauf (alt)")]
        public string OfflineProtocol { get; set; }

        [Display(Name = "Verlauf (alt)")]
        public bool HasOfflineProtocol => !string.IsNullOrEmpty(OfflineProtocol);

        [Display(Name = "Digitale Signatur")]
        public SignState SignState { get; set; }

        [Display(Name = "Digitale Signatur (Workflow)")]
        public int SignWorkflowId { get; set; }

        [Display(Name = "Dokumentennummer (DATEV)")]
        public Guid? DatevId { get; set; }

        [Display(Name = "Hinweis")]
        public string CustomProtocol { get; set; }

        [Display(Name = "Datenordner")]
        public Guid? DataFolderId { get; set; }

        [Display(Name = "Gelöscht am")]
        public DateTime? DeletedOn { get; set; }

        [Display(Name = "Gelöscht von")]
        public string DeletedBy { get; set; }

        [Display(Name = "Gelöscht")]
        public bool IsDeleted { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Display(Name = "Endgültig gelöscht")]
        public bool IsPermanentlyDeleted { get; set; }

        /// <summary>
        /// Permanent removal from the trash is refused once the document was linked to a fixed
        /// booking record.
        /// </summary>
        public bool CanDeletedFromTrash => !WasAssociatedWithFixedBookingRecord;

        /// <summary>
        /// Creates empty collections so that Update, FolderIds and the permission checks can
        /// enumerate Folders, Versions and Links without null checks on a new document.
        /// </summary>
        public Document()
        {
            Id = Guid.NewGuid();
            InternalId = DocumentExtensions.RandomLong();
            LastWriteTime = ContentChangedOn = DateTime.Now;
            ImportType = ImportType.DokumentenverwaltungOnline;
            Folders = new HashSet<Folders_Documents>();
            Versions = new HashSet<DocumentVersion>();
            Links = new HashSet<DocumentLink>();
        }

        public Document(Guid companyId, Guid? financialYearId, IEnumerable<Folders_Documents> folders, string label, DocumentType type, File file, string description, string createdBy) : this(companyId, financialYearId, folders.Select(f => f.FolderId), label, type, file, description, createdBy) { }

        /// <summary>
        /// Passing FinancialYear.Empty.Id is treated like passing no year, so both end up stored as
        /// null.
        /// </summary>
        public Document(Guid companyId, Guid? financialYearId, IEnumerable<Guid> folderIds, string label, DocumentType type, File file, string description, string createdBy) : this()
        {
            CompanyId = companyId;
            FinancialYearId = financialYearId.HasValue && financialYearId != FinancialYear.Empty.Id ? financialYearId : null;

            foreach (var item in folderIds)
            {
                // Each join row carries this document's Id, which is already set by the
                // parameterless constructor chained through this().
                Folders.Add(new Folders_Documents(item, Id));
            }

            Type = type;
            // File has to be assigned before Label, because the Label setter copies the sanitized
            // name into File.Name.
            File = file;
            // The label keeps its own stem but takes the file's extension: label "Rechnung.txt"
            // with file "scan.pdf" gives "Rechnung.pdf"; if the file has no extension,
            // ChangeExtension gives "Rechnung." and TrimEnd removes the trailing dot.
            Label = Path.ChangeExtension(label, Path.GetExtension(File.Name)).TrimEnd('.');
            Description = description;
            ContentChangedBy = createdBy;
            SignState = File.IsSigned() ? SignState.Signed : SignState.UnSigned;
        }

        public Document(Guid companyId, Guid? financialYearId, string label, DocumentType type, IEnumerable<File> files, string createdBy) : this()
        {
            CompanyId = companyId;
            FinancialYearId = financialYearId.HasValue && financialYearId != FinancialYear.Empty.Id ? financialYearId : null;
            Type = type;
            // Merges the contents of all given files into one file named after the label;
            // SignState is then taken from the merged result.
            File = File.PdfConcat(label, files.Select(f => f.Content));
            Label = label;
            ContentChangedBy = createdBy;
            SignState = File.IsSigned() ? SignState.Signed : SignState.UnSigned;
        }

        public Document(Guid companyId, Guid? financialYearId, DocumentType type, File file, string createdBy) : this()
        {
            CompanyId = companyId;
            FinancialYearId = financialYearId.HasValue && financialYearId != FinancialYear.Empty.Id ? financialYearId : null;
            Type = type;
            File = file;
            // Uses the file's own name, extension included, as the label.
            Label = file.Name;
            ContentChangedBy = createdBy;
            SignState = File.IsSigned() ? SignState.Signed : SignState.UnSigned;
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string _Label;
        /// <summary>
        /// Copies the state of value into this tracked instance; isUpdatedByBackup or
        /// neverCreateVersion stops the old file from being archived as a DocumentVersion.
        /// </summary>
        public void Update(Document value, bool isUpdatedByBackup, bool neverCreateVersion)
        {
            FinancialYearId = value.FinancialYearId.HasValue && value.FinancialYearId != FinancialYear.Empty.Id ? value.FinancialYearId : null;
            // Folder memberships are matched by FolderId: rows missing from value are removed, and
            // missing ones are added as new join rows for this Id, so a folder that is in both is
            // left alone.
            Folders.Where(f => value.Folders.All(vf => vf.FolderId != f.FolderId)).ToList().ForEach(rf => Folders.Remove(rf));
            foreach (var af in value.Folders.Where(vf => Folders.All(tf => tf.FolderId != vf.FolderId)))
            {
                Folders.Add(new Folders_Documents(af.FolderId, Id));
            }

            // Links are matched on the triple DocumentId, Type and DataFolderId; a matching link
            // only gets its Enabled flag copied, and a source link with no match is added as that
            // same object.
            Links.Where(l => !value.Links.Any(vl => vl.DocumentId == l.DocumentId && vl.Type == l.Type && vl.DataFolderId == l.DataFolderId)).ToList().ForEach(rl => Links.Remove(rl));
            foreach (var sourceLink in value.Links)
            {
                var targetLink = Links.FirstOrDefault(l => l.DocumentId == sourceLink.DocumentId && l.Type == sourceLink.Type && l.DataFolderId == sourceLink.DataFolderId);

                if (targetLink != null)
                {
                    targetLink.Enabled = sourceLink.Enabled;
                }
                else
                {
                    Links.Add(sourceLink);
                }
            }

            // A new file replaces the content only when it is available and not equal to the
            // current one; otherwise the old content, timestamps and versions stay.
            if (value.File != null && value.File.IsAvailable && !File.Equals(value.File))
            {
                if (!isUpdatedByBackup && !neverCreateVersion)
                {
                    // The version keeps the old file together with the old content and write
                    // timestamps, before File.Update overwrites them.
                    Versions.Add(new DocumentVersion(File, ContentChangedOn, ContentChangedBy, LastWriteTime));
                }

                File.Update(value.File);
                Label = Path.ChangeExtension(value.Label, Path.GetExtension(File.Name));
                ContentChangedOn = value.ContentChangedOn;
                ContentChangedBy = value.ContentChangedBy;
                LastWriteTime = value.LastWriteTime;
            }

            // The label is derived again from value.Label with the extension of the file as it is
            // now, and a trailing dot is removed as in the constructor.
            Label = Path.ChangeExtension(value.Label, Path.GetExtension(File.Name)).TrimEnd('.');
            InternalId = value.InternalId;
            Group = value.Group;
            Type = value.Type;
            Description = value.Description;
            WasAssociatedWithFixedBookingRecord = value.WasAssociatedWithFixedBookingRecord;
            HideInAssistant = value.HideInAssistant;
            UploadedOn = value.UploadedOn;
            CustomProtocol = value.CustomProtocol;
            SignState = value.SignState;
            SignWorkflowId = value.SignWorkflowId;
            DatevId = value.DatevId;
        }

        /// <summary>
        /// Builds the history of this document in time order from the rows whose search key A is
        /// this Id, covering the document itself, its folder join rows and its links; rows for
        /// which GetChangeTrackItem returns null are left out.
        /// </summary>
        public ChangeTrackProtocol GetChangeTrackProtocol()
        {
            var protocol = new ChangeTrackProtocol();
            using (var context = new DatabaseContext())
            {
                var changeTracks = context.ChangeTracks.AsNoTracking()
                    .Include(ct => ct.Properties)
                    .Include(ct => ct.Relationships)
                    .Where(ct => ct.SearchKeyA == Id && (ct.Name == typeof(Document).FullName || ct.Name == typeof(Folders_Documents).FullName || ct.Name == typeof(DocumentLink).FullName))
                    .OrderBy(ct => ct.ChangedOn)
                    .ToList();
                foreach (var changeTrack in changeTracks)
                {
                    var item = GetChangeTrackItem(context, changeTrack);
                    if (item != null)
                    {
                        protocol.Items.Add(item);
                    }
                }
            }

            return protocol;
        }

        /// <summary>
        /// Detail values for these property names are flagged for truncation, and DataFolderId
        /// changes are hidden from the history.
        /// </summary>
        private static readonly string[] PROPERTIES_TO_TRUNCATE = new[] { "Content", "FullText" };
        private static readonly string[] PROPERTIES_TO_EXCLUDE = new[] { "DataFolderId" };

        /// <summary>
        /// Only Sonstiges is used when building the upload payload; Newtonsoft serializes this enum
        /// as its number unless a converter says otherwise.
        /// </summary>
        private enum WIKING_DOCUMENTTYPE { 
            Sonstiges,
            Rechnungseingang,
            Rechnungsausgang,
            Kasse,
            LohnOderSensibleDaten
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ChangeTrackItem GetChangeTrackItem(DatabaseContext context, ChangeTrack changeTrack) => GetChangeTrackItem(context, changeTrack, false);

        /// <summary>
        /// Turns one change-track row into a history item, or returns null when the row should not
        /// show up; includeSpecialDetails adds the "__" snapshot properties and changes how company
        /// moves on deleted rows are handled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ChangeTrackItem GetChangeTrackItem(DatabaseContext context, ChangeTrack changeTrack, bool includeSpecialDetails)
        {
            var type = System.Type.GetType(changeTrack.Name);
            var description = type.GetDescription();
            var changeType = changeTrack.State.ToString();
            // By operator precedence this branch is entered for added Document rows and for
            // deleted rows of any type.
            if (type == typeof(Document) && changeTrack.State == EntityState.Added || changeTrack.State == EntityState.Deleted)
            {
                var companyIdProperty = changeTrack.Properties.FirstOrDefault(p => p.Label.Equals(nameof(CompanyId)));
                // A CompanyId whose original and current values both parse and differ marks a move
                // between companies.
                if (companyIdProperty != null && Guid.TryParse(companyIdProperty.Original, out var originalCompanyId) && Guid.TryParse(companyIdProperty.Current, out var currentCompanyId) && originalCompanyId != currentCompanyId)
                {
                    // && binds tighter than ||: an added row, or a deleted row when
                    // includeSpecialDetails is set, is shown as "Verschoben"; a deleted row
                    // without special details is dropped by returning null.
                    if (changeTrack.State == EntityState.Added || changeTrack.State == EntityState.Deleted && includeSpecialDetails)
                    {
                        changeTrack.State = EntityState.Modified;
                        changeType = "Verschoben";
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            var item = new ChangeTrackItem(null, null, changeTrack.ChangedOn, changeTrack.ChangedByName, description, changeType);
            if (type == typeof(DocumentLink))
            {
                // Whether the link was added comes from the current Enabled value; if it is
                // missing or cannot be parsed, TryParse gives false and the row counts as a
                // deletion.
                bool.TryParse(changeTrack.Properties.FirstOrDefault(p => p.Label.Equals(nameof(DocumentLink.Enabled)))?.Current, out var isAdded);
                Enum.TryParse(changeTrack.Properties.FirstOrDefault(p => p.Label.Equals(nameof(DocumentLink.Type)))?.Original ?? nameof(LinkType.NichtVerknuepft), out LinkType originalSource);
                Enum.TryParse(changeTrack.Properties.FirstOrDefault(p => p.Label.Equals(nameof(DocumentLink.Type)))?.Current ?? nameof(LinkType.NichtVerknuepft), out LinkType currentSource);
                // Matching sources, for example when no Type property was recorded and both
                // default to NichtVerknuepft, are resolved from the stored link found by search
                // key B; without that link the row is dropped.
                if (originalSource == currentSource)
                {
                    var relatedDocumentLink = context.DocumentLinks.Find(changeTrack.SearchKeyB);
                    if (relatedDocumentLink != null)
                    {
                        if (isAdded)
                        {
                            currentSource = relatedDocumentLink.Type;
                        }
                        else
                        {
                            originalSource = relatedDocumentLink.Type;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                item.ChangeType = isAdded ? "Hinzugefügt" : "Gelöscht";
                item.Details.Add(new ChangeTrackItemDetail(typeof(DocumentLink), nameof(DocumentLink.Type), originalSource.GetDisplay(), currentSource.GetDisplay()));
            }

            else if (type == typeof(Document) && changeTrack.State == EntityState.Modified)
            {
                // Only properties whose value really changed are listed, by label; if none
                // changed, All is true for the empty set and the row is dropped as well.
                var properties = changeTrack.Properties.Where(p => p.Original != p.Current).OrderBy(p => p.Label);
                if (properties.All(p => PROPERTIES_TO_EXCLUDE.Contains(p.Label)))
                {
                    return null;
                }

                foreach (var property in properties.Where(p => !PROPERTIES_TO_EXCLUDE.Contains(p.Label)))
                {
                    var truncate = PROPERTIES_TO_TRUNCATE.Any(p => p.Equals(property.Label));
                    switch (property.Label)
                    {
                        case nameof(CompanyId):
                            // Company ids are replaced by the company's ToString text; an id that
                            // cannot be parsed becomes "<unbekannt>".
                            property.Original = Guid.TryParse(property.Original, out var originalCompanyId) ? context.Companies.FirstOrDefault(c => c.Id == originalCompanyId)?.ToString() : "<unbekannt>";
                            property.Current = Guid.TryParse(property.Current, out var currentCompanyId) ? context.Companies.FirstOrDefault(c => c.Id == currentCompanyId)?.ToString() : "<unbekannt>";
                            break;
                        case nameof(FinancialYearId):
                            // A null year is shown as "Kein Wirtschaftsjahr"; any other value that
                            // is not a Guid is shown as "<unbekannt>".
                            property.Original = Guid.TryParse(property.Original, out var originalFinancialYearId) ? context.FinancialYears.FirstOrDefault(f => f.Id == originalFinancialYearId)?.ToString() : property.Original is null ? "Kein Wirtschaftsjahr" : "<unbekannt>";
                            property.Current = Guid.TryParse(property.Current, out var currentFinancialYearId) ? context.FinancialYears.FirstOrDefault(f => f.Id == currentFinancialYearId)?.ToString() : property.Current is null ? "Kein Wirtschaftsjahr" : "<unbekannt>";
                            break;
                        case nameof(OfflineProtocol):
                        case nameof(CustomProtocol):
                            // For protocol fields only the new value is shown, and it is not
                            // truncated.
                            property.Original = string.Empty;
                            truncate = false;
                            break;
                        case nameof(DeletedOn):
                            // A DeletedOn change from null means moving to the trash; any other
                            // change means a restore from the trash.
                            item.ChangeType = property.Original is null ? "Gelöscht (Papierkorb)" : "Wiederhergestellt (Papierkorb)";
                            break;
                        case nameof(Group):
                            // The group is shown under the heading "Intern": DocumentGroup.All
                            // becomes "Nein", and any other group becomes "Ja (" + its display
                            // name + ")".
                            property.Label = "Intern";
                            var originalGroup = (DocumentGroup)Enum.Parse(typeof(DocumentGroup), property.Original);
                            var currentGroup = (DocumentGroup)Enum.Parse(typeof(DocumentGroup), property.Current);
                            property.Original = originalGroup == DocumentGroup.All ? "Nein" : "Ja (" + originalGroup.GetDisplay() + ")";
                            property.Current = currentGroup == DocumentGroup.All ? "Nein" : "Ja (" + currentGroup.GetDisplay() + ")";
                            break;
                    }

                    item.Details.Add(new ChangeTrackItemDetail(typeof(Document), property.Label, property.Original, property.Current, truncate));
                }
            }

            else if (type == typeof(Folders_Documents))
            {
                // Only FolderId changes are listed; Guid.TryParse leaves Guid.Empty on failure,
                // and that shows as an empty label, while an id with no folder shows as
                // "<unbekannt>".
                foreach (var property in changeTrack.Properties.Where(p => p.Label.Equals(nameof(Folders_Documents.FolderId)) && p.Original != p.Current).OrderBy(p => p.Label))
                {
                    Guid.TryParse(property.Original, out var originalFolderId);
                    Guid.TryParse(property.Current, out var currentFolderId);
                    var originalFolderLabel = context.Folders.Find(originalFolderId)?.Label ?? (originalFolderId == Guid.Empty ? string.Empty : "<unbekannt>");
                    var currentFolderLabel = context.Folders.Find(currentFolderId)?.Label ?? (currentFolderId == Guid.Empty ? string.Empty : "<unbekannt>");
                    item.Details.Add(new ChangeTrackItemDetail(typeof(Folders_Documents), "Folder", originalFolderLabel, currentFolderLabel));
                }
            }

            if (includeSpecialDetails)
            {
                // These are the "__" snapshot properties that OnChangeTracking adds to every
                // tracked Document row.
                var details = changeTrack.Properties.Where(p => p.Label.StartsWith("__")).Select(p => new ChangeTrackItemDetail(p.Label, p.Original, p.Current, false));
                item.Details.AddRange(details);
            }

            // Details with equal Field, Original and Current are merged into one; the rebuilt
            // details are created with truncate set to false.
            item.Details = item.Details.GroupBy(d => new { d.Field, d.Original, d.Current }).Select(g => new ChangeTrackItemDetail(g.Key.Field, g.Key.Original, g.Key.Current, false)).ToList();
            return item;
        }

        private bool IsSigned => SignState != SignState.UnSigned;

        /// <summary>
        /// A workflow counts as running while the document is still unsigned and a workflow id
        /// other than 0 is set.
        /// </summary>
        private bool IsSignWorkflowRunning => SignState == SignState.UnSigned && SignWorkflowId != 0;

        public bool CanDeleted => !HasLinks && !IsSignWorkflowRunning;

        public bool CanEdited => CanEditedFilter(this);

        /// <summary>
        /// Applies the same PDF, read-only and signature checks as CanSplitFilter, but written here
        /// directly rather than through a filter delegate.
        /// </summary>
        public bool CanEditedPage => (File?.ContentType ?? string.Empty).Equals("application/pdf", StringComparison.OrdinalIgnoreCase) && !File.IsPdfReadonly() && !IsSigned;

        public bool CanMoved => CanMovedFilter(this);

        public bool CanSplit => CanSplitFilter(this);

        public bool CanStapled => CanStapledFilter(this);

        /// <summary>
        /// One client is shared by all documents; the base address and the API key header are set
        /// once here, and each request adds its own identifier header.
        /// </summary>
        private static readonly HttpClient HttpClientInstance = GenerateHttpClient();
        private static HttpClient GenerateHttpClient()
        {
            return new HttpClient()
            {
                BaseAddress = new Uri(WIKING_BASEADDRESS),
                DefaultRequestHeaders =
                {
                    { "X-ApiKey", WIKING_APIKEY },
                },
            };
        }

        /// <summary>
        /// Only invoices, credit notes and cash receipts that are visible to all groups, have an
        /// available file, and are PDF or XRechnung can be sent.
        /// </summary>
        public bool CanTransferredToWiking
        {
            get
            {
                if (Type == DocumentType.Rechnung || Type == DocumentType.Gutschrift || Type == DocumentType.Kassenbeleg)
                {
                    if (Group == DocumentGroup.All && File != null && File.IsAvailable)
                    {
                        return File.IsPdf() || File.IsXRechnung();
                    }
                }

                return false;
            }
        }

        public static bool HasAny(DatabaseContext context, Guid companyId)
        {
            // Counts the company's rows with raw SQL, so rows in the table count whatever their
            // IsDeleted flag is.
            return context.Database.SqlQuery<int>("SELECT COUNT(1) FROM [dbo].[Document] WHERE [dbo].[Document].[CompanyId] = @p0", companyId).First() > 0;
        }

        /// <summary>
        /// Packs each document under the path "financial year\document type\file name"; documents
        /// without a year go under "Kein Wirtschaftsjahr".
        /// </summary>
        public static byte[] CreateZipFile(IEnumerable<Document> documents)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create))
                {
                    foreach (var document in documents)
                    {
                        var entryName = (document.FinancialYear?.ToString() ?? "Kein Wirtschaftsjahr") + @"\" + document.Type.GetDisplay() + @"\" + document.File.Name;
                        var fileBytes = document.File.Content;
                        using (var entryStream = archive.CreateEntry(entryName).Open())
                        using (var contentStream = new MemoryStream(fileBytes))
                        {
                            contentStream.CopyTo(entryStream);
                        }
                    }
                }

                // The archive is disposed before this line, which writes the ZIP directory;
                // MemoryStream.ToArray still works after the archive has closed the stream.
                return memoryStream.ToArray();
            }
        }

        public static FileContentResult GetZipFile(IEnumerable<Document> documents)
        {
            return new FileContentResult(CreateZipFile(documents), "application/zip")
            {
                FileDownloadName = string.Format("{0}.zip", DateTime.Now.Ticks)
            };
        }

        /// <summary>
        /// Skipped for deleted documents. Otherwise the name must have an extension and must be
        /// unique within company, type and financial year; the current document's own Id is
        /// excluded from the search.
        /// </summary>
        public static ValidationResult LabelValidation(string value, ValidationContext validationContext)
        {
            var instance = validationContext.ObjectInstance;
            if (instance is Document document && !document.IsDeleted)
            {
                if (!Path.HasExtension(value))
                {
                    return new ValidationResult("Ein Dateiname ohne Endung (z.B. \".pdf\") ist nicht zulässig.", new[] { nameof(Label) });
                }

                // The lookup uses a new context, so it sees only saved rows; pending duplicates in
                // the same save are handled by ThrowIfChangesHasDuplicates.
                using (var context = new DatabaseContext())
                {
                    var duplicate = context.Documents.FirstOrDefault(d => d.Id != document.Id && d.CompanyId == document.CompanyId && d.Label.Equals(value) && d.Type == document.Type && d.FinancialYearId == document.FinancialYearId);
                    if (duplicate != null)
                    {
                        return new ValidationResult("Ein Dokument mit den Eigenschaften \"Betrieb\", \"Dateiname\", \"Dokumentenart\" und \"Wirtschaftsjahr\" existiert bereits.", new[] { nameof(Document.Label), nameof(Document.Type), nameof(Document.FinancialYear) });
                    }
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Only a change to a group other than All is checked; it is refused when the stored copy
        /// of the document has enabled links.
        /// </summary>
        public static ValidationResult GroupValidation(DocumentGroup value, ValidationContext validationContext)
        {
            var instance = validationContext.ObjectInstance;
            if (instance is Document document && value != DocumentGroup.All)
            {
                using (var context = new DatabaseContext(false))
                {
                    var item = context.Documents.Include(d => d.Links).FirstOrDefault(d => d.Id == document.Id);
                    if (item != null && item.HasLinks)
                    {
                        return new ValidationResult($"Die Eigenschaft ({validationContext.DisplayName}) kann bei verknüpften Dokumenten nicht verändert werden.", new[] { validationContext.MemberName, "IsInternal" });
                    }
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Finds pending added or modified documents that share company, label, type and financial
        /// year within one save, which the database lookup in LabelValidation cannot see, and
        /// throws a validation exception attached to the first checked entry.
        /// </summary>
        public static void ThrowIfChangesHasDuplicates(DatabaseContext context)
        {
            var entitiesToCheck = context.ChangeTracker.Entries().Where(e => (e.State.HasFlag(EntityState.Added) || e.State.HasFlag(EntityState.Modified)) && e.Entity is Document);
            if (entitiesToCheck.Select(e => e.Entity as Document).GroupBy(d => new { d.CompanyId, d.Label, d.Type, d.FinancialYearId }).Any(g => g.Count() > 1))
            {
                var message = "Fehler bei der Überprüfung einer oder mehrerer Entitäten. Weitere Informationen finden Sie in den Erläuterungen zur EntityValidationErrors-Eigenschaft.";
                var error = "Ein Dokument mit den Eigenschaften \"Betrieb\", \"Dateiname\", \"Dokumentenart\" und \"Wirtschaftsjahr\" existiert bereits.";
                throw new DbEntityValidationException(message, new[]
                {
                    new DbEntityValidationResult(entitiesToCheck.First(), new[]
                    {
                        new DbValidationError(nameof(Company), error), 
                        new DbValidationError(nameof(Label), error), 
                        new DbValidationError(nameof(Type), error), 
                        new DbValidationError(nameof(FinancialYear), error)
                    })
                });
            }
        }

        /// <summary>
        /// After the event-data step the document is sent synchronously to the remote API using the
        /// company's identifier; the result is ignored, and a missing identifier means nothing is
        /// sent.
        /// </summary>
        public void OnCreate(DatabaseContext context, ObjectStateEntry entry)
        {
            OnEventData(context, entry);
            var apiIdentifier = context.Companies.Find(CompanyId)?.WikingApiIdentifier;
            SendDocumentToWiking(apiIdentifier);
        }

        public void OnUpdate(DatabaseContext context, ObjectStateEntry entry)
        {
            OnEventData(context, entry);
        }

        /// <summary>
        /// Removes every change track whose search key A is this Id, so the history is deleted
        /// together with the document.
        /// </summary>
        public void OnDelete(DatabaseContext context, ObjectStateEntry entry)
        {
            var changeTracks = context.ChangeTracks.Where(ct => ct.SearchKeyA == Id).ToList();
            context.ChangeTracks.RemoveRange(changeTracks);
        }

        public bool OnChangeTracking(DatabaseContext context, ChangeTrack changeTrack)
        {
            // A change made up only of DataFolderId is not recorded; a change with no properties
            // at all also returns false here.
            if (changeTrack.Properties.All(cp => cp.Label.Equals(nameof(DataFolderId))))
            {
                return false;
            }

            if (FinancialYear == null)
            {
                // Find loads the year into the context so that relationship fix-up can fill
                // FinancialYear before the snapshot below uses it.
                context.FinancialYears.Find(FinancialYearId);
            }

            // Snapshots with the same original and current value keep the document's identity
            // readable in the history after later renames or deletion.
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_Id", Id, Id));
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_InternalId", InternalId, InternalId));
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_Label", Label, Label));
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_Type", Type, Type));
            changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, "__Document_FinancialYear", FinancialYear, FinancialYear));
            return true;
        }

        private void OnEventData(DatabaseContext context, ObjectStateEntry entry)
        {
            // DataFolderId is cleared whenever it is set while an HTTP request is current; outside
            // a request it keeps its value. Changes are marked so that they get saved.
            var dataFolderId = DataFolderId.HasValue && HttpContext.Current != null ? null : DataFolderId;
            if (DataFolderId != dataFolderId)
            {
                DataFolderId = dataFolderId;
                entry.SetModifiedProperty(nameof(DataFolderId));
            }

            // For a deleted document that is already stored, the folder memberships are detached;
            // when it is permanently deleted, the financial year relationship is detached too.
            if (IsDeleted && (entry.State & (EntityState.Detached | EntityState.Added)) == 0)
            {
                var relationshipNames = new List<string> { "Document_Folders" };
                if (IsPermanentlyDeleted)
                {
                    relationshipNames.Add("Document_FinancialYear");
                }

                foreach (var name in relationshipNames)
                {
                    // Relationships are found by the end of their name, so the prefix added to the
                    // name does not matter.
                    var relatedEnd = entry.RelationshipManager.GetAllRelatedEnds().FirstOrDefault(re => re.RelationshipName.EndsWith(name));
                    if (relatedEnd != null)
                    {
                        foreach (var relatedEntity in relatedEnd.CreateSourceQuery())
                        {
                            relatedEnd.Remove(relatedEntity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when there is nothing to send, because the identifier is empty or
        /// CanTransferredToWiking is false; returns false on a non-success status or on any
        /// exception.
        /// </summary>
        private async Task<bool> SendDocumentToWikingAsync(string apiIdentifier)
        {
            bool isSuccess = true;
            if (!string.IsNullOrEmpty(apiIdentifier) && CanTransferredToWiking)
            {
                try
                {
                    // The body carries the file as Base64 together with the document Id as
                    // ExternalId, the description, and the file's full text.
                    var payload = Newtonsoft.Json.JsonConvert.SerializeObject(new { 
                        DokumentType = WIKING_DOCUMENTTYPE.Sonstiges,
                        Dateiname = File.Name,
                        DokumentInBase64 = Convert.ToBase64String(File.Content),
                        ExternalId = Id,
                        Beschreibung = Description,
                        OcrInhalt = File.FullText
                    });

                    using (var content = new StringContent(payload, System.Text.Encoding.UTF8, "application/json"))
                    {
                        // An empty relative URI posts to the client's BaseAddress itself.
                        var request = new HttpRequestMessage(HttpMethod.Post, string.Empty)
                        {
                            Content = content,
                        };

                        request.Headers.Add("X-ApiIdentifier", apiIdentifier);
                        using (var response = await HttpClientInstance.SendAsync(request))
                        {
                            var responseData = await response.Content.ReadAsStringAsync();
                            isSuccess = response.IsSuccessStatusCode;
                        }
                    }
                }
                catch
                {
                    isSuccess = false;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// The async send runs on a thread-pool thread and the caller blocks on it, so its
        /// continuations do not need the caller's synchronization context.
        /// </summary>
        private bool SendDocumentToWiking(string apiIdentifier)
        {
            return Task.Run(async () => await SendDocumentToWikingAsync(apiIdentifier)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The licence check for the product code is done by the given context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsWikingApiProductAvailable(PervasiveEntities.DatabaseContext context, int organizationId, int consultantId, int companyId)
        {
            return context.IsLicensed(organizationId, consultantId, companyId, WIKING_APIPRODUCT);
        }
    }
}
