using System;

namespace Zendania.A03.Framework.Globals
{
    /// <summary>
    /// Extensions für C0765Unternehmensbeziehung_SonderformBuchhaltung.
    /// </summary>
    public static class SonderformBuchhaltungExtensions
    {
        /// <summary>
        /// Gibt bei Ausgabe in der PIC z.B. für Verknüpfung in der PIC "<span> </span>" das richtige Format vorgeschrieben werden.
        /// </summary>
        /// <param name="value">Wert</param>
        /// <returns>PIC99-String für die PIC des Kostenrechners</returns>
        public static string ToPic99Display(this C0765Unternehmensbeziehung value)
        {
            // Pads to at least two digits: 5 becomes "05", 12 stays "12", and 123 stays "123"
            // since D2 never truncates.
            return string.Format("{0:D2}", (int)value);
        }
    }
}
