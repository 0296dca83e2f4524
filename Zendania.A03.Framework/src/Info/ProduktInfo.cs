/*
 * Describes the running product. The internal constructor takes a product number and a version,
 * and a higher version found in a mrprinsa.dat beside the assembly replaces the one passed in. It
 * reads the license plug flag and the program mode from the native layer, then derives the Produkt
 * value, title, multi-user flag and test flag from the number. Those values are fixed once
 * constructed, but IstBuchstellenProdukt, LizenzNr and IsNewEnvironment call the native layer
 * again on every read. Static helpers translate between product numbers and Produkt values in both
 * directions and ask the native layer which product is logged on.
 */
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.Framework.IO;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;
using System;
using System.Runtime.CompilerServices;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Diese Klasse stellt Informationen über das im Aufruf befindliche Produkt zur Verfügung.
    /// </summary>
    public class ProduktInfo : IProduktInfo
    {
        #region Eigenschaften

        /// <summary>
        /// Zurückgelieferter ZENDANIA-Modus beim Programmstart
        /// (zugriffsberechtigt / System-frei / etc)
        /// </summary>
        public Aktionsmodus Aktionsmodus { get; }

        /// <summary>
        /// Liefert einen Wert ob es sich um eine Mehrplatzlizenz handelt
        /// </summary>
        public Boolean IsMehrplatz { get; }

        /// <summary>
        /// Liefert einen Wert ob ein ZendaniaStecker verwendet wird
        /// </summary>
        public Boolean IsZendaniaLizenz { get; }

        /// <summary>
        /// Liefert einen Wert ob die Produktnummer dem Assistenten-Test entspricht
        /// (= C999).
        /// </summary>
        public Boolean IstAssTEST { get; }

        /// <summary>
        /// Die Bezeichnung des aktuellen Produkts
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Version des aktuellen Produkts
        /// </summary>
        public Zendania.A03.Framework.DataTypes.Version ZendaniaVersion { get; }

        /// <summary>
        /// Gibt das aktuelle Produkt zurück
        /// </summary>
        public Produkt AktuellesProdukt { get; }

        /// <summary>
        /// Holt die erfragte ZENDANIA-Produktnummer
        /// </summary>
        public String Nummer { get; }

        /// <summary>
        /// Diese Property dient dazu zu bestimmen ob das Buchstellenprodukt benutzt wird
        /// </summary>
        public Boolean IstBuchstellenProdukt
        {
            // Not cached: every read makes a native call, so the value can differ between two
            // reads on the same object.
            get { return GetIstBuchstellenProdukt(); }
        }

        /// <summary>
        /// Diese Property prüft ob das neue Produktwechselsystem überhaupt eingeschaltet ist
        /// </summary>
        public static Boolean IsNewEnvironment
        {
            get
            {
                Boolean value;
                // The native routine writes the flag into value through the out parameter; being
                // static, this needs no ProduktInfo instance.
                Wrapper.Invoke(NativeClass.C0297, "IsNewEnvironment", out value);
                return value;
            }
        }

        /// <summary>
        /// Like IstBuchstellenProdukt, this is fetched on each read through GetLizenzNr, so it
        /// always reflects what the native layer currently reports.
        /// </summary>
        public int LizenzNr { get { return GetLizenzNr(); } }

        #endregion Eigenschaften

        #region Konstruktoren

        /// <summary>
        /// Eine Instanz des Objekts erstellen.
        /// Da die Kommunikation mit der production-Schicht des A03 erforderlich ist,
        /// kann nur in den eigenen Aufrufkontexten der production-Schicht ein Objekt
        /// erstellt werden!
        /// </summary>
        /// <param name="produktNummer">Produktnummer des aktuellen ZENDANIA-Produkts</param>
        /// <param name="produktVersion">Version des ZENDANIA-Produkts</param>
        internal ProduktInfo(String produktNummer, Zendania.A03.Framework.DataTypes.Version produktVersion)
        {
            // Wenn mrprinsa.dat eine höhere Version enthält, muss diese verwendet werden.
            try
            {
                // The file is looked up in the directory of the assembly that contains
                // ProduktInfo, not in the process working directory.
                var mrprinsaPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ProduktInfo).Assembly.Location), "mrprinsa.dat");

                // Any exception in this block, such as an unreadable file or a version string the
                // Version constructor rejects, is swallowed by the empty catch, and the version
                // passed in is kept.
                if (System.IO.File.Exists(mrprinsaPath))
                {
                    var iniFile = new IniFile(mrprinsaPath);
                    var versionString = iniFile.Get("Settings", "PVersion");
                    var fileProduktVersion = new Framework.DataTypes.Version(versionString);
                    // The file can only raise the version: a file version comparing greater
                    // replaces the one passed in, while an equal or lower one is ignored.
                    if (fileProduktVersion > produktVersion)
                    {
                        produktVersion = fileProduktVersion;
                    }
                }
            }
            catch
            { }

            sbyte value;
            Wrapper.Invoke(NativeClass.C1626, "istZENDANIAStecker", out value);

            // Only exactly 1 counts as a Zendania license; 0 or any other sbyte value gives false.
            IsZendaniaLizenz = value == 1 ? true : false;

            String aktionsCode;
            // The program mode arrives as text and is parsed with Convert.ToInt32 before the enum
            // cast. A non-numeric string throws FormatException out of the constructor, a null
            // string yields 0, and the cast accepts numbers that have no named Aktionsmodus
            // member.
            Wrapper.Invoke(NativeClass.C0127, "GetProgrammModus", out aktionsCode);
            Aktionsmodus = (Aktionsmodus)Convert.ToInt32(aktionsCode);

            Nummer = produktNummer;
            // GetProdukt normalizes case, so "c133" still yields AssFAKT, while Nummer keeps the
            // spelling the caller passed.
            this.AktuellesProdukt = ProduktInfo.GetProdukt(Nummer);
            ZendaniaVersion = produktVersion;
            Name = HilfsMethoden.ErmittelTitel(Nummer);
            IsMehrplatz = HilfsMethoden.ErmittelMehrplatzJaNein(Nummer);
            // Unlike GetProdukt, this comparison is case-sensitive, so "c999" gives
            // AktuellesProdukt AssTEST but IstAssTEST false.
            IstAssTEST = produktNummer == "C999" ? true : false; // Assistenten-Test
        }

        #endregion Konstruktoren

        #region Methoden

        /// <summary>
        /// Holt das zur Nummer gehörende ZENDANIA-Produkt
        /// </summary>
        /// <param name="produktNummer">Nummer des ZENDANIA-Produkts</param>
        /// <returns>ZENDANIA-Produkt</returns>
        public static Produkt GetProdukt(String produktNummer)
        {
            // Lower-cases the number and then capitalizes the first character so the case labels
            // match whatever spelling comes in: "c133" and "C133" both become "C133", and
            // "PDIENST" becomes "Pdienst". A null number throws at ToLower, and an empty one
            // throws IndexOutOfRangeException at cArray[0].
            produktNummer = produktNummer.ToLower();
            char[] cArray = produktNummer.ToCharArray();
            cArray[0] = char.ToUpper(cArray[0]);
            produktNummer = new string(cArray);
            switch (produktNummer)
            {
                case "Asbwkdi":
                    return Produkt.AssBWKDienste;
                case "C109":
                    return Produkt.AssBWK;
                case "C110":
                    return Produkt.ASSNPK2;
                case "C114":
                    return Produkt.AssBILAB;
                case "C130":
                    return Produkt.AssSUPPORT;
                case "C132":
                    return Produkt.WORKBENCH;
                case "C133":
                    return Produkt.AssFAKT;
                case "C134":
                    return Produkt.AssFAKTMP;
                case "C136":
                    return Produkt.AssGEFA;
                case "C138":
                    return Produkt.AssBILA;
                case "C139":
                    return Produkt.AssENUS;
                case "C143":
                    return Produkt.AssGELD;
                case "C145":
                    return Produkt.AssZV;
                case "C147":
                    return Produkt.DatentransferNotebook;
                case "C152":
                    return Produkt.AssSICH;
                case "C156":
                    return Produkt.AssGEFALE;
                case "C172":
                    return Produkt.AssBMEL;
                case "C174":
                    return Produkt.AssLABU;
                case "C176":
                    return Produkt.AssOPOS;
                case "C177":
                    return Produkt.AssGEBU;
                case "C178":
                    return Produkt.AssGELDPlus;
                case "C204":
                    return Produkt.AssLABUMP;
                case "C206":
                    return Produkt.AssBILAMP;
                case "C270":
                    return Produkt.AssBELEG;
                case "C999":
                    return Produkt.AssTEST;
                case "Pdienst":
                    return Produkt.AssFAKTDienste;
                // Any number without a case label, including "Unbekannt", maps to
                // Produkt.Unbekannt.
                default:
                    return Produkt.Unbekannt;
            }
        }

        /// <summary>
        /// Uses the same pairs as GetProdukt in reverse, already in its normalized spelling, so
        /// GetProdukt(GetProduktNummer(p)) returns p for each listed product. Any other value gives
        /// "Unbekannt", which GetProdukt maps back to Produkt.Unbekannt.
        /// </summary>
        public static String GetProduktNummer(Produkt produkt)
        {
            switch (produkt)
            {
                case Produkt.AssBWKDienste:
                    return "Asbwkdi";
                case Produkt.AssBWK:
                    return "C109";
                case Produkt.ASSNPK2:
                    return "C110";
                case Produkt.AssBILAB:
                    return "C114";
                case Produkt.AssSUPPORT:
                    return "C130";
                case Produkt.WORKBENCH:
                    return "C132";
                case Produkt.AssFAKT:
                    return "C133";
                case Produkt.AssFAKTMP:
                    return "C134";
                case Produkt.AssGEFA:
                    return "C136";
                case Produkt.AssBILA:
                    return "C138";
                case Produkt.AssENUS:
                    return "C139";
                case Produkt.AssGELD:
                    return "C143";
                case Produkt.AssZV:
                    return "C145";
                case Produkt.DatentransferNotebook:
                    return "C147";
                case Produkt.AssSICH:
                    return "C152";
                case Produkt.AssGEFALE:
                    return "C156";
                case Produkt.AssBMEL:
                    return "C172";
                case Produkt.AssLABU:
                    return "C174";
                case Produkt.AssOPOS:
                    return "C176";
                case Produkt.AssGEBU:
                    return "C177";
                case Produkt.AssGELDPlus:
                    return "C178";
                case Produkt.AssLABUMP:
                    return "C204";
                case Produkt.AssBILAMP:
                    return "C206";
                case Produkt.AssBELEG:
                    return "C270";
                case Produkt.AssTEST:
                    return "C999";
                case Produkt.AssFAKTDienste:
                    return "Pdienst";
                default:
                    return "Unbekannt";
            }
        }

        /// <summary>
        /// Veranlasst die Methode zum Ermitteln des Kennzeichens.
        /// </summary>
        /// <returns>KZ_ISTBUCHSTELLENPRODUKT aus dem Cobol</returns>
        public static bool GetIstBuchstellenProdukt()
        {
            int isBuchstellenProdukt;
            Wrapper.Invoke(NativeClass.C1726, "IstBuchstellenprodukt", out isBuchstellenProdukt);

            // Only exactly 1 from the native routine counts as true; every other value, including
            // 0, gives false.
            if (isBuchstellenProdukt != 1)
                return false;

            return true;
        }

        /// <summary>
        /// Liefert die Steckernr der Lizenz
        /// </summary>
        /// <returns></returns>
        public static int GetLizenzNr()
        {
            int steckerNr;
            // The license number is the value the native routine GetSteckerNr reports, returned
            // without any conversion.
            Wrapper.Invoke(NativeClass.C0127, "GetSteckerNr", out steckerNr);
            return steckerNr;
        }

        public static string GetAngemeldetesProdukt(bool vierstellig = true)
        {
            int sessionId;
            var produktName = string.Empty;
            var produktVersion = string.Empty;

            // The empty name and version go through ToAlphaNumeric with lengths 8 and 24 as native
            // arguments. The values the call hands back are then read from result[0] and
            // result[1].
            var result = Wrapper.Invoke(NativeClass.C1726, "LiefernAktuellesProdukt",
                out sessionId,
                produktName.ToAlphaNumeric(8),
                produktVersion.ToAlphaNumeric(24));

            // The returned values are read only when the out value is not 1; a value of 1 falls
            // through to the empty string.
            if (sessionId != 1)
            {
                produktName = result[0];
                produktVersion = result[1];
                // Names of three characters or fewer give an empty string. Otherwise, vierstellig
                // cuts the name to its first four characters, e.g. "C133ABCD" becomes "C133",
                // while false returns the whole name as received.
                if (produktName.Length > 3)
                {
                    if (vierstellig)
                        return produktName.Substring(0, 4);
                    else
                        return produktName;
                }

            }

            return string.Empty;
        }

        #endregion Methoden
    }
}
