/*
 * Checks the web application's Entity Framework model and save pipeline without reaching a
 * database. One test serializes the model to EDMX and queries its storage and conceptual sections
 * with XPath. The probes run inside a WebRequestDomain and derive from MarshalByRefObject, so only
 * their string or bool arrays cross back. Each probe registers NoSqlServer, sets
 * HttpContext.Current for its work and resets it to null afterwards. Saves are expected to fail
 * with EntityException once they reach the server, so the tests inspect what the pipeline had
 * already done to the entities and to ChangeTracks.Local.
 */
using System;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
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
                // The XmlWriter is disposed before the text is read, so all its output has been
                // flushed into the StringWriter.
                using (var writer = XmlWriter.Create(text)) EdmxWriter.WriteEdmx(context, writer);
                edmx.LoadXml(text.ToString());
            }
            var names = new XmlNamespaceManager(edmx.NameTable);
            // The ssdl namespace holds the storage model with table names. The edm namespace holds
            // the conceptual model with associations.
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

        public class SaveProbe : MarshalByRefObject
        {
            /// <summary>
            /// Renames and soft-deletes a company and renames a folder inside a web request; reports what the save did
            /// before it reached the (absent) server.
            /// </summary>
            public string[] Save()
            {
                NoSqlServer.Register();
                // The entities are attached, not added, so they start out Unchanged and the edits
                // below make them Modified.
                var company = new Company { Label = "Muster GmbH", AccountSystemType = AccountSystemType.zendaniaCodeGewerbe };
                var folder = new Folder { CompanyId = company.Id, InternalId = 7, Label = "Belege", DataFolderId = Guid.NewGuid() };
                using (var context = new DatabaseContext())
                {
                    context.Companies.Attach(company);
                    context.Folders.Attach(folder);
                    company.Label = "Muster AG";
                    // Remove on the company becomes a soft delete: saved[1] reports IsDeleted as
                    // True.
                    context.Companies.Remove(company);
                    folder.Label = "Belege 2024";

                    // The request's IP is what the audit rows record as ChangedByIp.
                    HttpContext.Current = new HttpContext(new HelperTests.Request("10.0.0.5"));
                    // Record.Exception keeps the expected server failure from ending the probe, so
                    // it can still report the pipeline's effects.
                    Exception error = Record.Exception(() => context.SaveChanges(false));
                    HttpContext.Current = null;

                    // The report holds the error type name, then IsDeleted and DataFolderId, then
                    // one line per audit row sorted by name. DeletedOn and DeletedBy are left out
                    // of each row.
                    return new[] { error?.GetType().Name, $"{company.IsDeleted} {folder.DataFolderId}" }
                        .Concat(context.ChangeTracks.Local.OrderBy(t => t.Name).Select(t =>
                            $"{t.Name.Split('.').Last()} {t.State} {t.SearchKeyA == folder.Id} {t.ChangedByIp}: " + string.Join(", ", t.Properties.Where(p => p.Label != "DeletedOn" && p.Label != "DeletedBy").OrderBy(p => p.Label).Select(p => $"{p.Label} {p.Original}>{p.Current}"))))
                        .ToArray();
                }
            }
        }

        [Fact]
        public void SaveChanges_RunsHooksSoftDeletesAndAudits()
        {
            using (var domain = new WebRequestDomain())
            {
                string[] saved = domain.Create<SaveProbe>().Save();
                Assert.Equal(nameof(EntityException), saved[0]);
                Assert.Equal("True ", saved[1]);   // soft deleted; Folder.OnUpdate cleared DataFolderId inside the request
                Assert.Equal("Company Modified False 10.0.0.5: IsDeleted False>True, Label Muster GmbH>Muster AG", saved[2]);   // an edit before the removal is kept
                // True means the folder's audit row carries the folder's Id in SearchKeyA.
                Assert.StartsWith("Folder Modified True 10.0.0.5: __Folder_Id ", saved[3]);
                Assert.Contains("__Folder_Label Belege 2024>Belege 2024", saved[3]);
                Assert.EndsWith(">, Label Belege>Belege 2024", saved[3]);
            }
        }

        public class PermissionProbe : MarshalByRefObject
        {
            /// <summary>
            /// Finds an organization's consultant link for a signed-in user, first with no organization selected in the
            /// session, then with the link's organization and consultant selected.
            /// </summary>
            public bool[] Find()
            {
                NoSqlServer.Register();
                var link = new Organizations_Consultants { OrganizationId = Guid.NewGuid(), ConsultantId = Guid.NewGuid() };
                using (var context = new DatabaseContext())
                {
                    context.Set<Organizations_Consultants>().Attach(link);
                    HttpContext.Current = new HttpContext(new HelperTests.Request("10.0.0.5")) { User = new GenericPrincipal(new GenericIdentity("jdoe"), null) };
                    var session = new SessionStateItemCollection();
                    // Puts an in-process session into the request, so the session keys written
                    // below are visible to FindWithPermission.
                    SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("s", session, new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                    try
                    {
                        // With no organization selected in the session, the existing link is not
                        // found.
                        bool withoutSelection = context.Set<Organizations_Consultants>().FindWithPermission(link.OrganizationId, link.ConsultantId) != null;
                        // The selection is stored as Guid strings under these session keys.
                        session["SelectedOrganizationId"] = link.OrganizationId.ToString();
                        session["SelectedConsultantId"] = link.ConsultantId.ToString();
                        return new[] { withoutSelection, context.Set<Organizations_Consultants>().FindWithPermission(link.OrganizationId, link.ConsultantId) != null };
                    }
                    finally
                    {
                        HttpContext.Current = null;
                    }
                }
            }
        }

        [Fact]
        public void FindWithPermission_ReturnsOnlyWhatTheSessionSelected()
        {
            using (var domain = new WebRequestDomain())
            {
                Assert.Equal(new[] { false, true }, domain.Create<PermissionProbe>().Find());
            }
        }

        /// <summary>
        /// NoInlining keeps SaveUntracked as its own frame on the call stack, so the method
        /// carrying ChangeTracking(false) is still there while SaveChanges runs.
        /// </summary>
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
                // No NoSqlServer registration and no request here; the save still fails on the way
                // to the server.
                Assert.ThrowsAny<EntityException>(() => SaveUntracked(context));
                // An empty Local set shows the save added no audit rows before it failed.
                Assert.Empty(context.ChangeTracks.Local);
            }
        }
    }
}
