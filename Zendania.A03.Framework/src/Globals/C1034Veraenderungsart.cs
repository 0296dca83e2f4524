/*
 * Enumeration numbered 1 to 4 with no zero member.
 */
namespace Zendania.A03.Framework.Globals;

public enum C1034Veraenderungsart
{
    Prozentzahl = 1,
    Aufloesungsbetrag = 2,
    Nutzungsdauer = 3,
    BetragAusAnlage = 4,
}
