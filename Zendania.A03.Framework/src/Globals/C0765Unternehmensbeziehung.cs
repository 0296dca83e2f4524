/*
 * Enumeration mixing implicit and explicit values; after each explicit value the following members
 * count on from it.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0765Unternehmensbeziehung
{
    KeineSonderform,
    UStKonsolidierung,
    BilanzKonsolidierung,
    BefreiungOffenlegung,
    Bearbeitungszusammenhang = 9,
    GemeinsameGeschaeftspartner = 10,
    EigeneBuchhaltungGesellschafter = 20,
    /// <summary>
    /// Implicitly 21, one above the explicit 20; the next two members are 22 and 23.
    /// </summary>
    Sonderbilanz,
    Ergaenzungsbilanz,
    SteuerlichAbweichendeBilanz,
    SonderbilanzOhneGesamthandverknuepfung = 25,
    ErgaenzungsbilanzOhneGesamthandverknuepfung,
    Cashmanagement = 31,
    EinkommenKoerperschaftssteuer = 41,
    Buchhaltungsvorlage = 99
}
