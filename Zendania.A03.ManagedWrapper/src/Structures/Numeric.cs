using System;
using System.Globalization;

namespace Zendania.A03.ManagedWrapper.Structures
{
    /// <summary>
    /// Unsigned display-numeric fields (PIC 9(n)) of the native core: one digit per character.
    /// </summary>
    public static class Numeric
    {
        /// <summary>
        /// The value as exactly length digits, filled with leading zeros. As a MOVE into PIC 9(n)
        /// does, the sign is dropped and leading digits that don't fit are cut: 1234567 in 6
        /// digits gives "234567".
        /// </summary>
        public static char[] ToNumeric<T>(this T value, int length)
        {
            string digits = Convert.ToString(value, CultureInfo.InvariantCulture).TrimStart('-').PadLeft(length, '0');
            return digits.Substring(digits.Length - length).ToCharArray();
        }

        /// <summary>
        /// The number in a display-numeric field. A field of blanks (or NULs) counts as 0.
        /// </summary>
        public static T FromNumeric<T>(Parameter value)
        {
            string digits = ((string)value ?? string.Empty).Trim(' ', '\0');
            long number = digits.Length == 0 ? 0 : long.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture);
            return (T)Convert.ChangeType(number, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
