/*
 * Wraps a dynamic XML settings file whose folder depends on a chosen dependency scope (user,
 * station, product, combinations of these, or none), and exposes it through an indexer, main-node
 * helpers and dynamic member access. The constructor turns the scope into a location descriptor,
 * fills in the user, station or product identifiers from the session, and opens "as7a.xml" in that
 * folder. Indexer and main-node calls forward to the wrapped file by key. Dynamic property reads
 * and writes go to a section named after the calling type, found from the call stack. A static
 * safe-mode flag, shared by every instance, turns reads into nulls and writes into no-ops, but
 * Save and Close still forward.
 */
using System;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using Zendania.A03.Framework.Info;

namespace Zendania.A03.Framework.IO
{
    using Zendania.A3.Common;


    using System.Windows.Forms;
    public class ZendaniaXmlSettingFile : DynamicObject
    {
        /// <summary>
        /// Static, so switching safe mode affects all instances at once; it can only be set from
        /// inside this assembly.
        /// </summary>
        private static bool safeMode;
        private DateiAbhaengigkeit dateiAbhaengigkeitSettingSystem;
        private Zendania.A3.Dbms.B0377Abh dateiAbhaengigkeitB0377;
        private string settingFileFullName;
        /// <summary>
        /// Kept as object and cast to dynamic at each use, so every call on it binds at runtime.
        /// </summary>
        private object settingFile;

        public static bool SafeMode
        {
            get { return safeMode; }
            internal set { safeMode = value; }
        }

        public ZendaniaXmlSettingFile(DateiAbhaengigkeit dateiAbhaengigkeit)
        {
            this.dateiAbhaengigkeitSettingSystem = dateiAbhaengigkeit;


            // Each case picks the matching scope code and sets only the identifiers that scope
            // needs; for example, Produkt sets the product number, and StationUndProdukt sets both
            // product number and station id.
            Zendania.A3.Dbms.DataLocation dataLocation = null;
            switch (dateiAbhaengigkeitSettingSystem)
            {
                case DateiAbhaengigkeit.Benutzer:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_DaBe;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    dataLocation.B0296MitarbeiterNr = SessionInfo.Instance.ProgramUserId;
                    break;
                case DateiAbhaengigkeit.BenutzerUndStation:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_DaBeSt;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    dataLocation.B0296MitarbeiterNr = SessionInfo.Instance.ProgramUserId;
                    dataLocation.C0714StationsId =
                        Zendania.A3.Common.Netzwerkfunktionen.GetStationId(
                            Zendania.A3.Common.Netzwerkfunktionen.StationIdRegistration.User);
                    break;
                case DateiAbhaengigkeit.Zendania:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_Na;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    break;
                case DateiAbhaengigkeit.None:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_Keine;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    break;
                case DateiAbhaengigkeit.Produkt:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_Pr;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    dataLocation.B0140ProduktNr = SessionInfo.Instance.ProduktInfo.Nummer;
                    break;
                case DateiAbhaengigkeit.ProduktUndBenutzer:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_PrDa;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    dataLocation.B0140ProduktNr = SessionInfo.Instance.ProduktInfo.Nummer;
                    dataLocation.B0296MitarbeiterNr = SessionInfo.Instance.ProgramUserId;
                    break;
                case DateiAbhaengigkeit.Station:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_St;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    dataLocation.C0714StationsId =
                        Zendania.A3.Common.Netzwerkfunktionen.GetStationId(
                            Zendania.A3.Common.Netzwerkfunktionen.StationIdRegistration.User);
                    break;
                case DateiAbhaengigkeit.StationUndProdukt:
                    dateiAbhaengigkeitB0377 = Zendania.A3.Dbms.B0377Abh.B0377Abh_PrSt;
                    dataLocation = new Zendania.A3.Dbms.DataLocation(dateiAbhaengigkeitB0377, "XXXX", "XML");
                    dataLocation.B0140ProduktNr = SessionInfo.Instance.ProduktInfo.Nummer;
                    dataLocation.C0714StationsId =
                        Zendania.A3.Common.Netzwerkfunktionen.GetStationId(
                            Zendania.A3.Common.Netzwerkfunktionen.StationIdRegistration.User);
                    break;
            }
            // The file name is the same for every scope; only the folder from the location
            // descriptor changes.
            this.settingFileFullName = Path.Combine(dataLocation.C0144PfadOhneDateiname, "as7a.xml");
            this.settingFile = new DynamicXmlFile("as7a", settingFileFullName);
        }

        public dynamic this[object index]
        {
            get
            {
                if (ZendaniaXmlSettingFile.safeMode == false)
                {
                    return ((dynamic)settingFile)[index];
                }
                // In safe mode reads yield null, so callers must handle a null setting.
                return null;
            }
            set
            {
                if (ZendaniaXmlSettingFile.safeMode == false)
                {
                    ((dynamic)settingFile)[index] = value;
                }
                // In safe mode the assignment is dropped without any error.
                return;
            }
        }
        /// <summary>
        /// Not checked against safe mode, so it forwards even when reads and writes are being
        /// suppressed.
        /// </summary>
        public void Save()
        {
            ((dynamic)settingFile).Save();
        }

        public void Close()
        {
            ((dynamic)settingFile).Close();
        }

        /// <summary>
        /// Reads a top-level node by explicit name instead of the caller-derived section used by
        /// dynamic member access.
        /// </summary>
        public dynamic TryGetOtherMainNode(string mainNodeName)
        {
            if (ZendaniaXmlSettingFile.safeMode)
            {
                return null;
            }
            return ((dynamic)settingFile)[mainNodeName];
        }
        public dynamic TrySetOtherMainNode(string mainNodeName, object value)
        {
            if (ZendaniaXmlSettingFile.safeMode)
            {
                return null;
            }
            // Returns the assigned value, or null in safe mode.
            return ((dynamic)settingFile)[mainNodeName] = value;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            if (ZendaniaXmlSettingFile.safeMode)
            {
                // Returning true reports success to the runtime binder, so the dynamic assignment
                // raises no exception while nothing is stored.
                return true;
            }
            // Skips this method and its immediate caller; frame 0 is then the code that made the
            // dynamic access, unless it is the runtime's call-site dispatch class, in which case
            // the frame above it is used.
            var stackTrace = new StackTrace(2);
            var className = stackTrace.GetFrame(0).GetMethod().DeclaringType.ToString();
            var sectionName = string.Empty;
            if ((className == @"System.Dynamic.UpdateDelegates"))
            {
                sectionName = stackTrace.GetFrame(1).GetMethod().DeclaringType.ToString();
            }
            else
            {
                sectionName = className;
            }

            // For example, "settings.Width = 5" written inside class Foo.Bar sets member Width in
            // section "Foo.Bar" of the wrapped file, through the same binder.
            return ((dynamic)settingFile)[sectionName].TrySetMember(binder, value);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (ZendaniaXmlSettingFile.safeMode)
            {
                result = null;
                return true;
            }
            // Same section lookup as in TrySetMember, so a value written from one class is read
            // back only from that same class.
            var stackTrace = new StackTrace(2);
            var className = stackTrace.GetFrame(0).GetMethod().DeclaringType.ToString();
            var sectionName = string.Empty;
            if ((className == @"System.Dynamic.UpdateDelegates"))
            {
                sectionName = stackTrace.GetFrame(1).GetMethod().DeclaringType.ToString();
            }
            else
            {
                sectionName = className;
            }

            ((dynamic)settingFile)[sectionName].TryGetMember(binder, out result);
            // Always reports success, whatever the inner lookup returned, so reading an unknown
            // member raises no binder exception and yields whatever the inner call left in result.
            return true;
        }
    }
}
