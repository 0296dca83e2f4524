using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.Tests.WebApplication;

namespace Zendania.Tests.Migrations
{
    /// <summary>
    /// Job 1 up to SQL Server: the web application's migrations as Entity Framework's migrator sees them, without a
    /// database (the model is built for SQL Server 2008 by tests/WebApplication/NoSqlServer.cs).
    /// </summary>
    public class MigrationTests
    {
        private static readonly Type Configuration = typeof(DatabaseContext).Assembly.GetType("Zendania.A58.WebApplication.Migrations.Configuration");

        private static DbMigrator WebMigrator() => new DbMigrator((DbMigrationsConfiguration)Activator.CreateInstance(Configuration, nonPublic: true));

        [Fact]
        public void Migrator_FindsEveryLocalMigrationInIdOrder()
        {
            string[] ids = WebMigrator().GetLocalMigrations().ToArray();

            Assert.Equal(40, ids.Length);
            Assert.Equal(ids.OrderBy(id => id, StringComparer.Ordinal), ids);
            Assert.Equal("201911061221405_Documents", ids.First());
            Assert.Equal("202504210620501_Invoicing", ids.Last());
            Assert.Contains("202109010801401_ValueAddedTax_9_5_Percent", ids);
        }

        [Fact]
        public void SeedLookup_FindsTheMigrationClassOfEveryId()
        {
            MethodInfo lookup = typeof(CheckAndMigrateDatabaseToLatestVersion<,>).MakeGenericType(typeof(DatabaseContext), Configuration)
                .GetMethod("GetMigrationType", BindingFlags.Static | BindingFlags.NonPublic);

            foreach (string id in WebMigrator().GetLocalMigrations())
            {
                var migrationType = (Type)lookup.Invoke(null, new object[] { id });
                Assert.True(migrationType != null, id);
                Assert.Equal(id, ((IMigrationMetadata)Activator.CreateInstance(migrationType, nonPublic: true)).Id);
            }
        }

        [Fact]
        public void Script_AppliesEveryMigrationOnItsTargetModel()
        {
            string script = new MigratorScriptingDecorator(WebMigrator()).ScriptUpdate(DbMigrator.InitialDatabase, null);

            // One history row per migration, in Id order; each row is written from that migration's Target model.
            string[] applied = Regex.Matches(script, @"INSERT \[dbo\]\.\[__MigrationHistory\]\([^)]*\)\s+VALUES \(N'(\w+)'").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(WebMigrator().GetLocalMigrations(), applied);
            // The foreign keys to tables the chain never creates take their key columns from the Target model.
            Assert.Contains("ALTER TABLE [dbo].[Dashboard] ADD CONSTRAINT [FK_dbo.Dashboard_dbo.Company_CompanyId] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company] ([Id])", script);
            Assert.Contains("FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company] ([Id])", script.Substring(script.IndexOf("CREATE TABLE [dbo].[Document] (")));
            Assert.DoesNotContain("[CompanyId] [int]", script);
            // The memory-usage procedures get their bodies, which take the company from the procedure's parameter.
            Assert.Matches(@"CREATE PROCEDURE \[GetInvoicingMemoryUsage\]\s+@CompanyId \[nvarchar\]\(36\)\s+AS\s+BEGIN\s+SELECT ISNULL\(SUM\(CAST\(DATALENGTH", script);
            Assert.Contains("WHERE [CashBook].[CompanyId] = @ObjectId", script);
            // A document's file key is filled in before the foreign key checks it.
            foreach (string table in new[] { "Document", "DocumentVersion" })
            {
                Assert.True(script.IndexOf($"UPDATE [dbo].[{table}] SET FileId = Id") < script.IndexOf($"[FK_dbo.{table}_dbo.File_FileId]"), table);
            }
        }

        public class PervasiveProbe : MarshalByRefObject, IManifestTokenResolver
        {
            private readonly List<string> servers = new List<string>();

            public string ResolveManifestToken(DbConnection connection)
            {
                servers.Add(connection.DataSource);
                return "2008";
            }

            /// <summary>
            /// Initializes a test-environment licence database context; answers the servers whose model Entity Framework
            /// built on the way (the test configuration: PervasiveEntitiesTest on port 14330, PervasiveEntities on 14331).
            /// </summary>
            public string[] InitializeTestDatabase()
            {
                DbConfiguration.Loaded += (sender, e) => e.ReplaceService<IManifestTokenResolver>((resolver, key) => this);
                using (var context = new global::PervasiveEntities.DatabaseContext(true))
                {
                    Assert.ThrowsAny<Exception>(() => context.Database.Initialize(force: true));   // no SQL Server answers
                }
                return servers.Distinct().ToArray();
            }
        }

        [Fact]
        public void PervasiveInitializer_MigratesTheTestDatabaseOfATestContext()
        {
            using (var domain = new WebRequestDomain())
            {
                Assert.Equal(new[] { "127.0.0.1,14330" }, domain.Create<PervasiveProbe>().InitializeTestDatabase());
            }
        }
    }
}
