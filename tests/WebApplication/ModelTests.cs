using System;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.Tests.WebApplication
{
    /// <summary>
    /// The web application's EF model and its save pipeline, up to the point where SQL Server would be reached.
    /// </summary>
    public class ModelTests
    {
        [Fact]
        public void Model_BuildsForSqlServer()
        {
            var edmx = new XmlDocument();
            using (var context = new DatabaseContext())
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text)) EdmxWriter.WriteEdmx(context, writer);
                edmx.LoadXml(text.ToString());
            }
            var names = new XmlNamespaceManager(edmx.NameTable);
            names.AddNamespace("s", "http://schemas.microsoft.com/ado/2009/11/edm/ssdl");
            names.AddNamespace("c", "http://schemas.microsoft.com/ado/2009/11/edm");
            string[] tables = edmx.SelectNodes("//s:EntitySet/@Table", names).Cast<XmlNode>().Select(n => n.Value).ToArray();
            Assert.Contains("Document", tables);
            Assert.Contains("AspNetUsers", tables);
            Assert.Contains("UserGroupCashBook", tables);
            Assert.NotNull(edmx.SelectSingleNode("//c:Association[@Name='Document_Folders']", names));
            Assert.NotNull(edmx.SelectSingleNode("//s:EntityType[@Name='DocumentAccessRight']/s:Property[@Name='AccessType']", names));
            Assert.NotNull(edmx.SelectSingleNode("//s:EntityType[@Name='ModuleCustomLayout']/s:Property[@Name='Layout']", names));
        }

        private class Request : SimpleWorkerRequest
        {
            public Request() : base("/", Path.GetTempPath(), "index", null, new StringWriter()) { }

            public override string GetRemoteAddress() => "10.0.0.5";
        }

        [Fact]
        public void SaveChanges_RunsHooksSoftDeletesAndAudits()
        {
            var company = new Company { Label = "Muster GmbH", AccountSystemType = AccountSystemType.zendaniaCodeGewerbe };
            var folder = new Folder { CompanyId = company.Id, InternalId = 7, Label = "Belege", DataFolderId = Guid.NewGuid() };
            using (var context = new DatabaseContext())
            {
                context.Companies.Attach(company);
                context.Folders.Attach(folder);
                context.Companies.Remove(company);
                folder.Label = "Belege 2024";

                // Only around the save: with a request at hand, Mono reads its configuration from the web application's.
                HttpContext.Current = new HttpContext(new Request());
                try
                {
                    Assert.ThrowsAny<EntityException>(() => context.SaveChanges(false));
                }
                finally
                {
                    HttpContext.Current = null;
                }

                Assert.True(company.IsDeleted);
                Assert.Null(folder.DataFolderId);   // Folder.OnUpdate clears it inside a web request
                var tracks = context.ChangeTracks.Local.ToDictionary(t => t.Name);
                ChangeTrack companyTrack = tracks[typeof(Company).FullName];
                Assert.Equal(System.Data.Entity.EntityState.Modified, companyTrack.State);
                Assert.Equal(new[] { "DeletedBy", "DeletedOn", "IsDeleted" }, companyTrack.Properties.Select(p => p.Label).OrderBy(l => l));
                ChangeTrack folderTrack = tracks[typeof(Folder).FullName];
                Assert.Equal((folder.Id, company.Id, "10.0.0.5"), (folderTrack.SearchKeyA.Value, folderTrack.SearchKeyB.Value, folderTrack.ChangedByIp));
                Assert.Contains(folderTrack.Properties, p => p.Label == "Label" && p.Original == "Belege" && p.Current == "Belege 2024");
                Assert.Contains(folderTrack.Properties, p => p.Label == "__Folder_Label");
            }
        }

        [ChangeTracking(false)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SaveUntracked(DatabaseContext context) => context.SaveChanges(false);

        [Fact]
        public void SaveChanges_FromAnUntrackedMethodWritesNoAudit()
        {
            using (var context = new DatabaseContext())
            {
                var folder = new Folder { CompanyId = Guid.NewGuid(), InternalId = 8, Label = "Akte" };
                context.Folders.Attach(folder);
                folder.Label = "Akte 2";
                Assert.ThrowsAny<EntityException>(() => SaveUntracked(context));
                Assert.Empty(context.ChangeTracks.Local);
            }
        }
    }
}
