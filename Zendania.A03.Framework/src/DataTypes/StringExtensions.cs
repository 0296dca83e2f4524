/*
 * IsNumeric accepts whatever float.TryParse accepts in the current culture, and Convert relies on
 * Convert.ChangeType, so it suits only types with their own TypeCode, such as int or decimal.
 */
using System;

namespace Zendania.A03.Framework.DataTypes
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmtpy(this string v)
        {
            return string.IsNullOrEmpty(v);
        }

        public static bool IsNumeric(this string v)
        {
            return float.TryParse(v, out _);
        }

        public static TReturn Convert<TReturn>(this string v)
        {
            return (TReturn)System.Convert.ChangeType(v, System.Type.GetTypeCode(typeof(TReturn)));
        }

        public static string TrimFromCOBOL(this string stringFromCOBOL)
        {
            // Keeps only the text before the first NUL character and drops trailing whitespace, so
            // "AB  \0xx" gives "AB".
            var returnValue = stringFromCOBOL.Split(new[] { '\0' })[0];
            return returnValue.TrimEnd();
        }
    }
}
