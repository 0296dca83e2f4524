namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    internal sealed partial class InitialCreate : IMigrationMetadata
    {
        // The Id of the first migration is lost with its Up(); a null Id makes Entity Framework skip this class.
        string IMigrationMetadata.Id => null;
        string IMigrationMetadata.Source => null;
        string IMigrationMetadata.Target => null;

        public void Seed(DatabaseContext context)
        {
        }

        private sealed partial class ColumnDefinitions {
            internal object HelpTitleColumns(global::System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                return new { 
                    Id = c.Guid(nullable: false, identity: true),
                    Body = c.Guid(nullable: false),
                    Parent = c.Guid(nullable: false),
                    Order = c.Int(nullable: false),
                    OrderMail = c.Int(),
                    Title = c.String(nullable: false),
                    TitleMail = c.String(),
                    Description = c.String()
                };
            }
            
            internal object HelpSubjectColumns(global::System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                return new { 
                    Id = c.Guid(nullable: false, identity: true),
                    Order = c.Int(nullable: false),
                    Subject = c.String(nullable: false),
                    Description = c.String()
                };
            }
            
            internal object QueryColumns(global::System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                return new { 
                    IdQuery = c.Guid(nullable: false, identity: true),
                    Parent = c.Guid(nullable: false),
                    QueryText = c.String(nullable: false),
                    CommandType = c.String(),
                    Description = c.String(),
                    HyperLink = c.String(),
                    DataSource = c.String(),
                    CreationDate = c.String()
                };
            }
            
            internal object EntryColumns(global::System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                return new { 
                    SubjectID = c.Guid(nullable: false),
                    HelpTitle = c.Guid(nullable: false),
                    Order = c.Int(nullable: false),
                    Code = c.String(maxLength: 8),
                    DateErfassen = c.DateTime(nullable: false),
                    Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Title = c.String(nullable: false, maxLength: 60),
                    Subtitle = c.String(),
                    Title_Compare = c.String(),
                    Image = c.Binary(),
                    Description = c.String(),
                    Attachment = c.Binary(),
                    AuthorVorname = c.String(),
                    AuthorNachname = c.String(maxLength: 100),
                    AuthorActive = c.String(),
                    ReleaseBy = c.String(),
                    CreateBy = c.String(),
                    ModifiedBy = c.String(),
                    Remarks = c.String(),
                    LoanDays = c.Double(),
                    DeadLineDays = c.Double(),
                    BookingYear = c.String(maxLength: 8),
                    TaskNumber = c.String(maxLength: 8),
                    ModificationDate = c.DateTime(),
                    Agency = c.String(),
                    ColorSchema = c.Boolean(nullable: false),
                    ColorFileContainerTitles = c.Boolean(nullable: false),
                    ColorFileContainerCards = c.Boolean(nullable: false),
                    SchemaID = c.Guid(),
                    PresetId = c.Guid(),
                };
            }
        }
    }
}
