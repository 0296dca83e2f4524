using System;

namespace Zendania.A03.Framework.Globals
{
    /// <summary>
    /// Kapselt einen Bereich für DateTimes. Alle Werte sind einschließlich der Grenzen gültige Werte.
    /// </summary>
    public class DateTimeRange : IRange<DateTime>
    {
        /// <summary>
        /// Liefert den Beginn dieses Wertebereichs.
        /// </summary>
        public DateTime From { get; private set; }

        /// <summary>
        /// Liefert das Ende dieses Wertebereichs.
        /// </summary>
        public DateTime To { get; private set; }

        /// <summary>
        /// Erstellt einen neuen DateTimeRange mit den angegebenen Start- und Endwerten.
        /// </summary>
        /// <param name="start">Beginn des Wertebereichs</param>
        /// <param name="end">Ende des Wertebereichs</param>
        public DateTimeRange(DateTime start, DateTime end)
        {
            From = start;
            To = end;
        }

        /// <summary>
        /// Überprüft, ob der angegebene Wert innerhalb der Grenzen liegt.
        /// Die Grenzen sind im Wertebereich enthalten.
        /// </summary>
        /// <param name="value">Überprüfter Wert</param>
        /// <returns><c>True</c>, wenn der Wert enthalten ist; ansonsten <c>False</c>.</returns>
        public bool Includes(DateTime value)
        {
            // Both bounds inclusive. From greater than To is not rejected and then no value is
            // included.
            return (From <= value) && (value <= To);
        }

        public bool Includes(IRange<DateTime> range)
        {
            // True when the other range lies completely inside this one; equal bounds count as
            // included.
            return (From <= range.From) && (range.To <= To);
        }

        public bool IncludesWithoutBounds(DateTime value)
        {
            // Both bounds exclusive, so From and To themselves return false.
            return (From < value) && (value < To);
        }

        public override string ToString()
        {
            // Uses the current culture's short date format, so the text varies by machine
            // settings.
            return From.ToShortDateString() + " - " + To.ToShortDateString();
        }
    }
}
