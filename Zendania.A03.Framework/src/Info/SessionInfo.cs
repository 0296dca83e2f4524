using DevExpress.Xpf.Core;
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.Framework.EventSystem;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;
using Zendania.A3.Common;
using System;
using System.Text.RegularExpressions;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Diese Klasse dient dazu, sämtliche nötigen Informationen über die aktuell aktive Session im System Zugänglich zu machen
    /// </summary>
    public class SessionInfo : ISessionInfo
    {
        #region Felder

        /// <summary>
        /// Einfzige dynamisch ermittelte Instanz der SessionInfo.
        /// </summary>
        private static SessionInfo _instance = null;

        /// <summary>
        /// Backing field so the setter can trigger the native registration when set to true.
        /// </summary>
        private bool isFurtherInstance = false;
        private BuchhaltungsInfo aktuelleBuchhaltung = null;

        /// <summary>
        /// Diese statische Referenz steht nur zur Verfügung, wenn
        /// eine Fremd-Implementierung von ISessionInfo Verwendung finden soll.
        /// In diesem Fall sollte anstelle der Instance-Eigenschaft die
        /// SafeInstance-Eigenschaft verwendet werden.
        /// </summary>
        private static ISessionInfo _safeInstance = null;

        /// <summary>
        /// Key under which this class subscribes to the event provider. It must match the key used
        /// in the indexer below.
        /// </summary>
        private Zendania.A03.Framework.EventSystem.ProgramKey myProgId = new ProgramKey("Zendania.A03.Framework.4a", "SessionInfo", 0);

        #endregion Felder

        #region Eigenschaften

        public UnternehmensInfo AktuellesUnternehmen { get; internal set; }

        /// <summary>
        /// Liefert, Aufschluss darüber ob diese Instanz auf einer Nachrichtenschnittstell beruht
        /// </summary>
        /// <value><c>true</c> wenn diese nachrichtenbasier ist; sonst <c>false</c>.</value>
        public bool IsZendaniaUmgebung { get; private set; }

        /// <summary>
        /// Die InstanzId des Programmbenutzers.
        /// </summary>
        public int ProgramUserId { get; private set; }

        /// <summary>
        /// Das aktuell angemeldete Benutzerobjekt
        /// </summary>
        public IBenutzerInfo AngemeldeterBenutzer { get; private set; }

        /// <summary>
        /// Informationen über das aktuell angemeldete Produkt
        /// </summary>
        public IProduktInfo ProduktInfo { get; private set; }

        /// <summary>
        /// Set during construction to the registered Zendania theme. Any old custom themes are
        /// removed before it is registered.
        /// </summary>
        public DevExpress.Xpf.Core.Theme ZENDANIATheme { get; set; }

        /// <summary>
        /// Liefert die mögliche Produktinstanz beim Nachrichtenaustausch
        /// </summary>
        public static SessionInfo Instance
        {
            get
            {
                // Once another ISessionInfo has been injected, reading Instance throws, so callers
                // must use SafeInstance instead.
                ThrowIfSafeInstanceWasInjected();

                return _instance;
            }

            internal set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Liefert oder setzt, Aufschluss darüber ob es sich um eine weitere Instanz handelt
        /// </summary>
        /// <value><c>true</c> wenn es weitere Instanzen gibt; sonst <c>false</c>.</value>
        public bool IsFurtherInstance
        {
            get { return this.isFurtherInstance; }
            internal set
            {
                this.isFurtherInstance = value;
                // Only a change to true informs the native side. Setting false just updates the
                // field.
                if (value)
                {
                    Wrapper.Invoke(NativeClass.C1726, "WeitereProduktinstanz");
                }
            }
        }

        /// <summary>
        /// Liefert die aktuelle Buchhaltung, mit all ihren Bibliotheken und Wirtschaftsjahren
        /// </summary>
        [Obsolete("Bitte in Zukunft 'AktuellesUnternehmen' in der SessionInfo verwenden.", false)]
        public BuchhaltungsInfo AktuelleBuchhaltung
        {
            get { return this.aktuelleBuchhaltung; }
            internal set { this.aktuelleBuchhaltung = value; }
        }

        /// <summary>
        /// Diese Eigenschaft dient dazu einfach an die Arbeitsstationsid zu kommen
        /// </summary>
        public string ArbeitsstationsID { get { return GetArbeitsstationsID(); } }

        /// <summary>
        /// Diese Eigenschaft dient dazu rauszufinden ob es der ZENDANIA-Stecker ist
        /// </summary>
        public bool IstZENDANIAStecker { get { return GetIstZENDANIAStecker(); } }

        #endregion Eigenschaften

        #region Konstruktoren

        /// <summary>
        /// Eine Instanz des Objekts erstellen.
        /// Da die Kommunikation mit der production-Schicht des A03 erforderlich ist,
        /// kann nur in den eigenen Aufrufkontexten der production-Schicht ein Objekt
        /// erstellt werden!
        /// </summary>
        /// <param name="produktNummer">Produktnummer des aktuellen ZENDANIA-Produkts</param>
        /// <param name="produktVersion">Version des ZENDANIA-Produkts</param>
        internal SessionInfo(String produktNummer, Zendania.A03.Framework.DataTypes.Version produktVersion)
        {
            InitSessionInfo(produktNummer, produktVersion);
        }

        /// <summary>
        /// Eine Instanz des Objekts erstellen.
        /// Da die Kommunikation mit der production-Schicht des A03 erforderlich ist,
        /// kann nur in den eigenen Aufrufkontexten der production-Schicht ein Objekt
        /// erstellt werden!
        /// </summary>
        /// <param name="produktNummer">Produktnummer des aktuellen ZENDANIA-Produkts</param>
        /// <param name="produktVersion">Version des ZENDANIA-Produkts</param>
        /// <param name="safeMode">
        /// Bei safeMode werden weder Buchhaltung noch Unternehmen ermittelt.
        /// </param>
        internal SessionInfo(String produktNummer, Zendania.A03.Framework.DataTypes.Version produktVersion, bool safeMode)
        {
            InitSessionInfo(produktNummer, produktVersion, safeMode);
        }

        private void InitSessionInfo(String produktNummer, Zendania.A03.Framework.DataTypes.Version produktVersion, bool safeMode = false)
        {
            // Company and accounting data are only loaded outside safe mode. A failure while
            // loading leaves both null instead of aborting construction, so consumers must expect
            // null.
            if (!safeMode)
            {
                try
                {
                    this.aktuelleBuchhaltung = new BuchhaltungsInfo(true);
                    AktuellesUnternehmen = new UnternehmensInfo();
                }
                catch
                {
                    this.aktuelleBuchhaltung = null;
                    AktuellesUnternehmen = null;
                }
            }
            else // MVVM - Test Szenario
            {
                this.aktuelleBuchhaltung = null;
                AktuellesUnternehmen = null;
            }

            // The subscription must exist before the indexer is used to attach the handlers.
            Provider.Instance.Subscribe(myProgId);
            // Both a financial-year change and a data change lead to the same refresh of the
            // current company.
            Provider.Instance[myProgId].OnWjChanged += new ZendaniaHandler(SessionInfo_OnWjChanged);
            Provider.Instance[myProgId].OnDataChanged += new ZendaniaHandler(SessionInfo_OnDataChanged);

            this.IsZendaniaUmgebung = GetKZIstZENDANIAUmgebung();
            // Convert.ToInt32 throws if the employee id is not numeric. That exception is not
            // caught here.
            this.ProgramUserId = Convert.ToInt32(BenutzerInfo.GetMitarbeiterID());

            // Built after the environment checks. The product version may still be raised from the
            // ini file inside ProduktInfo.
            ProduktInfo = new ProduktInfo(produktNummer, produktVersion);
            AngemeldeterBenutzer = new BenutzerInfo();

            // Custom themes are cleared first so that only one theme named Zendania is registered
            // when several sessions are created.
            Theme.RemoveAllCustomThemes();
            ZENDANIATheme = new DevExpress.Xpf.Core.Theme("Zendania")
            {
                AssemblyName = "DevExpress.Xpf.Themes.Zendania.v23.2"
            };
            Theme.RegisterTheme(ZENDANIATheme);
        }

        private void SessionInfo_OnDataChanged(Package zendaniaMessageObj)
        {
            this.SetAktuellesUnternehmen();
        }

        private void SessionInfo_OnWjChanged(Package zendaniaMessageObj)
        {
            this.SetAktuellesUnternehmen();
        }

        /// <summary>
        /// Brings AktuellesUnternehmen in line with what the native side currently reports.
        /// </summary>
        private void SetAktuellesUnternehmen()
        {
            NativeObject instance;
            Wrapper.Invoke(NativeClass.C0206, "getNewInstance", out instance);

            // If the company is unavailable, any existing company object is disposed and cleared.
            if (instance.IsAvailable)
            {
                if (AktuellesUnternehmen == null)
                {
                    AktuellesUnternehmen = new UnternehmensInfo();
                }
                else
                {
                    // BWN und Betrieb
                    Tuple<int, int> bwnBetrieb = UnternehmensInfo.GetBeraterBetriebsNr(instance);
                    // A different advisor or business number means a different company: the old
                    // object is disposed and replaced. For the same company, only the financial
                    // year is refreshed.
                    if (bwnBetrieb.Item1 != AktuellesUnternehmen.BeraterNr || bwnBetrieb.Item2 != AktuellesUnternehmen.BetriebsNr)
                    {
                        AktuellesUnternehmen.Dispose();
                        AktuellesUnternehmen = null;
                        AktuellesUnternehmen = new UnternehmensInfo();
                    }
                    else
                    {
                        AktuellesUnternehmen.SetAktuellesWJ();
                    }
                }
            }
            else
            {
                AktuellesUnternehmen?.Dispose();
                AktuellesUnternehmen = null;
            }

            // The native instance is disposed on every path, once the comparison is done.
            instance.Dispose();
        }

        #endregion Konstruktoren

        #region Methoden

        /// <summary>
        /// Ermittlung um die Information zu erhalten ob es sich hierbei um ein Nachrichtenossiertes Umgebungssystem handelt
        /// basiert darauf ob im System ein Nachrichtenosystem oder über die CallInterface betrieben wird
        /// </summary>
        /// <returns>true wenn die Umgebung sich um ein Nachrichtenorientieres System handelt =>  sonst false</returns>
        public static bool GetKZIstZENDANIAUmgebung()
        {
            sbyte isZENDANIAEnviroment;
            Wrapper.Invoke(NativeClass.C1749, "IsProcessRunningAtZENDANIA", out isZENDANIAEnviroment);

            // Only 1 means a message-based environment; every other value is false.
            if (isZENDANIAEnviroment != 1)
                return false;

            return true;
        }

        public static string GetBibliothekPfad(short bibliothekKennzeichen)
        {
            string path;
            Wrapper.Invoke(NativeClass.C0297, "GetBibliothecaPath", out path, bibliothekKennzeichen);
            // Trimmed because native strings come back padded with trailing blanks.
            return path.Trim();
        }

        /// <summary>
        /// Diese Funktion ermittelt die aktuell verwendete ArbeitsStationsID
        /// </summary>
        /// <returns>Arbeitstsstationskennung</returns>
        public static string GetArbeitsstationsID(bool aufbereitet = false)
        {
            // The formatted form puts a space after every pair of characters. Example: "a1b2c3"
            // gives "A1 B2 C3 " with a trailing space. With an odd length, the last character
            // stays without a space.
            if (aufbereitet)
                return Regex.Replace(Netzwerkfunktionen.GetStationId(Netzwerkfunktionen.StationIdRegistration.Authentification).ToUpper(), ".{2}", "$0 ");
            return Netzwerkfunktionen.GetStationId(Netzwerkfunktionen.StationIdRegistration.Authentification).ToUpper();
        }

        /// <summary>
        /// Diese Funktion findet heraus ob das zendania-Produkt mit einem ZENDANIA-Stecker (ZendaniaKey) betrieben wird
        /// </summary>
        /// <returns>false wenn nicht mit ZendaniaKey sonst true</returns>
        public static bool GetIstZENDANIAStecker()
        {
            sbyte sessionId;
            Wrapper.Invoke(NativeClass.C1635, "istZENDANIAStecker", out sessionId);

            if (sessionId != 1)
                return false;

            return true;
        }

        /// <summary>
        /// Ermittelt die C0428-Produktnummer aus Produktnummer und Version des aktuellen Produktes
        /// </summary>
        /// <returns>C0428-Produktnummer</returns>
        public static string GetC0428ProduktNr()
        {
            var pi = SessionInfo.SafeInstance.ProduktInfo;
            // Format: number, major version as two digits, then the tens digit of minor. Example:
            // "C109", Major 5, Minor 20 gives "C109052". A minor of 100 or more gives more than
            // one digit.
            return String.Format("{0}{1:D2}{2:D1}", pi.Nummer, pi.ZendaniaVersion.Major, pi.ZendaniaVersion.Minor / 10);
        }

        public static int InstanzAnmelden(UnternehmensInfo unternehmensInfo, String klassenName)
        {
            // Registers against the accounting object of the current financial year. AktuellesWJ
            // must not be null.
            return InstanzAnmelden(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, klassenName);
        }

        public static int InstanzAnmelden(WirtschaftsjahrInfo wirtschaftsjahrInfo, String klassenName)
        {
            return InstanzAnmelden(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, klassenName);
        }

        public static int InstanzAnmelden(NativeObject buchhaltungsInfoCobol, String klassenName)
        {
            int instanzId;
            // Class name is padded to 8 characters. The returned id is needed later for
            // InstanzAbmelden.
            Wrapper.Invoke(NativeClass.C0206, "InstAnmelden", out instanzId,
                klassenName.ToAlphaNumeric(8), NativeObject.Empty, buchhaltungsInfoCobol, NativeObject.Empty);

            return instanzId;
        }

        public static void InstanzAbmelden(UnternehmensInfo unternehmensInfo, int instanceId)
        {
            InstanzAbmelden(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, instanceId);
        }

        public static void InstanzAbmelden(WirtschaftsjahrInfo wirtschaftsjahrInfo, int instanceId)
        {
            InstanzAbmelden(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, instanceId);
        }

        public static void InstanzAbmelden(NativeObject buchhaltungsInfoCobol, int instanceId)
        {
            // An id of 0 is treated as not registered, so no native call is made for it.
            if (instanceId != 0)
            {
                Wrapper.Invoke(NativeClass.C0206, "InstAbmelden", instanceId);
            }
        }

        public static ISessionInfo SafeInstance
        {
            get
            {
                // The injected implementation wins; otherwise the class's own instance is
                // returned, which may still be null.
                return _safeInstance ?? _instance;
            }
            private set
            {
                // Injection is only allowed before the class's own instance is set. Once Instance
                // has been assigned, this throws.
                if (_instance != null)
                    throw new InvalidOperationException("Es ist bereits eine SessionInfo vorhanden.");
                _safeInstance = value;
            }
        }

        /// <summary>
        /// Must be called before any SessionInfo is assigned to Instance. Afterwards, Instance
        /// throws for every reader.
        /// </summary>
        public static void UseSessionInfo(ISessionInfo sessionInfo)
        {
            SafeInstance = sessionInfo;
        }

        private static void ThrowIfSafeInstanceWasInjected()
        {
            if (_safeInstance != null)
                throw new InvalidOperationException("In diesem Kontext muss statt Instance SafeInstance verwendet werden.");
        }

        #endregion Methoden
    }
}
