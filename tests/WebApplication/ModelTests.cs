using System;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.Tests.WebApplication
{
    public class ModelTests
    {
        [Fact]
        public void Model_BuildsForSqlServer()
        {
            string edmx;
            using (var context = new DatabaseContext())
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text)) EdmxWriter.WriteEdmx(context, writer);
                edmx = text.ToString();
            }
            System.IO.File.WriteAllText("/tmp/model.edmx", edmx);
            Assert.Contains("Document_Folders", edmx);
        }

        [Fact]
        public void SaveChanges_SoftDeletesAndAudits()
        {
            var company = new Company { Label = "Muster GmbH" };
            using (var context = new DatabaseContext())
            {
                context.Companies.Attach(company);
                context.Companies.Remove(company);
                var ex = Assert.ThrowsAny<Exception>(() => context.SaveChanges(false));
                var track = context.ChangeTracks.Local.Single();
                System.IO.File.WriteAllText("/tmp/track.txt", ex.GetType() + ex.Message + string.Join(",", ((ex as System.Data.Entity.Validation.DbEntityValidationException)?.EntityValidationErrors.SelectMany(v => v.ValidationErrors).Select(v => v.PropertyName + ":" + v.ErrorMessage)) ?? new string[0]) + "\n" + track.ChangedByName + "|" + track.Metadata.Method + "|" + track.State + "|" + string.Join(";", track.Properties.Select(p => p.Label + "=" + p.Original + ">" + p.Current)));
                Assert.Equal(typeof(Company).FullName, track.Name);
            }
            Assert.True(company.IsDeleted);
        }
    }
}
