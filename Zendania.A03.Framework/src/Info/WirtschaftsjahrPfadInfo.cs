using System.Runtime.CompilerServices;
using System.Diagnostics;
using Zendania.A03.ManagedWrapper;

namespace Zendania.A03.Framework.Info
{
    public class WirtschaftsjahrPfadInfo
    {
        /// <summary>
        /// Gibt die Informationen zum betreffenden Wirtschaftsjahr zurück, für die diese Instanz erstellt wurde.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WirtschaftsjahrInfo WirtschaftsjahrInfo { get; set; }

        /// <summary>
        /// Gibt den Pfad des Belegarkteordners zurück.
        /// </summary>
        public string PfadBelegakteOrdner
        {
            get
            {
                // Nothing is cached here: every read goes to the native object of the fiscal year
                // again, so a path changed in the backend shows up on the next read.
                return GetPfadBelegakteordner(WirtschaftsjahrInfo.BuchhaltungsInfoCobol);
            }
        }

        /// <summary>
        /// Erstellt eine neue Instanz <see cref="WirtschaftsjahrPfadInfo"/>
        /// </summary>
        /// <param name="wirtschaftsJahrInfo">WirtschaftsInfo Klasse</param>
        public WirtschaftsjahrPfadInfo(WirtschaftsjahrInfo wirtschaftsJahrInfo)
        {
            WirtschaftsjahrInfo = wirtschaftsJahrInfo;
            Initialize();
        }

        public override string ToString()
        {
            // Company ID and fiscal-year code are joined with no separator, matching the other
            // ToString overrides.
            return string.Format("Pfade Betrieb {0}{1}", WirtschaftsjahrInfo.UnternehmensID, WirtschaftsjahrInfo.WJKennzeichen);
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Ermittelt den Pfad des Belegakteordners
        /// </summary>
        /// <param name="buchhaltungsInfoCobol">Natives Objekt der Buchhaltungsinformationen</param>
        /// <returns>Den Pfad des Belegarkteordners als <see cref="string"/></returns>
        public static string GetPfadBelegakteordner(NativeObject buchhaltungsInfoCobol)
        {
            // The backend fills the out string itself; no check is made on it, so whatever the
            // native call leaves in result is returned unchanged.
            buchhaltungsInfoCobol.Invoke("GetBelegakteOrdner", out string result);
            return result;
        }
    }
}
