/*
 * Short-backed enumeration with explicit values in separate bands (1 to 10, 100 to 112, 2001 to
 * 2005, 6000, 7002 to 7004); there is no zero member, so the default value has no name.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0600NotizUrsprung : short
{
    Geldvorgang = 1,
    IAB = 4,
    GewinngrenzeIAB = 6,
    GewinngrenzeAnlage = 7,
    KontoAuszug = 8,
    Minderwert = 10,
    WJFestschreibung = 100,
    WJReorganisierung = 101,
    ABFinanzkonto = 110,
    ABFestschreibung = 111,
    ABVortrag = 112,
    UStVA = 2001,
    UStDauerfristverlaengerung = 2002,
    UStVorauszahlung = 2003,
    UStJahreserklaerung = 2004,
    Verguetungsverfahren = 2005,
    WiederkehrendeBuchung = 6000,
    AbgrenzungVorjahr = 7002,
    AbgrenzungFolgejahr = 7003,
    Splittbuchung = 7004
}
