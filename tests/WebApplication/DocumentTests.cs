/*
 * Checks that Document.Update drops the links the new value lacks, takes over the state of the
 * links both share, and copies the label.
 */
using System;
using System.Linq;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.Tests.WebApplication
{
    public class DocumentTests
    {
        [Fact]
        public void Update_RemovesLinksTheNewVersionNoLongerHas()
        {
            var folder = Guid.NewGuid();
            var document = new Document { File = new File { Name = "scan.pdf", Content = new byte[] { 1 }, ContentType = "application/pdf" }, Label = "scan.pdf" };
            document.Links.Add(new DocumentLink(document.Id, LinkType.Geldvorgaenge, folder) { Enabled = true });
            document.Links.Add(new DocumentLink(document.Id, LinkType.Anlagen, folder) { Enabled = true });

            var value = new Document { Label = "Rechnung.pdf" };
            value.Links.Add(new DocumentLink(document.Id, LinkType.Anlagen, folder) { Enabled = false });
            // Only the Anlagen link is in the new value, so the Geldvorgaenge link is removed and
            // Anlagen becomes disabled.
            document.Update(value, false, false);

            DocumentLink kept = Assert.Single(document.Links);
            Assert.Equal((LinkType.Anlagen, false), (kept.Type, kept.Enabled));
            Assert.Equal("Rechnung.pdf", document.Label);
        }
    }
}
