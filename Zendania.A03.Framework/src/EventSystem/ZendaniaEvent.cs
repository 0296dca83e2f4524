namespace Zendania.A03.Framework.EventSystem
{
    /// <summary>
    /// Numbers are explicit and not in order, because handlers match on the value, not on the
    /// position.
    /// </summary>
    public enum ZendaniaEvent
    {
        SystemNULL = 0,

        /// <summary>
        /// Daten werden not geliefert
        /// </summary>
        DataProvided = 1,

        /// <summary>
        /// Daten wurden verändert
        /// </summary>
        DataChanged = 3,

        /// <summary>
        /// Neue View oder Anzeigeobjekt wird angezeigt
        /// </summary>
        VcAnzeigen = 2,

        /// <summary>
        /// In der Detailsicht wurde der Eintrag ausgewählt
        /// </summary>
        VcSelect = 6,

        /// <summary>
        /// Menüpunkt entweder angenstoßen oder ausgewählt
        /// </summary>
        MenueItemOpenedOrActivated = 5,

        /// <summary>
        /// Suche von Datensätzen angestoßen
        /// </summary>
        Suchen = 54,

        /// <summary>
        /// Hinzufügen von Daten wird angestoßen
        /// </summary>
        Hinzufuegen = 51,

        /// <summary>
        /// Löschen von Daten wird angestoßen
        /// </summary>
        Loeschen =52,

        /// <summary>
        /// Die aktuelle Detailsicht soll aktualisiert werden.
        /// </summary>
        VcAktualisieren = 4,

        WjChanged = 50,

        ProgramSettingsUpdated = 7,
        //Geldvorgang
        GeldvorgangSelected = 100,
        GeldvorgangAdded = 101,
        GeldvorgangDeleted = 102,
        GeldvorgangChanged = 103,

        //Beleg-Assistent
        BelegAssitentDatensatzSelected = 200,
        BelegAssitentDatensatzVerknüpft = 201,

        BelegAssitentDatensatzVerarbeitungFertig = 202,
        BelegAssitentDatensatzVerarbeitungAbbrechen = 203,
        BelegAssitentDatensatzVerarbeitungDelete = 204,
        BelegAssitentDatensatzVerknüpungError = 205,
        BelegAssitentVerkenupungGeloest = 206,

        BelegAssitentDokumentSelected = 207,
        MainWindowEnabledChanged = 208,
        DokumentUmgesetzt = 209,
        DokumentGesichert = 210,
        DokumentGeladen = 211,
        DokumentIndiziert = 212,
        DokumentBearbeitet = 213,

        /// <summary>
        /// Vor WirtschaftsJahr-Wechsel
        /// </summary>
        BeforeFinancialYearChange = 214,
        /// <summary>
        /// Nach WJ-Wechsel
        /// </summary>
        AfterFinancialYearChange = 215,



        ProgressbarTrigger = 300,
        ProgressbarAbgebrochen = 301,

        /// <summary>
        /// Return-Key wurde im Datensatz gedrückt
        /// </summary>
        Return = 999
    }

    /// <summary>
    /// Signature for handlers that receive an event's package.
    /// </summary>
    public delegate void ZendaniaHandler(Package zendaniaMessageObj);
}
