/*
 * Rounds midpoints away from zero: 2.345 to two places gives 2.35, where banker's rounding would
 * give 2.34.
 */
using System;

namespace Zendania.A03.Framework.DataTypes
{
    public static class DecimalExtensions
    {
        public static decimal Round(this decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
