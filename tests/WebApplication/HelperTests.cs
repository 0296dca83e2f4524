/*
 * Checks the display texts, combo-box order, abbreviations and codes of the application's enums,
 * and that the client address read from a web request keeps its IPv4 or IPv6 form. For the address
 * check, an HttpContext is built around a worker request whose only override reports a chosen
 * remote address. That context is created inside an AddressProbe that lives in a separate
 * application domain from WebRequestDomain, and the using block unloads that domain afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.Tests.WebApplication
{
    public class HelperTests
    {
        [Fact]
        public void EnumTexts_ComboLists_Units_Countries()
        {
            Assert.Equal("XRechnung (XML)", InvoiceExportType.XRechung.GetDisplay());
            var units = typeof(UnitOfMeasure).GetComboBoxValues().ToList();
            // Grouped by category, "A" (Stück) first and "ZZ" (Ohne) last; each later category begins a group.
            Assert.Equal(new[] { "Stück", "Joule" }, units.Take(2).Select(u => u.Text));
            // The last item is "Ohne" and the first is "Stück", so ordering is by category and not
            // alphabetical.
            Assert.Equal("Ohne", units.Last().Text);
            Assert.Equal(new[] { "Joule", "Quadratmeter" }, units.Where(u => u.BeginGroup).Take(2).Select(u => u.Text));
            Assert.Equal("Tag(e)", UnitOfMeasure.Day.GetUnitAbbreviation());
            Assert.Equal("ha", UnitOfMeasure.HectoMetre.GetUnitAbbreviation());
            Assert.Equal("DAY", UnitOfMeasure.Day.GetUnitCode());
            Assert.Equal("Terabyte(s)", UnitOfMeasure.TeraByte.GetDisplay());
            Assert.Contains(CountryCode.AvailableCodes, c => c.Code == "DE");
        }

        public class Request : SimpleWorkerRequest
        {
            private readonly string address;

            /// <summary>
            /// Virtual path "/", the temp folder as physical path, page "index" and no query; the
            /// response output goes into a throwaway StringWriter.
            /// </summary>
            public Request(string address) : base("/", Path.GetTempPath(), "index", null, new StringWriter()) => this.address = address;

            public override string GetRemoteAddress() => address;
        }

        public class AddressProbe : MarshalByRefObject
        {
            /// <summary>
            /// Runs in the other domain; only the address strings cross the boundary, so no
            /// HttpContext exists in the test's own domain.
            /// </summary>
            public string Of(string remote) => new HttpContext(new Request(remote)).Request.GetUserHostAddress();
        }

        [Fact]
        public void ClientAddress_KeepsIPv6()
        {
            using (var domain = new WebRequestDomain())
            {
                var probe = domain.Create<AddressProbe>();
                // Each address goes through the proxy separately and must come back unchanged and
                // in the same order, so "::1" stays "::1".
                Assert.Equal(new[] { "192.168.1.7", "::1", "2001:db8::1" }, new[] { "192.168.1.7", "::1", "2001:db8::1" }.Select(probe.Of));
            }
        }
    }
}
