using System.IO;
using Zendania.A03.ManagedWrapper;


namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Infos zu den aktuellen Pfaden
    /// </summary>
    public class UnternehmensPfadInfo
    {
        #region Properties

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private UnternehmensInfo UnternehmensInfo { get; set; }

        /// <summary>
        /// Pfad für Druckdaten
        /// </summary>
        public string PfadDrucken
        {
            get
            {
                // An empty path, not null, signals that no fiscal year is open; callers joining
                // paths must handle that case.
                if (UnternehmensInfo.AktuellesWJ == null)
                    return string.Empty;

                return GetDruckDatenPfad(UnternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol);
            }
        }

        /// <summary>
        /// Pfad für Posteingangsordner
        /// </summary>
        public string PfadPosteingangsordner
        {
            get
            {
                if (UnternehmensInfo.AktuellesWJ == null)
                    return string.Empty;

                return GetPfadPosteingangsordner(UnternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol);
            }
        }

        #endregion

        #region Constructor

        public UnternehmensPfadInfo(UnternehmensInfo unternehmensInfo)
        {
            UnternehmensInfo = unternehmensInfo;

            Initialize();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Gibt den Pfad für einen bestimmten Dateityp zurück
        /// </summary>
        /// <param name="abhaengigkeit"></param>
        /// <param name="dateiName"></param>
        /// <returns></returns>
        public string GetDateiPfad(Zendania.A3.Dbms.B0377Abh abhaengigkeit, string dateiName)
        {
            return GetDateiPfad(UnternehmensInfo, abhaengigkeit, dateiName);
        }

        public override string ToString()
        {
            return string.Format("Pfade Betrieb {0}", UnternehmensInfo.UnternehmensID);
        }

        #endregion

        #region Static Methode

        private void Initialize() { }

        /// <summary>
        /// Eine Methode, mit der Druckdategneration abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static string GetDruckDatenPfad(NativeObject buchhaltungsInfoCobol)
        {
            string druckDatenPfad;
            // The backend method name is passed as a string and must match the native name
            // exactly, including its spelling.
            buchhaltungsInfoCobol.Invoke("getDruckzDatenPfad", out druckDatenPfad);
            return druckDatenPfad;
        }

        /// <summary>
        /// Eine Methode, mit der Pfad für Postieingangsordner abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static string GetPfadPosteingangsordner(NativeObject buchhaltungsInfoCobol)
        {
            string posteingangsordnerPfad;
            buchhaltungsInfoCobol.Invoke("GetPosteingangsordner", out posteingangsordnerPfad);
            return posteingangsordnerPfad;
        }

        /// <summary>
        /// Erstellt den vollstaendigen Dateipfad fuer eine A3 Datei.
        /// </summary>
        /// <param name="unternehmensInfo"></param>
        /// <param name="abhaengigkeit"></param>
        /// <param name="dateiName"></param>
        /// <returns></returns>
        public static string GetDateiPfad(UnternehmensInfo unternehmensInfo, Zendania.A3.Dbms.B0377Abh abhaengigkeit, string dateiName)
        {
            // The dot is stripped because the location takes the extension bare: "journal.dat"
            // gives extension "dat" and name "journal".
            string extension = Path.GetExtension(dateiName).Trim(new char[] { '.' });
            string filename = Path.GetFileNameWithoutExtension(dateiName);

            // The file name and extension go in here, but the full path only exists after client
            // number and year code are set below.
            Zendania.A3.Dbms.DataLocation dhLocation = new Zendania.A3.Dbms.DataLocation(abhaengigkeit, filename, extension);

            // With a null company or ID the client number stays null and the location resolves
            // without it.
            dhLocation.B0349LfdMandantenNr = unternehmensInfo?.UnternehmensID?.ToString();
            // A null fiscal year leaves the year code null, so year-dependent files cannot be
            // placed in a specific year.
            dhLocation.B0342DateiWjKennz = unternehmensInfo?.AktuellesWJ?.WJKennzeichen;

            // Read last, after both fields are set, because the resolved path depends on them.
            return dhLocation.C0144DateinameUndPfad;
        }

        #endregion
    }
}
