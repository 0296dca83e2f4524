/*
 * Turns a Package into a call on one of its typed events, chosen by the package's ZendaniaEvent. A
 * Dispatcher gets packages in two ways. Provider.Trigger calls EventAusloesen directly for a
 * package addressed to the dispatcher's key. For broadcasts, the static Provider.OnAlleInformieren
 * event calls Provider_OnAlleInformieren, which forwards to the same method. Because every live
 * Dispatcher is hooked to that one static event, a broadcast reaches each of them in turn.
 * Handlers run synchronously on the thread that called Trigger, so that caller waits until all of
 * them return.
 */
using System;

namespace Zendania.A03.Framework.EventSystem
{
    /// <summary>
    /// Routes one Package to the typed event that matches its ZendaniaEvent; one Dispatcher exists
    /// per subscribed ProgramKey and is created only by Provider.Subscribe.
    /// </summary>
    public class Dispatcher
    {
        /// <summary>
        /// A Dispatcher created outside Provider.Subscribe still hooks itself to the static event
        /// but has no dictionary entry, so Provider.Unsubscribe can never reach it to unhook it.
        /// The static event also keeps the instance reachable until Unhook runs.
        /// </summary>
        public Dispatcher()
        {
            // Every Dispatcher hooks the static broadcast event; Provider.Unsubscribe unhooks it.
            Provider.OnAlleInformieren += new ZendaniaHandler(Provider_OnAlleInformieren);
        }

        /// <summary>
        /// Removing a fresh delegate works because delegates compare equal when they share target
        /// and method, so this matches the one added in the constructor. A second call to Unhook
        /// changes nothing, since removing a delegate that is not in the list is a no-op.
        /// </summary>
        internal void Unhook()
        {
            Provider.OnAlleInformieren -= new ZendaniaHandler(Provider_OnAlleInformieren);
        }

        #region Events
        /// <summary>
        /// Code attaches handlers after getting this dispatcher through the Provider indexer with
        /// its ProgramKey. Each handler receives the whole Package, so the payload is read from its
        /// DataObject.
        /// </summary>
        public event ZendaniaHandler OnGeldvorgangAdded;
        public event ZendaniaHandler OnGeldvorgangChanged;
        public event ZendaniaHandler OnGeldvorgangDeleted;
        public event ZendaniaHandler OnGeldvorgangSelected;
        public event ZendaniaHandler OnMenueitemOpenedOrActivated;
        public event ZendaniaHandler OnProgrammSettingsUpdated;
        public event ZendaniaHandler OnDataProvided;
        public event ZendaniaHandler OnDataChanged;
        public event ZendaniaHandler OnWjChanged;
        public event ZendaniaHandler OnBelegAssitentDatensatzSelected;
        public event ZendaniaHandler OnBelegAssitentDatensatzVerknüpft;
        public event ZendaniaHandler OnBelegAssitentDatensatzVerarbeitungFertig;
        public event ZendaniaHandler OnBelegAssitentDatensatzVerarbeitungAbbrechen;
        public event ZendaniaHandler OnBelegAssitentDatensatzVerarbeitungDelete;
        public event ZendaniaHandler OnBelegAssitentDatensatzVerknüpungError;
        public event ZendaniaHandler OnBelegAssitentVerkenupungGeloest;
        public event ZendaniaHandler OnBelegAssitentDokumentSelected;
        public event ZendaniaHandler OnDokumentUmgesetzt;
        public event ZendaniaHandler OnDokumentGesichert;
        public event ZendaniaHandler OnDokumentGeladen;
        public event ZendaniaHandler OnDokumentIndiziert;
        public event ZendaniaHandler OnDokumentBearbeitet;
        public event ZendaniaHandler OnProgressbarTrigger;
        public event ZendaniaHandler OnProgressbarAbgebrochen;

        /// <summary>
        /// EventAusloesen still raises the obsolete events below when their ZendaniaEvent arrives;
        /// the attribute only makes the compiler warn where code attaches to them.
        /// </summary>
        [Obsolete("Dieses Event sollte nicht mehr verwendet werden!")]
        public event ZendaniaHandler OnVcAktualisieren;
        [Obsolete("Dieses Event sollte nicht mehr verwendet werden!")]
        public event ZendaniaHandler OnVcAnzeigen;
        [Obsolete("Dieses Event sollte nicht mehr verwendet werden!")]
        public event ZendaniaHandler OnHinzufuegen;
        [Obsolete("Dieses Event sollte nicht mehr verwendet werden!")]
        public event ZendaniaHandler OnLoeschen;
        [Obsolete("Dieses Event sollte nicht mehr verwendet werden!")]
        public event ZendaniaHandler OnReturn;
        [Obsolete("Dieses Event sollte nicht mehr verwendet werden!")]
        public event ZendaniaHandler OnVcSelect;
        [Obsolete("Dieses Event sollte nicht mehr verwendet werden!")]
        public event ZendaniaHandler OnSuchen;
        #endregion

        /// <summary>
        /// Each handler is checked for null first because raising an event with no subscribers
        /// would throw. A ZendaniaEvent value with no case here is dropped without notice.
        /// </summary>
        internal void EventAusloesen(Package zendaniaMsg)
        {
            // A handler that throws stops the remaining handlers of that multicast event and sends
            // the exception back out through Provider.Trigger. On the broadcast path this also
            // skips every dispatcher after this one.
            switch (zendaniaMsg.ZendaniaEvent)
            {
                case ZendaniaEvent.VcAktualisieren:
                    if (OnVcAktualisieren != null) OnVcAktualisieren(zendaniaMsg);
                    break;
                case ZendaniaEvent.VcAnzeigen:
                    if (OnVcAnzeigen != null) OnVcAnzeigen(zendaniaMsg);
                    break;
                case ZendaniaEvent.Hinzufuegen:
                    if (OnHinzufuegen != null) OnHinzufuegen(zendaniaMsg);
                    break;
                case ZendaniaEvent.Loeschen:
                    if (OnLoeschen != null) OnLoeschen(zendaniaMsg);
                    break;
                case ZendaniaEvent.Return:
                    if (OnReturn != null) OnReturn(zendaniaMsg);
                    break;
                case ZendaniaEvent.VcSelect:
                    if (OnVcSelect != null) OnVcSelect(zendaniaMsg);
                    break;
                case ZendaniaEvent.Suchen:
                    if (OnSuchen != null) OnSuchen(zendaniaMsg);
                    break;
                case ZendaniaEvent.GeldvorgangAdded:
                    if (OnGeldvorgangAdded != null) OnGeldvorgangAdded(zendaniaMsg);
                    break;
                case ZendaniaEvent.GeldvorgangChanged:
                    if (OnGeldvorgangChanged != null) OnGeldvorgangChanged(zendaniaMsg);
                    break;
                case ZendaniaEvent.GeldvorgangDeleted:
                    if (OnGeldvorgangDeleted != null) OnGeldvorgangDeleted(zendaniaMsg);
                    break;
                case ZendaniaEvent.GeldvorgangSelected:
                    if (OnGeldvorgangSelected != null) OnGeldvorgangSelected(zendaniaMsg);
                    break;
                // This case is reached through the broadcast path even when the package names
                // listeners, because Provider.Trigger treats this event as a broadcast and never
                // forwards it to the native side.
                case ZendaniaEvent.MenueItemOpenedOrActivated:
                    if (OnMenueitemOpenedOrActivated != null) OnMenueitemOpenedOrActivated(zendaniaMsg);
                    break;
                // The enum member is spelled ProgramSettingsUpdated while the event is
                // OnProgrammSettingsUpdated, so a search for one name will not find the other.
                case ZendaniaEvent.ProgramSettingsUpdated:
                    if (OnProgrammSettingsUpdated != null) OnProgrammSettingsUpdated(zendaniaMsg);
                    break;
                case ZendaniaEvent.DataProvided:
                    if (OnDataProvided != null) OnDataProvided(zendaniaMsg);
                    break;
                case ZendaniaEvent.DataChanged:
                    if (OnDataChanged != null) OnDataChanged(zendaniaMsg);
                    break;
                case ZendaniaEvent.WjChanged:
                    if (OnWjChanged != null) OnWjChanged(zendaniaMsg);
                    break;
                // Each BelegAssitent case maps one enum member to the event of the same name,
                // irregular spellings included; renaming an event breaks code that attaches to it
                // by name.
                case ZendaniaEvent.BelegAssitentDatensatzSelected:
                    if (OnBelegAssitentDatensatzSelected != null) OnBelegAssitentDatensatzSelected(zendaniaMsg);
                    break;
                case ZendaniaEvent.BelegAssitentDatensatzVerknüpft:
                    if (OnBelegAssitentDatensatzVerknüpft != null) OnBelegAssitentDatensatzVerknüpft(zendaniaMsg);
                    break;
                case ZendaniaEvent.BelegAssitentDatensatzVerarbeitungFertig:
                    if (OnBelegAssitentDatensatzVerarbeitungFertig != null) OnBelegAssitentDatensatzVerarbeitungFertig(zendaniaMsg);
                    break;
                case ZendaniaEvent.BelegAssitentDatensatzVerarbeitungAbbrechen:
                    if (OnBelegAssitentDatensatzVerarbeitungAbbrechen != null) OnBelegAssitentDatensatzVerarbeitungAbbrechen(zendaniaMsg);
                    break;
                case ZendaniaEvent.BelegAssitentDatensatzVerarbeitungDelete:
                    if (OnBelegAssitentDatensatzVerarbeitungDelete != null) OnBelegAssitentDatensatzVerarbeitungDelete(zendaniaMsg);
                    break;
                case ZendaniaEvent.BelegAssitentDatensatzVerknüpungError:
                    if (OnBelegAssitentDatensatzVerknüpungError != null) OnBelegAssitentDatensatzVerknüpungError(zendaniaMsg);
                    break;
                case ZendaniaEvent.BelegAssitentVerkenupungGeloest:
                    if (OnBelegAssitentVerkenupungGeloest != null) OnBelegAssitentVerkenupungGeloest(zendaniaMsg);
                    break;
                case ZendaniaEvent.BelegAssitentDokumentSelected:
                    if (OnBelegAssitentDokumentSelected != null) OnBelegAssitentDokumentSelected(zendaniaMsg);
                    break;
                case ZendaniaEvent.DokumentUmgesetzt:
                    if (OnDokumentUmgesetzt != null) OnDokumentUmgesetzt(zendaniaMsg);
                    break;
                case ZendaniaEvent.DokumentGesichert:
                    if (OnDokumentGesichert != null) OnDokumentGesichert(zendaniaMsg);
                    break;
                case ZendaniaEvent.DokumentGeladen:
                    if (OnDokumentGeladen != null) OnDokumentGeladen(zendaniaMsg);
                    break;
                case ZendaniaEvent.DokumentIndiziert:
                    if (OnDokumentIndiziert != null) OnDokumentIndiziert(zendaniaMsg);
                    break;
                case ZendaniaEvent.DokumentBearbeitet:
                    if (OnDokumentBearbeitet != null) OnDokumentBearbeitet(zendaniaMsg);
                    break;
                case ZendaniaEvent.ProgressbarTrigger:
                    if (OnProgressbarTrigger != null) OnProgressbarTrigger(zendaniaMsg);
                    break;
                case ZendaniaEvent.ProgressbarAbgebrochen:
                    if (OnProgressbarAbgebrochen != null) OnProgressbarAbgebrochen(zendaniaMsg);
                    break;
            }
        }

        /// <summary>
        /// Runs once for each broadcast package raised by Provider.Trigger. A package with
        /// listeners addressed to other keys never arrives here unless its event is
        /// MenueItemOpenedOrActivated.
        /// </summary>
        private void Provider_OnAlleInformieren(Package zendaniaMessageObj)
        {
            EventAusloesen(zendaniaMessageObj);
        }
    }
}
