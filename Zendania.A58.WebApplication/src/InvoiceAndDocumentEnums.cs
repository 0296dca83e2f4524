/*
 * Declares enumerations for export formats, payment, registers, units, signing state, link kinds,
 * sync areas, tax rates, import sources and invoice kinds, most with German Display names.
 * UnitOfMeasure also packs a short symbol and a code into each Description and groups members by
 * Category, with an Order that counts within each group. The validation result enumeration lives
 * in the separate Entities namespace, so callers must import that namespace to use it.
 */
using Zendania.A55.ERechnung.CII;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Zendania.A58.WebApplication {
    /// <summary>
    /// ZUGFeRD is 0 and therefore the value an unset export type holds.
    /// </summary>
    public enum InvoiceExportType {
        [Display(Name="ZUGFeRD (PDF + XML)")]
        ZUGFeRD = 0,
        [Display(Name= "XRechnung (XML)")]
        XRechung = 1
    }

    public enum PaymentType {
        [Display(Name= "Überweisung")]
        Transfer,
        [Display(Name= "Barzahlung")]
        Cash,
    }

   

    /// <summary>
    /// None is the implicit 0, so an unset field reads as None, and HRA to VR follow as 1 to 5.
    /// </summary>
    public enum RegisterType {
        [Display(Name= "")]
        None,
        [Display(Name= "HRA (Handelsregister A)")]
        HRA,
        [Display(Name= "HRB (Handelsregister B)")]
        HRB,
        [Display(Name= "GNR (Genossenschaftsregister)")]
        GNR,
        [Display(Name= "PR (Partnerschaftsregister)")]
        PR,
        [Display(Name= "VR (Vereinsregister)")]
        VR
    }

    /// <summary>
    /// Each Description holds two parts split at '|', the symbol shown to users and a unit code;
    /// for example "kg|KGM" gives "kg" and "KGM". Order starts again at 1 in every Category, so
    /// sorting needs Category first and Order second; Order alone gives many members the value 1.
    /// Members without explicit numbers count up from 0 in declaration order (Piece 0, MilliMetre
    /// 1, and so on), so inserting a member shifts the stored number of every later one except
    /// None.
    /// </summary>
    public enum UnitOfMeasure {
        /// <summary>
        /// Piece is the implicit value 0, and thus the default of an unset UnitOfMeasure; it is the
        /// only member in category "A".
        /// </summary>
        [Display(Name = "Stück", Order = 1)] [Description("Stück|H87")] [Category("A")]
        Piece,
        [Display(Name = "Millimeter", Order = 1)] [Description("mm|MMT")] [Category("Längen")]
        MilliMetre,
        [Display(Name = "Zentimeter", Order = 2)] [Description("cm|CMT")] [Category("Längen")]
        CentiMetre,
        [Display(Name = "Dezimeter", Order = 3)] [Description("dm|DMT")] [Category("Längen")]
        DeciMetre,
        [Display(Name = "Meter", Order = 4)] [Description("m|MTR")] [Category("Längen")]
        Meter,
        [Display(Name = "Kilometer", Order = 5)] [Description("km|KMT")] [Category("Längen")]
        KiloMetre,
        [Display(Name = "Milliliter", Order = 1)] [Description("ml|MTL")] [Category("Volumen")]
        MilliLitre,
        [Display(Name = "Deziliter", Order = 2)] [Description("dl|DLT")] [Category("Volumen")]
        DeciLitre,
        [Display(Name = "Liter", Order = 3)] [Description("l|LTR")] [Category("Volumen")]
        Litre,
        [Display(Name = "Hektoliter", Order = 4)] [Description("hl|HLT")] [Category("Volumen")]
        HectoLitre,
        [Display(Name = "Kubikmeter", Order = 5)] [Description("m³|MTQ")] [Category("Volumen")]
        CubicMetre,
        [Display(Name = "Milligramm", Order = 1)] [Description("mg|MGM")] [Category("Massen")]
        MilliGram,
        [Display(Name = "Gramm", Order = 2)] [Description("g|GRM")] [Category("Massen")]
        Gram,
        [Display(Name = "Kilogramm", Order = 3)] [Description("kg|KGM")] [Category("Massen")]
        KiloGram,
        [Display(Name = "Dezitonne(n)", Order = 4)] [Description("dt|DTN")] [Category("Massen")]
        DeciTon,
        [Display(Name = "Tonne(n)", Order = 5)] [Description("t|TNE")] [Category("Massen")]
        Ton,
        [Display(Name = "Quadratmeter", Order = 1)] [Description("m²|MTK")] [Category("Flächen")]
        SquareMetre,
        [Display(Name = "Quadratkilometer", Order = 2)] [Description("km²|KMK")] [Category("Flächen")]
        SquareKiloMetre,
        [Display(Name = "Hektar", Order = 3)] [Description("ha|H18")] [Category("Flächen")]
        HectoMetre,
        [Display(Name = "Sekunde(n)", Order = 1)] [Description("Sekunde(n)|SEC")] [Category("Zeiten")]
        Second,
        [Display(Name = "Minute(n)", Order = 2)] [Description("Minute(n)|MIN")] [Category("Zeiten")]
        Minute,
        [Display(Name = "Stunde(n)", Order = 3)] [Description("Stunde(n)|HUR")] [Category("Zeiten")]
        Hour,
        [Display(Name = "Tag(e)", Order = 4)] [Description("Tag(e)|DAY")] [Category("Zeiten")]
        Day,
        [Display(Name = "Woche(n)", Order = 5)] [Description("Woche(n)|WEE")] [Category("Zeiten")]
        Week,
        [Display(Name = "Monat(e)", Order = 6)] [Description("Monat(e)|MON")] [Category("Zeiten")]
        Month,
        [Display(Name = "Jahr(e)", Order = 7)] [Description("Jahr(e)|ANN")] [Category("Zeiten")]
        Year,
        [Display(Name = "Kilowatt", Order = 1)] [Description("kW|KWT")] [Category("Leistung")]
        KiloWatt,
        [Display(Name = "Megawatt", Order = 2)] [Description("MW|MAW")] [Category("Leistung")]
        MegaWatt,
        [Display(Name = "Kilowattstunde(n)", Order = 3)] [Description("kWh|KWH")] [Category("Leistung")]
        KiloWattHour,
        [Display(Name = "Megawattstunde(n)", Order = 4)] [Description("MWh|MWH")] [Category("Leistung")]
        MegaWattHour,
        [Display(Name = "Megabyte(s)", Order = 1)] [Description("MB|4L")] [Category("Speicher")]
        MegaByte,
        [Display(Name = "Gigabyte(s)", Order = 2)] [Description("GB|E34")] [Category("Speicher")]
        GigaByte,
        [Display(Name = "Terabyte(s)", Order = 3)] [Description("TB|E35")] [Category("Speicher")]
        TeraByte,
        [Display(Name = "Joule", Order = 1)] [Description("j|JOU")] [Category("Arbeit")]
        Joule,
        [Display(Name = "Kilojoule", Order = 2)] [Description("kj|KJO")] [Category("Arbeit")]
        KiloJoule,
        [Display(Name = "Megajoule", Order = 3)] [Description("mj|3B")] [Category("Arbeit")]
        MegaJoule,
        [Display(Name = "Arbeitseinheit(en)", Order = 1)] [Description("AE|E48")] [Category("Sonstige")]
        ServiceUnit,
        [Display(Name = "Pauschale", Order = 2)] [Description("Pauschale|LS")] [Category("Sonstige")]
        LumpSum,
        [Display(Name = "Verpackungseinheit(en)", Order = 3)] [Description("VE|NMP")] [Category("Sonstige")]
        NumberOfPacks,
        [Display(Name = "Packung(en) - 5er", Order = 4)] [Description("Packung(en) - 5er|P5")] [Category("Sonstige")]
        FivePack,
        [Display(Name = "Packung(en) - 10er", Order = 5)] [Description("Packung(en) - 10er|TP")] [Category("Sonstige")]
        TenPack,
        [Display(Name = "Packung(en) - 12er", Order = 6)] [Description("Packung(en) - 12er|DZP")] [Category("Sonstige")]
        DozenPack,
        [Display(Name = "Packung(en) - 100er", Order = 7)] [Description("Packung(en) - 100er|CNP")] [Category("Sonstige")]
        HundredPack,
        [Display(Name = "Volumenprozent", Order = 8)] [Description("Vol.-%|VP")] [Category("Sonstige")]
        PercentVolume,
        [Display(Name = "Schüttgutbehälter (feste Stoffe)", Order = 9)] [Description("IBC (fest)|XZD")] [Category("Sonstige")]
        IntermediateBulkContainerSolid,
        [Display(Name = "Schüttgutbehälter (flüssige Stoffe)", Order = 10)] [Description("IBC (flüssig)|XZJ")] [Category("Sonstige")]
        IntermediateBulkContainerLiquid,
        [Display(Name = "Bigbag(s)", Order = 11)] [Description("Bigbag(s)|X43")] [Category("Sonstige")]
        BagSuperBulk,
        /// <summary>
        /// None is pinned to 999, outside the implicit sequence, so it keeps its number when
        /// members are added. Its Description has nothing before '|', so splitting yields an empty
        /// symbol and the code "C62".
        /// </summary>
        [Display(Name = "Ohne", Order = 1)] [Description("|C62")] [Category("ZZ")]
        None = 999
    }

    /// <summary>
    /// Explicit values 0 to 2 keep stored numbers stable, and UnSigned is the default.
    /// </summary>
    public enum SignState {
        [Display(Name = "Nicht signiert")]
        UnSigned = 0,
        [Display(Name = "Signiert")]
        Signed = 1,
        [Display(Name = "Signiert (zendania)")]
        SignedZendania = 2
    }


    /// <summary>
    /// Every nonzero member is a distinct power of two from 1 to 128, so a combination fits in one
    /// byte and can be split with a bitwise AND; for example, Anlagen | Akten is 6. The enum has no
    /// Flags attribute, so ToString on such a combination prints "6" instead of member names.
    /// </summary>
    public enum LinkType {
        [Display(Name= "")]
        NichtVerknuepft = 0,
        [Display(Name= "Geldvorgang")]
        Geldvorgaenge = 1,
        [Display(Name= "Anlage")]
        Anlagen = 2,
        [Display(Name= "Akte")]
        Akten = 4,
        [Display(Name= "Geldvorgang (vorläufig)")]
        VorlaeufigeGeldvorgaenge = 8,
        [Display(Name= "ELSTER")]
        Elster = 16,
        [Display(Name= "Kontoauszug")]
        Kontoauszuege = 32,

        [Display(Name= "Faktura (Online)")]
        Faktura = 64,

        [Display(Name= "Kassenbuch (Online)")]
        Kassenbuch = 128
    }

    public enum SynchronizationInformationArea {
        None = 0,
        Documents = 1,
        DocumentFolders = 2
    }

    /// <summary>
    /// Each value equals its percentage, so a cast gives the rate directly: (int)TaxRate.Rate_19 is
    /// 19, and 19 / 100m is 0.19. No member is 0, so default(TaxRate) is not a defined rate.
    /// </summary>
    public enum TaxRate {
        [Display(Name = "7% (Ermäßigt)")]
        Rate_7 = 7,
        [Display(Name = "9% (Pauschal)")]
        Rate_9 = 9,
        [Display(Name = "19% (Allgemein)")]
        Rate_19 = 19
    }

    /// <summary>
    /// Unassigned is -1, so the default value 0 is Dokumentenverwaltung, not Unassigned; an
    /// uninitialized field reads as Dokumentenverwaltung.
    /// </summary>
    public enum ImportType {
        [Display(Name = "Nicht zugewiesen")]
        Unassigned = -1,
        [Display(Name = "Dokumentenverwaltung")]
        Dokumentenverwaltung = 0,
        [Display(Name = "Programmausgabe")]
        Programmausgabe = 1,
        [Display(Name = "Elster")]
        Elster = 2,
        [Display(Name = "ZBK-Daten")]
        ZbkDaten = 3,
        [Display(Name = "AssBELEG")]
        AssBeleg = 4,
        [Display(Name = "Externer Import")]
        ExternerImport = 5,
        [Display(Name = "Dokumentenverwaltung (Online)")]
        DokumentenverwaltungOnline = 6,
    }

    /// <summary>
    /// Description carries a two-letter code for each kind, RE for Invoice and RK for Correction,
    /// kept apart from the Display name.
    /// </summary>
    public enum InvoiceType {
        [Display(Name = "Rechnung"),Description("RE")]
        Invoice = 0,
        [Display(Name = "Rechnungskorrektur"), Description("RK")]
        Correction = 1
    }
}

namespace Zendania.A58.WebApplication.Entities {

    /// <summary>
    /// Members take implicit values 0 to 3, so Ok is also what an uninitialized result holds.
    /// </summary>
    public enum CaskBookItemValidationResult {
        Ok,
        Error,
        NeagtivValue,
        DateOutOfRange
    }
}
