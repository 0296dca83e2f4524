namespace Zendania.A03.Framework.Globals
{
    /// <summary>
    /// Kapselt einen Bereich für Doubles. Alle Werte sind einschließlich der Grenzen gültige Werte.
    /// </summary>
    public class DoubleRange : IRange<double>
    {
        /// <summary>
        /// Liefert den Beginn dieses Wertebereichs.
        /// </summary>
        public double From { get; private set; }

        /// <summary>
        /// Liefert das Ende dieses Wertebereichs.
        /// </summary>
        public double To { get; private set; }

        /// <summary>
        /// Erstellt einen neuen DoubleRange mit den angegebenen Start- und Endwerten.
        /// </summary>
        /// <param name="start">Beginn des Wertebereichs</param>
        /// <param name="end">Ende des Wertebereichs</param>
        public DoubleRange(double start, double end)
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
        public bool Includes(double value)
        {
            // Inclusive on both ends; a NaN value or bound makes every comparison false.
            return (From <= value) && (value <= To);
        }

        public bool IncludesWithoutBounds(double value)
        {
            // Exclusive on both ends, so a range with From equal to To contains nothing.
            return (From < value) && (value < To);
        }

        public bool Includes(IRange<double> range)
        {
            // True when the other range's bounds both lie within this one, boundaries included.
            return (From <= range.From) && (range.To <= To);
        }
    }
}
