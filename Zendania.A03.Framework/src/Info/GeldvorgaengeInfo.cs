using Zendania.A03.ManagedWrapper;


namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Info von der Ausprägung der Geldvorgaenge
    /// </summary>
    public class GeldvorgaengeInfo
    {
        #region Properties
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WirtschaftsjahrInfo WirtschaftsjahrInfo { get; set; }

        /// <summary>
        /// die aktuell hoechste verwendete Buchungsnummer bis jetzt
        /// </summary>
        public int AktHoechsteBuchNr
        {
            // Each read asks the backend again, so two reads can differ if bookings are added in
            // between.
            get { return GetAktHoechsteBuchNr(WirtschaftsjahrInfo.BuchhaltungsInfoCobol); }
        }

        /// <summary>
        /// die hoechste Festgeschriebene Buchungsnummer bis jetzt
        /// </summary>
        public int HoechsteFestgeschriebeneBuchNr
        {
            get 
            {
                return GetHoechsteFestgeschriebeneBuchNr(WirtschaftsjahrInfo.BuchhaltungsInfoCobol); 
            }
        }

        /// <summary>
        /// Hat festgeschriebene Buchungen?
        /// </summary>
        public bool HatFestgeschriebeneBuchungen
        {
            get
            {
                return GetHatFestgeschriebeneBuchungen(WirtschaftsjahrInfo.BuchhaltungsInfoCobol);
            }
        }
        #endregion
        #region Constructor

        public GeldvorgaengeInfo(WirtschaftsjahrInfo wirtschaftsJahrInfo)
        {
            WirtschaftsjahrInfo = wirtschaftsJahrInfo;

            Initialize();
        }

        public override string ToString()
        {
            return string.Format("Geldvorgänge Betrieb {0}{1}", WirtschaftsjahrInfo.UnternehmensID, WirtschaftsjahrInfo.WJKennzeichen);
        }

        #endregion

        #region Methods

        private void Initialize() { }

        /// <summary>
        /// Eine Methode zur Abfrage der aktuell 'hoechsten' Buchungsnummer
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static int GetAktHoechsteBuchNr(NativeObject buchhaltungsInfoCobol)
        {
            int aktHoechsteBuchNr;
            buchhaltungsInfoCobol.Invoke("getAktHoechsteBuchNr", out aktHoechsteBuchNr);

            return aktHoechsteBuchNr;
        }

        /// <summary>
        /// Eine Methode zur Abfrage der hoechsten faesteschriebenen Buchungsnummer
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static int GetHoechsteFestgeschriebeneBuchNr(NativeObject buchhaltungsInfoCobol)
        {
            NativeObject BuchgJournal;
            // A fresh journal object is created on every call and bound to this fiscal year's
            // backend object.
            Wrapper.Invoke(NativeClass.BuchgJournal, "New", out BuchgJournal, buchhaltungsInfoCobol);

            int highestFestNr;
            BuchgJournal.Invoke("HoechsteFestgeschrNr", out highestFestNr);
            // The journal is released right after the read; if the read throws, this line is not
            // reached.
            BuchgJournal.Dispose();

            return highestFestNr;
        }

        /// <summary>
        /// Eine Methode zur Abfrage ob festegschriebene Buchungen vorliegen. 
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static bool GetHatFestgeschriebeneBuchungen(NativeObject buchhaltungsInfoCobol)
        {
            // Uses the same journal query as the highest locked number and only reduces it to a
            // yes/no.
            NativeObject BuchgJournal;
            Wrapper.Invoke(NativeClass.BuchgJournal, "New", out BuchgJournal, buchhaltungsInfoCobol);

            int highestFestNr;
            BuchgJournal.Invoke("HoechsteFestgeschrNr", out highestFestNr);

            // Locked booking numbers start above 0, so a highest locked number of 0 means nothing
            // is locked yet.
            bool hatFestBuchungen = highestFestNr > 0;

            BuchgJournal.Dispose();

            return hatFestBuchungen;
        }
        #endregion
    }
}
