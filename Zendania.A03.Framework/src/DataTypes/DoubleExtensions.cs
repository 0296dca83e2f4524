/*
 * Rounds a double to n decimals with midpoints going away from zero, so 2.5 at n = 0 gives 3 and
 * -2.5 gives -3, where the default rounding would give 2 and -2.
 */
using System;

namespace Zendania.A03.Framework.DataTypes
{
    /// <summary>
    /// Sammlung von Dezimal-Erweiterungen.
    /// </summary>
    public static class DoubleExtensions
    {
        public static double Round(this double d, int n)
        {
            return System.Math.Round(d, n, MidpointRounding.AwayFromZero);
        }
    }
}
