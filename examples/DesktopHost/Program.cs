// The example does the desktop program's part and no more: the native desktop program (Windows,
// COBOL) loads the framework and calls the service callers of Zendania.A05.Service. Here the
// native-core stand-in is installed, the session is started as the production layer does, and each
// command makes one such call against the running service host, printing the result code or output.
using System;
using System.Globalization;
using System.IO;
using NativeHost;
using Zendania.A03.Framework.Info;
using Zendania.A03.Framework.IO;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;
using Zendania.A05.Service.C042;

namespace DesktopHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var core = new CoreStandIn();
            Wrapper.Core = core;
            try
            {
                StartSession(core);
                switch (args.Length > 0 ? args[0] : "")
                {
                    case "session" when args.Length == 1:
                        SessionInfo session = SessionInfo.Instance;
                        UnternehmensInfo company = session.AktuellesUnternehmen;
                        Console.WriteLine($"Produkt: {session.ProduktInfo.Nummer} {session.ProduktInfo.ZendaniaVersion}");
                        Console.WriteLine($"Benutzer: {session.AngemeldeterBenutzer.MitarbeiterID} {session.AngemeldeterBenutzer.Kurzname} ({session.AngemeldeterBenutzer.Langname})");
                        Console.WriteLine($"Unternehmen: {company.BeraterNr}/{company.BetriebsNr} {company.Name}");
                        Console.WriteLine($"Wirtschaftsjahr: {company.AktuellesWJ.DatumBeginn:dd.MM.yyyy} - {company.AktuellesWJ.DatumEnde:dd.MM.yyyy}");
                        return 0;
                    case "setting" when args.Length == 2 || args.Length == 3:
                        var settings = new ZendaniaXmlSettingFile(DateiAbhaengigkeit.Benutzer);
                        if (args.Length == 2)
                        {
                            Console.WriteLine(settings[args[1]]);
                            return 0;
                        }
                        settings[args[1]] = args[2];
                        settings.Save();
                        return 0;
                    case "transfer" when args.Length == 4:
                        int code = Zendania.A05.Service.C042.Caller.Transfer(args[1], args[2], args[3]);
                        Console.WriteLine($"{code} ({(ResultCode)code})");
                        return 0;
                    case "saveto" when args.Length == 2 || args.Length == 3:
                        Zendania.A05.Service.C042.Caller.SaveTo(args[1], args.Length == 3 && args[2] == "test");
                        foreach (string file in Directory.GetFiles(args[1]))
                            Console.WriteLine(file);
                        return 0;
                    case "checklicense" when args.Length == 4:
                        bool newer = Zendania.A05.Service.D29A.Caller.CheckForNewerLicense(args[1], int.Parse(args[2]), args[3], out string datFile, out string txtFile);
                        Console.WriteLine(newer ? $"True {datFile} {txtFile}" : "False");
                        return 0;
                    case "banz" when args.Length == 3:
                        bool written = Zendania.A05.Service.BAnz.Caller.GetBAnzRecords(args[1], DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture));
                        Console.WriteLine(written ? File.ReadAllText(args[1]) : "False");
                        return 0;
                }
                Console.Error.WriteLine("commands: session | setting <name> [value] | transfer <senderId> <password> <file> | saveto <folder> [test] | checklicense <file> <licenseKey> <version> | banz <xmlFile> <yyyy-MM-dd>");
                return 2;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}");
                return 1;
            }
        }

        /// <summary>
        /// Gives the core stand-in this installation's answers to what the session asks the core (the signed-in
        /// user, the current company and fiscal year, the program mode: demo, as no licence is there), then creates
        /// the session for its product and version as the production layer does. Licence and dongle questions stay
        /// "none".
        /// </summary>
        private static void StartSession(CoreStandIn core)
        {
            core.Answer("C0127", "GetProgrammModus", "2");
            core.Answer("A03HostFct", "LiefereMitarbeiterID", (short)7);
            core.Answer("A03HostFct", "KurznameErmitteln1", "mm");
            core.Answer("A03HostFct", "LangnameErmittelnPlus1", "Max Muster");
            core.Answer("BuchhaltungsInfo", "getNewInstance", CoreStandIn.NewObject("_C206_CBuchhaltungsInfo"));
            core.Answer("_C431_CBuchhaltungsInfoVCListe", "GetAktUntWj", null, "0042", "A");
            core.Answer("C0206_BuMan", "getNeueInstA", CoreStandIn.NewObject("_C206_CBuchhaltungsInfo"));
            core.Answer("_C206_CBuchhaltungsInfo", "getLfdUntNrUndWjKennung", null, "0042", "A");
            core.Answer("_C206_CBuchhaltungsInfo", "getWjBeginnEnde", null, (Date)new DateTime(2024, 7, 1), (Date)new DateTime(2025, 6, 30));
            core.Answer("_C206_CBuchhaltungsInfo", "getBeraterNrBetriebsNr", null, "012345", "00042");
            core.Answer("_C206_CBuchhaltungsInfo", "getKontenrahmen", "004");
            core.Answer("_C206_CBuchhaltungsInfo", "getUntBezUntOrt", null, "Hof Muster", "Celle");
            SessionInfo.Instance = new SessionInfo("C109", new Zendania.A03.Framework.DataTypes.Version("3.1.45"));
        }
    }
}
