/*
 * Implicit values run upward from Unbekannt as 0, so inserting a member renumbers every later
 * stored value.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0596BuchungsUrsprung
{
    Unbekannt,
    ErfassGeldvorgaenge,
    ZahlungsAusgleich,
    Kontoauszug,
    ZVKBila,
    ZVKOP,
    AllgemeinerDatenImport,
    DATEVDatenImport,
    Kassenbuch,
    Warengenossenschaft,
    Umsatzsteuer,
    Stapel,
    AutomBelegbuchung,
    StapelbuchungLfdDateiNr
}
