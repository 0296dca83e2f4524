/*
 * Describes the Kontenrahmen of one fiscal-year context. The constructor reads the number once
 * from the native bookkeeping object, then derives a type from it and resolves a description
 * through a native decode call. Number, type and description stay fixed after construction, while
 * DLGArt asks the native side again on every read. The static helpers take only a native object or
 * a number, so they work without an instance.
 */
using System;
using Zendania.A03.ManagedWrapper;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Info zu Kontenrahmen
    /// </summary>
    public class KontenrahmenInfo
    {
        #region Properties

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WirtschaftsjahrInfo WirtschaftsjahrInfo { get; set; }

        /// <summary>
        /// Set only by Initialize at construction; later changes on the native side are not
        /// reflected here.
        /// </summary>
        public short Nummer { get; private set; }
        public KontenrahmenTyp Typ { get; private set; }
        public string Bezeichnung { get; private set; }

        /// <summary>
        /// Aktive DLG-Art beim Kontenblatt
        /// </summary>
        public DlgArt DLGArt
        {
            get
            {
                // Not cached: every read makes a fresh native call through GetDLGArt.
                return GetDLGArt(WirtschaftsjahrInfo.BuchhaltungsInfoCobol);
            }
        }


        #endregion

        #region Constructor

        public KontenrahmenInfo(WirtschaftsjahrInfo wirtschaftsjahrInfo)
        {
            WirtschaftsjahrInfo = wirtschaftsjahrInfo;

            Initialize();
        }

        public override string ToString()
        {
            // Nummer is printed without padding, so number 4 appears as "4", while the decode call
            // uses "004".
            return string.Format("Kontenrahmen: {0}{1} - Betrieb: {2}{3}", Nummer.ToString(), Bezeichnung, WirtschaftsjahrInfo.UnternehmensID, WirtschaftsjahrInfo.WJKennzeichen);
        }

        #endregion

        #region Methods

        private void Initialize()
        {
            // Must run first, because Typ and Bezeichnung are both computed from Nummer.
            Nummer = GetKontenrahmennummer(WirtschaftsjahrInfo.BuchhaltungsInfoCobol);
            Typ = GetKontenrahmenTyp(Nummer);
            Bezeichnung = GetKontenrahmenBezeichnung(Nummer);
        }

        /// <summary>
        /// Eine Methode, mit der Kontenrahmen abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static short GetKontenrahmennummer(NativeObject buchhaltungsInfoCobol)
        {
            string kontenrahmen;
            buchhaltungsInfoCobol.Invoke("getKontenrahmen", out kontenrahmen);
            // Only the first three characters are parsed, e.g. "011abc" gives 11. A shorter string
            // makes Substring throw, and non-digit characters in those three make Convert.ToInt16
            // throw.
            return Convert.ToInt16(kontenrahmen.Substring(0, 3));
        }

        public static KontenrahmenTyp GetKontenrahmenTyp(short kontenrahmenNummer)
        {
            // Ranges are inclusive: 2 to 9 give DreiStellig, 11 to 19 VierStellig, 103 and 104
            // their Gewerbe values; 0, 1, 10, 20 to 102 and anything above 104 fall through to
            // None.
            if (kontenrahmenNummer >= 2 && kontenrahmenNummer <= 9)
            {
                return KontenrahmenTyp.DreiStellig;
            }
            else if (kontenrahmenNummer >= 11 && kontenrahmenNummer <= 19)
            {
                return KontenrahmenTyp.VierStellig;
            }
            else if (kontenrahmenNummer == 103)
            {
                return KontenrahmenTyp.Gewerbe103;
            }
            else if (kontenrahmenNummer == 104)
            {
                return KontenrahmenTyp.Gewerbe104;
            }

            return KontenrahmenTyp.None;
        }

        /// <summary>
        /// Entschlüsselt einen Kontenrahmen
        /// </summary>
        /// <param name="kontenrahmenNummer"></param>
        /// <returns></returns>
        public static string GetKontenrahmenBezeichnung(short kontenrahmenNummer)
        {
            string kontenrahmenBez;
            // The number is padded to three digits with leading zeros, e.g. 14 becomes "014",
            // matching the three-character prefix read in GetKontenrahmennummer.
            Wrapper.Invoke(
                NativeClass.KontenrahmenGfSWCICS,
                "Entschluesseln", 
                out kontenrahmenBez,
                kontenrahmenNummer.ToString("000"));
            return kontenrahmenBez;
        }

        /// <summary>
        /// Eine Methode, mit der DLGARt abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static DlgArt GetDLGArt(NativeObject buchhaltungsInfoCobol)
        {
            short aktDLGArt;
            // The native WorkKontenblatt class receives the bookkeeping object as its argument and
            // returns the active code as a short.
            Wrapper.Invoke(
                NativeClass.WorkKontenblatt,
                "GetAktDLGArt",
                out aktDLGArt,
                buchhaltungsInfoCobol
                );

            // Codes 1, 2 and 3 map to Textschluessel3, Textschluessel4 and DATEV; any other code,
            // including 0 or a negative value, gives DlgArt.None.
            switch (aktDLGArt)
            {
                case 1:
                    return DlgArt.Textschluessel3;
                case 2:
                    return DlgArt.Textschluessel4;
                case 3:
                    return DlgArt.DATEV;
                default:
                    return DlgArt.None;
            }
        }

        #endregion
    }
}
