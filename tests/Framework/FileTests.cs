using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NativeHost;
using Xunit;
using Zendania.A03.Framework.IO;
using Zendania.A03.ManagedWrapper;

namespace Zendania.Tests.Framework
{
    public class FileTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-named folder
        /// and runs cannot collide.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "FileTests" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void DirectoryExt_CopiesComparesAndRecreatesTrees()
        {
            Directory.CreateDirectory(Path.Combine(folder, "quelle", "unter"));
            File.WriteAllText(Path.Combine(folder, "quelle", "a.txt"), "eins");
            File.WriteAllText(Path.Combine(folder, "quelle", "unter", "b.txt"), "zwei");
            var quelle = new DirectoryInfo(Path.Combine(folder, "quelle"));
            var ziel = new DirectoryInfo(Path.Combine(folder, "ziel"));

            // The copy is recursive, so b.txt arrives in the "unter" subfolder.
            DirectoryExt.Copy(quelle.FullName, ziel.FullName);

            Assert.Equal("zwei", File.ReadAllText(Path.Combine(ziel.FullName, "unter", "b.txt")));
            // AreEqual compares contents: appending a single "!" is enough to make the trees
            // differ.
            Assert.True(DirectoryExt.AreEqual(quelle, ziel));
            File.AppendAllText(Path.Combine(ziel.FullName, "unter", "b.txt"), "!");
            Assert.False(DirectoryExt.AreEqual(quelle, ziel));

            // DeleteAndCreate leaves the folder in place but empty.
            DirectoryExt.DeleteAndCreate(ziel.FullName);
            Assert.Empty(Directory.GetFileSystemEntries(ziel.FullName));

            string temp = DirectoryExt.GetNewTempDirectory();
            Assert.True(Directory.Exists(temp));
            // The new temp directory sits directly below GetTempDirectory. TrimEnd drops a
            // trailing '/' there, because GetDirectoryName returns the parent without one.
            Assert.Equal(Path.GetFullPath(DirectoryExt.GetTempDirectory()).TrimEnd('/'), Path.GetDirectoryName(temp));
            Directory.Delete(temp);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FileCheck_CompressesTextAndFiles()
        {
            // The 500 repeated 'x' make the text compress well, so the packed form is shorter.
            string text = "Buchung 4711;Konto 1200;" + new string('x', 500);
            string packed = text.Compress();
            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, packed.Decompress());
            // An empty string compresses to null, not to an empty string.
            Assert.Null("".Compress());

            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "daten.txt");
            File.WriteAllText(file, text);
            Assert.True(FileCheck.CompressFile(file));
            // CompressFile rewrites the file in place with exactly what Compress gives for its
            // text, and DecompressFile restores the original.
            Assert.Equal(packed, File.ReadAllText(file));
            Assert.True(FileCheck.DecompressFile(file));
            Assert.Equal(text, File.ReadAllText(file));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FileExt_MakesTempFilesAndHoldsLocks()
        {
            // The subfolder name is unique, so both temp files and the final Delete concern this
            // test only.
            string sub = "FileTests" + Guid.NewGuid().ToString("N");
            string first = FileExt.GetNewTempFile(sub);
            string second = FileExt.GetNewTempFile(sub);

            Assert.True(File.Exists(first) && File.Exists(second));
            Assert.NotEqual(first, second);
            Assert.Equal(Path.Combine(Path.GetTempPath(), sub), Path.GetDirectoryName(first));

            FileExt.Lock(first);
            // The upper-cased path is still found, so lock lookup ignores case.
            Assert.True(FileExt.IsLocked(first.ToUpper()));
            // While locked, the file is held open, so an exclusive open fails with IOException.
            Assert.Throws<IOException>(() => File.Open(first, FileMode.Open, FileAccess.ReadWrite, FileShare.None));
            FileExt.Unlock(first);
            Assert.False(FileExt.IsLocked(first));
            // The handle is disposed at once so that the directory delete below can remove the
            // file.
            File.Open(first, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            Directory.Delete(Path.GetDirectoryName(first), true);
        }

        [Fact]
        public void IniFile_ReadsAndWritesByPath()
        {
            Directory.CreateDirectory(folder);
            var ini = new IniFile(Path.Combine(folder, "mrprinsa.dat"));

            ini.Set("Settings", "PVersion", "3.2.10");
            // An int value is stored as its text and reads back as "5".
            ini.Set("Settings", "Stationen", 5);
            ini.Set("Andere", "Schluessel", "Wert");

            // Section and key names match regardless of case.
            Assert.Equal("3.2.10", ini.Get("settings", "pversion"));
            // GetAll yields "key=value" lines of just the named section, in the order they were
            // set.
            Assert.Equal(new List<string> { "PVersion=3.2.10", "Stationen=5" }, ini.GetAll("Settings"));
            // On a missing key, TryGet returns false and hands back the given default.
            Assert.False(ini.TryGet("Settings", "Fehlt", "vorgabe", out string value));
            Assert.Equal("vorgabe", value);

            ini.Remove("Settings", "Stationen");
            // Remove with only a section name drops the whole section. GetAll on it then gives an
            // empty list, while Get throws a plain Exception (Assert.Throws wants that exact
            // type).
            ini.Remove("Andere");
            Assert.Equal(new List<string> { "PVersion=3.2.10" }, ini.GetAll("Settings"));
            Assert.Empty(ini.GetAll("Andere"));
            Assert.Throws<Exception>(() => ini.Get("Andere", "Schluessel"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void XmlSettingFile_KeepsEachCallingClassInItsOwnSection()
        {
            // The settings file, as7a.xml, is written under this variable's folder.
            Environment.SetEnvironmentVariable("ZENDANIA_DATENPFAD", folder);
            // Through dynamic, any member name becomes a setting of that name.
            dynamic settings = new ZendaniaXmlSettingFile(DateiAbhaengigkeit.Zendania);
            settings.Spaltenbreite = 120;
            settings.Ansicht = "kompakt";
            settings.Save();

            dynamic again = new ZendaniaXmlSettingFile(DateiAbhaengigkeit.Zendania);
            int breite = again.Spaltenbreite;
            Assert.Equal(120, breite);
            // Reading a setting that was never stored gives null instead of throwing.
            Assert.Null(again.Fehlt);
            string xml = File.ReadAllText(Path.Combine(folder, "as7a.xml"));
            // The section element is named after the full name of the calling class, here this
            // test class.
            Assert.Contains("<Zendania.Tests.Framework.FileTests>", xml);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void XmlSettingFile_Indexer_WritesAndReadsBackTheSetting()
        {
            Environment.SetEnvironmentVariable("ZENDANIA_DATENPFAD", folder);
            var settings = new ZendaniaXmlSettingFile(DateiAbhaengigkeit.Zendania);
            settings["Farbe"] = "blau";
            settings.Save();

            var again = new ZendaniaXmlSettingFile(DateiAbhaengigkeit.Zendania);
            Assert.Equal("blau", again["Farbe"].ToString());
            // A missing key gives a value whose ToString is the empty string.
            Assert.Equal("", again["Fehlt"].ToString());
            Directory.Delete(folder, true);
        }
    }

    [Collection("NativeCore")]
    public class FileRowsTests : NativeCoreTest
    {
        [Fact]
        public void GetRowsFromFile_AddsEachLineToTheCoresCollection()
        {
            // ofReferences creates the collection object; each withValue creates the Alphanumeric
            // object for one row.
            Answer("OrderedCollection", "ofReferences", CoreStandIn.NewObject("OrderedCollection"));
            Answer("Alphanumeric", "withValue", CoreStandIn.NewObject("Alphanumeric"));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "Konto 1200;\nKonto 1400;");

            Assert.True(FileExt.GetRowsFromFile(file).IsAvailable);
            // Two lines in the file lead to exactly two add messages.
            Assert.Equal(2, core.Count("OrderedCollection.add"));

            File.WriteAllText(file, "");
            Assert.True(FileExt.GetRowsFromFile(file).IsAvailable);   // an empty file gives an empty collection
            // For the empty file, the returned collection must not be released, so no Finalize
            // reaches the core.
            Assert.Equal(0, core.Count("OrderedCollection.Finalize"));
            File.Delete(file);
        }
    }

    [Collection("NativeCore")]
    public class ZendaniaIniFileTests : IDisposable
    {
        private readonly CoreStandIn core = new CoreStandIn();

        /// <summary>
        /// xUnit runs the constructor before and Dispose after each test, so the process-wide core
        /// is set only while a test runs.
        /// </summary>
        public ZendaniaIniFileTests()
        {
            Wrapper.Core = core;
        }

        public void Dispose()
        {
            Wrapper.Core = null;
        }

        [Fact]
        public void Get_ReadsTheProductSettingThroughTheNativeCore()
        {
            // The first answer value is GetSettingExt's return value and the others map to its
            // parameters by position; the text value is what Get returns.
            core.Answer("step323M", "GetSettingExt", (short)0, null, null, null, "HP LaserJet", (short)11);
            // The product INI file is read through native messages, not from a disk file.
            IniFile produkt = ZendaniaIniFiles.Instance[DateiAbhaengigkeit.Produkt];

            Assert.Equal("HP LaserJet", produkt.Get("Druck", "Drucker"));

            // An empty answer makes TryGet report failure and give back the default.
            core.Answer("step323M", "GetSettingExt", (short)0, null, null, null, "", (short)0);
            Assert.False(produkt.TryGet("Druck", "Fehlt", "Standard", out string value));
            Assert.Equal("Standard", value);
        }
    }
}
