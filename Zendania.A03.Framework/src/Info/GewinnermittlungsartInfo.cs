using System;
using Zendania.A03.ManagedWrapper;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Infos über die gesetzte Gewinnermittlungsart
    /// </summary>
    public class GewinnermittlungsartInfo
    {
        #region Properties

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WirtschaftsjahrInfo WirtschaftsjahrInfo { get; set; }

        /// <summary>
        /// Gewinnermittlungsart 1
        /// </summary>
        public int C0742Gewinnermittlungsart1
        {
            get
            {
                return GetC0742Gewinnermittlungsart1(WirtschaftsjahrInfo.BuchhaltungsInfoCobol);
            }
        }

        /// <summary>
        /// Gewinnermittlungsart 2
        /// </summary>
        public int C0742Gewinnermittlungsart2
        {
            get
            {
                return GetC0742Gewinnermittlungsart2(WirtschaftsjahrInfo.BuchhaltungsInfoCobol);
            }
        }

        /// <summary>
        /// Gibt an ob das Firmenjahr der neuen Modernisierung von bilmog entspricht oder nicht.
        /// </summary>
        public bool IstBilMoG
        {
            get
            {
                return GetKZIstBilMoG(WirtschaftsjahrInfo.BuchhaltungsInfoCobol);
            }
        }

        #endregion

        #region Constructors

        public GewinnermittlungsartInfo(WirtschaftsjahrInfo wirtschaftsJahrInfo)
        {
            WirtschaftsjahrInfo = wirtschaftsJahrInfo;

            Initialize();
        }

        public override string ToString()
        {
            return string.Format("Gewinnermittlungsart Betrieb {0}{1}", WirtschaftsjahrInfo.UnternehmensID, WirtschaftsjahrInfo.WJKennzeichen);
        }

        #endregion

        #region Methods

        private void Initialize() { }

        /// <summary>
        /// Eine Methode, mit der C0742Gewinnermittlungsart abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static int GetC0742Gewinnermittlungsart1(NativeObject buchhaltungsInfoCobol)
        {
            string gewinnermittlungsart;
            buchhaltungsInfoCobol.Invoke("getC0742Gewinnermittlungsart", out gewinnermittlungsart);
            // The backend returns the code as text; Convert gives 0 for null and throws on
            // non-numeric text.
            return Convert.ToInt32(gewinnermittlungsart);
        }

        /// <summary>
        /// Eine Methode, mit der C0742Gewinnermittlungsart-2 abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static int GetC0742Gewinnermittlungsart2(NativeObject buchhaltungsInfoCobol)
        {
            string gewinnermittlungsart;
            // The method name ends in "-2" and must be passed exactly so; it selects the second
            // method code.
            buchhaltungsInfoCobol.Invoke("getC0742Gewinnermittlungsart-2", out gewinnermittlungsart);
            return Convert.ToInt32(gewinnermittlungsart);
        }

        /// <summary>
        /// Eine Methode, mit der die "KZ IstbilMog" abgefragt werden kann.
        /// </summary>
        /// <param name="buchhaltungsInfoCobol"></param>
        /// <returns></returns>
        public static bool GetKZIstBilMoG(NativeObject buchhaltungsInfoCobol)
        {
            // Only code 6 in the first profit determination field counts as BilMoG; the second
            // field is not checked.
            if (GetC0742Gewinnermittlungsart1(buchhaltungsInfoCobol) != 6)
                return false;

            return true;
        }
        #endregion
    }
}
