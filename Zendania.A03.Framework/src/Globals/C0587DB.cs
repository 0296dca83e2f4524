/*
 * Enumeration with gaps in its explicit values: 2, 4 and 6 have no member.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0587DB
{
    None = 0,
    Erfolgskonten = 1,
    AnlagenZuAbgaenge = 3,
    Privatkonten = 5,
    Anlagenkonten = 7,
    BestaendeVorraete = 8,
    Finanzkonten = 9
}
