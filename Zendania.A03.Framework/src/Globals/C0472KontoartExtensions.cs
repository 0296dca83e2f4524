
/*
 * Classifies C0472Kontoart values by numeric range after converting the enum to short. The
 * parameters carry no this modifier, so these are called as ordinary static methods. All bounds
 * are inclusive except the upper bound of IsDurchgangskonto.
 */
namespace Zendania.A03.Framework.Globals
{
    /// <summary>
    /// Extensions für die Kontoart C0472Kontoart.
    /// </summary>
    public static class C0472KontoartExtensions
    {
        public static bool IsKontokorrent(C0472Kontoart c0472Kontoart)
        {
            return (short)c0472Kontoart >= 1751
                   && (short)c0472Kontoart <= 1759;
        }

        public static bool IsKapitalkonto(C0472Kontoart c0472Kontoart)
        {
            return (short)c0472Kontoart >= 1720
                   && (short)c0472Kontoart <= 1729;
        }

        /// <summary>
        /// The upper bound is exclusive: 5000 through 6999 give true, 7000 gives false.
        /// </summary>
        public static bool IsDurchgangskonto(C0472Kontoart c0472Kontoart)
        {
            return (short)c0472Kontoart >= 5000
                   && (short)c0472Kontoart < 7000;
        }

        public static bool IsAnlagenkonto(C0472Kontoart c0472Kontoart)
        {
            return System.Convert.ToInt16(c0472Kontoart) >= 1100
                   && System.Convert.ToInt16(c0472Kontoart) <= 1199;
        }

        /// <summary>
        /// Zugang and Abgang form one range here, so both 5215 and 5225 give true.
        /// </summary>
        public static bool IsAnlagenZugangAbgang(C0472Kontoart c0472Kontoart)
        {
            return System.Convert.ToInt16(c0472Kontoart) >= 5210
                   && System.Convert.ToInt16(c0472Kontoart) <= 5229;
        }
    }
}
