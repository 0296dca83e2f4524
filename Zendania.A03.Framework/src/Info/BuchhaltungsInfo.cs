/*
 * Wraps a native accounting-year object, reached through CobolClass and NativeObject, and exposes
 * its company id, fiscal-year marker, fiscal-year dates, adviser and business numbers and
 * chart-of-accounts number. Each constructor first obtains a native handle, stops with
 * ZendaniaException if none comes back, and then loads dates and numbers from it. Neighbouring
 * fiscal years and the full list of years are built as separate instances. Native handles are
 * released in the finalizer, or queued while the shared static CriticalState flag is set and
 * released in one batch when it is cleared.
 */
using System;
using System.Collections.Generic;
using Zendania.A03.Framework.Interop;
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Each instance owns exactly one native handle in cobolBuchaltungsInfo, which is released when
    /// the instance is finalized.
    /// </summary>
    [Obsolete("Bitte in Zukunft eine neue Instanz der Klasse 'UnternehmensInfo' erstellen. In dieser sind sämtliche Informationen des Unternehmens und des Wirtschaftsjahres vorhanden.")]
    public class BuchhaltungsInfo
    {
        #region Static

        /// <summary>
        /// Shared by all instances: handles whose finalization was deferred while criticalState was
        /// true, guarded by threadLock.
        /// </summary>
        private static List<CobolClass> toFinalizeObejects = new List<CobolClass>();
        private static Boolean criticalState = false;

        private static DateTime nullDate = new DateTime(1, 1, 1);
        #endregion

        #region Fields

        private static object threadLock = new Object();

        /// <summary>
        /// Cached neighbouring years, filled on first access to Vorjahr or Folgejahr.
        /// </summary>
        private BuchhaltungsInfo buchaltungsInfoVorjahr;
        private BuchhaltungsInfo buchaltungsInfoFolgejahr;
        
        /// <summary>
        /// A value of 0 means the chart number has not been read yet.
        /// </summary>
        private Int32 kontenrahmennummer = 0;
        
        /// <summary>
        /// Verwenden Sie bitte die Eigenschaft <see cref="CobolBuchaltungsInfo"/>. Eine Variable muss nicht neu initialisert werden da sie automatisch initialisert wird.
        /// </summary>
        private CobolClass cobolBuchaltungsInfo = new CobolClass();

        #endregion

        #region Constructors

        /// <summary>
        /// Attaches to whatever company and year the native side currently provides and reads id
        /// and marker back from it.
        /// </summary>
        public BuchhaltungsInfo()
        {
            initalizeNewInstance();
        }

        /// <summary>
        /// Opens a specific company and fiscal year. The properties are set first, and the native
        /// instance is then created from the same values.
        /// </summary>
        public BuchhaltungsInfo(UnternehmensId unternehmensId, String wirtschaftsjahresKennzeichen)
        {
            UnternehmensId = unternehmensId;
            WirtschaftsjahresKennzeichen = wirtschaftsjahresKennzeichen;

            var unternehmensIdCobolParameter = new CobolParameter<String>(UnternehmensId.ToString(), CobolFieldType.Pic_X_4);
            var wirtschaftsjahresKennzeichenCobolParameter = new CobolParameter<String>(WirtschaftsjahresKennzeichen, CobolFieldType.Pic_X_1);
            // The id is passed as a 4-character field and the marker as a 1-character field. The
            // native call fills cobolBuchaltungsInfo.
            CobolClass.Invoke("BuchhaltungsInfo", "getNeueInstA", unternehmensIdCobolParameter, wirtschaftsjahresKennzeichenCobolParameter, cobolBuchaltungsInfo);

            // A Type of "NULL" means no native object was produced, for example for an unknown
            // company or marker.
            if (cobolBuchaltungsInfo.Type == "NULL")
                throw new ZendaniaException("Buchhaltung konnte nicht erstellt werden");

            WjBeginnEndeHolen();
            // Two zero-valued numerics of width 6 and 5 are sent, and the call returns the adviser
            // and business numbers in result[0] and result[1].
            var result = this.NativeObject.Invoke("getBeraterNrBetriebsNr", Numeric.ToNumeric(0, 6), Numeric.ToNumeric(0, 5));
            this.BeraterNr = Numeric.FromNumeric<Int32>(result[0]);
            this.BetriebsNr = Numeric.FromNumeric<Int32>(result[1]);
        }

        /// <summary>
        /// With true, a new active native instance is created first and its byte result is ignored.
        /// Either way, initalizeNewInstance then attaches to it and loads all values.
        /// </summary>
        internal BuchhaltungsInfo(Boolean newActiveInstance)
        {
            if (newActiveInstance)
                Wrapper.Invoke<Byte>(NativeClass.BuchhaltungsInfo, "createNewActiveInstance", out Byte ergebnis);
            initalizeNewInstance();
        }

        ~BuchhaltungsInfo()
        {
            // The finalizer runs on the GC thread. In critical state the native handle is queued
            // instead of finalized right away, and the queue is emptied when CriticalState is
            // reset. The check and the Add here run under threadLock.
            if (!cobolBuchaltungsInfo.IsNull())
            {
                lock (threadLock)
                {
                    if (BuchhaltungsInfo.criticalState)
                        BuchhaltungsInfo.toFinalizeObejects.Add(this.cobolBuchaltungsInfo);
                    else
                        cobolBuchaltungsInfo.Invoke("Finalize", cobolBuchaltungsInfo);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// FALSE = Die Library soll nicht nach jedem Aufruf die Destructor Methoden in COBOL ausführen.
        /// TRUE = Die Librariy soll nach jedem Aufruf die Destructor Methoden in COBOL ausführen.
        /// </summary>
        internal static Boolean CriticalState
        {
            get => BuchhaltungsInfo.criticalState;
            set
            {
                lock (threadLock)
                {
                    BuchhaltungsInfo.criticalState = value;

                    // Only switching the flag off flushes the queue, and this runs under the same
                    // lock the finalizer takes.
                    if (!BuchhaltungsInfo.criticalState)
                    {
                        foreach (CobolClass cobolClass in BuchhaltungsInfo.toFinalizeObejects)
                        {
                            cobolClass.Invoke("Finalize", cobolClass);
                        }
                        // The queue is emptied after every handle has been finalized, so no handle
                        // is finalized twice by a later flush.
                        BuchhaltungsInfo.toFinalizeObejects.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Gibt ein Instanz von <see cref="BuchhaltungsInfo"/> zurück die für das nächste Jahr zuständig ist. Existiert kein Folgejahr,
        /// dann wird NULL zurückgegeben.
        /// </summary>
        public BuchhaltungsInfo Folgejahr
        {
            get
            {
                // Only a found year is cached. When none exists, the field stays null and every
                // access asks the native side again.
                if (buchaltungsInfoFolgejahr == null)
                {
                    var nativeObject = new CobolClass();
                    cobolBuchaltungsInfo.Invoke("getNeueNextWjInst", nativeObject);

                    if (nativeObject.Type != "NULL")
                    {
                        // Filled with 4 and 1 characters, as everywhere for this native call.
                        var unternehmensId = new CobolParameter<String>(CobolFieldType.Pic_X_4);
                        var wirtschaftsjahresKennzeichen = new CobolParameter<String>(CobolFieldType.Pic_X_1);

                        // Reads the id and marker of the temporary native object so that a full
                        // managed instance can be built from them.
                        nativeObject.Invoke("getLfdUntNrUndWjKennung", unternehmensId, wirtschaftsjahresKennzeichen, new CobolNullParameter());

                        // The public constructor opens its own native handle, so the temporary one
                        // is finalized right after.
                        buchaltungsInfoFolgejahr = new BuchhaltungsInfo(new UnternehmensId(unternehmensId.Value), wirtschaftsjahresKennzeichen.Value);
                        nativeObject.Invoke("Finalize", nativeObject);
                    }
                    else
                        buchaltungsInfoFolgejahr = null;
                }
                return buchaltungsInfoFolgejahr;
            }
        }

        /// <summary>
        /// Gibt ein Instanz von <see cref="BuchhaltungsInfo"/> zurück die für das Vorjahr zuständig ist. Existiert kein Vorjahr,
        /// dann wird NULL zurückgegeben.
        /// </summary>
        public BuchhaltungsInfo Vorjahr
        {
            get
            {
                // Same lookup as Folgejahr, using the previous-year native call. A missing year is
                // not cached either.
                if (buchaltungsInfoVorjahr == null)
                {
                    var nativeObject = new CobolClass();
                    cobolBuchaltungsInfo.Invoke("getNeueVorhWjInst", nativeObject);

                    if (nativeObject.Type != "NULL")
                    {
                        var unternehmensId = new CobolParameter<String>(CobolFieldType.Pic_X_4);
                        var wirtschaftsjahresKennzeichen = new CobolParameter<String>(CobolFieldType.Pic_X_1);

                        nativeObject.Invoke("getLfdUntNrUndWjKennung", unternehmensId, wirtschaftsjahresKennzeichen, new CobolNullParameter());

                        buchaltungsInfoVorjahr = new BuchhaltungsInfo(new UnternehmensId(unternehmensId.Value), wirtschaftsjahresKennzeichen.Value);
                        nativeObject.Invoke("Finalize", nativeObject);
                    }
                    else
                        buchaltungsInfoVorjahr = null;
                }
                return buchaltungsInfoVorjahr;
            }
        }

        [Obsolete("Verwenden Sie stattdessen die Eigenschaft 'NativeObject'.")]
        public CobolClass CobolBuchaltungsInfo
        {
            get
            {
                // Lazily creates a native instance if none is attached, so reading this property
                // never returns a "NULL" object.
                if (cobolBuchaltungsInfo.Type == "NULL")
                    CobolClass.Invoke("BuchhaltungsInfo", "getNewInstance", cobolBuchaltungsInfo);

                return cobolBuchaltungsInfo;
            }
        }

        /// <summary>
        /// Goes through CobolBuchaltungsInfo, so it shares that lazy creation.
        /// </summary>
        public NativeObject NativeObject
        {
            get
            {
                return this.CobolBuchaltungsInfo.NativeObject;
            }
        }

        public Int32 Kontenrahmen
        {
            get
            {
                // Because 0 marks "not loaded", a stored chart number of 0 is re-read from the
                // native side on every access.
                if (kontenrahmennummer == 0)
                {
                    var kontenrahmen = new CobolParameter<String>(CobolFieldType.Pic_X_4);
                    CobolBuchaltungsInfo.Invoke("getKontenrahmen", kontenrahmen);
                    // Only the first three of the four characters are used. For "0701", the part
                    // "070" converts to 70, and non-digit text makes Convert.ToInt16 throw.
                    kontenrahmennummer = Convert.ToInt16(kontenrahmen.Value.Substring(0, 3));
                }
                return kontenrahmennummer;
            }
        }

        public UnternehmensId UnternehmensId { get; private set; }

        public DateTime WirtschaftsjahresBeginn { get; private set; }

        public DateTime WirtschaftsjahresEnde { get; private set; }

        public String WirtschaftsjahresKennzeichen { get; private set; }

        /// <summary>
        /// Liesst die Beraternummer voml Parameterfleld - immer von WG
        /// </summary>
        public Int32 BeraterNr { get; private set; }

        /// <summary>
        /// Liesst die Betriebsnummer voml Parameterfleld - immer von WG
        /// </summary>
        public Int32 BetriebsNr { get; private set; }

        #endregion

        /// <summary>
        /// Builds an independent instance with its own native handle and freshly loaded values,
        /// instead of sharing this instance's handle.
        /// </summary>
        public BuchhaltungsInfo Clone()
        {
            return new BuchhaltungsInfo(this.UnternehmensId, this.WirtschaftsjahresKennzeichen);
        }

        private void WjBeginnEndeHolen()
        {
            var cobolParameter_wJBeginn = new CobolParameter<DateTime>(CobolFieldType.C0003Datum);
            var cobolParameter_wjEnde = new CobolParameter<DateTime>(CobolFieldType.C0003Datum);
            // Must run after the handle is set. Otherwise the property would create a new default
            // instance and read its dates instead.
            this.CobolBuchaltungsInfo.Invoke("getWjBeginnEnde", cobolParameter_wJBeginn, cobolParameter_wjEnde, new CobolNullParameter());

            this.WirtschaftsjahresBeginn = cobolParameter_wJBeginn.Value;
            this.WirtschaftsjahresEnde = cobolParameter_wjEnde.Value;
        }

        private void initalizeNewInstance()
        {
            // Fills the existing cobolBuchaltungsInfo field in place with a new native instance.
            CobolClass.Invoke("BuchhaltungsInfo", "getNewInstance", cobolBuchaltungsInfo);

            if (cobolBuchaltungsInfo.Type == "NULL")
                throw new ZendaniaException("Buchhaltung konnte nicht erstellt werden");

            var unternehmensId = new CobolParameter<String>(CobolFieldType.Pic_X_4);
            var wirtschaftsjahresKennzeichen = new CobolParameter<String>(CobolFieldType.Pic_X_1);
            cobolBuchaltungsInfo.Invoke("getLfdUntNrUndWjKennung", unternehmensId, wirtschaftsjahresKennzeichen, new CobolNullParameter());

            this.UnternehmensId = new UnternehmensId(unternehmensId.Value);
            this.WirtschaftsjahresKennzeichen = wirtschaftsjahresKennzeichen.Value;

            WjBeginnEndeHolen();

            // Same adviser and business number read as in the public constructor.
            var result = this.NativeObject.Invoke("getBeraterNrBetriebsNr", Numeric.ToNumeric(0, 6), Numeric.ToNumeric(0, 5));
            this.BeraterNr = Numeric.FromNumeric<Int32>(result[0]);
            this.BetriebsNr = Numeric.FromNumeric<Int32>(result[1]);
        }

        /// <summary>
        /// Returns one new instance per fiscal year the native list reports, each with its own
        /// handle. An empty list returns an empty List.
        /// </summary>
        public List<BuchhaltungsInfo> GetAllWjInstances()
        {
            List<BuchhaltungsInfo> instances = new List<BuchhaltungsInfo>();
            NativeObject list;

            this.NativeObject.Invoke<NativeObject>("getAllWjInstances", out list);

            UInt32 size;
            list.Invoke<UInt32>("size", out size);

            if (size != 0)
            {
                // The native list is indexed from 1 to size inclusive.
                for (UInt32 i = 1; i <= size; i++)
                {
                    NativeObject nativeObject;
                    list.Invoke<NativeObject>("at", out nativeObject, (Parameter)i);
                    // Entries that are not available are skipped, so the result can hold fewer
                    // items than size.
                    if (nativeObject.IsAvailable)
                    {
                        // The space strings of 4 and 1 characters give the widths of the output
                        // fields, and the call's results come back in returns.
                        var returns = nativeObject.Invoke("getLfdUntNrUndWjKennung", new String(' ', 4), new String(' ', 1));
                        var unternehmensId = (String)returns[0];
                        var wirtschaftsjahresKennzeichen = (String)returns[1];
                        BuchhaltungsInfo info = new BuchhaltungsInfo(new UnternehmensId(unternehmensId), wirtschaftsjahresKennzeichen);
                        instances.Add(info);
                    }
                }
            }

            // Releases the native list together with its entries once all of them have been copied
            // into managed instances.
            list.Invoke <NativeObject>("deepfinalize", out list);

            return instances;
        }


        public override string ToString()
        {
            // The lower-cased marker is appended directly after the id, followed by the start and
            // end dates in short date format.
            return this.UnternehmensId.ToString() + this.WirtschaftsjahresKennzeichen.ToLower() + " | Beginn: " + this.WirtschaftsjahresBeginn.ToShortDateString() + " | Ende: " + this.WirtschaftsjahresEnde.ToShortDateString();
        }
    }
}
