/*
 * Runs the real service host, built by Program.CreateHost, over a temporary assembly root that
 * holds copies of the service library and of this test assembly, and calls it through
 * ServiceClient. EchoEntries reports how the service decoded arguments and payload. NotAService
 * lacks IServiceAssembly, and Fail throws so the tests can see how faults travel. The constructor
 * sets the static Service settings before opening the host, and Dispose closes the host and
 * deletes the root. Because these settings are static, the class shares the NativeCore collection
 * and does not run in parallel with the caller tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using Zendania.A05.Service.BAnz;
using Zendania.A58.WebService;
using Zendania.A58.WebService.ServiceReference;

namespace Zendania.Tests.Service
{
    /// <summary>
    /// A service class of the test assembly, which the service loads from its assembly root.
    /// </summary>
    public class EchoEntries : IServiceAssembly
    {
        /// <summary>
        /// Returns the .NET type name each argument had after decoding, or null for a null value,
        /// with the payload's Label under the key data.
        /// </summary>
        public static Dictionary<string, string> Types(JObject data, Dictionary<string, object> args)
        {
            Dictionary<string, string> types = args.ToDictionary(a => a.Key, a => a.Value?.GetType().Name);
            types["data"] = (string)data["Label"];
            return types;
        }

        /// <summary>
        /// Receives the payload as raw bytes and returns it decoded as UTF-8.
        /// </summary>
        public static string Bytes(byte[] data, Dictionary<string, object> args) => Encoding.UTF8.GetString(data);

        public static int Fail(Dictionary<string, object> args) => throw new InvalidOperationException("Kein Datensatz");
    }

    /// <summary>
    /// Has the shape of a service method but does not implement IServiceAssembly, so the service
    /// refuses it with a fault containing "kein Dienst".
    /// </summary>
    public class NotAService
    {
        public static int Call(Dictionary<string, object> args) => 1;
    }

    /// <summary>
    /// Job 1: the service host's dispatch, called through ServiceClient as the callers do.
    /// </summary>
    [Collection("NativeCore")]
    public class DispatchTests : IDisposable
    {
        /// <summary>
        /// These are the paths as callers send them, relative to Service.AssemblyRoot.
        /// </summary>
        private const string Service003 = @".\nlbw\programm\Zendania.A05.Service.dll";
        private const string TestAssembly = @".\nlbw\programm\Zendania.Tests.dll";
        private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly ServiceHost host;

        public DispatchTests()
        {
            // Copies both assemblies from the test's base directory into root\nlbw\programm, so
            // that the constant paths resolve.
            string programm = Directory.CreateDirectory(Path.Combine(root, "nlbw", "programm")).FullName;
            foreach (string file in new[] { "Zendania.A05.Service.dll", "Zendania.Tests.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(programm, file));
            Zendania.A58.WebService.Service.AssemblyRoot = root;
            // A minimum of 0.0 accepts every client version, until the last test raises it.
            Zendania.A58.WebService.Service.MinimumClientVersion = new Version(0, 0);
            // With no domain SID, methods marked [ForInternalUseOnly] answer this caller. The
            // refusal test sets a SID.
            Zendania.A58.WebService.Service.DefaultDomainSid = null;
            host = Program.CreateHost(8734);
            host.Open();
        }

        public void Dispose()
        {
            host.Close();
            Directory.Delete(root, true);
        }

        [Fact]
        public void Interchange_DecodesArgumentsAndPayloadWithNewtonsoftDefaults_AndAddsTypedMetadata()
        {
            using (ServiceClient client = ServiceClient.Connect(false))
            {
                var parameters = new Dictionary<string, object> { { "SenderId", 12345 }, { "date", new DateTime(2024, 5, 1) }, { "Password", "geheim" }, { "LicenseKey", 4711 } };
                Dictionary<string, string> types = client.Execute<Dictionary<string, string>, object>(TestAssembly, typeof(EchoEntries).FullName, nameof(EchoEntries.Types), new { Label = "a.txt" }, parameters);

                // SenderId and LicenseKey were sent as int, but Newtonsoft's defaults read JSON
                // integers as Int64.
                Assert.Equal("Int64", types["SenderId"]);
                Assert.Equal("DateTime", types["date"]);
                Assert.Equal("String", types["Password"]);
                Assert.Equal("a.txt", types["data"]);
                Assert.Equal("Int64", types["LicenseKey"]);
                // The service adds these metadata keys itself, since none of them were sent: a
                // Guid client id, an int CompanyId, a null FinancialYearBeginning and the caller's
                // address as a string.
                Assert.Equal("Guid", types["ServiceClientId"]);
                Assert.Equal("Int32", types["CompanyId"]);
                Assert.Null(types["FinancialYearBeginning"]);
                Assert.Equal("String", types["UserHostAddress"]);

                // A byte[] payload reaches a byte[] parameter unchanged.
                Assert.Equal("Inhalt", client.Execute<string, byte[]>(TestAssembly, typeof(EchoEntries).FullName, nameof(EchoEntries.Bytes), Encoding.UTF8.GetBytes("Inhalt"), null));

                // Zendania.A05.Service's own entries, on the paths that end before the database: missing parameters.
                Assert.Equal(global::PervasiveEntities.ValidationResult.Failed, client.Execute<global::PervasiveEntities.ValidationResult>(Service003, typeof(Zendania.A05.Service.C042.Entries).FullName, "Authenticate"));
                Assert.False(client.Execute<bool, object>(Service003, typeof(Zendania.A05.Service.C042.Entries).FullName, "Transfer", new { Label = "a.txt" }, null));
                // Entries here is the BAnz Entries class imported by the using directive.
                Assert.Empty(client.Execute<BAnz>(Service003, typeof(Entries).FullName, nameof(Entries.GetBAnzRecords)).Items);
            }
        }

        [Fact]
        public void Interchange_RefusesWhatIsNoServiceMethod_AndFaultsReachTheCaller()
        {
            using (ServiceClient client = ServiceClient.Connect(false))
            {
                Assert.Contains("kein Dienst", Assert.ThrowsAny<FaultException>(() => client.Execute<int>(TestAssembly, typeof(NotAService).FullName, nameof(NotAService.Call))).Message);
                Assert.Contains("Kein Datensatz", Assert.ThrowsAny<FaultException>(() => client.Execute<int>(TestAssembly, typeof(EchoEntries).FullName, nameof(EchoEntries.Fail))).Message);

                // [ForInternalUseOnly]: a caller outside the configured domain (here: none under Mono) is refused.
                Zendania.A58.WebService.Service.DefaultDomainSid = "S-1-5-21-1004336348-1177238915-682003330";
                Assert.Contains("Sicherheitsfehler", Assert.ThrowsAny<FaultException>(() => client.Execute<BAnz>(Service003, typeof(Entries).FullName, nameof(Entries.GetBAnzRecords))).Message);
            }
        }

        [Fact]
        public void Connect_ReturnsNullWhenTheServiceRefusesTheClientVersionOrIsNotThere()
        {
            // A minimum of 99.0 refuses this client, so Connect(false) returns null, while
            // Connect(false, false) still returns a client.
            Zendania.A58.WebService.Service.MinimumClientVersion = new Version(99, 0);
            Assert.Null(ServiceClient.Connect(false));
            using (ServiceClient client = ServiceClient.Connect(false, false))
                Assert.NotNull(client);
            // Once the host is closed, Connect returns null instead of throwing.
            host.Close();
            Assert.Null(ServiceClient.Connect(false, false));
        }
    }
}
