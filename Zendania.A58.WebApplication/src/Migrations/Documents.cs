/*
 * Runs one schema migration and its seed step against the same database context. Up prefixes the
 * stored change-track names and adds the user login columns. It then replaces the single cash book
 * reference on user groups with a join table: it creates the table, copies the links, and only
 * then drops the old column. It also creates the document, folder, version, link and access-right
 * tables, and adds or drops a few more columns. Seed adds a Document module, links it to every
 * function and organization, and saves. It then reloads all module functions to fill their
 * descriptions and saves again.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Linq;
    
    public partial class Documents : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        /// <summary>
        /// The order of steps matters only where data moves: the join table must exist and be
        /// filled before the column it replaces is dropped.
        /// </summary>
        public override void Up()
        {
            // Prefixes every existing row, so 'Foo.Bar' becomes 'Zendania.A58.Foo.Bar'; a second
            // run would prefix again. Under SQL Server's default null concatenation, NULL values
            // stay NULL.
            Sql("UPDATE dbo.ChangeTrack SET Metadata_Method = 'Zendania.A58.' + Metadata_Method, Name = 'Zendania.A58.' + Name;");

            // Nullable, so existing users get NULL here rather than a made-up login time.
            AddColumn("dbo.AspNetUsers", "LastLoginOn", c => c.DateTime());
            // Also nullable and capped at 64 characters; existing users start with NULL.
            AddColumn("dbo.AspNetUsers", "LastReadMeHash", c => c.String(maxLength: 64));


            // The composite key allows each group–cash book pair once. Cascade delete removes the
            // link rows when either side is deleted, so links never block those deletes.
            this.CreateTable(
                "dbo.UserGroupCashBook",
                c => new
                {
                    UserGroup_Id = c.Guid(nullable: false),
                    CashBook_Id = c.Guid(nullable: false),
                })
                .PrimaryKey(t => new { t.UserGroup_Id, t.CashBook_Id })
                .ForeignKey("dbo.UserGroup", t => t.UserGroup_Id, cascadeDelete: true)
                .ForeignKey("dbo.CashBook", t => t.CashBook_Id, cascadeDelete: true)
                .Index(t => t.UserGroup_Id)
                .Index(t => t.CashBook_Id);

            // Must run after the table exists and before CashBook_Id is dropped, or existing
            // assignments are lost. Groups without a cash book are skipped, and each group yields
            // at most one row, so the composite key cannot clash.
            Sql("INSERT INTO dbo.UserGroupCashBook (UserGroup_Id, CashBook_Id) SELECT Id, CashBook_Id FROM dbo.UserGroup WHERE CashBook_Id IS NOT NULL;");

            // The foreign key and then the index are removed before the column, because SQL Server
            // will not drop a column that a constraint or index still references.
            DropForeignKey("dbo.UserGroup", "CashBook_Id", "dbo.CashBook");
            DropIndex("dbo.UserGroup", new[] { "CashBook_Id" });
            DropColumn("dbo.UserGroup", "CashBook_Id");

            // The four-column key allows one row per data folder, area, consultant and company.
            // DataFolderId is bounded to 16 characters because an unbounded nvarchar(max) cannot
            // be a key column. No foreign keys are declared, so the ids are not checked against
            // other tables.
            this.CreateTable(
                "dbo.SynchronizationInformation",
                c => new
                {
                    DataFolderId = c.String(nullable: false, maxLength: 16),
                    Area = c.Int(nullable: false),
                    CompanyId = c.Guid(nullable: false),
                    ConsultantId = c.Guid(nullable: false),
                    Date = c.DateTime(),
                })
                .PrimaryKey(t => new { t.DataFolderId, t.Area, t.ConsultantId, t.CompanyId });

            // Neither foreign key cascades, so a company or financial year with documents cannot
            // be deleted while those rows exist. FinancialYearId is nullable, so a document need
            // not belong to a year.
            this.CreateTable(
                "dbo.Document",
                c => new
                {
                    Id = c.Guid(nullable: false),
                    ObjectIdentifier = c.Long(nullable: false),
                    SyncedIn = c.Guid(nullable: false),
                    Label = c.String(nullable: false, maxLength: 150),
                    SyncType = c.Int(nullable: false),
                    Designation = c.String(),
                    Category = c.String(),
                    Content = c.Binary(),
                    Tags = c.String(),
                    ContentTypeName = c.String(),
                    CreatedOn = c.DateTime(nullable: false),
                    DocumentStatus = c.Int(nullable: false),
                    Dirty = c.Boolean(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    CompanyId = c.Guid(nullable: false),
                    FinancialYearId = c.Guid(),
                    DeletedOn = c.DateTime(),
                    DeletedBy = c.String(),
                    IsDeleted = c.Boolean(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId)
                .ForeignKey("dbo.FinancialYear", t => t.FinancialYearId)
                .Index(t => t.CompanyId)
                .Index(t => t.FinancialYearId);
            
            // The unique index forbids two years of one company with the same Begin and End.
            // Overlapping but unequal ranges still pass the index.
            CreateTable(
                "dbo.FinancialYear",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        CompanyId = c.Guid(nullable: false),
                        Name = c.String(),
                        ShortName = c.String(),
                        Begin = c.DateTime(nullable: false),
                        End = c.DateTime(nullable: false),
                        ClosedOn = c.DateTime(),
                        Description = c.String(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId)
                .Index(t => new { t.CompanyId, t.Begin, t.End }, name: "CompanyId_Begin_End_Index", unique: true);
            
            // Links documents to folders many-to-many. Without cascade delete, a folder or
            // document that still has link rows cannot be deleted until those rows go.
            CreateTable(
                "dbo.Folders_Documents",
                c => new
                    {
                        FolderId = c.Guid(nullable: false),
                        DocumentId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.FolderId, t.DocumentId })
                .ForeignKey("dbo.Document", t => t.DocumentId)
                .ForeignKey("dbo.Folder", t => t.FolderId)
                .Index(t => t.FolderId)
                .Index(t => t.DocumentId);
            
            // Labels are unique per company, e.g. two companies may each have a folder
            // "Rechnungen" but one company may not have two. Label is bounded so it can be part of
            // the index.
            CreateTable(
                "dbo.Folder",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ObjectIdentifier = c.Long(nullable: false),
                        CompanyId = c.Guid(nullable: false),
                        Label = c.String(nullable: false, maxLength: 150),
                        Category = c.String(maxLength: 255),
                        CreatedOnUtc = c.DateTime(),
                        ColorCode = c.String(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Company", t => t.CompanyId)
                .Index(t => new { t.CompanyId, t.Label }, name: "CompanyId_Label_Index", unique: true);
            
            // Each row ties one organization and one user group to an access type kept as free
            // text. Neither reference cascades.
            CreateTable(
                "dbo.DocumentAccessRight",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        OrganizationId = c.Guid(nullable: false),
                        UserGroupId = c.Guid(nullable: false),
                        AccessType = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Organization", t => t.OrganizationId)
                .ForeignKey("dbo.UserGroup", t => t.UserGroupId)
                .Index(t => t.OrganizationId)
                .Index(t => t.UserGroupId);
            
            // CashBookItemId is a long with no foreign key here, so nothing checks it against a
            // table. Only DocumentId is enforced.
            CreateTable(
                "dbo.Link",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        CashBookItemId = c.Long(nullable: false),
                        DocumentId = c.Guid(nullable: false),
                        PageNumber = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Document", t => t.DocumentId)
                .Index(t => t.DocumentId);
            
            // Holds a document's versions, each with its own content, hash and modification time,
            // keyed to the document without cascade.
            CreateTable(
                "dbo.DocumentVersion",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ObjectIdentifier = c.Long(nullable: false),
                        DocumentId = c.Guid(nullable: false),
                        Hash = c.String(),
                        Name = c.String(),
                        Content = c.Binary(),
                        ContentTypeName = c.String(),
                        ModifiedOn = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Document", t => t.DocumentId)
                .Index(t => t.DocumentId);
            
            // Join between access rights and folders. Both sides cascade, so deleting a right or a
            // folder removes its rows here.
            CreateTable(
                "dbo.DocumentAccessRightFolder",
                c => new
                    {
                        DocumentAccessRight_Id = c.Guid(nullable: false),
                        Folder_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.DocumentAccessRight_Id, t.Folder_Id })
                .ForeignKey("dbo.DocumentAccessRight", t => t.DocumentAccessRight_Id, cascadeDelete: true)
                .ForeignKey("dbo.Folder", t => t.Folder_Id, cascadeDelete: true)
                .Index(t => t.DocumentAccessRight_Id)
                .Index(t => t.Folder_Id);

            // Non-nullable, so rows already in the table must receive a value when the column is
            // added.
            AddColumn("dbo.Users_Organizations", "Type", c => c.Int(nullable: false));
            // Up drops these preview columns and their data without copying them elsewhere.
            DropColumn("dbo.CashBookItem", "Voucher_PreviewContentType");
            DropColumn("dbo.CashBookItem", "Voucher_PreviewContent");
            // Added without values; Seed fills it for every module function.
            AddColumn("dbo.ModuleFunction", "Description", c => c.String());
        }

        /// <param name="context">DatabaseContext</param>
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            // The label must equal nameof(Module.Document), or the Document branch further down
            // never matches this module.
            var documentModule = new Entities.Module
            {
                Label = "Document",
                Description = Module.Document.GetDescription()
            };
            
            context.Modules.Add(documentModule);

            // Creates one module–function row per existing function, so the new module offers
            // every function.
            foreach (var function in context.Functions)
            {
                Entities.ModuleFunction moduleFunction = new Entities.ModuleFunction()
                {
                    ModuleId = documentModule.Id,
                    FunctionId = function.Id
                };

                context.ModuleFunctions.Add(moduleFunction);
            }

            // Grants the new module to each existing organization.
            foreach (var organization in context.Organizations)
            {
                documentModule.Organizations.Add(organization);
            }

            // Must save before the query below, because ToList reads the database and rows only
            // added to the context would not be returned or described.
            context.SaveChanges();

            // Materialized first so the loop does not hold an open query while Find and the
            // navigation properties issue further queries.
            var moduleFunctions = context.ModuleFunctions.ToList();
            foreach (Entities.ModuleFunction moduleFunction in moduleFunctions)
            {
                // Every module function, old or new, first takes its function's generic
                // description; the checks below overwrite it for specific pairs. A FunctionId with
                // no matching function makes Find return null and this line throw.
                moduleFunction.Description = context.Functions.Find(moduleFunction.FunctionId).Description;

                // Labels are compared case-sensitively with enum member names, so a label
                // differing in case keeps the generic description.
                if (moduleFunction.Module.Label.Equals(nameof(Module.Locking)) && moduleFunction.Function.Label.Equals(nameof(Function.Manage)))
                {
                    moduleFunction.Description = "Datensatzsperren können aufgehoben werden.";
                }
                if (moduleFunction.Module.Label.Equals(nameof(Module.Trash)) && moduleFunction.Function.Label.Equals(nameof(Function.Manage)))
                {
                    moduleFunction.Description = "Datensätze können endgültig gelöscht oder wiederhergestellt werden.";
                }
                // Each of the five function labels gets its own cash book text. Any other function
                // label under this module keeps the copied description.
                if (moduleFunction.Module.Label.Equals(nameof(Module.CashBook)))
                {
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Create)))
                    {
                        moduleFunction.Description = "Kassenbucheinträge können angelegt werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Read)))
                    {
                        moduleFunction.Description = "Kassenbucheinträge können angezeigt werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Update)))
                    {
                        moduleFunction.Description = "Kassenbucheinträge können bearbeitet werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Delete)))
                    {
                        moduleFunction.Description = "Kassenbucheinträge können gelöscht werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Manage)))
                    {
                        moduleFunction.Description = "Kassenbücher können angelegt, bearbeitet und gelöscht werden.";
                    }
                }
                // Same pattern for the new Document module, with Manage describing the management
                // of access rights rather than documents.
                if (moduleFunction.Module.Label.Equals(nameof(Module.Document)))
                {
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Create)))
                    {
                        moduleFunction.Description = "Dokumente und Akten können angelegt werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Read)))
                    {
                        moduleFunction.Description = "Dokumente und Akten können angezeigt werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Update)))
                    {
                        moduleFunction.Description = "Dokumente und Akten können bearbeitet werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Delete)))
                    {
                        moduleFunction.Description = "Dokumente und Akten können gelöscht werden.";
                    }
                    if (moduleFunction.Function.Label.Equals(nameof(Function.Manage)))
                    {
                        moduleFunction.Description = "Zugriffsrechte für Dokumentenarten und Akten können verwaltet werden.";
                    }
                }
            }

            // Persists the descriptions for all module functions, not only those of the new
            // module.
            context.SaveChanges();
        }
    }
}
