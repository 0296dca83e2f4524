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
    
    public sealed partial class CashBookShowPreviewAtStartup : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
            // Non-nullable, so every existing CashBook row needs a value when the column is added.
            AddColumn("dbo.CashBook", "ShowPreviewAtStartup", c => c.Boolean(nullable: false));
        }

        public void Seed(DatabaseContext context)
        {
        }

        /// <summary>
        /// Entity Framework applies migrations in order of this id, which starts with a timestamp.
        /// Changing it makes an applied migration look unapplied.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "202009010531526_CashBookShowPreviewAtStartup"; }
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
