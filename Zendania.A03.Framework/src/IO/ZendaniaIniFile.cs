/*
 * Redirects the IniFile operations to native routines selected by a DateiAbhaengigkeit instead of
 * a file path, so the base path stays null. Reads call GetSettingExt on step323M through
 * Wrapper.Invoke. Writes and removals run a fixed sequence on the COBOL class IniDatei, which
 * starts with InitializeFile and ends with VerarbAbschliessen for the same dependency. The static
 * SafeMode flag, settable only inside the assembly, turns every read into -1 with a null value and
 * every write or removal into a no-op. ZendaniaIniFiles builds one instance per dependency in
 * advance and exposes it through the static Instance property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zendania.A03.Framework.Interop;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;

namespace Zendania.A03.Framework.IO
{
    /// <summary>
    /// Alternative Implementierung des Zugriffs auf INI-Dateien inkl. der Logik welche wir auch in Cobol haben.
    /// </summary>
	public class ZendaniaIniFile : IniFile
	{
        private static bool safeMode;
        public static bool SafeMode
        {
            get { return safeMode; }
            internal set { safeMode = value; }
        }

        private DateiAbhaengigkeit instanzAbhaengigkeit;

        public ZendaniaIniFile(DateiAbhaengigkeit iniAbhaengigkeit)
            : base(null)
        {
            instanzAbhaengigkeit = iniAbhaengigkeit;
        }

        public override string Get(string section, string key)
        {
			string result;
			// Returns null in safe mode, on a failed read or for an empty value, so the inherited
			// TryGet reports false and falls back to its default.
			Get(section, key, out result);
			return result;
        }

		public override int Get(string section, string key, out string value)
		{
            value = null;
            if (!ZendaniaIniFile.safeMode)
            {
                //proIniDateiLesen
                ManagedWrapper.Parameter[] returnValues = Wrapper.Invoke<short>(NativeClass.step323M, "GetSettingExt", out short returnValue, (int)instanzAbhaengigkeit, AlphaNumeric.ToAlphaNumeric(section, 60), AlphaNumeric.ToAlphaNumeric(key, 60), new String(' ', 256), (short)0, (short)0);
                if (returnValue == 0)
                {
                    string resultValue = AlphaNumeric.FromAlphaNumeric(returnValues[3]);
                    int valueLength = (int)returnValues[4];
                    // The returned buffer is cut to the reported length. For example, length 5 on
                    // a buffer starting with "hello" yields "hello", and length 0 yields null.
                    value = (valueLength > 0) ? resultValue.Substring(0, valueLength) : null;
                }
                // A non-zero code is passed back unchanged, with value left null.
                return returnValue;
            }
            return -1;
        }

		public override void Set(string section, string key, int value)
        {
			Set(section, key, value.ToString());
        }

		public override void Set(string section, string key, string value)
		{
            if (!ZendaniaIniFile.safeMode)
            {
			    // The calls run in a fixed order: the file for this dependency is initialized,
			    // then the section and the entry are inserted, then VerarbAbschliessen ends the
			    // processing for the same dependency.
			    CobolClass.Invoke("IniDatei", "InitializeFile", new CobolParameter<int>((int)instanzAbhaengigkeit, CobolFieldType.Pic_S9_4_Comp_5), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
			    CobolClass.Invoke("IniDatei", "InsertSection", new CobolParameter<string>(section, CobolFieldType.Pic_X_60), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
			    CobolClass.Invoke("IniDatei", "InsertEntry", new CobolParameter<string>(section, CobolFieldType.Pic_X_60), new CobolParameter<string>(key, CobolFieldType.Pic_X_60), new CobolParameter<string>(value, CobolFieldType.Pic_X_256), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
			    CobolClass.Invoke("IniDatei", "VerarbAbschliessen", new CobolParameter<int>((int)instanzAbhaengigkeit, CobolFieldType.Pic_S9_4_Comp_5), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
            }
		}

        public override void Remove(string section)
        {
            // An empty key skips the entry deletion below and leaves status and count at 0, so the
            // whole section is deleted.
            Remove(section, String.Empty);
        }

		public override void Remove(string section, string key)
        {
            if (!ZendaniaIniFile.safeMode)
            {
                CobolClass.Invoke("IniDatei", "InitializeFile", new CobolParameter<int>((int)instanzAbhaengigkeit, CobolFieldType.Pic_S9_4_Comp_5), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
                CobolParameter<int> status = new CobolParameter<int>(0, CobolFieldType.Pic_S9_4_Comp_5);
                CobolParameter<int> mengeEintraegeSectionPos = new CobolParameter<int>(0, CobolFieldType.Pic_S9_4_Comp_5);
                if (!String.IsNullOrEmpty(key))
                {
                    CobolClass.Invoke("IniDatei", "DeleteEntry", new CobolParameter<string>(section, CobolFieldType.Pic_X_60), new CobolParameter<string>(key, CobolFieldType.Pic_X_60), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
                    // After the key is removed, the remaining entries are counted; a count of 0
                    // deletes the section too, so removing the last key of a section removes the
                    // section.
                    CobolClass.Invoke("IniDatei", "GetNEntriesInSection", new CobolParameter<string>(section, CobolFieldType.Pic_X_60), mengeEintraegeSectionPos, status);
                }

                if ((status.Value == 0) && (mengeEintraegeSectionPos.Value == 0))
                {
                    CobolClass.Invoke("IniDatei", "DeleteSection", new CobolParameter<string>(section, CobolFieldType.Pic_X_60), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
                }

                CobolClass.Invoke("IniDatei", "VerarbAbschliessen", new CobolParameter<int>((int)instanzAbhaengigkeit, CobolFieldType.Pic_S9_4_Comp_5), new CobolParameter<int>(CobolFieldType.Pic_S9_4_Comp_5));
            }
        }
    }

    /// <summary>
    /// Diese Klasse dient dazu nur eine Instanz einer ZendaniaIniFile-Klasse je Abhängigkeit zu haben.
    /// </summary>
    public class ZendaniaIniFiles : Dictionary<DateiAbhaengigkeit, IniFile>
	{
        private static ZendaniaIniFiles instance;

        /// <summary>
        /// Builds the shared instance once, before Instance is first read.
        /// </summary>
        static ZendaniaIniFiles()
        {
            instance = new ZendaniaIniFiles();
        }

        /// <summary>
        /// Every construction adds all seven dependencies. Dictionary.Add would throw on a
        /// duplicate, and looking up any other DateiAbhaengigkeit through the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public ZendaniaIniFiles()
        {
            // Alle möglichen Instanzen werden zum Start erzeugt, keine weiteren Instanzen sind erlaubt.
            Add(DateiAbhaengigkeit.Benutzer, new ZendaniaIniFile(DateiAbhaengigkeit.Benutzer));
            Add(DateiAbhaengigkeit.BenutzerUndStation, new ZendaniaIniFile(DateiAbhaengigkeit.BenutzerUndStation));
            Add(DateiAbhaengigkeit.Zendania, new ZendaniaIniFile(DateiAbhaengigkeit.Zendania));
            Add(DateiAbhaengigkeit.Produkt, new ZendaniaIniFile(DateiAbhaengigkeit.Produkt));
            Add(DateiAbhaengigkeit.ProduktUndBenutzer, new ZendaniaIniFile(DateiAbhaengigkeit.ProduktUndBenutzer));
            Add(DateiAbhaengigkeit.Station, new ZendaniaIniFile(DateiAbhaengigkeit.Station));
            Add(DateiAbhaengigkeit.StationUndProdukt, new ZendaniaIniFile(DateiAbhaengigkeit.StationUndProdukt));
        }

        /// <summary>
        /// Es ist nur die Abfrage auf Existenz der Instanz je Abhängigkeit gestattet.
        /// </summary>
        public static ZendaniaIniFiles Instance
        {
            get { return instance; }
        }
    }

}
