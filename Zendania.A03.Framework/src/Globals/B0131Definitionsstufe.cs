/*
 * Short-backed enumeration whose members carry explicit values in three separate bands: 1 to 6, 31
 * to 33 and 41 to 43.
 */
namespace Zendania.A03.Framework.Globals;

public enum B0131Definitionsstufe : short
{
    Betrieb = 1,
    Buchstelle = 2,
    Standard = 3,
    Landwirtschaftskammer = 4,
    Eroeffnungsbilanz = 5,
    Buchstellenbewertung = 6,
    Spezialberatung = 31,
    SpezialberatungRind = 32,
    SpezialberatungSchwein = 33,
    BetriebAusKontenstamm = 41,
    BuchstelleAusKonstenstamm = 42,
    StandardAusKontenstamm = 43
}
