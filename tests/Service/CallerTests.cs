/*
 * Runs the C042, D29A and BAnz callers against AnsweringService, a WCF host that answers each
 * method from the static Answers table and records every upload in Calls. RecordingCore takes the
 * place of the native core and records what the async D29A path hands to it. A test sets Answers
 * before calling, then inspects Calls for the parameters and payload that were sent. Answers,
 * Calls and Wrapper.Core are static, so the class sits in the NativeCore collection, whose tests
 * xUnit does not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PervasiveEntities.Entities;
using Xunit;
using Zendania.A03.ManagedWrapper;
using Zendania.A05.Service.BAnz;
using Zendania.A58.WebService;

namespace Zendania.Tests.Service
{
    /// <summary>
    /// Answers the callers from a table in place of the service's database-backed entries, and keeps
    /// what each call sent.
    /// </summary>
    public class AnsweringService : IService
    {
        /// <summary>
        /// Holds one answer per method name, serialized to JSON on each call. A test must set the
        /// entry for every method its caller invokes.
        /// </summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        /// <summary>
        /// Holds every upload in arrival order: the assembly path, the method, the parameters
        /// parsed to JSON and the payload read as text.
        /// </summary>
        public static readonly List<(string File, string Method, JObject Parameters, string Data)> Calls = new List<(string, string, JObject, string)>();

        public bool IsClientVersionCompatible(string version) => true;

        /// <summary>
        /// Records the upload, then returns the JSON of the answer set for its method as a stream,
        /// together with its length.
        /// </summary>
        public WcfDownload Interchange(WcfUpload upload)
        {
            // Taken under a lock, because calls may arrive from a worker thread while a test reads
            // the list.
            lock (Calls)
                Calls.Add((upload.assemblyFile, upload.method, JToken.Parse(upload.parameters) as JObject, new StreamReader(upload.stream).ReadToEnd()));
            // If no answer is set for the method, the dictionary indexer throws
            // KeyNotFoundException here.
            byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Answers[upload.method]));
            return new WcfDownload { length = json.Length, stream = new MemoryStream(json) };
        }

        public static ServiceHost Open()
        {
            // Clears the calls of earlier tests, so that Single and Count see only this host's
            // calls. Answers is not cleared and keeps its earlier entries.
            Calls.Clear();
            ServiceHost host = new ServiceHost(typeof(AnsweringService));
            // Streamed transfer with int.MaxValue as the size limit lets an upload stream carry a
            // whole file.
            host.AddServiceEndpoint(typeof(IService), new BasicHttpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = int.MaxValue }, "http://127.0.0.1:8734/Service");
            host.Open();
            return host;
        }
    }

    /// <summary>
    /// Keeps the messages sent to the native core.
    /// </summary>
    public class RecordingCore : INativeCore
    {
        /// <summary>
        /// Stores the class and method name joined with a dot, plus the arguments. The async caller
        /// adds entries from its worker thread, so the list is locked.
        /// </summary>
        public readonly List<(string Message, object[] Arguments)> Calls = new List<(string, object[])>();

        /// <summary>
        /// Every reference is reported invalid, with no class name, and Invoke returns null, so
        /// only the recorded calls matter.
        /// </summary>
        public bool IsObjectReferenceValid(int reference) => false;

        public string GetClassName(int reference) => null;

        public byte[] Invoke(string className, int reference, string methodName, object[] arguments)
        {
            lock (Calls)
                Calls.Add((className + "." + methodName, arguments));
            return null;
        }
    }

    /// <summary>
    /// Jobs 2-4: the callers of C042, D29A and BAnz, as the desktop program calls them.
    /// </summary>
    [Collection("NativeCore")]
    public class CallerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test writes into its own freshly
        /// created temp folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The recursive delete removes the installation copies and the files the callers
            // wrote.
            Directory.Delete(folder, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// C042's Transfer of a copy of this library installed in installation\programm.
        /// </summary>
        private Func<string, string, string, int> Installed(string installation)
        {
            string programm = Directory.CreateDirectory(Path.Combine(folder, installation, "programm")).FullName;
            // The caller is loaded from this copy, so its assembly location lies inside
            // folder\installation\programm. The test expects the environment and the uploaded path
            // to be derived from that location.
            File.Copy(typeof(Entries).Assembly.Location, Path.Combine(programm, "Zendania.A05.Service.dll"));
            // Assembly.LoadFile loads the copy as a separate assembly, and the three-string
            // Transfer overload is then bound by reflection.
            MethodInfo transfer = Assembly.LoadFile(Path.Combine(programm, "Zendania.A05.Service.dll")).GetType("Zendania.A05.Service.C042.Caller").GetMethod("Transfer", new[] { typeof(string), typeof(string), typeof(string) });
            return (senderId, password, path) => (int)transfer.Invoke(null, new object[] { senderId, password, path });
        }

        [Fact]
        public void C042Transfer_SendsToTheInstallationsEnvironment_AndMapsTheAnswersToResultCodes()
        {
            string file = Write("Lohn.txt", "Lohndaten");
            Func<string, string, string, int> transfer = Installed("nlbw_test");

            // Outside an installation's program folder the environment can't be told: nothing is sent.
            Assert.Equal(2, Zendania.A05.Service.C042.Caller.Transfer("12345", "geheim", file));

            using (AnsweringService.Open())
            {
                AnsweringService.Answers["Authenticate"] = global::PervasiveEntities.ValidationResult.SenderPasswordValidationFailed;
                // Arguments padded with NUL characters are accepted. An Authenticate answer of
                // SenderPasswordValidationFailed maps to 51, and ProductValidationFailed maps to
                // 52.
                Assert.Equal(51, transfer("12345\0\0\0", "geheim\0", file + "\0"));
                AnsweringService.Answers["Authenticate"] = global::PervasiveEntities.ValidationResult.ProductValidationFailed;
                Assert.Equal(52, transfer("12345", "geheim", file));

                AnsweringService.Answers["Authenticate"] = global::PervasiveEntities.ValidationResult.Successfull;
                AnsweringService.Answers["Transfer"] = true;
                // Successful authentication and a true Transfer answer give 0. A false Transfer
                // answer gives 1.
                Assert.Equal(0, transfer("12345", "geheim", file));
                // Last is the Transfer upload, since the Authenticate call of the same run is
                // recorded before it.
                var upload = AnsweringService.Calls.Last();
                // The uploaded path is relative to the installation's parent folder. The
                // installation named nlbw_test sends IsTestEnvironment as true.
                Assert.Equal(@".\nlbw_test\programm\Zendania.A05.Service.dll", upload.File);
                Assert.Equal(12345, (long)upload.Parameters["SenderId"]);
                Assert.True((bool)upload.Parameters["IsTestEnvironment"]);
                // The payload is JSON: the file name without its folder is in Label, and the file
                // bytes are in Content as Base64.
                Assert.Equal("Lohn.txt", (string)JObject.Parse(upload.Data)["Label"]);
                Assert.Equal("Lohndaten", Encoding.UTF8.GetString(Convert.FromBase64String((string)JObject.Parse(upload.Data)["Content"])));

                AnsweringService.Answers["Transfer"] = false;
                Assert.Equal(1, transfer("12345", "geheim", file));
            }

            // With the host stopped, the copy in an installation named nlbw gives 60.
            Assert.Equal(60, Installed("nlbw")("12345", "geheim", file));
        }

        [Fact]
        public void D29ACheckForNewerLicense_SendsHashAndVersion_AndWritesBothFilesWithTheServersTime()
        {
            string licence = Write("Lizenz.DAT", "alte Lizenz");
            DateTime serverTime = new DateTime(2024, 3, 1, 12, 0, 0);

            using (AnsweringService.Open())
            {
                AnsweringService.Answers["CheckForNewerLicense"] = new Zendania.A05.Service.D29A.D29A { IsNewer = true, DatFile = new byte[] { 1, 2, 3 }, TxtFile = Encoding.UTF8.GetBytes("Text"), LastWriteTime = serverTime };
                // The licence path carries two NULs and the version is "5.2.3\0". The call is
                // expected to send only "5.2".
                Assert.True(Zendania.A05.Service.D29A.Caller.CheckForNewerLicense(licence + "\0\0", 4711, "5.2.3\0", out string dat, out string txt));

                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(dat));
                Assert.Equal("Text", File.ReadAllText(txt));
                // Both files are written from the answer bytes, and the .DAT file takes the
                // server's LastWriteTime.
                Assert.Equal(serverTime, File.GetLastWriteTime(dat));
                Assert.Equal(Path.ChangeExtension(dat, ".TXT"), txt);
                var call = AnsweringService.Calls.Single();
                Assert.Equal(4711, (long)call.Parameters["LicenseKey"]);
                Assert.Equal("5.2", (string)call.Parameters["Version"]);
                // The payload is the JSON of the MD5 hash of the licence file, which Newtonsoft
                // writes as a Base64 string.
                using (MD5 md5 = MD5.Create())
                    Assert.Equal(md5.ComputeHash(File.ReadAllBytes(licence)), JsonConvert.DeserializeObject<byte[]>(call.Data));
                File.Delete(dat);
                File.Delete(txt);

                // A default answer, with IsNewer false, yields false and a null path.
                AnsweringService.Answers["CheckForNewerLicense"] = new Zendania.A05.Service.D29A.D29A();
                Assert.False(Zendania.A05.Service.D29A.Caller.CheckForNewerLicense(licence, 4711, "5.2", out dat, out txt));
                Assert.Null(dat);

                // A file that can't be read is not asked about.
                Assert.False(Zendania.A05.Service.D29A.Caller.CheckForNewerLicense(licence + ".fehlt", 4711, "5.2", out dat, out txt));
                // Only two calls were made in all, because the missing file caused no upload.
                Assert.Equal(2, AnsweringService.Calls.Count);
            }
        }

        [Fact]
        public void D29ACheckForNewerLicenseAsync_HandsBothFilesToTheNativeCopyProcedure()
        {
            RecordingCore core = new RecordingCore();
            // Native calls now go to the recording core. The finally block sets Core back to null,
            // so later tests in the collection don't see it.
            Wrapper.Core = core;
            try
            {
                using (AnsweringService.Open())
                {
                    AnsweringService.Answers["CheckForNewerLicense"] = new Zendania.A05.Service.D29A.D29A { IsNewer = true, DatFile = new byte[] { 1 }, TxtFile = new byte[] { 2 } };
                    // Returns at once, while the check and the native call run on another thread.
                    Zendania.A05.Service.D29A.Caller.CheckForNewerLicenseAsync(Write("Lizenz.DAT", "alt"), 4711, "5.2");

                    // The worker thread records its calls meanwhile, so the list is read under its lock.
                    for (int i = 0; i < 100; i++)
                    {
                        lock (core.Calls)
                            if (core.Calls.Any(c => c.Message == "UIProcedures.DateienUmkopieren"))
                                break;
                        Thread.Sleep(100);
                    }
                }

                object[] arguments = core.Calls.Single(c => c.Message == "UIProcedures.DateienUmkopieren").Arguments;
                string dat = new string((char[])arguments[0]);
                // The path arrives as a 256-character buffer padded with white space, which
                // TrimEnd strips before the file is read.
                Assert.Equal(256, dat.Length);
                Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(dat.TrimEnd()));
                Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(new string((char[])arguments[1]).TrimEnd()));
            }
            finally
            {
                Wrapper.Core = null;
            }
        }

        [Fact]
        public void BAnzGetBAnzRecords_WritesTheRecordsAsXml_AndGetAllBAnzRecordsListsThem()
        {
            string xml = Path.Combine(folder, "banz.xml");
            using (AnsweringService.Open())
            {
                // The host answers with one record, and GetBAnzRecords writes it to the given XML
                // file.
                AnsweringService.Answers["GetBAnzRecords"] = new BAnz { Items = { new BAnzItem { LicenceKey = 4711, ConsultantId = 1001, CompanyId = 7, FiscalYearStart = new DateTime(2024, 1, 1) } } };
                Assert.True(Zendania.A05.Service.BAnz.Caller.GetBAnzRecords(xml, new DateTime(2024, 5, 1)));

                using (FileStream stream = File.OpenRead(xml))
                    Assert.Equal(4711, ((BAnz)new XmlSerializer(typeof(BAnz)).Deserialize(stream)).Items.Single().LicenceKey);
                Assert.Equal(new DateTime(2024, 5, 1), (DateTime)AnsweringService.Calls.Single().Parameters["date"]);

                AnsweringService.Answers["GetAllBAnzRecords"] = new List<LOGA> { new LOGA("Products", "PROD") };
                Assert.Equal("PROD", Zendania.A05.Service.BAnz.Caller.GetAllBAnzRecords().Single().Message);
            }

            // With the host stopped, GetBAnzRecords returns false and GetAllBAnzRecords returns an
            // empty list, instead of throwing.
            Assert.False(Zendania.A05.Service.BAnz.Caller.GetBAnzRecords(xml, new DateTime(2024, 5, 1)));
            Assert.Empty(Zendania.A05.Service.BAnz.Caller.GetAllBAnzRecords());
        }
    }
}
