using System.Data.Entity.Migrations;

namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Resources;
    
    public sealed partial class File : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.File",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                        ContentType = c.String(),
                        Content = c.Binary(),
                        FullText = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            AddColumn("dbo.CashBookItem", "VoucherId", c => c.Guid());
            CreateIndex("dbo.CashBookItem", "VoucherId");
            AddForeignKey("dbo.CashBookItem", "VoucherId", "dbo.File", "Id");

            Sql("INSERT INTO [dbo].[File] (Id, Name, ContentType, Content, FullText) SELECT Id, Voucher_Name, Voucher_ContentType, Voucher_Content, Voucher_FullText FROM dbo.CashBookItem WHERE ISNULL(DATALENGTH(Voucher_Content), -1) > 0;");
            Sql("UPDATE [dbo].[CashBookItem] SET VoucherId = Id WHERE ISNULL(DATALENGTH(Voucher_Content), -1) > 0;");

            Sql("CREATE TRIGGER OnDeleteCashBookItem_Voucher ON [dbo].[CashBookItem] FOR DELETE AS DELETE FROM [dbo].[File] WHERE Id IN (SELECT deleted.VoucherId FROM deleted);");

            DropColumn("dbo.CashBookItem", "Voucher_Name");
            DropColumn("dbo.CashBookItem", "Voucher_ContentType");
            DropColumn("dbo.CashBookItem", "Voucher_Content");
            DropColumn("dbo.CashBookItem", "Voucher_FullText");

            AddColumn("dbo.Document", "FileId", c => c.Guid(nullable: false));
            CreateIndex("dbo.Document", "FileId");

            Sql("INSERT INTO [dbo].[File] (Id, Name, ContentType, Content, FullText) SELECT Id, File_Name, File_ContentType, File_Content, File_FullText FROM dbo.Document WHERE ISNULL(DATALENGTH(File_Content), -1) > 0;");
            Sql("UPDATE [dbo].[Document] SET FileId = Id WHERE ISNULL(DATALENGTH(File_Content), -1) > 0;");
            AddForeignKey("dbo.Document", "FileId", "dbo.File", "Id");

            Sql("CREATE TRIGGER OnDeleteDocument_File ON [dbo].[Document] FOR DELETE AS DELETE FROM [dbo].[File] WHERE Id IN (SELECT deleted.FileId FROM deleted);");

            DropColumn("dbo.Document", "File_Name");
            DropColumn("dbo.Document", "File_ContentType");
            DropColumn("dbo.Document", "File_Content");
            DropColumn("dbo.Document", "File_FullText");

            AddColumn("dbo.DocumentVersion", "FileId", c => c.Guid(nullable: false));
            CreateIndex("dbo.DocumentVersion", "FileId");

            Sql("INSERT INTO [dbo].[File] (Id, Name, ContentType, Content, FullText) SELECT Id, File_Name, File_ContentType, File_Content, File_FullText FROM dbo.DocumentVersion WHERE ISNULL(DATALENGTH(File_Content), -1) > 0;");
            Sql("UPDATE [dbo].[DocumentVersion] SET FileId = Id WHERE ISNULL(DATALENGTH(File_Content), -1) > 0;");
            AddForeignKey("dbo.DocumentVersion", "FileId", "dbo.File", "Id");

            Sql("CREATE TRIGGER OnDeleteDocumentVersion_File ON [dbo].[DocumentVersion] FOR DELETE AS DELETE FROM [dbo].[File] WHERE Id IN (SELECT deleted.FileId FROM deleted);");

            DropColumn("dbo.DocumentVersion", "File_Name");
            DropColumn("dbo.DocumentVersion", "File_ContentType");
            DropColumn("dbo.DocumentVersion", "File_Content");
            DropColumn("dbo.DocumentVersion", "File_FullText");

            CreateStoredProcedure("GetCashBookMemoryUsage", p => new { ObjectId = p.String(maxLength: 36) }, Properties.Resources.Body_GetCashBookMemoryUsage);
            CreateStoredProcedure("GetDocumentMemoryUsage", p => new { Id = p.String(maxLength: 36) }, Properties.Resources.Body_GetDocumentMemoryUsage);
        }

        public void Seed(DatabaseContext context)
        {
        }

        string IMigrationMetadata.Id
        {
            get { return "202006090827182_File"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>(); }
        }
    }
}
