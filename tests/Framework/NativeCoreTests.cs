/*
 * Tests the framework's messaging and info classes against a recording native core. Each test
 * installs a RecordingCore as the process-wide Wrapper.Core and scripts, with Answer, what the
 * core returns for a class and method name. It then runs framework code and checks both the values
 * it produces and the messages it sent to the core. RecordingCore logs the qualified method name
 * and a copy of the arguments before forwarding every Invoke to its CoreStandIn, so assertions can
 * read the exact arguments sent or count finalize calls. Because the core lives in one static
 * slot, every test class here is in the "NativeCore" collection, whose tests xUnit does not run in
 * parallel with one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NativeHost;
using Xunit;
using Zendania.A03.Framework;
using Zendania.A03.Framework.Communication;
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.Framework.EventSystem;
using Zendania.A03.Framework.Info;
using Zendania.A03.Framework.Static;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;
using Zendania.A21.EBilanzCore.Core.Enumerations;

namespace Zendania.Tests.Framework
{
    /// <summary>
    /// Passes every message on to the native-core stand-in and notes it, with its arguments.
    /// </summary>
    internal sealed class RecordingCore : INativeCore
    {
        /// <summary>
        /// All answers scripted through NativeCoreTest.Answer end up here, and every Invoke is
        /// forwarded to it.
        /// </summary>
        public readonly CoreStandIn StandIn = new CoreStandIn();
        /// <summary>
        /// Keys are "Class.method" as sent, so "X.finalize" and "X.Finalize" are different entries.
        /// </summary>
        public readonly List<KeyValuePair<string, object[]>> Messages = new List<KeyValuePair<string, object[]>>();

        public bool IsObjectReferenceValid(int reference) => StandIn.IsObjectReferenceValid(reference);

        public string GetClassName(int reference) => StandIn.GetClassName(reference);

        public byte[] Invoke(string className, int reference, string methodName, object[] arguments)
        {
            // The argument array is cloned before forwarding, so if the callee later writes into
            // it, the recorded message keeps the values that were sent. The clone is shallow: a
            // char[] inside it is still shared.
            Messages.Add(new KeyValuePair<string, object[]>(className + "." + methodName, (object[])arguments.Clone()));
            return StandIn.Invoke(className, reference, methodName, arguments);
        }

        /// <summary>
        /// Compares the key exactly, including case; an empty log gives 0.
        /// </summary>
        public int Count(string message) => Messages.Count(m => m.Key == message);

        /// <summary>
        /// Casts a recorded argument to char[] (any other type throws) and drops trailing blanks,
        /// so a field padded to its fixed width compares equal to the bare text.
        /// </summary>
        public static string Text(object field) => new string((char[])field).TrimEnd();
    }

    /// <summary>
    /// Wrapper.Core is process-wide: these tests join the collection of all tests that install a core.
    /// </summary>
    public abstract class NativeCoreTest : IDisposable
    {
        internal readonly RecordingCore core = new RecordingCore();

        protected NativeCoreTest()
        {
            // xUnit creates a new instance for each test, so every test starts with a fresh core
            // and an empty message log.
            Wrapper.Core = core;
        }

        public void Dispose()
        {
            // Clearing the static slot keeps a later test from talking to this test's recorder.
            Wrapper.Core = null;
        }

        /// <summary>
        /// returning is the method's return value; outputs fill the out parameters in order, which
        /// is why many calls pass null as returning.
        /// </summary>
        protected void Answer(string className, string methodName, object returning, params object[] outputs) =>
            core.StandIn.Answer(className, methodName, returning, outputs);
    }

    [Collection("NativeCore")]
    public class MessagingTests : NativeCoreTest
    {
        [Fact]
        public void Trigger_ReachesSubscribersHereAndOtherListenersInTheNativeCore()
        {
            var beleg = new ProgramKey("Zendania.A58", 1);
            var kasse = new ProgramKey("Zendania.A58", "Kasse", 2);
            var sender = new ProgramKey("Zendania.A05", 2);
            var belegPakete = new List<Package>();
            // Both keys are subscribed here, so the framework treats them as local listeners.
            Provider.Instance.Subscribe(beleg);
            Provider.Instance.Subscribe(kasse);
            Provider.Instance[beleg].OnDataChanged += belegPakete.Add;
            try
            {
                // the listener is named by its wire form "Zendania.A58__1"
                var paket = new Package(sender, new[] { new ProgramKey(beleg.ToString()) }, ZendaniaEvent.DataChanged, "4711");
                // A package addressed to a locally subscribed key is delivered to its handler. The
                // empty log asserted below shows it was not passed to the native core.
                Provider.Instance.Trigger(paket);
                Assert.Same(paket, belegPakete.Single());
                Assert.Empty(core.Messages);

                // Kontenblatt__3 has no local subscriber, so this package goes to the core as one
                // ClassProgAus.zendaniaMessageEmpfangen call. Its arguments are sender, recipient,
                // event number and the selection rendered as text.
                Provider.Instance.Trigger(new Package(sender, new[] { new ProgramKey("Kontenblatt", 3) }, ZendaniaEvent.DataChanged, new Selection(0x4241, 0x4443)));
                object[] nachricht = core.Messages.Single(m => m.Key == "ClassProgAus.zendaniaMessageEmpfangen").Value;
                Assert.Equal("Zendania.A05__2:", RecordingCore.Text(nachricht[0]));
                Assert.Equal("Kontenblatt__3:", RecordingCore.Text(nachricht[1]));
                Assert.Equal(3, nachricht[2]);
                Assert.Equal("ABCD", RecordingCore.Text(nachricht[3]));

                // A package with no recipients reaches the local subscriber (count 2) and the core
                // alike. The core sees the recipient as "NULL" and the payload true as "1".
                Provider.Instance.Trigger(new Package(sender, ZendaniaEvent.DataChanged, true));
                Assert.Equal(2, belegPakete.Count);
                nachricht = core.Messages.Last().Value;
                Assert.Equal("NULL", RecordingCore.Text(nachricht[1]));
                Assert.Equal("1", RecordingCore.Text(nachricht[3]));

                Provider.Instance.Unsubscribe(beleg);
                // After unsubscribing, the broadcast no longer reaches belegPakete, so its count
                // stays at 2.
                Provider.Instance.Trigger(new Package(sender, ZendaniaEvent.DataChanged, null));
                Assert.Equal(2, belegPakete.Count);
            }
            finally
            {
                Provider.Instance.Unsubscribe(beleg);
                Provider.Instance.Unsubscribe(kasse);
            }
        }
    }

    [Collection("NativeCore")]
    public class InfoTests : NativeCoreTest
    {
        /// <summary>
        /// Scripts every answer the WirtschaftsjahrInfo constructor and its lazy properties ask
        /// for. Tests that need a company or session call it for the side effect and ignore the
        /// returned object.
        /// </summary>
        private WirtschaftsjahrInfo OpenWirtschaftsjahr()
        {
            Answer("C0206_BuMan", "getNeueInstA", CoreStandIn.NewObject("_C206_CBuchhaltungsInfo"));
            Answer("_C206_CBuchhaltungsInfo", "getLfdUntNrUndWjKennung", null, "0042", "A");
            Answer("_C206_CBuchhaltungsInfo", "GetWjBeginnEnde", null, (Date)new DateTime(2024, 7, 1), (Date)new DateTime(2025, 6, 30));
            Answer("_C206_CBuchhaltungsInfo", "getBeraterNrBetriebsNr", null, "012345", "00042");
            Answer("_C206_CBuchhaltungsInfo", "getKontenrahmen", "012");
            Answer("KontenrahmenGfSWCICS", "Entschluesseln", "Landwirtschaft Pro");
            Answer("WorkKontenblatt", "GetAktDLGArt", (short)1);
            Answer("DateiTextSchlSatz", "newWithRoll", CoreStandIn.NewObject("DateiTextSchlSatz"));
            Answer("DateiKontostammSatz", "newWithRoll", CoreStandIn.NewObject("DateiKontostammSatz"));
            return new WirtschaftsjahrInfo("0042", "A");
        }

        [Fact]
        public void WirtschaftsjahrInfo_ReadsTheFiscalYearFromTheCore()
        {
            WirtschaftsjahrInfo wj = OpenWirtschaftsjahr();

            // The company id and year code come back as sent to the constructor. The fiscal year's
            // end comes from the second output of GetWjBeginnEnde.
            Assert.Equal("0042", wj.UnternehmensID.ToString());
            Assert.Equal("A", wj.WJKennzeichen);
            Assert.Equal(new DateTime(2025, 6, 30), wj.DatumEnde);
            Assert.Equal(KontenrahmenTyp.VierStellig, wj.Kontenrahmen.Typ);
            Assert.Equal("Landwirtschaft Pro", wj.Kontenrahmen.Bezeichnung);

            Answer("C0334_Buhfestschreibung", "GetFestschreibungneu", (short)1);
            // The fixing timestamp is the date output and the Time output joined into one
            // DateTime, with minutes and hours both carried over.
            Answer("C0334_Buhfestschreibung", "GetFestschreibeDatumZeit", (short)0, null, (Date)new DateTime(2025, 8, 1), new Time { Hour = 9, Minute = 30 });
            Assert.Equal(new DateTime(2025, 8, 1, 9, 30, 0), wj.FestschreibungsDatumZeit);

            Answer("C1610_BuinfoIadr", "New", CoreStandIn.NewObject("C1610_BuinfoIadr"));
            // The field is padded to its width of 20; the property reads "6.5" through the padding
            // and maps it to TaxVersion.V65.
            Answer("C1610_BuinfoIadr", "GetFeld", CoreStandIn.Field("6.5".PadRight(20)));
            Assert.Equal(TaxVersion.V65, wj.Taxonomie.TaxVersion);

            Answer("WirtschaftsjahrInfo", "New", CoreStandIn.NewObject("WirtschaftsjahrInfo"));
            Answer("WirtschaftsjahrInfo", "GetFeld", CoreStandIn.Field("Amtsgericht Celle".PadRight(100)));
            Assert.Equal("Amtsgericht Celle", wj.UnternehmensRegister.Gericht);
            Answer("WirtschaftsjahrInfo", "GetFeld", CoreStandIn.Field("  "));
            Assert.Equal(0, wj.UnternehmensRegister.RegisterArt);   // no register entry

            Assert.Null(wj.GetVorherigesWJ());
            Answer("C0206_BuMan", "getNeueInstA", null);
            // When getNeueInstA returns no object, the constructor throws ZendaniaException
            // instead of returning an unusable instance.
            Assert.Throws<ZendaniaException>(() => new WirtschaftsjahrInfo("0043", "A"));

            wj.Dispose();
            // A second Dispose sends nothing more, so each finalize message is counted exactly
            // once.
            wj.Dispose();
            Assert.Equal(1, core.Count("DateiTextSchlSatz.finalize"));
            Assert.Equal(1, core.Count("_C206_CBuchhaltungsInfo.Finalize"));
        }

        [Fact]
        public void UnternehmensInfo_TakesTheCurrentCompanyOfTheCore()
        {
            OpenWirtschaftsjahr();
            Answer("_C431_CBuchhaltungsInfoVCListe", "GetAktUntWj", null, "0042", "A");
            Answer("_C206_CBuchhaltungsInfo", "getUntBezUntOrt", null, "Hof Muster", "Celle");
            Answer("BWebW", "IstBeraterBetriebsNrErlaubt", 1);

            var unternehmen = new UnternehmensInfo();

            Assert.Equal(new UnternehmensId(42), unternehmen.UnternehmensID);
            // The adviser number arrives as the text "012345" and is parsed to 12345. The display
            // number keeps its leading zeros.
            Assert.Equal(12345, unternehmen.BeraterNr);
            Assert.Equal("00042", unternehmen.BetriebsNrAnzeige);
            Assert.Equal("Hof Muster", unternehmen.Name);
            Assert.Equal("Celle", unternehmen.Ort);
            // a licence question is answered "none" whatever the table says
            Assert.False(unternehmen.LizenzInfo.IstAssBelegLizenziert);
            unternehmen.Dispose();
        }

        [Fact]
        public void SessionInfo_IsBuiltFromTheCoresAnswers()
        {
            OpenWirtschaftsjahr();
            Answer("BuchhaltungsInfo", "getNewInstance", CoreStandIn.NewObject("_C206_CBuchhaltungsInfo"));
            Answer("_C431_CBuchhaltungsInfoVCListe", "GetAktUntWj", null, "0042", "A");
            Answer("_C206_CBuchhaltungsInfo", "getUntBezUntOrt", null, "Hof Muster", "Celle");
            Answer("C0127", "GetProgrammModus", "2");
            Answer("A03HostFct", "LiefereMitarbeiterID", (short)7);
            Answer("A03HostFct", "KurznameErmitteln1", "mm  ");

            // internal: the production layer creates it
            var session = (SessionInfo)Activator.CreateInstance(typeof(SessionInfo), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { "C109", new Zendania.A03.Framework.DataTypes.Version("3.1.45") }, null);
            // Removes the subscription under this key so it does not reach the messaging tests
            // that share Provider.Instance.
            Provider.Instance.Unsubscribe(new ProgramKey("Zendania.A03.Framework.4a", "SessionInfo", 0));
            // Keeps the garbage collector from finalizing the bookkeeping object after Dispose has
            // removed the core.
            GC.SuppressFinalize(session.AktuelleBuchhaltung);

            // Version "3.1.45" is printed with fixed widths as "03.01.045". Program mode "2" is
            // expected to give Aktionsmodus.Demo.
            Assert.Equal(("C109", "03.01.045", Aktionsmodus.Demo), (session.ProduktInfo.Nummer, session.ProduktInfo.ZendaniaVersion.ToString(), session.ProduktInfo.Aktionsmodus));
            Assert.Equal((7, "mm"), (session.ProgramUserId, session.AngemeldeterBenutzer.Kurzname));
            Assert.Equal((12345, 42, "Hof Muster"), (session.AktuellesUnternehmen.BeraterNr, session.AktuellesUnternehmen.BetriebsNr, session.AktuellesUnternehmen.Name));
            Assert.Equal((new DateTime(2024, 7, 1), new DateTime(2025, 6, 30)), (session.AktuelleBuchhaltung.WirtschaftsjahresBeginn, session.AktuelleBuchhaltung.WirtschaftsjahresEnde));
            Assert.False(session.ProduktInfo.IsZendaniaLizenz);
        }

        [Fact]
        public void BenutzerInfo_NamesTheUserAndHisGroups()
        {
            Answer("A03HostFct", "LiefereMitarbeiterID", (short)7);
            Answer("A03HostFct", "KurznameErmitteln1", "mm  ");
            Answer("A03HostFct", "LangnameErmittelnPlus1", "Max Muster   ");
            Answer("A03HostFct", "FunktionsGruppeErmitteln", (short)1);
            Answer("SteuKAdmin", "GetGruppenProBenutzer", CoreStandIn.NewObject("OrderedCollection"));
            // size reports 2 and "at" always answers the same Alphanumeric, so Gruppen holds the
            // same entry twice. "3;..." is split at ';' into number and trimmed name.
            Answer("OrderedCollection", "size", 2);
            Answer("OrderedCollection", "at", CoreStandIn.NewObject("Alphanumeric"));
            Answer("Alphanumeric", "getvaluez", "3;Buchhaltung  ");
            Answer("RWDfueIni", "GetIniDfueAngaben", null, "ABS4711", "geheim");

            var benutzer = new BenutzerInfo();

            Assert.Equal("mm", benutzer.Kurzname);
            Assert.Equal("Max Muster", benutzer.Langname);
            Assert.True(benutzer.IstAdministrator);
            Assert.Equal(new[] { Tuple.Create(3, "Buchhaltung"), Tuple.Create(3, "Buchhaltung") }, benutzer.Gruppen);
            Assert.Equal("ABS4711", benutzer.AbsenderID);
            // The group collection is released with one deepFinalize once its entries are read.
            Assert.Equal(1, core.Count("OrderedCollection.deepFinalize"));
        }

        [Fact]
        public void SessionAndProduct_AskTheCoreAndKeepTheLicenceChecks()
        {
            Answer("C1749", "IsProcessRunningAtZENDANIA", (sbyte)1);
            Answer("C1635", "istZENDANIAStecker", (sbyte)1);
            Answer("C0127", "GetSteckerNr", 4711);
            Answer("C0297", "GetBibliothecaPath", "/daten/bib01   ");
            Answer("C1726", "LiefernAktuellesProdukt", 0, "C1090000", "03.01.045");

            Assert.True(SessionInfo.GetKZIstZENDANIAUmgebung());
            Assert.Equal("/daten/bib01", SessionInfo.GetBibliothekPfad(1));
            Assert.False(SessionInfo.GetIstZENDANIAStecker());
            Assert.Equal(0, ProduktInfo.GetLizenzNr());
            // By default only the first four characters of the product code are returned; passing
            // false gives the full "C1090000".
            Assert.Equal("C109", ProduktInfo.GetAngemeldetesProdukt());
            Assert.Equal("C1090000", ProduktInfo.GetAngemeldetesProdukt(false));
            // The station ID is checked only for its shape: upper-case hex-like pairs, each
            // followed by a space.
            Assert.Matches("^([0-9A-Z]{2} )+", SessionInfo.GetArbeitsstationsID(true));
        }

        [Fact]
        public void BuchhaltungsInfo_OpensTheBookkeepingThroughTheLegacyCobolClass()
        {
            Answer("BuchhaltungsInfo", "getNeueInstA", CoreStandIn.NewObject("_C206_CBuchhaltungsInfo"));
            Answer("_C206_CBuchhaltungsInfo", "getWjBeginnEnde", null, (Date)new DateTime(2024, 7, 1), (Date)new DateTime(2025, 6, 30));
            Answer("_C206_CBuchhaltungsInfo", "getBeraterNrBetriebsNr", null, "012345", "00042");

            var buchhaltung = new BuchhaltungsInfo(new UnternehmensId(42), "A");
            GC.SuppressFinalize(buchhaltung);

            Assert.Equal(new DateTime(2024, 7, 1), buchhaltung.WirtschaftsjahresBeginn);
            Assert.Equal(42, buchhaltung.BetriebsNr);
            object[] gesendet = core.Messages.First(m => m.Key == "BuchhaltungsInfo.getNeueInstA").Value;
            // NUL characters are shown as '~', so the exact match proves both arguments were sent
            // unpadded.
            Assert.Equal("0042|A", string.Join("|", gesendet).Replace('\0', '~'));
            Assert.Null(buchhaltung.Vorjahr);
            // A key built with a bookkeeping object appends company id and year code, as in the
            // wire form "..._1:0042A".
            Assert.Equal(new ProgramKey("Zendania.A58", "Beleg", 1, buchhaltung), new ProgramKey("Zendania.A58_Beleg_1:0042A"));
            buchhaltung.NativeObject.Dispose();

            // an amount travels with two implied decimals, also when it has only one
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // German culture uses a comma as the decimal separator, which is the case this checks.
            // CurrentCulture belongs to the thread and is restored in finally.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Two implied decimals: 3.1 becomes 3.10 and is sent as 310.
                Assert.Equal(310m, new Zendania.A03.Framework.Interop.CobolParameter<decimal>(3.1m, Zendania.A03.Framework.Interop.CobolFieldType.B0025Betrag).Value);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Kontenerfassung_ChecksAndPicksAccountsInTheCore()
        {
            NativeObject buchhaltung = (NativeObject)core.StandIn.Create("_C206_CBuchhaltungsInfo");
            // Return code 0 with a Kontodaten output means the account check succeeded.
            Answer("Pr1", "KontenEingabePruefen", (short)0, null, null, null, new Kontodaten());
            Answer("Pr1", "UStEingabePruefen", (short)0, null, null, "Vorsteuer 19 %");
            Answer("GuiObject", "FromHandle", CoreStandIn.NewObject("GuiObject"));
            Answer("Mrs1210", "NewFromResCodeReturn", "1200   ");

            Assert.True(Kontenerfassung.TryGetKontodaten(buchhaltung, "1200", false, out Kontodaten _));
            // An empty account number is refused.
            Assert.False(Kontenerfassung.TryGetKontodaten(buchhaltung, "", false, out Kontodaten _));
            Assert.True(Kontenerfassung.TryGetUmsatzsteuerDaten(buchhaltung, "19", out string ust));
            // The result is the entered key, a space, and the description the core returned.
            Assert.Equal("19 Vorsteuer 19 %", ust);
            Assert.False(Kontenerfassung.TryGetUmsatzsteuerDaten(buchhaltung, "A1", out ust));
            // The core's padded answer is trimmed to the chosen account number. 0x1234 is passed
            // as the window handle, and 1000..1999 as the range.
            Assert.Equal("1200", Kontenerfassung.AnzeigenKontoauswahl(buchhaltung, (nint)0x1234, 1000, 1999));

            // A non-zero return code makes the check fail.
            Answer("Pr1", "KontenEingabePruefen", (short)1);
            Assert.False(Kontenerfassung.TryGetKontodaten(buchhaltung, "9999", true, out Kontodaten _));
        }

        [Fact]
        public void Send_LeavesTheBodyEmptyWhenTheCoreSaysSo()
        {
            Answer("EditOptions", "GetEmptyEMailInf", (byte)1);
            // A unique subject lets TakeMail pick this test's mail out of everything that was
            // sent.
            string subject = "Ohne Text " + Guid.NewGuid().ToString("N");

            Assert.Equal(0, DefaultClientMailer.Send("kunde@example.org", subject, "Vertraulicher Text"));

            // Because GetEmptyEMailInf answered 1, the mail goes out with the body left empty.
            Assert.DoesNotContain("Vertraulicher", MailTests.TakeMail(subject));
        }
    }
}
