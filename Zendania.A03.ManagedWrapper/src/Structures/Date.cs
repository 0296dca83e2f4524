using System;
using System.Runtime.InteropServices;

namespace Zendania.A03.ManagedWrapper.Structures
{
    /// <summary>
    /// A date field of the native core: year, month and day as binary numbers. It is marshalled
    /// inline in records, so the field order is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Date
    {
        public short Year;
        public byte Month;
        public byte Day;

        public static explicit operator Date(DateTime value) =>
            new Date { Year = (short)value.Year, Month = (byte)value.Month, Day = (byte)value.Day };

        /// <summary>
        /// An empty or impossible date (the core's zero date) gives DateTime.MinValue.
        /// </summary>
        public static implicit operator DateTime(Date value)
        {
            if (value.Year < 1 || value.Year > 9999 || value.Month < 1 || value.Month > 12 || value.Day < 1 || value.Day > DateTime.DaysInMonth(value.Year, value.Month))
                return DateTime.MinValue;
            return new DateTime(value.Year, value.Month, value.Day);
        }
    }
}
