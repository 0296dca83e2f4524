/*
 * Wraps a native bookkeeping handle for one fiscal year of a company and exposes that year's
 * identity, dates and many bookkeeping flags. Every constructor first obtains the handle, then
 * Initialize reads the company ID, the one-character year code and the start and end dates from
 * it, and builds the sub-info objects. Each of those objects receives this instance. The
 * expression-bodied properties recompute their value through the native layer on every access;
 * nothing is cached. Static helpers run the same lookups for callers that hold only a handle or
 * IDs, and step to the previous or next year by building new instances. Dispose releases the
 * handle and Stammdaten.
 */
using System;
using System.Collections.Generic;
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;
using Zendania.A21.EBilanzCore.UI.Helpers.Enumerations;

namespace Zendania.A03.Framework.Info
{
	public class WirtschaftsjahrInfo : IDisposable
	{
		public enum MenuepunktExklusiv
		{
			KeineExklusiveSperre = 0,
			AllgemeinExklusiv = 1,
			MandantExklusiv = 2,
			MandantWJExklusiv = 3
		}

		/// <summary>
		/// Set only inside Initialize, from the handle's ID and code lookup; WJKennzeichen is
		/// filled the same way.
		/// </summary>
		public UnternehmensId UnternehmensID { get; private set; }

		public string WJKennzeichen { get; private set; }

		/// <summary>
		/// The handle that nearly every lookup below goes through; Dispose calls Dispose on it if
		/// it is still available.
		/// </summary>
		public NativeObject BuchhaltungsInfoCobol { get; private set; }

		public DateTime DatumBeginn { get; private set; }

		public DateTime DatumEnde { get; private set; }

		/// <summary>
		/// Dispose calls Dispose on whatever object this property holds at that time, so it must
		/// not be null then.
		/// </summary>
		public StammdatenInfo Stammdaten { get; set; }

		public KontenrahmenInfo Kontenrahmen { get; set; }

		public TaxonomieInfo Taxonomie { get; set; }

		public RegisterInfo UnternehmensRegister { get; set; }

		public GeldvorgaengeInfo Geldvorgaenge { get; set; }

		public WirtschaftsjahrPfadInfo Pfade { get; set; }

		public GewinnermittlungsartInfo Gewinnermittlungsart { get; set; }

		/// <summary>
		/// Like every expression-bodied property below, this runs a native call on each read, so
		/// read it once into a local when it is needed repeatedly.
		/// </summary>
		public bool IstOPBuchhaltung => GetKZOPBuchhaltung(BuchhaltungsInfoCobol);

		public short C0725KontenstammdatenRolle => GetC0725KontenstammdatenRolle(BuchhaltungsInfoCobol);

		public short C0711Auswertungsrolle => GetC0711Auswertungsrolle(BuchhaltungsInfoCobol);

		public bool IstFestgeschrieben => GetKZBuchhaltungFestgeschrieben(BuchhaltungsInfoCobol);

		public DateTime? FestschreibungsDatumZeit => GetFestschreibungsDatumZeit(BuchhaltungsInfoCobol);

		public DateTime? FeststellDatumEroeffnungsbilanz => GetFeststellungsdatumEroeffnungsbilanz(BuchhaltungsInfoCobol);

		public DateTime? FeststellDatumJahresabschluss => GetFeststellungsdatumJahresabschluss(BuchhaltungsInfoCobol);

		public bool AlleBuchungenFestgeschrieben => GetAlleBuchungenFestgeschrieben(BuchhaltungsInfoCobol);

		public string B0097BuchungsKZ => GetB0097BuchungsKZ(BuchhaltungsInfoCobol);

		public bool IstAusgetauscht => GetKZAusgetauscht(BuchhaltungsInfoCobol);

		public short B0068RechnungsLegungsArt => GetB0068RechnungsLegungsArt(BuchhaltungsInfoCobol);

		public LegalForm RechtsformGruppeEBilanz => GetC1029RechtsformGruppeEBilanz(BuchhaltungsInfoCobol);

		public List<string> ListeIBAN => GetListeIBAN(BuchhaltungsInfoCobol);

		/// <summary>
		/// Uses the ID and start date instead of the handle: it first resolves the year code for
		/// that start date, then asks the native layer.
		/// </summary>
		public bool IstKomprimiert => GetIstWjKomprimiert(UnternehmensID, DatumBeginn);

		/// <summary>
		/// Decodes the two-character company data field 140 of this company and year.
		/// </summary>
		public EinkunftsArt EinkunftsArt => GetEinkunftsArt(UnternehmensID.ToString(), WJKennzeichen);

		public BesteuerungsArt BesteuerungsArt => GetBesteuerungsArt(BuchhaltungsInfoCobol);

		public WirtschaftsjahrInfo()
		{
			// Uses the currently active bookkeeping. The constructor throws ZendaniaException if
			// none can be created.
			BuchhaltungsInfoCobol = GetBuchhaltungsinfoCobol();
			Initialize();
		}

		/// <summary>
		/// Throws ZendaniaException when no bookkeeping can be opened for this ID and year code.
		/// </summary>
		public WirtschaftsjahrInfo(string unternehmensID, string wjKennzeichen)
		{
			BuchhaltungsInfoCobol = GetBuchhaltungsinfoCobol(unternehmensID, wjKennzeichen);
			Initialize();
		}

		/// <summary>
		/// Disposing the new instance also disposes the given handle.
		/// </summary>
		internal WirtschaftsjahrInfo(NativeObject buchhaltungsInfoCobol)
		{
			BuchhaltungsInfoCobol = buchhaltungsInfoCobol;
			Initialize();
		}

		/// <summary>
		/// With true, the bookkeeping manager is first told to create a new active instance, and
		/// the active handle is fetched afterwards; with false this behaves like the parameterless
		/// constructor.
		/// </summary>
		public WirtschaftsjahrInfo(bool newActiveInstance)
		{
			if (newActiveInstance)
			{
				Wrapper.Invoke<byte>(NativeClass.C0206_BuMan, "createNewActiveInstance", out _);
			}
			BuchhaltungsInfoCobol = GetBuchhaltungsinfoCobol();
			Initialize();
		}

		public override string ToString()
		{
			return $"Unternehmens-ID: {UnternehmensID.ToString().ToUpper()} | WJ-KZ: {WJKennzeichen.ToUpper()} | WJ-Beginn: {DatumBeginn.ToShortDateString()} | WJ-Ende: {DatumEnde.ToShortDateString()}";
		}
		/// <summary>
		/// Erstellt das vorherige Wirtschaftjahr einer WirtschaftjahrInfo.
		/// </summary>
		public WirtschaftsjahrInfo GetVorherigesWJ()
		{
			// Null when the native layer has no previous year for this handle.
			return GetVorherigesWJ(this);
		}

		/// <summary>
		/// Erzeugt eine neue WirtschaftsjahrInfo mit dem nachfolgenden WJ
		/// </summary>
		public WirtschaftsjahrInfo GetNachfolgendesWJ()
		{
			// Null when the native layer has no following year for this handle.
			return GetNachfolgendesWJ(this);
		}

		public object GetUnternehmensAngabe(short id, int laenge)
		{
			// Supplies this year's company ID and code; see the static overload for how the field
			// is read.
			return GetUnternehmensAngabe(UnternehmensID.ToString(), WJKennzeichen, id, laenge);
		}

		public void Dispose()
		{
			// The handle is disposed only while still available, but Stammdaten is disposed
			// unconditionally.
			if (BuchhaltungsInfoCobol.IsAvailable)
			{
				BuchhaltungsInfoCobol.Dispose();
			}
			Stammdaten.Dispose();
		}

		private void Initialize()
		{
			// ID, code and dates are set first, so they are already filled in when each sub-info
			// object below is constructed with this instance.
			SetUnternehmensIDUndKZ();
			SetWJBeginnEnde();
			Stammdaten = new StammdatenInfo(this);
			Kontenrahmen = new KontenrahmenInfo(this);
			Taxonomie = new TaxonomieInfo(this);
			UnternehmensRegister = new RegisterInfo(this);
			Geldvorgaenge = new GeldvorgaengeInfo(this);
			Pfade = new WirtschaftsjahrPfadInfo(this);
			Gewinnermittlungsart = new GewinnermittlungsartInfo(this);
		}

		private void SetUnternehmensIDUndKZ()
		{
			Tuple<string, string> unternehmensIDUndKZ = GetUnternehmensIDUndKZ(BuchhaltungsInfoCobol);
			UnternehmensID = new UnternehmensId(unternehmensIDUndKZ.Item1);
			WJKennzeichen = unternehmensIDUndKZ.Item2;
		}

		private void SetWJBeginnEnde()
		{
			Tuple<DateTime, DateTime> wJBeginnEnde = GetWJBeginnEnde(BuchhaltungsInfoCobol);
			DatumBeginn = wJBeginnEnde.Item1;
			DatumEnde = wJBeginnEnde.Item2;
		}

		public static NativeObject GetBuchhaltungsinfoCobol()
		{
			// Throws instead of returning an unavailable handle, so callers of all three overloads
			// can rely on IsAvailable being true.
			Wrapper.Invoke(NativeClass.C0206_BuMan, "getNewInstance", out NativeObject result);
			if (!result.IsAvailable)
			{
				throw new ZendaniaException(string.Format("Die Buchhaltung konnte nicht erstellt werden."));
			}
			return result;
		}

		public static NativeObject GetBuchhaltungsinfoCobol(string unternehmensID, string wjKennzeichen)
		{
			Wrapper.Invoke(NativeClass.C0206_BuMan, "getNeueInstA", out NativeObject result, unternehmensID, wjKennzeichen);
			if (!result.IsAvailable)
			{
				throw new ZendaniaException($"Die Buchhaltung zu der UnternehmensID({unternehmensID}) und dem WJ-Kennzeichen({wjKennzeichen}) konnte nicht erstellt werden.\n\nEventuell wurde der Betrieb oder das Wirtschaftsjahr bereits komprimiert.");
			}
			return result;
		}

		public static NativeObject GetBuchhaltungsinfoCobol(int beraterNr, int betriebsNr, DateTime wjBeginn)
		{
			// The adviser number goes out as a 6-digit numeric and the business number as a
			// 5-digit numeric, with the start date converted to the native Date type.
			Wrapper.Invoke(NativeClass.C0206_BuMan, "getNeueInstB", out NativeObject result, beraterNr.ToNumeric(6), betriebsNr.ToNumeric(5), (Date)wjBeginn);
			if (!result.IsAvailable)
			{
				throw new ZendaniaException($"Die Buchhaltung zu der BeraterNr ({beraterNr}) / BetriebsNr ({betriebsNr}) und dem WJ-Kennzeichen ({wjBeginn.ToShortDateString()}) konnte nicht erstellt werden.");
			}
			return result;
		}

		public static WirtschaftsjahrInfo GetVorherigesWJ(WirtschaftsjahrInfo wjInfo)
		{
			// The returned previous-year handle is used only to read its ID and code; the new
			// instance then opens its own handle through the string constructor.
			wjInfo.BuchhaltungsInfoCobol.Invoke("getNeueVorhWJInst", out NativeObject result);
			if (result.IsAvailable)
			{
				// The two blank strings of length 4 and 1 are output buffers that receive the
				// company ID and the one-character year code.
				Parameter[] array = result.Invoke("getLfdUntNrUndWjKennung", string.Empty.PadRight(4), string.Empty.PadRight(1));
				return new WirtschaftsjahrInfo((string)array[0], (string)array[1]);
			}
			return null;
		}

		public static WirtschaftsjahrInfo GetVorherigesWJ(NativeObject buchhaltungsInfoCOBOL)
		{
			// Same steps as the overload above, starting from a bare handle.
			buchhaltungsInfoCOBOL.Invoke("getNeueVorhWJInst", out NativeObject result);
			if (result.IsAvailable)
			{
				Parameter[] array = result.Invoke("getLfdUntNrUndWjKennung", string.Empty.PadRight(4), string.Empty.PadRight(1));
				return new WirtschaftsjahrInfo((string)array[0], (string)array[1]);
			}
			return null;
		}

		public static WirtschaftsjahrInfo GetNachfolgendesWJ(WirtschaftsjahrInfo wjInfo)
		{
			wjInfo.BuchhaltungsInfoCobol.Invoke("getNeueNextWjInst", out NativeObject result);
			if (result.IsAvailable)
			{
				Parameter[] array = result.Invoke("getLfdUntNrUndWjKennung", string.Empty.PadRight(4), string.Empty.PadRight(1));
				return new WirtschaftsjahrInfo((string)array[0], (string)array[1]);
			}
			return null;
		}

		public static WirtschaftsjahrInfo GetNachfolgendesWJ(NativeObject buchhaltungsInfoCOBOL)
		{
			// Same steps as the overload above, starting from a bare handle.
			buchhaltungsInfoCOBOL.Invoke("getNeueNextWjInst", out NativeObject result);
			if (result.IsAvailable)
			{
				Parameter[] array = result.Invoke("getLfdUntNrUndWjKennung", string.Empty.PadRight(4), string.Empty.PadRight(1));
				return new WirtschaftsjahrInfo((string)array[0], (string)array[1]);
			}
			return null;
		}

		public static Tuple<string, string> GetUnternehmensIDUndKZ(NativeObject buchhaltungsInfoCobol)
		{
			Parameter[] array = buchhaltungsInfoCobol.Invoke("getLfdUntNrUndWjKennung", string.Empty.PadRight(4), string.Empty.PadRight(1));
			return new Tuple<string, string>((string)array[0], (string)array[1]);
		}

		public static Tuple<DateTime, DateTime> GetWJBeginnEnde(NativeObject buchhaltungsInfoCobol)
		{
			// The two empty Date values are filled by the call with the year's start and end
			// dates.
			Parameter[] array = buchhaltungsInfoCobol.Invoke("GetWjBeginnEnde", new Date(), new Date());
			Date beginn = (Date)array[0];
			Date ende = (Date)array[1];
			return new Tuple<DateTime, DateTime>((DateTime)beginn, (DateTime)ende);
		}

		public static DateTime? GetWjBeginn(UnternehmensId id, string wjKennzeichen)
		{
			// Only a code of exactly one character is sent to the native layer; any other length
			// returns null without a call.
			if (wjKennzeichen != string.Empty && wjKennzeichen.Length == 1)
			{
				Wrapper.Invoke(NativeClass.C0167_BuBenutzer, "GetWjBeginn", out Date result, id.ToString(), wjKennzeichen.ToAlphaNumeric(1));
				return (DateTime)result;
			}
			return null;
		}

		public static bool GetKZOPBuchhaltung(NativeObject buchhaltungsInfoCobol)
		{
			// Any non-zero byte counts as true; the same rule holds for GetKZAusgetauscht.
			buchhaltungsInfoCobol.Invoke("istOPBetrieb", out sbyte result);
			if (result != 0)
			{
				return true;
			}
			return false;
		}

		public static short GetC0725KontenstammdatenRolle(NativeObject buchhaltungsInfoCobol)
		{
			buchhaltungsInfoCobol.Invoke("GetC0725Rolle", out short result);
			return result;
		}

		public static short GetC0711Auswertungsrolle(NativeObject buchhaltungsInfoCobol)
		{
			Parameter[] array = new Parameter[1] { (short)0 };
			// The zero is an output slot; the role comes back as the first returned parameter.
			return Convert.ToInt16(buchhaltungsInfoCobol.Invoke("getAuswertungsrolle", array)[0].Value);
		}

		public static bool GetKZBuchhaltungFestgeschrieben(NativeObject buchhaltungsInfoCobol)
		{
			Wrapper.Invoke(NativeClass.C0334_Buhfestschreibung, "GetFestschreibungneu", out short result, buchhaltungsInfoCobol);
			if (result != 0)
			{
				return true;
			}
			return false;
		}

		public static DateTime? GetFestschreibungsDatumZeit(NativeObject buchhaltungsInfoCobol)
		{
			Parameter[] parameters = new Parameter[3]
			{
				buchhaltungsInfoCobol,
				new Date(),
				new Time()
			};
			// The return value is discarded; the date and time are read back from parameter slots
			// 1 and 2.
			Wrapper.Invoke(NativeClass.C0334_Buhfestschreibung, "GetFestschreibeDatumZeit", out short _, parameters);
			Date? date = (Date)parameters[1];
			Time? time = (Time)parameters[2];
			// A second native call decides whether the date is meaningful; when the books are not
			// locked, the date and time just read are dropped and null is returned.
			if (!GetKZBuchhaltungFestgeschrieben(buchhaltungsInfoCobol))
			{
				return null;
			}
			// Built to whole seconds; the native Time contributes only hours, minutes and seconds.
			return new DateTime(date.Value.Year, date.Value.Month, date.Value.Day, time.Value.Hour, time.Value.Minute, time.Value.Second);
		}

		public static DateTime? GetFeststellungsdatumEroeffnungsbilanz(NativeObject buchhaltungsInfoCobol)
		{
			// Role 1 here and role 2 in the next method select which determination is queried.
			return GetBuchhaltungFeststellung(buchhaltungsInfoCobol, 1).Item2;
		}

		public static DateTime? GetFeststellungsdatumJahresabschluss(NativeObject buchhaltungsInfoCobol)
		{
			return GetBuchhaltungFeststellung(buchhaltungsInfoCobol, 2).Item2;
		}

		public static Tuple<bool, DateTime?> GetBuchhaltungFeststellung(NativeObject buchhaltungsInfoCobol, int rolle)
		{
			Parameter[] array = new Parameter[4]
			{
				buchhaltungsInfoCobol,
				rolle,
				string.Empty.PadRight(1),
				new Date()
			};
			// Slot 2 receives a one-character flag and slot 3 a date, e.g. "J" plus a date yields
			// (true, that date), while any other flag yields (false, null) and the date slot is
			// ignored.
			Wrapper.Invoke(NativeClass.C2354_Bu_Lock, "DatenAbholen", array);
			bool festgestellt = (string)array[2] == "J";
			DateTime? result = (festgestellt ? ((Date?)(Date)array[3]) : ((Date?)null));
			return new Tuple<bool, DateTime?>(item1: festgestellt, result);
		}

		public static bool GetAlleBuchungenFestgeschrieben(NativeObject buchhaltungsInfoCobol)
		{
			// A temporary checker object is created for the handle, asked once and disposed; only
			// the value 1 counts as true.
			Wrapper.Invoke(NativeClass.C2098_BuhPruefungFestschr, "New", out NativeObject pruefung, buchhaltungsInfoCobol);
			pruefung.Invoke("AlleFestgeschrieben", out short alleFestgeschrieben);
			pruefung.Dispose();
			return alleFestgeschrieben == 1;
		}

		public static string GetB0097BuchungsKZ(NativeObject buchhaltungsInfoCobol)
		{
			buchhaltungsInfoCobol.Invoke("GetB0097BuchungsKZ", out string result);
			return result;
		}

		public static bool GetKZAusgetauscht(NativeObject buchhaltungsInfoCobol)
		{
			buchhaltungsInfoCobol.Invoke("GetBuchhAusgetauscht", out sbyte result);
			if (result != 0)
			{
				return true;
			}
			return false;
		}

		public static short GetB0068RechnungsLegungsArt(NativeObject buchhaltungsInfoCobol)
		{
			buchhaltungsInfoCobol.Invoke("getB0068RechnLegArt", out short result);
			return result;
		}

		public static LegalForm GetC1029RechtsformGruppeEBilanz(NativeObject buchhaltungsInfoCobol)
		{
			short c0941Rechtsform = RechtsformInfo.GetC0941Rechtsform(buchhaltungsInfoCobol);
			Wrapper.Invoke(NativeClass.C0435_Ebilpattern, "GetRefoGruppeEBilanz", out short result, c0941Rechtsform);
			// Codes 1, 2 and 3 map to three groups; every other code, including 0, falls back to
			// the same group as 1.
			return result switch
			{
				1 => LegalForm.Individuel, 
				3 => LegalForm.Kapitalistisch, 
				2 => LegalForm.CoopPublicEntity, 
				_ => LegalForm.Individuel, 
			};
		}

		public static List<string> GetListeIBAN(NativeObject buchhaltungsInfoCobol)
		{
			List<string> list = new List<string>();
			// When the collection is unavailable, the result is an empty list.
			Wrapper.Invoke(NativeClass.C0437_EbilIBAN, "NewIBANCollection", out NativeObject ibanCollection, buchhaltungsInfoCobol);
			if (ibanCollection.IsAvailable)
			{
				ibanCollection.Invoke("size", out int anzahl);
				if (anzahl > 0)
				{
					// The native collection is 1-based, so indexes run from 1 to anzahl inclusive.
					for (int i = 1; i <= anzahl; i++)
					{
						ibanCollection.Invoke("at", out NativeObject ibanEintrag, i);
						ibanEintrag.Invoke("getvaluez", out string iban);
						list.Add(iban);
					}
					// Reached only when the collection held at least one entry.
					ibanCollection.Invoke("deepFinalize");
				}
			}
			return list;
		}

		public static bool GetIstWjKomprimiert(UnternehmensId unternehmensID, DateTime wjBeginn)
		{
			// If no year starts on wjBeginn, this is an empty string and that is passed on
			// unchanged.
			string wjKennzeichen = GetWjKennzeichen(unternehmensID, wjBeginn);
			Wrapper.Invoke(NativeClass.C0214_BuInfoProgs, "IstWjKomprimiert", out int result, unternehmensID.ToString(), wjKennzeichen);
			// Only the result code 1 means compressed.
			if (result != 1)
			{
				return false;
			}
			return true;
		}

		public static string GetWjKennzeichen(UnternehmensId unternehmensID, DateTime wjBeginn)
		{
			string wjKennung = string.Empty;
			Tuple<int, int> beraterBetriebsNr = UnternehmensInfo.GetBeraterBetriebsNr(unternehmensID);
			// Numbers are zero-padded, e.g. adviser 123 becomes "000123" and business 45 becomes
			// "00045"; a code is returned only when the year exists and the code is exactly one
			// non-blank character.
			if (GetExistiertWJ(beraterBetriebsNr.Item1.ToString("000000"), beraterBetriebsNr.Item2.ToString("00000"), wjBeginn, ref wjKennung) && wjKennung.Trim() != string.Empty && wjKennung.Length == 1)
			{
				return wjKennung;
			}
			return string.Empty;
		}

		public static bool GetExistiertWJ(string beraterNr, string betriebsNr, DateTime wjbeginn, ref string wjkennung)
		{
			string leereKennung = string.Empty;
			// The fourth argument is a one-character in/out slot that the call fills with the year
			// code.
			Parameter[] array = Wrapper.Invoke(NativeClass.C0214_BuInfoProgs, "ExistiertWj1", out int existiertCode, beraterNr, betriebsNr, (Date)wjbeginn, leereKennung.ToAlphaNumeric(1));
			// wjkennung is overwritten even when the year does not exist.
			wjkennung = (string)array[3];
			if (existiertCode != 1)
			{
				return false;
			}
			return true;
		}

		public static DateTime GetJuengstesWJ(int beraterNr, int betriebsNr)
		{
			try
			{
				Wrapper.Invoke(NativeClass.C0167_BuBenutzer, "GetJuengstesWj", out Date result, beraterNr.ToNumeric(6), betriebsNr.ToNumeric(5));
				return (DateTime)result;
			}
			catch
			{
				// Any exception from the native call is swallowed, and callers receive
				// DateTime.MinValue instead.
				return DateTime.MinValue;
			}
		}

		public static EinkunftsArt GetEinkunftsArt(string unternehmensID, string wjKZ)
		{
			// Field 140 is read as two characters; codes "05", "06" and any other value map to
			// None.
			switch (GetUnternehmensAngabe(unternehmensID, wjKZ, 140, 2).ToString())
			{
			case "01":
				return EinkunftsArt.LandForstWirtschaft;
			case "02":
				return EinkunftsArt.Gewerbe;
			case "03":
				return EinkunftsArt.Selbststaendig;
			case "04":
				return EinkunftsArt.VermietungVerpachtung;
			case "07":
				return EinkunftsArt.Sonstiges;
			default:
				return EinkunftsArt.None;
			}
		}

		public static BesteuerungsArt GetBesteuerungsArt(NativeObject buchhaltungsInfoCobol)
		{
			Wrapper.Invoke(NativeClass.C0924_Busie02BesteuerArtEr, "new", out NativeObject besteuerungsartErmittler);
			BesteuerungsArt besteuerungsArt = BesteuerungsArt.None;
			// If the calculator object is unavailable, None is returned without touching the
			// handle.
			if (besteuerungsartErmittler != null && besteuerungsartErmittler.IsAvailable)
			{
				Parameter[] array = buchhaltungsInfoCobol.Invoke("GetWjBeginnEnde", new Date(), new Date());
				Date wjBeginn = (Date)array[0];
				Date wjEnde = (Date)array[1];
				// The calculation runs first over the year's start and end dates; the check below
				// then returns the resulting type as text.
				besteuerungsartErmittler.Invoke("ErmittelnBesteuerungsart", buchhaltungsInfoCobol, wjBeginn, wjEnde);
				besteuerungsartErmittler.Invoke("PruefenBesteuerungsart", out string besteuerungsartText, wjEnde);
				// The text must be numeric, because Convert.ToInt32 throws FormatException
				// otherwise; the number is cast straight to the enum.
				besteuerungsArt = (BesteuerungsArt)Convert.ToInt32(besteuerungsartText);
			}
			return besteuerungsArt;
		}

		public static object GetUnternehmensAngabe(string unternehmensID, string wjKZ, short id, int laenge)
		{
			// The company ID is sent as 4 alphanumeric characters and the year code as 1.
			Wrapper.Invoke(NativeClass.C1610_BuinfoIadr, "New", out NativeObject felderZugriff, unternehmensID.ToAlphaNumeric(4), wjKZ.ToAlphaNumeric(1));
			byte[] buffer = new byte[laenge];
			felderZugriff.Invoke("GetFeld", out IntPtr feldPtr, id);
			// Copies exactly laenge bytes from the native field, so laenge must not exceed the
			// field's size.
			System.Runtime.InteropServices.Marshal.Copy(feldPtr, buffer, 0, laenge);
			// Decoded with the system default code page and cut at the first NUL, e.g. the bytes
			// of "01" with length 2 give "01".
			string feldWert = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0];
			felderZugriff.Dispose();
			return feldWert;
		}

		/// <summary>
		/// Gibt an, ob ein C-Class im aktuellen Wirtschaftsjahr registriert ist.
		/// </summary>
		public static bool IsVCRegisteredInWirtschaftsjahr(NativeObject buchhaltungsInfoCobol, string className)
		{
			// The class name is padded to 8 characters; any result above zero counts as
			// registered.
			Wrapper.Invoke(NativeClass.C0206_BuMan, "istVCRegistrFuerBuchhUSession2", out int result, className.PadRight(8), buchhaltungsInfoCobol);
			if (result <= 0)
			{
				return false;
			}
			return true;
		}

		public static MPMenuepunktInfo IstMPMenuepunktOffen(string className, WirtschaftsjahrInfo wirtschaftsjahrInfo, bool inBetriebWJGeoffnet = false)
		{
			// Starts as "not open" with an empty UserInfo, which is what returns when no window
			// matches.
			MPMenuepunktInfo result = new MPMenuepunktInfo
			{
				IstMenupunktOffenMP = false,
				UserInfo = default(UserInfo)
			};
			Wrapper.Invoke(NativeClass.C1630_Regpasscode, "getRegOpenWindows", out NativeObject result2);
			if (result2.IsAvailable)
			{
				result2.Invoke("Size", out int result3);
				for (int i = 1; i <= result3; i++)
				{
					result2.Invoke("At", out NativeObject result4, i);
					result4.Invoke("getVCClassname", out string result5);
					// Both names are padded to 8 characters before comparing, so trailing blanks
					// do not matter.
					if (!(result5.PadRight(8) == className.PadRight(8)))
					{
						continue;
					}
					result4.Invoke("GetUserInfo", out UserInfo result6);
					// With the flag set, a window matches only if its client number and year code
					// equal this year's company ID and code.
					if (inBetriebWJGeoffnet)
					{
						string s = Zendania.A03.ManagedWrapper.Structures.AlphaNumeric.FromAlphaNumeric(result6.B0349MandantenNr);
						string s2 = Zendania.A03.ManagedWrapper.Structures.AlphaNumeric.FromAlphaNumeric(result6.B0342WJKennzeichen);
						if (!(s == Convert.ToString(wirtschaftsjahrInfo.UnternehmensID)) || !(s2 == wirtschaftsjahrInfo.WJKennzeichen))
						{
							continue;
						}
					}
					// Returns at the first match; the finalize step below runs only when no window
					// matched.
					result.IstMenupunktOffenMP = true;
					result.UserInfo = result6;
					return result;
				}
			}
			if (result2.IsAvailable)
			{
				result2.Invoke("deepfinalize", out result2);
			}
			return result;
		}
	}
}
