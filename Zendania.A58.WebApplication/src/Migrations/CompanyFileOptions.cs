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
    
    public sealed partial class CompanyFileOptions : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
            // Existing company rows get this default, so every company starts out saving images as
            // PDF.
            AddColumn("dbo.Company", "SaveImageFilesAsPdf", c => c.Boolean(nullable: false, defaultValue: true));
            // Existing companies get false here, so reduced quality stays off until it is changed.
            AddColumn("dbo.Company", "SavePdfFilesInReducedQuality", c => c.Boolean(nullable: false, defaultValue: false));
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
        }

        /// <summary>
        /// EF stores this id in its migrations history table. Changing it makes the migration look
        /// unapplied.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "202006251218172_CompanyFileOptions"; }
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
