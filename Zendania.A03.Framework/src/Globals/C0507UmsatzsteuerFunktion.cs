/*
 * Enumeration numbered 1 to 8 with no zero member, so a default instance has no name.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0507UmsatzsteuerFunktion
{
    KeineSteuer = 1,
    BerechUmsatzsteuer = 2,
    BerechVorsteuer = 3,
    BerechUStBrutto = 4,
    BerechVStBrutto = 5,
    UStKonto = 6,
    VStKonto = 7,
    UnberKonto = 8
}
