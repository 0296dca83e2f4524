/*
 * Enumeration numbered 1 to 3, with no zero member.
 */
namespace Zendania.A03.Framework.Globals;

public enum C1066Aufloesungsart
{
    Linear = 1,
    Degressiv = 2,
    Kumuliert = 3,
}
