using System;
using System.Globalization;

namespace Zendania.A03.ManagedWrapper.Structures
{
    /// <summary>
    /// Alphanumeric fields (PIC X(n)) of the native core: fixed-width character buffers.
    /// </summary>
    public static class AlphaNumeric
    {
        /// <summary>
        /// The value's text as a field of exactly length characters: a shorter text is filled up
        /// with fill, a longer one is cut, as a MOVE into PIC X(n) does. Null gives a filled field.
        /// </summary>
        public static char[] ToAlphaNumeric<T>(this T value, int length, char fill = ' ')
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            return text.PadRight(length, fill).Substring(0, length).ToCharArray();
        }

        /// <summary>
        /// The field's text as it stands, padding included.
        /// </summary>
        public static string FromAlphaNumeric(char[] value) =>
            value == null ? string.Empty : new string(value);

        /// <summary>
        /// The text of a field passed to the core, padding included: callers cut it themselves.
        /// </summary>
        public static string FromAlphaNumeric(Parameter value) =>
            (string)value ?? string.Empty;
    }
}
