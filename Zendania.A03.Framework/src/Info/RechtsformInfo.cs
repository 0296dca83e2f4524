/*
 * Exposes the Rechtsform code and its description for a company by reading them from the
 * bookkeeping object of the company's current fiscal year. Nothing is cached: every property read
 * checks for a current year and, if present, makes a fresh native call, so the values follow
 * whatever AktuellesWJ holds at that moment.
 */
using System;
using Zendania.A03.ManagedWrapper;


namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Infos Formbezeichnung
    /// </summary>
    public class RechtsformInfo
    {
        #region Properties

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private UnternehmensInfo UnternehmensInfo { get; set; }

        public short C0941Rechtsform
        {
            get
            {
                // Without a current fiscal year the getter returns 0 and skips the native call, so
                // 0 also stands for no year.
                if (UnternehmensInfo.AktuellesWJ == null)
                    return Convert.ToInt16(0);

                return GetC0941Rechtsform(UnternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol);
            }
        }

        public string BezeichnungRechtsform
        {
            get
            {
                // Same guard as C0941Rechtsform; here the no-year result is an empty string.
                if (UnternehmensInfo.AktuellesWJ == null)
                    return string.Empty;

                return GetBezeichnungRechtsform(UnternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol);
            }
        }

        #endregion

        #region Construtor

        public RechtsformInfo(UnternehmensInfo unternehmensInfo)
        {
            UnternehmensInfo = unternehmensInfo;

            Initialize();
        }

        public override string ToString()
        {
            // Only the company ID is printed, because this type is tied to the company rather than
            // to one fiscal year.
            return string.Format("Rechtsform Betrieb {0}", UnternehmensInfo.UnternehmensID);
        }

        #endregion

        #region Methods

        private void Initialize() { }

        /// <summary>
        /// Eine Methode, mit der C0941Rechtsform abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static short GetC0941Rechtsform(NativeObject buchhaltungsInfoCobol)
        {
            short rechtsform;
            // The native getter fills the short directly, so no text parsing or conversion is
            // needed here.
            buchhaltungsInfoCobol.Invoke("getC0941Rechtsform", out rechtsform);
            return rechtsform;
        }

        /// <summary>
        /// Eine Methode, mit der C0941-RechtsformBez abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static string GetBezeichnungRechtsform(NativeObject buchhaltungsInfoCobol)
        {
            string rechtsformBezeichnung;
            // The text is returned as the native side delivers it, with no trimming or null check.
            buchhaltungsInfoCobol.Invoke("getC0941RechtsformBez", out rechtsformBezeichnung);
            return rechtsformBezeichnung;
        }
        #endregion
    }
}
