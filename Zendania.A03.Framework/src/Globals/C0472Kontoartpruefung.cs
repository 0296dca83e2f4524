/*
 * Classifies a C0472Kontoart given as a raw short by fixed numeric ranges, with no state and no
 * dependency between the methods. Many ranges nest. A Kapitalkonto lies inside the Finanzkonto
 * range, which lies inside the Bilanzkonto range. Several tests also pick single values or joined
 * ranges inside a broader one, so one number can make several methods return true at once. Values
 * outside every range simply give false everywhere; nothing throws.
 */
namespace Zendania.A03.Framework.Globals
{
    /// <summary>
    /// Prüfung der Kontoart C0472Kontoart
    /// </summary>
    public static class C0472KontoartPruefung
    {
        /// <summary>
        /// Covers the whole 1000 to 1999 block, so for example 1150 is true here and in
        /// IsAnlagekonto, and 1725 is true here, in IsFinanzkonto and in IsKapitalkonto.
        /// </summary>
        public static bool IsBilanzkonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 1000 && c0472Kontoart <= 1999;
        }

        public static bool IsAnlagekonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 1100 && c0472Kontoart <= 1199;
        }

        public static bool IsBestandskonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 1200 && c0472Kontoart <= 1299;
        }

        public static bool IsSonderposten(short c0472Kontoart)
        {
            return c0472Kontoart >= 1500 && c0472Kontoart <= 1599;
        }

        /// <summary>
        /// Liefert "true" wenn Finanzkonto gemäß C0472Kontoart
        /// </summary>
        public static bool IsFinanzkonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 1700 && c0472Kontoart <= 1799;
        }

        public static bool IsKapitalkonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 1720 && c0472Kontoart <= 1729;
        }

        /// <summary>
        /// A subset of the Kapitalkonto range picked by single values: 1721 gives true, but 1725
        /// gives false, although both are Kapitalkonten.
        /// </summary>
        public static bool IsGesellschafterkontoGesamt(short c0472Kontoart)
        {
            return c0472Kontoart == 1721
                   || c0472Kontoart == 1722
                   || c0472Kontoart == 1726
                   || c0472Kontoart == 1727;
        }

        public static bool IsKontokorrent(short c0472Kontoart)
        {
            return c0472Kontoart >= 1750 && c0472Kontoart <= 1759;
        }

        public static bool IsUmsatzsteuerkonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 1790 && c0472Kontoart <= 1799;
        }

        /// <summary>
        /// Lists single values inside the Umsatzsteuerkonto range 1790 to 1799, so 1793 is an
        /// Umsatzsteuerkonto but gives false here.
        /// </summary>
        public static bool IsUmsatzsteuerverrechnungskonto(short c0472Kontoart)
        {
            return c0472Kontoart == 1790
                   || c0472Kontoart == 1791
                   || c0472Kontoart == 1792
                   || c0472Kontoart == 1794
                   || c0472Kontoart == 1795
                   || c0472Kontoart == 1797;
        }

        public static bool IsDamnum(short c0472Kontoart)
        {
            return c0472Kontoart >= 1800 && c0472Kontoart <= 1899;
        }

        /// <summary>
        /// Liefert "true" wenn Erfolgs- bzw Ertragskonto gemäß C0472Kontoart
        /// </summary>
        public static bool IsErfolgErtragskonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 3100 && c0472Kontoart <= 3199;
        }

        /// <summary>
        /// Spans both result blocks. 3116, 3117 and 3160 to 3179 lie in the Ertrag range, while
        /// 3550 to 3579 lies in the Aufwand range and also covers the non-deductible range 3560 to
        /// 3569, so 3565 is true in all three tests.
        /// </summary>
        public static bool IsKStGesellschafter(short c0472Kontoart)
        {
            return c0472Kontoart == 3116
                   || c0472Kontoart == 3117
                   || (c0472Kontoart >= 3160 && c0472Kontoart <= 3179)
                   || (c0472Kontoart >= 3550 && c0472Kontoart <= 3579);
        }

        /// <summary>
        /// Liefert "true" wenn Erfolgs- bzw Aufwandskonto gemäß C0472Kontoart
        /// </summary>
        public static bool IsErfolgAufwandskonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 3500 && c0472Kontoart <= 3599;
        }

        public static bool IsNichtAbziehbareBetriebsausgabe(short c0472Kontoart)
        {
            return c0472Kontoart >= 3560 && c0472Kontoart <= 3569;
        }

        public static bool IsGewinnverwendungskonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 3900 && c0472Kontoart <= 3999;
        }

        /// <summary>
        /// Together with IsDurchgangskontoPrivatZENDANIA this splits private transit accounts into
        /// a 51xx and a 55xx block. Entnahme and Einlage each take one decade from both blocks.
        /// </summary>
        public static bool IsDurchgangskontoPrivatDATEV(short c0472Kontoart)
        {
            return c0472Kontoart >= 5100 && c0472Kontoart <= 5129;
        }

        /// <summary>
        /// For example, 5115 is true here and in the DATEV test, and 5515 is true here and in the
        /// ZENDANIA test, but 5125 is false because it belongs to Einlage.
        /// </summary>
        public static bool IsPrivatEntnahme(short c0472Kontoart)
        {
            return (c0472Kontoart >= 5110 && c0472Kontoart <= 5119)
                   || (c0472Kontoart >= 5510 && c0472Kontoart <= 5519);
        }

        public static bool IsPrivatEinlage(short c0472Kontoart)
        {
            return (c0472Kontoart >= 5120 && c0472Kontoart <= 5129)
                   || (c0472Kontoart >= 5520 && c0472Kontoart <= 5529);
        }

        /// <summary>
        /// Liefert true wenn Anlagenzugangskonto (DATEV) gemäß C0472Kontoart.
        /// </summary>
        public static bool IsAnlagenZugang(short c0472Kontoart)
        {
            return c0472Kontoart >= 5210 && c0472Kontoart <= 5219;
        }

        /// <summary>
        /// Directly follows the Zugang range 5210 to 5219, so the two tests never overlap.
        /// </summary>
        public static bool IsAnlagenAbgang(short c0472Kontoart)
        {
            return c0472Kontoart >= 5220 && c0472Kontoart <= 5229;
        }

        public static bool IsDurchgangskontoPrivatZENDANIA(short c0472Kontoart)
        {
            // This covers 5500 to 5529, which includes both the Entnahme decade 5510 to 5519 and
            // the Einlage decade 5520 to 5529.
            return c0472Kontoart >= 5500 && c0472Kontoart <= 5529;
        }

        public static bool IsKalkulatorischesBilanzkonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 8100 && c0472Kontoart <= 8109;
        }

        public static bool IsKalkulatorischesErtragskonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 8310 && c0472Kontoart <= 8319;
        }

        public static bool IsKalkulatorischesAufwandskonto(short c0472Kontoart)
        {
            return c0472Kontoart >= 8350 && c0472Kontoart <= 8359;
        }
    }
}
