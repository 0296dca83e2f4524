/*
 * Entity Framework migration that reshapes the document tables. It adds offline, protocol and
 * data-folder columns to documents, folders and links, and drops the deletion-tracking columns
 * from folders and financial years. It rebuilds several foreign keys with cascading delete and
 * renames dbo.Link to DocumentLink. Seed changes no data.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.Migrations;

    public partial class DocumentsOffline : DbMigration, IDbMigrationSeed<DatabaseContext>
    {
        public override void Up()
        {
            // Dropping IsElsterTransfer discards its stored values, since no step copies them
            // elsewhere.
            DropColumn("dbo.Document", "IsElsterTransfer");
            AddColumn("dbo.Document", "WasAssociatedWithFixedBookingRecord", c => c.Boolean(nullable: false));
            AddColumn("dbo.Document", "OfflineProtocol", c => c.String());
            AddColumn("dbo.Document", "CustomProtocol", c => c.String());
            AddColumn("dbo.Document", "DataFolderId", c => c.String(maxLength: 16));
            AddColumn("dbo.Document", "IsPermanentlyDeleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Folder", "DataFolderId", c => c.String(maxLength: 16));
            // The DeletedOn, DeletedBy and IsDeleted columns go with their data, while the rows
            // themselves stay in the table.
            DropColumn("dbo.Folder", "DeletedOn");
            DropColumn("dbo.Folder", "DeletedBy");
            DropColumn("dbo.Folder", "IsDeleted");
            DropColumn("dbo.FinancialYear", "DeletedOn");
            DropColumn("dbo.FinancialYear", "DeletedBy");
            DropColumn("dbo.FinancialYear", "IsDeleted");
            // The old index on DocumentId alone is removed before the unique composite index below
            // is built.
            DropIndex("dbo.Link", new[] { "DocumentId" });
            DropColumn("dbo.Link", "InternalId");
            AddColumn("dbo.Link", "DataFolderId", c => c.String(maxLength: 16));
            AddColumn("dbo.Link", "Enabled", c => c.Boolean(nullable: false));
            // The unique index allows at most one link per document, type and data folder, and
            // creating it fails if existing rows already repeat such a triple.
            CreateIndex("dbo.Link", new[] { "DocumentId", "Type", "DataFolderId" }, unique: true, name: "DocumentId_LinkType_DataFolderId_Index");
            // Each key is dropped and added again with cascadeDelete, so deleting a document also
            // deletes its links and versions.
            DropForeignKey("dbo.Link", "DocumentId", "dbo.Document");
            DropForeignKey("dbo.DocumentVersion", "DocumentId", "dbo.Document");
            AddForeignKey("dbo.Link", "DocumentId", "dbo.Document", "Id", cascadeDelete: true);
            AddForeignKey("dbo.DocumentVersion", "DocumentId", "dbo.Document", "Id", cascadeDelete: true);
            // Deleting a company now cascades to its documents, folders and financial years, and
            // from documents on to their dependent rows.
            DropForeignKey("dbo.Document", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.Folder", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.FinancialYear", "CompanyId", "dbo.Company");
            DropForeignKey("dbo.Folders_Documents", "DocumentId", "dbo.Document");
            AddForeignKey("dbo.Document", "CompanyId", "dbo.Company", "Id", cascadeDelete: true);
            AddForeignKey("dbo.Folder", "CompanyId", "dbo.Company", "Id", cascadeDelete: true);
            AddForeignKey("dbo.FinancialYear", "CompanyId", "dbo.Company", "Id", cascadeDelete: true);
            AddForeignKey("dbo.Folders_Documents", "DocumentId", "dbo.Document", "Id", cascadeDelete: true);
            // The rename comes last because every earlier step still names the table dbo.Link.
            RenameTable("dbo.Link", "DocumentLink");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            
        }
    }
}
