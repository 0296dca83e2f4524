/*
 * Short-backed enumeration with implicit values 0 to 9 in declaration order; KeineEintragung is 0
 * and thus the default.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0742Gewinnermittlungsart : short
{
    KeineEintragung,
    Einheitsbilanz,
    KlassischeBilanzierung,
    EUERAktuell,
    Betriebswirtschaftlich,
    Steuerbilanz,
    HandelsbilanzBilMoG,
    EUERFormular,
    EUERKlassisch,
    KeineGewinnermittlung
}
