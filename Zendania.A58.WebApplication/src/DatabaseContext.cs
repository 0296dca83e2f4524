/*
 * Adds the application's entity sets and a save pipeline to the Identity context. SaveChanges
 * brings the state manager up to date, runs the entity hooks and then detects again, so the
 * duplicate check and the audit both see what the hooks changed. The audit records are built from
 * state entries before the save and are added to the same save. The recording method is found on
 * the call stack, and the web request or the service operation supplies who made the change. The
 * query helpers at the end leave out cash books and user groups that are in the trash.
 */
using Microsoft.AspNet.Identity.EntityFramework;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.ServiceModel;
using System.Web;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.A58.WebApplication
{
    /// <summary>
    /// The web application's database (SQL Server, connection string "DatabaseContext"). Its save runs the entities'
    /// IEventData hooks (when triggers are enabled), writes a ChangeTrack audit record per changed entity (unless the
    /// calling method carries [ChangeTracking(false)]) and, with a58Verify, refuses duplicate documents.
    /// </summary>
    public class DatabaseContext : IdentityDbContext<ApplicationUser>
    {
        /// <summary>
        /// False skips only the IEventData hooks; the duplicate check and the audit still run. The
        /// parameterless constructor turns the hooks on.
        /// </summary>
        private readonly bool triggersEnabled;

        public DbSet<AccountSystem> AccountSystems { get; set; }
        public DbSet<ApiKey> ApiKeys { get; set; }
        public DbSet<Article> Articles { get; set; }
        public DbSet<CashBookDescriptionProposal> CashBookDescriptionProposals { get; set; }
        public DbSet<CashBookItem> CashBookItems { get; set; }
        public DbSet<CashBook> CashBooks { get; set; }
        public DbSet<ChangeTrack> ChangeTracks { get; set; }
        public DbSet<Company> Companies { get; set; }
        public DbSet<Consultants_Companies> ConsultantsCompanies { get; set; }
        public DbSet<Customer> Customers { get; set; }
        public DbSet<Dashboard> Dashboards { get; set; }
        public DbSet<DocumentLink> DocumentLinks { get; set; }
        public DbSet<Document> Documents { get; set; }
        public DbSet<File> Files { get; set; }
        public DbSet<FinancialYear> FinancialYears { get; set; }
        public DbSet<Folder> Folders { get; set; }
        public DbSet<Entities.Function> Functions { get; set; }
        public DbSet<Invoice> Invoices { get; set; }
        public DbSet<MailImportAddress> MailImportAddresses { get; set; }
        public DbSet<ModuleCustomLayout> ModuleCustomLayouts { get; set; }
        public DbSet<ModuleFunction> ModuleFunctions { get; set; }
        public DbSet<Entities.Module> Modules { get; set; }
        public DbSet<Organization> Organizations { get; set; }
        public new DbSet<Role> Roles { get; set; }
        public DbSet<SynchronizationInformation> SynchronizationInformations { get; set; }
        public DbSet<Token> Tokens { get; set; }
        public DbSet<ValueAddedTaxKey> ValueAddedTaxKeys { get; set; }

        public DatabaseContext() : this(true)
        {
        }

        public DatabaseContext(bool triggersEnabled) : base("DatabaseContext")
        {
            this.triggersEnabled = triggersEnabled;
            Database.SetInitializer(new CheckAndMigrateDatabaseToLatestVersion<DatabaseContext, Migrations.Configuration>());
            // Soft delete of IDeleted entities goes through CustomDbSet.Remove; EF does not create that set type itself.
            CashBooks = new CustomDbSet<CashBook>(Set<CashBook>());
            // These sets are replaced with wrappers so that Remove(entity, softDelete) exists on
            // them; the other sets stay plain DbSets.
            Companies = new CustomDbSet<Company>(Set<Company>());
            Documents = new CustomDbSet<Document>(Set<Document>());
            Roles = new CustomDbSet<Role>(Set<Role>());
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // Without pluralizing, table names equal class names, such as dbo.File and
            // dbo.CashBookItem, which the memory-usage SQL in Resources relies on.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
            // Each of these two foreign keys is mapped with WithMany() and no inverse. This gives
            // two separate one-way associations instead of one Dashboard–Company relationship that
            // EF would try to pair.
            modelBuilder.Entity<Dashboard>().HasRequired(d => d.Company).WithMany().HasForeignKey(d => d.CompanyId);
            modelBuilder.Entity<Company>().HasOptional(c => c.Dashboard).WithMany().HasForeignKey(c => c.DashboardId);
            // Configured from the Document side so the association is named "Document_Folders", the name
            // Document.OnEventData and Folders_Documents.OnEventData look for.
            modelBuilder.Entity<Document>().HasMany(d => d.Folders).WithRequired(f => f.Document).HasForeignKey(f => f.DocumentId);
            // Stores the Serialized text of Types in a column named AccessType instead of one
            // named after the property path.
            modelBuilder.Entity<DocumentAccessRight>().Property(d => d.Types.Serialized).HasColumnName("AccessType");
        }

        /// <summary>
        /// The plain save always runs the duplicate document check.
        /// </summary>
        public override int SaveChanges() => SaveChanges(true);

        public int SaveChanges(bool a58Verify)
        {
            ObjectStateManager stateManager = ((IObjectContextAdapter)this).ObjectContext.ObjectStateManager;
            // POCO edits become entry states only after detection, so without this line the hooks
            // below would miss them.
            ChangeTracker.DetectChanges();

            if (triggersEnabled)
            {
                // The query is copied with ToList because the hooks may add or change entities
                // while it is read. Entities that a hook adds are not passed to the hooks in this
                // save.
                foreach (var entry in GetChangedEntries(stateManager).Where(e => e.Entity is IEventData).ToList())
                {
                    var eventData = (IEventData)entry.Entity;
                    switch (entry.State)
                    {
                        case EntityState.Added: eventData.OnCreate(this, entry); break;
                        case EntityState.Modified: eventData.OnUpdate(this, entry); break;
                        case EntityState.Deleted: eventData.OnDelete(this, entry); break;
                    }
                }
                // Picks up edits the hooks made to tracked entities, so that the check and audit
                // below see them.
                ChangeTracker.DetectChanges();
            }

            if (a58Verify)
            {
                Document.ThrowIfChangesHasDuplicates(this);
            }

            // The first frame outside any DbContext type, for example a controller action that
            // called SaveChanges. When no frame qualifies, the result is null and the save is
            // still audited, without a method name.
            MethodBase caller = GetCaller();
            if (caller == null || caller.IsChangeTrackingEnabled())
            {
                // The entries are listed before any ChangeTrack is added. The new audit records
                // are Added entries too, but they are not in this list, so they are not audited
                // themselves.
                var changeTracks = GetChangedEntries(stateManager).ToList().Select(e => CreateChangeTrack(e, caller)).Where(ct => ct != null).ToList();
                ChangeTracks.AddRange(changeTracks);
            }

            // Audit records and data changes go into the database in this one base save.
            return base.SaveChanges();
        }

        /// <summary>
        /// Relationship entries are left out here because CreateChangeTrack reports them through
        /// Relationships. Entries with no entity object are left out too.
        /// </summary>
        private static IEnumerable<ObjectStateEntry> GetChangedEntries(ObjectStateManager stateManager) =>
            stateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified | EntityState.Deleted).Where(e => !e.IsRelationship && e.Entity != null);

        /// <summary>
        /// The first method on the stack outside the contexts: the one whose save is recorded.
        /// </summary>
        private static MethodBase GetCaller() =>
            new StackTrace().GetFrames()?.Select(f => f.GetMethod()).FirstOrDefault(m => m?.DeclaringType != null && !typeof(DbContext).IsAssignableFrom(m.DeclaringType));

        /// <summary>
        /// Builds the audit record of one changed entity: its name, key, search keys, changed values and relationships,
        /// who and where from; null when the entity declines it or is itself part of the audit.
        /// </summary>
        private ChangeTrack CreateChangeTrack(ObjectStateEntry entry, MethodBase caller)
        {
            // Maps a proxy type back to its entity class, so Name is, for example, the Customer
            // class rather than the proxy.
            Type type = ObjectContext.GetObjectType(entry.Entity.GetType());
            if (typeof(ChangeTrack).IsAssignableFrom(type) || typeof(ChangeTrackBase).IsAssignableFrom(type))
            {
                return null;
            }

            ChangeTrack changeTrack = NewChangeTrack(caller);
            changeTrack.Name = type.FullName;
            changeTrack.State = entry.State;
            // An Added entry still has a temporary key. The key is rebuilt from the entity's own
            // key values, which are already set on the client when ids are Guids made in the
            // constructor.
            changeTrack.Key = entry.EntityKey.IsTemporary ? ((IObjectContextAdapter)this).ObjectContext.CreateEntityKey(entry.EntitySet.EntityContainer.Name + "." + entry.EntitySet.Name, entry.Entity) : entry.EntityKey;
            foreach (var searchKey in type.GetChangeTrackSearchKeys())
            {
                // A value that is not a Guid becomes null. Two keys for the same slot leave the
                // later one's value.
                var value = type.GetProperty(searchKey.Key).GetValue(entry.Entity) as Guid?;
                if (searchKey.Value == ChangeTrackSearchKey.A) changeTrack.SearchKeyA = value; else changeTrack.SearchKeyB = value;
            }

            // Added entries record only current values and Deleted entries only original values.
            // Modified entries record only their modified properties. For example, a Customer
            // whose Label alone changed gives one property, Label, with its old and new value.
            IDataRecord original = entry.State == EntityState.Added ? null : entry.OriginalValues;
            IDataRecord current = entry.State == EntityState.Deleted ? null : entry.CurrentValues;
            var modified = entry.State == EntityState.Modified ? new HashSet<string>(entry.GetModifiedProperties()) : null;
            AddProperties(changeTrack, original, current, name => modified == null || modified.Contains(name));

            foreach (var relationship in this.GetModifiedRelationships(entry.EntityKey))
            {
                changeTrack.Relationships.Add(new ChangeTrackRelationship(changeTrack.Id, relationship.Name, GetKeyMember(entry.ObjectStateManager, relationship.Left), GetKeyMember(entry.ObjectStateManager, relationship.Right)));
            }

            // Entities without hooks are always recorded; a hook returns false to drop its record.
            return !(entry.Entity is IEventData eventData) || eventData.OnChangeTracking(this, changeTrack) ? changeTrack : null;
        }

        /// <summary>
        /// One property per scalar value; the members of a complex value (e.g. an address) are listed by their own names.
        /// </summary>
        private static void AddProperties(ChangeTrack changeTrack, IDataRecord original, IDataRecord current, Func<string, bool> include)
        {
            // The current record is null only for Deleted entries. Both records share the same
            // field order, so index i names the same property in each.
            IDataRecord record = current ?? original;
            for (int i = 0; i < record.FieldCount; i++)
            {
                string name = record.GetName(i);
                // The filter applies only at the top level. A modified complex property records
                // all of its members, changed or not.
                if (!include(name))
                {
                    continue;
                }
                object originalValue = original?.GetValue(i);
                object currentValue = current?.GetValue(i);
                // When both values are null, the field is recorded as a scalar with two null
                // values.
                if ((originalValue ?? currentValue) is IDataRecord)
                {
                    AddProperties(changeTrack, originalValue as IDataRecord, currentValue as IDataRecord, _ => true);
                }
                else
                {
                    // Database nulls are stored as plain null.
                    changeTrack.Properties.Add(new ChangeTrackProperty(changeTrack.Id, name, originalValue is DBNull ? null : originalValue, currentValue is DBNull ? null : currentValue));
                }
            }
        }

        /// <summary>
        /// Gives the first member of the entity's key, or null when the entity is null or not
        /// tracked; composite keys are cut to their first part.
        /// </summary>
        private static System.Data.Entity.Core.EntityKeyMember GetKeyMember(ObjectStateManager stateManager, object entity) =>
            entity != null && stateManager.TryGetObjectStateEntry(entity, out var entry) ? entry.EntityKey.EntityKeyValues?.FirstOrDefault() : null;

        /// <summary>
        /// Who and where from: the signed-in user of the web request, the caller of a service operation, or the local
        /// account outside both.
        /// </summary>
        private static ChangeTrack NewChangeTrack(MethodBase caller)
        {
            HttpContext httpContext = HttpContext.Current;
            // The service-operation form is used only outside a web request and only when a
            // calling method was found. Otherwise the local account fills in.
            if (httpContext == null && OperationContext.Current != null && caller != null)
            {
                return new ChangeTrack(OperationContext.Current, caller);
            }

            var changeTrack = new ChangeTrack { ChangedById = string.Empty, ChangedByName = Environment.UserName, ChangedByIp = string.Empty };
            // For example "Namespace.Controller.Save"; null when no caller was found.
            changeTrack.Metadata.Method = caller == null ? null : $"{caller.DeclaringType.FullName}.{caller.Name}";
            if (httpContext != null)
            {
                // The user id comes from the NameIdentifier claim, and empty strings stand in for
                // values the request lacks.
                changeTrack.ChangedById = (httpContext.User?.Identity as ClaimsIdentity)?.FindFirst(ClaimTypes.NameIdentifier)?.Value ?? string.Empty;
                changeTrack.ChangedByName = httpContext.User?.Identity?.Name ?? string.Empty;
                changeTrack.ChangedByIp = httpContext.Request.GetUserHostAddress();
                changeTrack.Metadata.Platform = httpContext.Request.Browser?.Platform;
                changeTrack.Metadata.Browser = httpContext.Request.Browser?.Browser;
            }
            return changeTrack;
        }

        /// <summary>
        /// The company's cash books that are not in the trash.
        /// </summary>
        public IQueryable<CashBook> GetCashBooks(Guid companyId) => CashBooks.Where(cb => cb.CompanyId == companyId && !cb.IsDeleted);

        /// <summary>
        /// The company's cash books that the user reaches through one of the user groups.
        /// </summary>
        public IQueryable<CashBook> GetCashBooks(Guid companyId, Guid userId)
        {
            // Identity user ids are strings, so the Guid is turned into text once, outside the
            // query expression.
            string id = userId.ToString();
            // Builds on the first overload, so cash books in the trash stay excluded, and user
            // groups in the trash grant no access.
            return GetCashBooks(companyId).Where(cb => cb.UserGroups.Any(ug => !ug.IsDeleted && ug.Users.Any(u => u.Id == id)));
        }

        public CompanyExtended GetCompany(Guid consultantId, Guid companyId)
        {
            // Loads the company, consultant and organization in the same query; the result is null
            // when the consultant has no link to the company.
            var consultantCompany = ConsultantsCompanies.Include(cc => cc.Company).Include(cc => cc.Consultant).Include(cc => cc.Organization)
                .FirstOrDefault(cc => cc.ConsultantId == consultantId && cc.CompanyId == companyId);
            return consultantCompany == null ? null : new CompanyExtended(consultantCompany, true);
        }

        /// <summary>
        /// Find returns null when no user has this id.
        /// </summary>
        public ApplicationUser GetUser(Guid userId) => Users.Find(userId.ToString());
    }
}
