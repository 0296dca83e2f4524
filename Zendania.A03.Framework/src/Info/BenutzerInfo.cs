/*
 * Reads details of the logged-in user, and lists of all users and groups, by calling native host
 * functions through Wrapper.Invoke. Kurzname and Langname are the only stored values, filled once
 * in the constructor from the current employee ID. Every other property calls its static method on
 * each read, so each access goes to the native side again. The three list methods and
 * GetGruppenProBenutzer share one pattern: fetch a native list, read its entries as
 * semicolon-separated text, parse them into tuples, then release the list with deepFinalize. The
 * sender ID and password are read and written as fixed-width padded strings.
 */
using System;
using System.Collections.Generic;
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.Framework.Info;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;

namespace Zendania.A03.Framework.Info
{
    public class BenutzerInfo : IBenutzerInfo
    {
        public string Kurzname { get; set; }

        public string Langname { get; set; }

        /// <summary>
        /// Not cached: each read, including those inside IstAdministrator, IstZAdmin and Gruppen,
        /// asks the host for the active employee again.
        /// </summary>
        public short MitarbeiterID
        {
            get { return GetMitarbeiterID(); }
        }

        public bool IstAdministrator
        {
            get { return GetIstAdministrator(MitarbeiterID); }
        }
        
        public int B0060AdressID
        {
            get
            {
                return GetAktBenutzerB0060AdressID();
            }
        }

        public AddressInformation Adresse
        {
            get
            {
                return GetBenutzerAdresse();
            }
        }

        public bool IstZAdmin
        {
            get { return GetIstZAdmin(MitarbeiterID); }
        }

        /// <summary>
        /// A new list is built on every read, so adding to or removing from it has no effect on the
        /// native side.
        /// </summary>
        public List<Tuple<int, string>> Gruppen
        {
            get { return GetGruppenProBenutzer(MitarbeiterID); }
        }

        /// <summary>
        /// Nummer des dfü-Absenders.
        /// * #define MAX_ANWENDERKENNUNG_LAENGE   (15)
        /// </summary>
        public string AbsenderID
        {
            // AbsenderID and AbsenderPasswort each call GetAbsenderDaten on their own, so reading
            // both reads the settings twice.
            get { return GetAbsenderDaten().Item1; }
        }

        /// <summary>
        /// Passwort des dfü-Absenders.
        /// </summary>
        public string AbsenderPasswort
        {
            get { return GetAbsenderDaten().Item2; }
        }



        public BenutzerInfo()
        {
            // The names are taken once here. If the active user later changes, Kurzname and
            // Langname keep the old values while MitarbeiterID returns the new one.
            Initialize();
        }

        public override string ToString()
        {
            // A null Langname formats as an empty string, giving "Mitarbeiter ".
            return string.Format("Mitarbeiter {0}", Langname);
        }

        private void Initialize()
        {
            Kurzname = GetBenutzernameKurz(MitarbeiterID);
            Langname = GetBenutzernameLang(MitarbeiterID);
        }

        /// <summary>
        /// Liefert den aktiven Benutzer.
        /// </summary>
        public static short GetMitarbeiterID()
        {
            NativeClass funktion = NativeClass.A03HostFct;
            short result;
            // The native function returns its value through the out parameter; no return code is
            // checked.
            Wrapper.Invoke(funktion, "LiefereMitarbeiterID", out result);
            return result;
        }

        /// <summary>
        /// Prüft ob ein Mitarbeiter Administrator-Rechte hat.
        /// </summary>
        public static bool GetIstAdministrator(short mitarbeierID)
        {
            NativeClass funktion = NativeClass.A03HostFct;
            short result;
            Wrapper.Invoke(funktion, "FunktionsGruppeErmitteln", out result, mitarbeierID);
            // Only a value of exactly 1 counts as administrator; 0 or any other value gives false.
            return result == 1;
        }

        /// <summary>
        /// Ermittelt den Kurznamen eines Mitarbeiters.
        /// </summary>
        public static string GetBenutzernameKurz(short mitarbeiterID)
        {
            NativeClass funktion = NativeClass.A03HostFct;
            string name;
            Wrapper.Invoke(funktion, "KurznameErmitteln1", out name, mitarbeiterID);
            // Trimming is skipped for null or empty text, so a null name is returned as null.
            if (!string.IsNullOrEmpty(name))
            {
                name = name.Trim();
            }
            return name;
        }

        /// <summary>
        /// Ermittelt den Langnamen eines Mitarbeiters.
        /// </summary>
        public static string GetBenutzernameLang(short mitarbeiterID)
        {
            string name = string.Empty;
            NativeObject lastErrorInstance = null;
            // A fresh variable-list instance is requested for the native call. If it reports
            // itself unavailable, null is passed in its place.
            Wrapper.Invoke(NativeClass.A03VarListe, "getNewInstance", out lastErrorInstance);
            if (!lastErrorInstance.IsAvailable)
            {
                lastErrorInstance = null;
            }
            Wrapper.Invoke(NativeClass.A03HostFct, "LangnameErmittelnPlus1", out name, lastErrorInstance, mitarbeiterID);
            if (!string.IsNullOrEmpty(name))
            {
                name = name.Trim();
            }
            // Only an instance that was reported available is disposed, after the name has been
            // read.
            if (lastErrorInstance != null)
            {
                lastErrorInstance.Dispose();
            }
            return name;
        }

        /// <summary>
        /// Liefert die ID der B0060 Tabelle des aktuellen Benutzers.
        /// </summary>
        public static int GetAktBenutzerB0060AdressID()
        {
            NativeClass funktion = NativeClass.A03HostFct;
            int result;
            Wrapper.Invoke(funktion, "GetAdressId", out result);
            return result;
        }

        /// <summary>
        /// Sucht die Adresse des aktuellen Benutzers
        /// </summary>
        public static AddressInformation GetBenutzerAdresse()
        {
            NativeClass funktion = NativeClass.SteuKDaten;
            string adresse;
            Wrapper.Invoke(funktion, "GetPartnerAdress", out adresse);
            // The whole raw text returned by the host is handed to AddressInformation.
            return new AddressInformation(adresse);
        }

        /// <summary>
        /// Prüft ob der angegebene Mitarbeiter auch ein Z-Admin ist
        /// </summary>
        public static bool GetIstZAdmin(short userID)
        {
            NativeClass funktion = NativeClass.A03HostFct;
            short result;
            // The host returns the one Z-admin ID with no argument, and the check is plain
            // equality: with a host value of 5, userID 5 gives true and userID 7 gives false.
            Wrapper.Invoke(funktion, "GetZAdminId", out result);
            if (userID != result)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Alle Gruppen die es gibt.
        /// </summary>
        public static List<Tuple<int, string>> GetAlleBenutzerGruppen()
        {
            var liste = new List<Tuple<int, string>>();
            NativeObject gruppenliste;
            Wrapper.Invoke(NativeClass.SteuKAdmin, "GetAlleGruppen", out gruppenliste);
            // A reference of 0 means no list came back; the method then returns an empty list and
            // does not call deepFinalize.
            if (gruppenliste.Reference != 0)
            {
                int size;
                gruppenliste.Invoke("size", out size);
                // The native list is addressed from 1, so the loop runs from 1 up to and including
                // size.
                for (int i = 1; i <= size; i++)
                {
                    NativeObject gruppenobjekt;
                    gruppenliste.Invoke("at", out gruppenobjekt, i);
                    string gruppentext;
                    gruppenobjekt.Invoke("getvaluez", out gruppentext);
                    // An entry such as "12;Verwaltung " splits into ["12", "Verwaltung "] and
                    // becomes (12, "Verwaltung"). Entries with any other field count, such as a
                    // name containing ';', are skipped without notice. A non-numeric first field
                    // makes Convert.ToInt32 throw.
                    var split = gruppentext.Split(';');
                    if (split.Length == 2)
                    {
                        liste.Add(new Tuple<int, string>(Convert.ToInt32(split[0]), split[1].Trim()));
                    }
                }
                // Only the list itself is finalized here; the entry objects read in the loop are
                // not released one by one.
                gruppenliste.Invoke("deepFinalize");
            }
            return liste;
        }

        /// <summary>
        /// Alle Benutzer die es gibt.
        /// </summary>
        public static List<Tuple<int, string, string>> GetAlleBenutzer()
        {
            var liste = new List<Tuple<int, string, string>>();
            NativeObject benutzerliste;
            Wrapper.Invoke(NativeClass.A03HostFct, "GetAlleBenutzer", out benutzerliste);
            if (benutzerliste.Reference != 0)
            {
                int size;
                benutzerliste.Invoke("size", out size);
                for (int i = 1; i <= size; i++)
                {
                    NativeObject benutzerobjekt;
                    benutzerliste.Invoke("at", out benutzerobjekt, i);
                    string benutzertext;
                    benutzerobjekt.Invoke("getvaluez", out benutzertext);
                    var split = benutzertext.Split(';');
                    // User entries need exactly three fields: a number and two texts, each text
                    // trimmed. "3;AB; Name " gives (3, "AB", "Name").
                    if (split.Length == 3)
                    {
                        liste.Add(new Tuple<int, string, string>(Convert.ToInt32(split[0]), split[1].Trim(), split[2].Trim()));
                    }
                }
                benutzerliste.Invoke("deepFinalize");
            }
            return liste;
        }

        /// <summary>
        /// Benutzer die Grupe zugeordnet sind.
        /// </summary>
        public static List<Tuple<int, string, string>> GetGruppenMitglieder(int gruppenID)
        {
            var liste = new List<Tuple<int, string, string>>();
            NativeObject benutzerliste;
            // Same parsing as GetAlleBenutzer, but the host returns only the members of the given
            // group.
            Wrapper.Invoke(NativeClass.A03HostFct, "GetBenutzerProGruppe", out benutzerliste, gruppenID);
            if (benutzerliste.Reference != 0)
            {
                int size;
                benutzerliste.Invoke("size", out size);
                for (int i = 1; i <= size; i++)
                {
                    NativeObject benutzerobjekt;
                    benutzerliste.Invoke("at", out benutzerobjekt, i);
                    string benutzertext;
                    benutzerobjekt.Invoke("getvaluez", out benutzertext);
                    var split = benutzertext.Split(';');
                    if (split.Length == 3)
                    {
                        liste.Add(new Tuple<int, string, string>(Convert.ToInt32(split[0]), split[1].Trim(), split[2].Trim()));
                    }
                }
                benutzerliste.Invoke("deepFinalize");
            }
            return liste;
        }

        /// <summary>
        /// Benutzergruppen, in denen Benutzer Mitglied ist.
        /// </summary>
        public static List<Tuple<int, string>> GetGruppenProBenutzer(long mitarbeiterID)
        {
            var liste = new List<Tuple<int, string>>();
            NativeObject gruppenliste;
            // The ID parameter is a long, so the short MitarbeiterID passed by Gruppen is widened.
            // Entries are parsed into (number, name) pairs as in GetAlleBenutzerGruppen.
            Wrapper.Invoke(NativeClass.SteuKAdmin, "GetGruppenProBenutzer", out gruppenliste, mitarbeiterID);
            if (gruppenliste.Reference != 0)
            {
                int size;
                gruppenliste.Invoke("size", out size);
                for (int i = 1; i <= size; i++)
                {
                    NativeObject gruppenobjekt;
                    gruppenliste.Invoke("at", out gruppenobjekt, i);
                    string gruppentext;
                    gruppenobjekt.Invoke("getvaluez", out gruppentext);
                    var split = gruppentext.Split(';');
                    if (split.Length == 2)
                    {
                        liste.Add(new Tuple<int, string>(Convert.ToInt32(split[0]), split[1].Trim()));
                    }
                }
                gruppenliste.Invoke("deepFinalize");
            }
            return liste;
        }

        /// <summary>
        /// Liest Kennung und Passwort des dfü-Absenders.
        /// </summary>
        public static Tuple<string, string> GetAbsenderDaten()
        {
            // The buffers are preset to 15 and 8 spaces so the native call has room to write into
            // them. The results come back in the returned Parameter array, are converted from
            // AlphaNumeric, and are trimmed, so the padding spaces do not reach the caller.
            string absenderID = string.Empty.PadRight(15);
            string absenderPW = string.Empty.PadRight(8);
            Parameter[] parameter = Wrapper.Invoke(NativeClass.RWDfueIni, "GetIniDfueAngaben", new Parameter[] { absenderID, absenderPW });
            absenderID = AlphaNumeric.FromAlphaNumeric(parameter[0]).Trim();
            absenderPW = AlphaNumeric.FromAlphaNumeric(parameter[1]).Trim();
            return new Tuple<string, string>(absenderID, absenderPW);
        }

        public static void SetAbsenderDaten(string absenderID, string absenderPW)
        {
            short returncode;
            // PadRight only lengthens: values longer than 15 or 8 characters are passed unchanged,
            // and a null argument throws before the call. The returned code is not examined.
            Wrapper.Invoke(NativeClass.RWDfueIni, "SetIniDfueAngaben", out returncode, absenderID.PadRight(15), absenderPW.PadRight(8));
        }
    }
}
