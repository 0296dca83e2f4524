/*
 * Values are stored as short; each Pro member is its base member plus ten, as with Biogas 2 and
 * BiogasPro 12, and the two Datev members use 103 and 104.
 */
using Zendania.A03.ManagedWrapper;

namespace Zendania.A03.Framework.Globals
{
    public enum B0040Kontenrahmen : short
    {
        Biogas = 2,
        Einheitscode = 3,
        Weinbau = 4,
        Gewerbe = 5,
        Gartenbau = 6,
        LandData = 7,
        Genossenschaft = 8,
        Steuerberater = 9,

        BiogasPro = 12,
        EinheitscodePro = 13,
        WeinbauPro = 14,
        GewerbePro = 15,
        GartenbauPro = 16,
        LandDataPro = 17,
        GenossenschaftPro = 18,
        SteuerberaterPro = 19,

        DatevGewerbe103 = 103,
        DatevGewerbe104 = 104,
    }
}
