/*
 * Describes one company through its current fiscal year (AktuellesWJ) and reads the company's data
 * from native accounting objects via Wrapper.Invoke and NativeObject.Invoke. Each constructor
 * first chooses the current fiscal year in one of four ways: from the session, from a company ID
 * and fiscal-year code, from adviser and business numbers plus a fiscal-year start, or from a
 * native bookkeeping object. It then calls Initialize, which fills the adviser and business
 * numbers and builds the path, legal-form and licence helpers. Most properties query the native
 * side again on every access. The static helpers either pass blank fixed-width buffers as out
 * parameters or read a numbered field from a field-access object into a byte buffer. Dispose
 * releases only the current fiscal year.
 */
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.Framework.Globals;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Owns AktuellesWJ and disposes it in Dispose; UnternehmensID, BeraterNr and BetriebsNr are
    /// always derived from that fiscal year rather than stored independently.
    /// </summary>
    public class UnternehmensInfo : IDisposable
    {

        #region Properties

        /// <summary>
        /// Only the SetAktuellesWJ overloads assign this, copying it from AktuellesWJ, so it stays
        /// in step with the fiscal year chosen through those methods.
        /// </summary>
        public UnternehmensId UnternehmensID { get; private set; }

        /// <summary>
        /// Assigning this directly skips SetAktuellesWJ, so UnternehmensID, BeraterNr, Pfade,
        /// Rechtsform and LizenzInfo keep their previous values.
        /// </summary>
        public WirtschaftsjahrInfo AktuellesWJ { get; set; }

        /// <summary>
        /// Filled by SetBeraterBetriebsNr during Initialize and passed with BetriebsNr to the
        /// address lookups.
        /// </summary>
        public int BeraterNr { get; set; }

        public int BetriebsNr { get; set; }

        public UnternehmensPfadInfo Pfade { get; set; }

        public RechtsformInfo Rechtsform { get; set; }

        public LizenzInfo LizenzInfo { get; set; }

        // Aus WJ
        public string Name
        {
            // Reads the name from the native bookkeeping object of the current fiscal year on
            // every access; with no fiscal year set it returns an empty string instead of calling
            // native code.
            get
            {
                if (AktuellesWJ == null)
                    return string.Empty;

                return GetUnternehmensName(AktuellesWJ.BuchhaltungsInfoCobol);
            }
        }
        // Aus WJ
        public string Ort
        {
            // Uses the same native call as Name but returns the second output buffer, the place.
            get
            {
                if (AktuellesWJ == null)
                    return string.Empty;

                return GetUnternehmensOrt(AktuellesWJ.BuchhaltungsInfoCobol);
            }
        }
        // Aus WJ
        public string C0609Staatskuerzel
        {
            // Returns whatever the native object yields, untrimmed, or an empty string when no
            // fiscal year is set.
            get
            {
                if (AktuellesWJ == null)
                    return string.Empty;

                return GetC0609Staat(AktuellesWJ.BuchhaltungsInfoCobol);
            }
        }
        // Aus WJ
        public string Steuernummer
        {
            // Looked up through a field-access object keyed by the company ID text and the current
            // fiscal-year code, not through the bookkeeping object used by Name and Ort.
            get
            {
                if (AktuellesWJ == null)
                    return string.Empty;

                return GetSteuernummer(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen);
            }
        }
        // Aus WJ
        public string UStIDNr
        {
            get
            {
                if (AktuellesWJ == null)
                    return string.Empty;

                return GetUStIDNr(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen);
            }
        }
        // Aus WJ
        public int DATEVMandatenNr
        {
            // Returns 0 with no fiscal year; otherwise the stored field is parsed as an integer.
            get
            {
                if (AktuellesWJ == null)
                    return 0;

                return GetDATEVMandatenNr(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen);
            }
        }

        public int Finanzamt
        {
            get
            {
                // Returns 0 with no fiscal year; otherwise it reads a numeric field of the current
                // fiscal year on each access.
                if (AktuellesWJ == null)
                    return 0;

                return GetFinanzamt(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen);
            }
        }
        // Aus WJ
        public int Bundesland
        {
            get
            {
                if (AktuellesWJ == null)
                    return 0;

                return GetBundesland(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen);
            }
        }
        // Aus WJ
        public AddressInformation AdresseUnternehmen
        {
            // Returns null rather than an empty address when no fiscal year is set; otherwise
            // combines the ID, fiscal-year code and the numbers set in Initialize.
            get
            {
                if (AktuellesWJ == null)
                    return null;

                return GetUnternehmensAdresse(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen, BeraterNr, BetriebsNr);
            }
        }
        // Aus WJ
        public AddressInformation AdresseBerater
        {
            // Same inputs as AdresseUnternehmen, but it asks the native side for the sender
            // address instead of the customer address.
            get
            {
                if (AktuellesWJ == null)
                    return null;

                return GetBeraterAdresse(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen, BeraterNr, BetriebsNr);
            }
        }

        /// <summary>
        /// Formats with widths 6 and 5, the same widths used when these numbers are passed to
        /// native calls.
        /// </summary>
        public string BeraterNrAnzeige { get => new string(Numeric.ToNumeric(BeraterNr, 6)); }
        public string BetriebsNrAnzeige { get => new string(Numeric.ToNumeric(BetriebsNr, 5)); }

        /// <summary>
        /// Requires a current fiscal year: unlike the properties above, AktuellesWJ is dereferenced
        /// without a null check.
        /// </summary>
        public C0765Unternehmensbeziehung Unternehmensbeziehung => GetUnternehmensbeziehung(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen);
        /// <summary>
        /// Performs its own native lookup rather than reusing Unternehmensbeziehung; it is true
        /// only for BilanzKonsolidierung.
        /// </summary>
        public bool IsKonsolidZielBilanz => GetUnternehmensbeziehung(UnternehmensID.ToString(), AktuellesWJ.WJKennzeichen) == C0765Unternehmensbeziehung.BilanzKonsolidierung;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the session's current company and fiscal year. SetAktuellesWJ must run before
        /// Initialize, because Initialize reads AktuellesWJ.BuchhaltungsInfoCobol.
        /// </summary>
        public UnternehmensInfo()
        {
            SetAktuellesWJ();
            Initialize();
        }

        public UnternehmensInfo(string unternehmensID, string wjKennzeichen)
        {
            SetAktuellesWJ(unternehmensID, wjKennzeichen);
            Initialize();
        }

        /// <summary>
        /// Resolves the company ID from the two numbers, then the fiscal-year code from that ID and
        /// the start date, before initializing.
        /// </summary>
        public UnternehmensInfo(int beraterNr, int betriebsNr, DateTime wjBeginn)
        {
            SetAktuellesWJ(beraterNr, betriebsNr, wjBeginn);
            Initialize();
        }

        // ACHNTUNG! Only for internal use! 
        public UnternehmensInfo(NativeObject buchhaltungsInfoCOBOL)
        {
            // Throws for a null object, for an unavailable object, or for any native class other
            // than _C206_CBuchhaltungsInfo (the class name is compared case-insensitively). The
            // passed object is only read; a new fiscal-year object is built from the IDs it
            // reports, and the caller keeps ownership of the original.
            if (buchhaltungsInfoCOBOL != null)
            {
                if (buchhaltungsInfoCOBOL.IsAvailable && buchhaltungsInfoCOBOL.NativeClass.Equals(NativeClass._C206_CBuchhaltungsInfo.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    // Blank buffers of width 4 and 1 receive the outputs: output[0] holds the
                    // company ID and output[1] holds the fiscal-year code.
                    Parameter[] output = buchhaltungsInfoCOBOL.Invoke("getLfdUntNrUndWjKennung",
                        new string(' ', 4),     // -> OUT - untNrLfdNr -> Typ alphaNumerisch  | 4
                        new string(' ', 1));    // -> OUT - wjKennung  -> Typ alphaNumerisch  | 1

                    string unternehmensId = (string)output[0];
                    string wjKennzeichen = (string)output[1];

                    SetAktuellesWJ(unternehmensId, wjKennzeichen);
                    Initialize();
                }
                else
                    throw new Exception("Es konnte keine Instanz erstellt werden. Es wurde eine falsche oder nicht verfügbare 'buchhaltungsInfoCOBOL' übergeben.");
            }
            else
                throw new Exception("Die übergebene 'buchhaltungsInfoCOBOL' ist null.");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the full fiscal-year list for the current company and returns the first entry
        /// whose code matches exactly, or null if none matches.
        /// </summary>
        public WirtschaftsjahrInfo GetWirtschaftsjahrInfo(string WJKennzeichen)
        {
            return GetWirtschaftsjahrInfoList(AktuellesWJ.BuchhaltungsInfoCobol).FirstOrDefault(a => a.WJKennzeichen == WJKennzeichen);
        }

        public List<WirtschaftsjahrInfo> GetListeWirtschaftsjahrInfos() => GetWirtschaftsjahrInfoList(AktuellesWJ.BuchhaltungsInfoCobol);

        /// <summary>
        /// The two blank buffers are outputs despite the variable name: input[0] receives the
        /// company ID and input[1] the fiscal-year code of the session's current selection.
        /// </summary>
        public void SetAktuellesWJ()
        {
            Parameter[] input = Wrapper.Invoke(NativeClass._C431_CBuchhaltungsInfoVCListe, "GetAktUntWj",
                new string(' ', 4),     // -> OUT - untNrLfdNr -> Typ alphaNumerisch  | 4
                new string(' ', 1));    // -> OUT - wjKennung  -> Typ alphaNumerisch  | 1

            this.AktuellesWJ = new WirtschaftsjahrInfo((string)input[0], (string)input[1]);
            UnternehmensID = AktuellesWJ?.UnternehmensID;
        }

        /// <summary>
        /// Only replaces the fiscal year and ID; Initialize is private and is not called here, so
        /// the numbers and helper objects from the earlier fiscal year remain.
        /// </summary>
        public void SetAktuellesWJ(string unternehmensID, string wjKennzeichen)
        {
            AktuellesWJ = new WirtschaftsjahrInfo(unternehmensID, wjKennzeichen);
            UnternehmensID = AktuellesWJ.UnternehmensID;
        }

        public void SetAktuellesWJ(int beraterNr, int betriebsNr, DateTime wjBeginn)
        {
            // The fiscal-year code depends on the resolved ID, so the ID must be looked up first.
            UnternehmensId unternehmensID = GetUnternehmensID(beraterNr, betriebsNr);
            string wjKennzeichen = WirtschaftsjahrInfo.GetWjKennzeichen(unternehmensID, wjBeginn);

            AktuellesWJ = new WirtschaftsjahrInfo(unternehmensID.ToString(), wjKennzeichen);
            UnternehmensID = AktuellesWJ.UnternehmensID;
        }

        public override string ToString()
        {
            return $"Unternehmens-ID: {UnternehmensID.ToString()}";
        }

        private void Initialize()
        {
            // The numbers are set before the three helpers are built, so each helper receives this
            // instance with BeraterNr and BetriebsNr already populated.
            SetBeraterBetriebsNr();

            this.Pfade = new UnternehmensPfadInfo(this);
            this.Rechtsform = new RechtsformInfo(this);
            this.LizenzInfo = new LizenzInfo(this);
        }

        private void SetBeraterBetriebsNr()
        {
            // Item1 is the adviser number and Item2 the business number, both read from the
            // current fiscal year's bookkeeping object.
            System.Tuple<int, int> beraterBetriebsNr = GetBeraterBetriebsNr(AktuellesWJ.BuchhaltungsInfoCobol);

            this.BeraterNr = beraterBetriebsNr.Item1;
            this.BetriebsNr = beraterBetriebsNr.Item2;
        }

        #region statics
        public static List<WirtschaftsjahrInfo> GetWirtschaftsjahrInfoList()
        {
            // Creates a temporary bookkeeping object for the session's current selection, lists
            // its fiscal years and disposes the object before returning.
            NativeObject cObj = WirtschaftsjahrInfo.GetBuchhaltungsinfoCobol();
            List<WirtschaftsjahrInfo> lst = GetWirtschaftsjahrInfoList(cObj);
            cObj.Dispose();
            return lst;
        }

        public static List<WirtschaftsjahrInfo> GetWirtschaftsjahrInfoList(string unternehmensID, string wjKennzeichen)
        {
            NativeObject cObj = WirtschaftsjahrInfo.GetBuchhaltungsinfoCobol(unternehmensID, wjKennzeichen);
            List<WirtschaftsjahrInfo> lst = GetWirtschaftsjahrInfoList(cObj);
            cObj.Dispose();
            return lst;
        }
        public static List<WirtschaftsjahrInfo> GetWirtschaftsjahrInfoList(int beraterNr, int betriebsNr, DateTime wjBeginn)
        {
            NativeObject cObj = WirtschaftsjahrInfo.GetBuchhaltungsinfoCobol(beraterNr, betriebsNr, wjBeginn);
            List<WirtschaftsjahrInfo> lst = GetWirtschaftsjahrInfoList(cObj);
            cObj.Dispose();
            return lst;
        }

        // ACHNTUNG! Only for internal use! 
        public static List<WirtschaftsjahrInfo> GetWirtschaftsjahrInfoList(NativeObject buchhaltungsInfoCobol)
        {
            // Returns an empty list when the native list has size 0; entries that report as
            // unavailable are skipped, so the result can be shorter than size.
            List<WirtschaftsjahrInfo> lstOut = new List<WirtschaftsjahrInfo>();

            buchhaltungsInfoCobol.Invoke("getAllWjInstances", out NativeObject cObj);
            cObj.Invoke("size", out uint size);

            if (size != 0)
            {
                // The native list is 1-based: for size 3 the loop calls at(1), at(2) and at(3).
                for (uint i = 1; i <= size; i++)
                {
                    cObj.Invoke("at", out NativeObject cObjWj, i);
                    if (cObjWj.IsAvailable)
                        lstOut.Add(new WirtschaftsjahrInfo(cObjWj));
                }
            }

            cObj.Dispose();

            return lstOut;
        }

        public static List<string> GetAlleWJBeginne(UnternehmensId unternehmensID)
        {
            List<DateTime> lstDates = new List<DateTime>();
            List<string> lstOut = new List<string>();

            // The ID is passed as 4-character alphanumeric text; a list Reference of 0 means no
            // list exists, and an empty list is returned.
            Wrapper.Invoke(NativeClass._C214_CBuchhaltungsInfoVCListeElement, "GetAlleWj", out NativeObject cObjOutputWjListe,
                       unternehmensID.ToAlphaNumeric(4)        // -> IN  - unternehmensID 
                );

            if (cObjOutputWjListe.Reference != 0)
            {
                cObjOutputWjListe.Invoke("size", out int anz);

                for (int i = 1; i <= anz; i++)
                {
                    cObjOutputWjListe.Invoke("at", out NativeObject cObjOutputZeitraum, i);
                    cObjOutputZeitraum.Invoke("getvaluez", out string dat);

                    // Each date is parsed with Convert.ToDateTime under the current culture; text
                    // the culture cannot parse throws a FormatException.
                    lstDates.Add(Convert.ToDateTime(dat));
                }

                // The dates are sorted as DateTime values before being formatted, because a text
                // sort of day-first short dates would not be chronological.
                lstDates.Sort();
                lstOut = lstDates.Select(datum => datum.ToShortDateString()).ToList();

               // The native list is released only when one was returned.
               cObjOutputWjListe.Invoke("deepFinalize");
            }
            return lstOut;
        }

        public static Tuple<int, int> GetBeraterBetriebsNr(NativeObject buchhaltungsInfoCobol)
        {
            // The two numeric buffers of width 6 and 5 receive the adviser and business numbers,
            // which Numeric.FromNumeric<int> then converts.
            Parameter[] input = buchhaltungsInfoCobol.Invoke("getBeraterNrBetriebsNr",
                0.ToNumeric(6),   // -> OUT - beraterNr -> Typ numerisch       | 4
                0.ToNumeric(5));  // -> OUT - niederlID -> Typ numerisch       | 2

            return new System.Tuple<int, int>(Numeric.FromNumeric<int>(input[0]), Numeric.FromNumeric<int>(input[1]));
        }

        public static Tuple<int, int> GetBeraterBetriebsNr(UnternehmensId unternehmensID)
        {
            // The native result is text in the form adviser/business.
            Wrapper.Invoke<string>(NativeClass._C166_CBuchhaltungsInfoIntf,
                "GetBeraterBetriebsNrZ", out string beraterBetriebsNr,
                unternehmensID.ToString()); // -> IN  - unternehmensID

            // A null or empty result, or one without '/', yields (0, 0). For example, "1234/567"
            // splits into "1234" and "567" and returns (1234, 567); any parts after a second slash
            // are ignored.
            if (beraterBetriebsNr != string.Empty && beraterBetriebsNr != null && beraterBetriebsNr.Contains("/"))
            {
                string[] values = beraterBetriebsNr.Split('/');
                return new System.Tuple<int, int>(Convert.ToInt32(values[0]), Convert.ToInt32(values[1]));
            }
            return new System.Tuple<int, int>(0, 0);
        }

        public static string GetUnternehmensName(NativeObject buchhaltungsInfoCobol)
        {
            // One native call fills both 30-character buffers; this overload returns the trimmed
            // name from input[0].
            Parameter[] input = new Parameter[2];

            input[0] = string.Empty.PadRight(30, ' '); // -> OUT untBez1      -> Typ alphaNumerisch |30 Bytes
            input[1] = string.Empty.PadRight(30, ' '); // -> OUT untOrt       -> Typ alphaNumerisch |30 Bytes

            buchhaltungsInfoCobol.Invoke("getUntBezUntOrt", input);

            return Convert.ToString(input[0].Value).Trim();
        }

        public static string GetUnternehmensName(int berateNr, int betriebsNr)
        {
            string tmpUName = string.Empty, tmpOrt = string.Empty;

            // This overload asks a different native class, keyed by the numbers, and uses
            // 31-character buffers. The name at parameters[2] is returned without trimming, unlike
            // the NativeObject overload.
            Parameter[] parameters = Wrapper.Invoke(NativeClass._C166_CBuchhaltungsInfoIntf,
                "GetNameOrtZ",
                berateNr.ToNumeric(6),                  // -> IN  - beraterNr    
                betriebsNr.ToNumeric(5),                // -> IN  - betriebsNr      
                tmpUName.ToAlphaNumeric(31),            // -> OUT - unternehmensName
                tmpOrt.ToAlphaNumeric(31));             // -> OUT - unternehmensOrt 

            return (string)parameters[2];
        }

        public static string GetUnternehmensOrt(NativeObject buchhaltungsInfoCobol)
        {
            Parameter[] input = new Parameter[2];

            input[0] = string.Empty.PadRight(30, ' '); // -> OUT untBez1      -> Typ alphaNumerisch |30 Bytes
            input[1] = string.Empty.PadRight(30, ' '); // -> OUT untOrt       -> Typ alphaNumerisch |30 Bytes

            // Same call as GetUnternehmensName(NativeObject); here the trimmed place in input[1]
            // is returned.
            buchhaltungsInfoCobol.Invoke("getUntBezUntOrt", input);

            return Convert.ToString(input[1].Value).Trim();
        }

        public static string GetUnternehmensOrt(int berateNr, int betriebsNr)
        {
            string tmpUName = string.Empty, tmpOrt = string.Empty;

            Parameter[] parameters = Wrapper.Invoke(NativeClass._C166_CBuchhaltungsInfoIntf,
                "GetNameOrtZ",
                berateNr.ToNumeric(6),                  // -> IN  - beraterNr    
                betriebsNr.ToNumeric(5),                // -> IN  - betriebsNr      
                tmpUName.ToAlphaNumeric(31),            // -> OUT - unternehmensName
                tmpOrt.ToAlphaNumeric(31));             // -> OUT - unternehmensOrt 

            // parameters[3] holds the place buffer, also returned untrimmed.
            return (string)parameters[3];
        }

        public static string GetC0609Staat(NativeObject buchhaltungsInfoCobol)
        {
            buchhaltungsInfoCobol.Invoke("getC0609Staat", out string staat);
            return staat;
        }

        public static int GetDATEVMandatenNr(string unternehmensID, string wjKZ)
        {
            // Reads field 213 with the field-access pattern shared by the methods below. A
            // field-access object is created for the ID (4 characters) and the fiscal-year code (1
            // character), and GetFeld returns a pointer to the field's raw bytes.
            short feld = 213;
            int size = 9;

            Wrapper.Invoke(NativeClass._C1610_CFelderAccess,
                "New", out NativeObject cObj,
                unternehmensID.ToAlphaNumeric(4),
                wjKZ.ToAlphaNumeric(1));

            byte[] buffer = new byte[size];
            cObj.Invoke("GetFeld", out IntPtr ptr, feld);
            // Exactly size bytes are copied from native memory, so size must match the stored
            // field width.
            Marshal.Copy(ptr, buffer, 0, size);

            // Decodes with Encoding.Default; splitting on new char[1] cuts at the first NUL
            // character, and TrimEnd then removes trailing blanks. For example, "12345" followed
            // by spaces becomes "12345" and is returned as 12345. A blank field leaves an empty
            // string, which Convert.ToInt32 rejects with a FormatException.
            string output = System.Text.Encoding.Default.GetString(buffer).Split(new char[1])[0].TrimEnd();
            cObj.Dispose();

            return Convert.ToInt32(output);
        }

        public static string GetSteuernummer(string unternehmensID, string wjKZ)
        {
            // Same field read with field 192 and 13 bytes; the text is returned as is, so a blank
            // field gives an empty string.
            short feld = 192;
            int size = 13;

            Wrapper.Invoke(NativeClass._C1610_CFelderAccess,
                "New", out NativeObject cObj,
                unternehmensID.ToAlphaNumeric(4),
                wjKZ.ToAlphaNumeric(1));

            byte[] buffer = new byte[size];
            cObj.Invoke("GetFeld", out IntPtr ptr, feld);
            Marshal.Copy(ptr, buffer, 0, size);

            string output = System.Text.Encoding.Default.GetString(buffer).Split(new char[1])[0].TrimEnd();
            cObj.Dispose();

            return output;
        }

        public static string GetUStIDNr(string unternehmensID, string wjKZ)
        {
            // Same field read with field 133 and 14 bytes, returned as text.
            short feld = 133;
            int size = 14;

            Wrapper.Invoke(NativeClass._C1610_CFelderAccess,
                "New", out NativeObject cObj,
                unternehmensID.ToAlphaNumeric(4),
                wjKZ.ToAlphaNumeric(1));

            byte[] buffer = new byte[size];
            cObj.Invoke("GetFeld", out IntPtr ptr, feld);
            Marshal.Copy(ptr, buffer, 0, size);

            string output = System.Text.Encoding.Default.GetString(buffer).Split(new char[1])[0].TrimEnd();
            cObj.Dispose();

            return output;

        }

        public static int GetBundesland(string unternehmensID, string wjKZ)
        {
            // Same field read with field 8 and 2 bytes, parsed as an integer like
            // GetDATEVMandatenNr.
            short feld = 8;
            int size = 2;

            Wrapper.Invoke(NativeClass._C1610_CFelderAccess,
                "New", out NativeObject cObj,
                unternehmensID.ToAlphaNumeric(4),
                wjKZ.ToAlphaNumeric(1));

            byte[] buffer = new byte[size];
            cObj.Invoke("GetFeld", out IntPtr ptr, feld);
            Marshal.Copy(ptr, buffer, 0, size);

            string output = System.Text.Encoding.Default.GetString(buffer).Split(new char[1])[0].TrimEnd();
            cObj.Dispose();

            return Convert.ToInt32(output);

        }


        public static int GetFinanzamt(string unternehmensID, string wjKZ)
        {
            // Same field read with field 18 and 4 bytes, parsed as an integer.
            short feld = 18;
            int size = 4;

            Wrapper.Invoke(NativeClass._C1610_CFelderAccess,
                "New", out NativeObject cObj,
                unternehmensID.ToAlphaNumeric(4),
                wjKZ.ToAlphaNumeric(1));

            byte[] buffer = new byte[size];
            cObj.Invoke("GetFeld", out IntPtr ptr, feld);
            Marshal.Copy(ptr, buffer, 0, size);

            string output = System.Text.Encoding.Default.GetString(buffer).Split(new char[1])[0].TrimEnd();
            cObj.Dispose();

            return Convert.ToInt32(output);
        }

        public static AddressInformation GetUnternehmensAdresse(string unternehmensID, string wjKennzeichen, int beraterNr, int betriebsNr)
        {
            // The ID and fiscal-year code are passed unpadded here, unlike the field reads; the
            // returned text is handed to AddressInformation to parse.
            Wrapper.Invoke(NativeClass._C838_CBAButler,
                "GetCustomer", out string customerStr,
                unternehmensID, // -> IN  - unternehmensID
                wjKennzeichen,  // -> IN  - wjKennzeichen
                beraterNr.ToNumeric(6),  // -> IN  - beraterNr
                betriebsNr.ToNumeric(5)); // -> IN  - betriebsNr

            return new AddressInformation(customerStr);
        }

        public static AddressInformation GetBeraterAdresse(string unternehmensID, string wjKennzeichen, int beraterNr, int betriebsNr)
        {
            // Identical to GetUnternehmensAdresse except that it calls GetSender.
            Wrapper.Invoke(NativeClass._C838_CBAButler,
                "GetSender", out string customerStr,
                unternehmensID, // -> IN  - unternehmensID
                wjKennzeichen,  // -> IN  - wjKennzeichen
                beraterNr.ToNumeric(6), // -> IN  - beraterNr
                betriebsNr.ToNumeric(5)); // -> IN  - betriebsNr

            return new AddressInformation(customerStr);
        }

        public static int BeraterBetriebsNrExists(string beraterNr, string betriebsNr, ref string unternehmensID) // Überprüfung ob der Berater zugelassen ist und existiert
        {
            // Both numbers are passed exactly as the caller formatted them. The 4-character blank
            // buffer receives the company ID, which is written back through the ref parameter; the
            // native return value, held in wjKennzeichen, is converted to int and returned.
            string mandant = string.Empty;

            Parameter[] output = Wrapper.Invoke(NativeClass._C1241_CSchutzProUnternehmen,
                "IstBeraterBetriebsNrErlaubtSon", out string wjKennzeichen,
                beraterNr,                  // -> IN  - beraterNr 
                betriebsNr,                 // -> IN  - betriebsNr 
                mandant.ToAlphaNumeric(4)); // -> OUT - unternehmensID

            unternehmensID = (string)output[2];
            return Convert.ToInt32(wjKennzeichen);
        }

        public static UnternehmensId GetUnternehmensID(int beraterNr, int betriebsNr)
        {
            // The numbers are formatted to widths 6 and 5, and the returned text is wrapped in
            // UnternehmensId.
            Wrapper.Invoke(NativeClass._C166_CBuchhaltungsInfoIntf,
                "GetUnternehmensID", out string output,
                beraterNr.ToNumeric(6), // -> IN  - beraterNr 
                betriebsNr.ToNumeric(5)); // -> IN  - betriebsNr 

            return new UnternehmensId(output);
        }

        public static C0765Unternehmensbeziehung GetUnternehmensbeziehung(string unternehmensID, string wjKZ)
        {

            // Same field read with field 148 and 2 bytes. The integer is cast to the enum without
            // validation, so values the enum does not define pass through unchanged.
            short feld = 148;
            int size = 2;

            Wrapper.Invoke(NativeClass._C1610_CFelderAccess,
                "New", out NativeObject cObj,
                unternehmensID.ToAlphaNumeric(4),
                wjKZ.ToAlphaNumeric(1));

            byte[] buffer = new byte[size];
            cObj.Invoke("GetFeld", out IntPtr ptr, feld);
            Marshal.Copy(ptr, buffer, 0, size);

            string output = System.Text.Encoding.Default.GetString(buffer).Split(new char[1])[0].TrimEnd();
            cObj.Dispose();
            return (C0765Unternehmensbeziehung)Convert.ToInt32(output);
        }

        public static bool IsClassOpen(NativeObject buchhaltungsInfoCobol, string className)
        {
            // The class name is padded with spaces to 8 characters; the result is true only when a
            // non-null, available object comes back.
            Wrapper.Invoke(NativeClass._C206_CBuchhaltungsInfo,
                "istVCRegistrFuerUntUSession", out NativeObject output,
                className.PadRight(8), // -> IN  - vcRegistrID 
                buchhaltungsInfoCobol); // -> IN  - untNrLfdNr, wjKennung 

            if (output != null)
            {
                if (output.IsAvailable)
                    return true;
                else
                    return false;
            }
            return false;
        }

        #endregion

        #endregion //Methods

        #region IDisposable

        /// <summary>
        /// Disposes only the current fiscal year; it does nothing when AktuellesWJ is null and
        /// leaves Pfade, Rechtsform and LizenzInfo untouched.
        /// </summary>
        public void Dispose()
        {
            AktuellesWJ?.Dispose();
        }

        #endregion
    }
}
