/*
 * Read-only interfaces, enums and fixed-layout structs that describe a running session, its
 * signed-in user and the product. ISessionInfo ties these together by returning the user and
 * product interfaces alongside UnternehmensInfo and BuchhaltungsInfo objects. The Pack = 1 structs
 * line their fields up byte for byte in declaration order. Where enum values are given explicitly,
 * reordering members leaves their numbers unchanged.
 */
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// No member has the value 0, so default(Aktionsmodus) and an unset field of this type hold 0,
    /// which matches none of Demo, Normal or Schule.
    /// </summary>
    public enum Aktionsmodus
    {
        Demo = 2,
        Normal = 3,
        Schule = 4,
    }

    public enum BesteuerungsArt
    {
        None = 0,
        Pauschalierend = 1,
        RegelbesteuerungSoll = 2,
        RegelbesteuerungIst = 3,
        RegelbesteuerungIstEinnahmeUeberschuss = 4,
        Kleinunternehmer = 5,
    }

    /// <summary>
    /// Pack = 1 with sequential layout places the seven NativeObject fields back to back in
    /// declaration order; adding, removing or reordering one shifts every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DateiObjekteStructDATEV
    {
        public NativeObject TextSchlStamm;
        public NativeObject Kontostamm;
        public NativeObject Kontengruppen;
        public NativeObject Kostenstelle2;
        public NativeObject UnternBereiche;
        public NativeObject Nebenbetriebe;
        public NativeObject Inventar;
    }

    /// <summary>
    /// Only three NativeObject fields, so this layout cannot stand in for the seven-field DATEV
    /// struct even where names match.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DateiObjekteStructZENDANIA
    {
        public NativeObject TextSchlStamm;
        public NativeObject Kontostamm;
        public NativeObject Nebenbetriebe;
    }

    public enum DlgArt
    {
        None = 0,
        Textschluessel3 = 1,
        Textschluessel4 = 2,
        DATEV = 3,
    }
    public enum EinkunftsArt
    {
        /// <summary>
        /// Members after this one count on implicitly, so Gewerbe is 2 and Sonstiges is 5;
        /// inserting a member before Sonstiges renumbers it.
        /// </summary>
        None = 0,
        LandForstWirtschaft = 1,
        Gewerbe,
        Selbststaendig,
        VermietungVerpachtung,
        Sonstiges,
    }

    public interface IBenutzerInfo
    {
        string Kurzname { get; }
        string Langname { get; }
        short MitarbeiterID { get; }
        bool IstAdministrator { get; }
        int B0060AdressID { get; }
        AddressInformation Adresse { get; }

        bool IstZAdmin { get; }
        /// <summary>
        /// Each entry pairs an int with a string; the declared List type lets a holder of it add or
        /// remove entries.
        /// </summary>
        List<Tuple<int, string>> Gruppen { get; }

        string AbsenderID { get; }
        string AbsenderPasswort { get; }
    }

    public interface IProduktInfo
    {
        Aktionsmodus Aktionsmodus { get; }
        bool IsMehrplatz { get; }
        bool IsZendaniaLizenz { get; }
        bool IstAssTEST { get; }
        string Name { get; }
        DataTypes.Version ZendaniaVersion { get; }
        Produkt AktuellesProdukt { get; }
        string Nummer { get; }
        bool IstBuchstellenProdukt { get; }
    }

    public interface ISessionInfo
    {
        UnternehmensInfo AktuellesUnternehmen { get; }

        BuchhaltungsInfo AktuelleBuchhaltung { get; }

        IBenutzerInfo AngemeldeterBenutzer { get; }

        string ArbeitsstationsID { get; }
        bool IsFurtherInstance { get; }

        bool IsZendaniaUmgebung { get; }

        bool IstZENDANIAStecker { get; }

        IProduktInfo ProduktInfo { get; }

        int ProgramUserId { get; }

    }

    /// <summary>
    /// Verschiedene Typen von Kontenrahmen. Explicit values keep the chart type stable wherever it
    /// is stored as a number.
    /// </summary>
    public enum KontenrahmenTyp
    {
        None = 0,
        /// <summary>
        /// 2 - 9
        /// </summary>
        DreiStellig = 1,
        /// <summary>
        /// 11 - 19
        /// </summary>
        VierStellig = 2,
        Gewerbe103 = 3,
        Gewerbe104 = 4,
    }

    public struct MPMenuepunktInfo
    {
        public bool IstMenupunktOffenMP;
        public UserInfo UserInfo;
    }

    public enum Produkt
    {
        /// <summary>
        /// Later members take consecutive implicit values, so AssBWKDienste is 1, AssTEST is 25 and
        /// AssFAKTDienste is 26; inserting a member anywhere but at the end renumbers every product
        /// after it.
        /// </summary>
        Unbekannt = 0,
        AssBWKDienste,
        AssBWK,
        ASSNPK2,
        AssBILAB,
        AssSUPPORT,
        WORKBENCH,
        AssFAKT,
        AssFAKTMP,
        AssGEFA,
        AssBILA,
        AssENUS,
        AssGELD,
        AssZV,
        DatentransferNotebook,
        AssSICH,
        AssGEFALE,
        AssBMEL,
        AssLABU,
        AssOPOS,
        AssGEBU,
        AssGELDPlus,
        AssLABUMP,
        AssBILAMP,
        AssBELEG,
        AssTEST,
        AssFAKTDienste,
    }

    /// <summary>
    /// Two inline char arrays of 1 and 4 elements, laid out back to back with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RegistergerichtCodeNr
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public char[] RegisterGerichtCodeLand;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public char[] RegisterGerichtCodeNr;
    }

    /// <summary>
    /// Each char array is an inline field of exactly SizeConst elements, and the numeric fields sit
    /// between them without padding, so the order, type and size of every field determine the
    /// offset of each field after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UserInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public char[] C0000StationID;

        public short B0296MitarbeiterID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public char[] C0000MitarbeiterName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public char[] C0428ProdNrStrukt;
        public short C0000ProduktTyp;
        public Date C0003UpdateDatum;
        public Time C0520UpdateZeit;
        public short C0000Regel;
        public int C0000VCRolle;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public char[] B0349MandantenNr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public char[] B0342WJKennzeichen;
        public int B0038BeraterNr;
        public int B0039BetriebsNr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public char[] B0000KennungDyn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public char[] B0000Kommentar;
    }
}
