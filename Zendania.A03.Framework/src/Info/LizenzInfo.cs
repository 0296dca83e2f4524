/*
 * Answers product checks for one UnternehmensInfo by calling native routines through
 * Wrapper.Invoke. The instance properties read BeraterNr and BetriebsNr, and for two of them
 * AktuellesWJ.DatumBeginn, from the UnternehmensInfo given to the constructor. They pass these
 * values to static methods that can also be called directly with plain numbers. Nothing is cached,
 * so every property read makes a fresh native call.
 */
namespace Zendania.A03.Framework.Info
{
    using System;
    using System.Diagnostics;

    using Zendania.A03.ManagedWrapper;
    using Zendania.A03.ManagedWrapper.Structures;

    public class LizenzInfo
    {
        /// <summary>
        /// Kept out of the debugger's variable view. This is the only state an instance holds, and
        /// only the constructor sets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private UnternehmensInfo UnternehmensInfo
        {
            get;
            set;
        }

        [Obsolete("Diese Property sollte nicht mehr verwendet werden. Bitte LizenzModel 'IstZusatzproduktVorhanden()' in Zendania.A04.Softwareschutz verwenden.!")]
        public bool IstZVKLizenzVorhanden
        {
            get
            {
                // Uses the overload that also passes the start date of the current WJ.
                return IstLizenzVorhanden("C280", this.UnternehmensInfo.BeraterNr, this.UnternehmensInfo.BetriebsNr, this.UnternehmensInfo.AktuellesWJ.DatumBeginn);
            }
        }

        [Obsolete("Diese Property sollte nicht mehr verwendet werden. Bitte LizenzModel 'IstZusatzproduktVorhanden()' in Zendania.A04.Softwareschutz verwenden.!")]
        public bool IstWebOrdnerLizenzVorhanden
        {
            get
            {
                return IstLizenzVorhanden("C268", this.UnternehmensInfo.BeraterNr, this.UnternehmensInfo.BetriebsNr, this.UnternehmensInfo.AktuellesWJ.DatumBeginn);
            }
        }

        [Obsolete("Diese Property sollte nicht mehr verwendet werden. Bitte LizenzModel 'GetHoechstesProdukt()' in Zendania.A04.Softwareschutz verwenden.!")]
        public string HoechsteLizenzierteProduktNr
        {
            get
            {
                return GetHoechsteLizenzierteProduktNr(this.UnternehmensInfo.BeraterNr, this.UnternehmensInfo.BetriebsNr);
            }
        }

        public bool IstAssBelegLizenziert
        {
            get
            {
                return GetIstAssBelegLizenziert(this.UnternehmensInfo.BeraterNr, this.UnternehmensInfo.BetriebsNr);
            }
        }

        public bool IstAssBelegVorhanden
        {
            get
            {
                return GetAssBelegFuerBetriebVorhanden(this.UnternehmensInfo.BeraterNr, this.UnternehmensInfo.BetriebsNr);
            }
        }

        [Obsolete("Diese Property sollte nicht mehr verwendet werden. Bitte LizenzModel 'IstZusatzproduktVorhanden()' in Zendania.A04.Softwareschutz verwenden.!")]
        public bool IstBelegassistentLizenziert
        {
            get
            {
                return GetIstBelegassistentLizenziert(this.UnternehmensInfo.BeraterNr, this.UnternehmensInfo.BetriebsNr);
            }
        }

        /// <summary>
        /// A null unternehmensInfo is accepted here, but then every property and ToString throws
        /// NullReferenceException when read.
        /// </summary>
        public LizenzInfo(UnternehmensInfo unternehmensInfo)
        {
            this.UnternehmensInfo = unternehmensInfo;
            this.Initialize();
        }

        public override string ToString()
        {
            return string.Format("Lizenzinformationen Unternehmen: {0} / {1}", this.UnternehmensInfo.BeraterNr, this.UnternehmensInfo.BetriebsNr);
        }

        private void Initialize()
        {
        }

        [Obsolete("Diese Methode sollte nicht mehr verwendet werden. Bitte LizenzModel 'IstZusatzproduktVorhanden()' in Zendania.A04.Softwareschutz verwenden.!")]
        public static bool IstLizenzVorhanden(string produktNummer, int beraterNr, int betriebsNr)
        {
            // The native routine writes its answer into result. Only the value 1 means yes; 0 or
            // any other code gives false.
            int result;
            // BeraterNr goes out as a numeric field six digits wide and BetriebsNr as one five
            // digits wide.
            Wrapper.Invoke(NativeClass.ClassLiz, "IstZusatzRechtUntVorhanden",
                out result,
                produktNummer,
                Numeric.ToNumeric(beraterNr, 6),
                Numeric.ToNumeric(betriebsNr, 5));

            if (result != 1)
            {
                return false;
            }
            return true;
        }

        [Obsolete("Diese Methode sollte nicht mehr verwendet werden. Bitte LizenzModel 'IstZusatzproduktVorhanden()' in Zendania.A04.Softwareschutz verwenden.!")]
        public static bool IstLizenzVorhanden(string produktNummer, int beraterNr, int betriebsNr, DateTime wjBeginn)
        {
            int result;
            // Same check as the three-argument overload, with the WJ start converted to the native
            // Date type through an explicit cast.
            Wrapper.Invoke(NativeClass.ClassLiz, "IstZusatzRechtUntWjVorhanden",
                out result,
                produktNummer,
                Numeric.ToNumeric(beraterNr, 6),
                Numeric.ToNumeric(betriebsNr, 5),
                (Date)wjBeginn);
            if (result != 1)
            {
                return false;
            }
            return true;
        }

        [Obsolete("Diese Methode sollte nicht mehr verwendet werden. Bitte LizenzModel 'GetHoechstesProdukt()' in Zendania.A04.Softwareschutz verwenden.!")]
        public static string GetHoechsteLizenzierteProduktNr(int beraterNr, int betriebsNr)
        {
            // Returns the string exactly as the native routine writes it, with no trimming or
            // checking.
            string result;
            Wrapper.Invoke(NativeClass.ClassLiz, "GetHoechsteProduktNr",
                out result,
                Numeric.ToNumeric(beraterNr, 6),
                Numeric.ToNumeric(betriebsNr, 5));
            return result;
        }

        /// <summary>
        /// Asks the BWebW module, not ClassLiz, whether this BeraterNr and BetriebsNr pair is
        /// allowed; only a result of 1 gives true.
        /// </summary>
        public static bool GetIstAssBelegLizenziert(int beraterNr, int betriebsNr)
        {
            int result;
            Wrapper.Invoke(NativeClass.BWebW, "IstBeraterBetriebsNrErlaubt",
                out result,
                Numeric.ToNumeric(beraterNr, 6),
                Numeric.ToNumeric(betriebsNr, 5));

            if (result != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Because this method is internal, code outside the assembly reaches this check only
        /// through IstAssBelegVorhanden.
        /// </summary>
        internal static bool GetAssBelegFuerBetriebVorhanden(int beraterNr, int betriebsNr)
        {
            int result;
            Wrapper.Invoke(NativeClass.BWebW, "AssBelegFuerBetriebVorhanden",
                out result,
                Numeric.ToNumeric(beraterNr, 6),
                Numeric.ToNumeric(betriebsNr, 5));

            if (result != 1)
            {
                return false;
            }
            return true;
        }

        [Obsolete("Diese Methode sollte nicht mehr verwendet werden. Bitte LizenzModel 'IstZusatzproduktVorhanden()' in Zendania.A04.Softwareschutz verwenden.!")]
        public static bool GetIstBelegassistentLizenziert(int beraterNr, int betriebsNr)
        {
            // Uses the overload without a WJ date, so unlike IstZVKLizenzVorhanden this check does
            // not depend on the current WJ.
            return IstLizenzVorhanden("C255", beraterNr, betriebsNr);
        }
    }
}
