using System;
using System.Data.Entity.Migrations;

namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Linq;
    using Entities;

    /// <summary>
    /// Inherits from DbMigration and implements IDbMigrationSeed<DatabaseContext>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class MailImportAddresses : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable("dbo.MailImportAddress", c => new { Id = c.Guid(false), CompanyId = c.Guid(false), MailAddress = c.String(maxLength: 256) }).PrimaryKey(t => t.Id).Index(t => t.MailAddress, unique: true);
        }

        public override void Down()
        {
            DropTable("dbo.MailImportAddress");
        }


        /// <summary>
        /// Seeding the Database
        /// </summary>
        /// <param name="context">DatabaseContext</param>
        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            var companies = context.Companies.AsNoTracking().Where((c) => string.IsNullOrEmpty(c.MailImportAddress) == false).ToList();
            if (companies.Count > 0)
            {
                foreach (var company in companies)
                {
                    context.MailImportAddresses.Add(new Entities.MailImportAddress(company.Id, company.MailImportAddress));
                }
                context.SaveChanges(false);
            }
        }

        string IMigrationMetadata.Id
        {
            get { return "202404150954180_MailImportAddresses"; }
        }
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(MailImportAddresses));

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
