using System;
using System.Runtime.InteropServices;
using Zendania.A03.ManagedWrapper;
using Structures = Zendania.A03.ManagedWrapper.Structures;

namespace Zendania.A03.Framework.Static;

/// <summary>
/// Die Klasse enthält Methoden zur Kontenerfassung.
/// </summary>
public static class Kontenerfassung
{
    /// <summary>
    /// Die Methode fragt die Kontodaten lt. der übergebenen Kontonummer ab und übergibt diese in das ausgehende <code>kontodaten</code>.
    /// Falls das Konto noch nicht existiert, kann es über <code>kontoErstellen</code> angelegt werden.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche den Wirtschaftsjahr-Container enthält.</param>
    /// <param name="nummer">Die zu suchende oder neuanzulegende Kontonummer.</param>
    /// <param name="kontoErstellen">Erstellt ein Konto mit der Nummer, falls dieses nicht vorhanden ist.</param>
    /// <param name="kontodaten">Die Kontodaten, die aus der internen Anwendung abgefragt oder neu angelegt wurden.</param>
    /// <returns><code>true</code>, wenn die Kontodaten vorhanden waren oder die Suche erfolgreich war; ansonsten <code>false</code>.</returns>
    public static bool TryGetKontodaten(Info.UnternehmensInfo unternehmensInfo, string nummer, bool kontoErstellen, out Kontodaten kontodaten)
    {
        // The company overloads always use the current fiscal year.
        return TryGetKontodaten(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, nummer, kontoErstellen, out kontodaten);
    }

    /// <summary>
    /// Die Methode fragt die Kontodaten lt. der übergebenen Kontonummer ab und übergibt diese in das ausgehende <code>kontodaten</code>.
    /// Falls das Konto noch nicht existiert, kann es über <code>kontoErstellen</code> angelegt werden.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="nummer">Die zu suchende oder neuanzulegende Kontonummer.</param>
    /// <param name="kontoErstellen">Erstellt ein Konto mit der Nummer, falls dieses nicht vorhanden ist.</param>
    /// <param name="kontodaten">Die Kontodaten, die aus der internen Anwendung abgefragt oder neu angelegt wurden.</param>
    /// <returns><code>true</code>, wenn die Kontodaten vorhanden waren oder die Suche erfolgreich war; ansonsten <code>false</code>.</returns>
    public static bool TryGetKontodaten(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, string nummer, bool kontoErstellen, out Kontodaten kontodaten)
    {
        return TryGetKontodaten(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, nummer, kontoErstellen, out kontodaten);
    }

    /// <summary>
    /// Die Methode fragt die Kontodaten lt. der übergebenen Kontonummer ab und übergibt diese in das ausgehende <code>kontodaten</code>.
    /// Falls das Konto noch nicht existiert, kann es über <code>kontoErstellen</code> angelegt werden.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="nummer">Die zu suchende oder neuanzulegende Kontonummer.</param>
    /// <param name="kontoErstellen">Erstellt ein Konto mit der Nummer, falls dieses nicht vorhanden ist.</param>
    /// <param name="kontodaten">Die Kontodaten, die aus der internen Anwendung abgefragt oder neu angelegt wurden.</param>
    /// <returns><code>true</code>, wenn die Kontodaten vorhanden waren oder die Suche erfolgreich war; ansonsten <code>false</code>.</returns>
    public static bool TryGetKontodaten(NativeObject buchhaltungsInfoCobol, string nummer, bool kontoErstellen, out Kontodaten kontodaten)
    {
        // kontodaten is always assigned, so callers get an empty instance when false is returned.
        kontodaten = new Kontodaten();

        if (!string.IsNullOrEmpty(nummer))
        {
            // Order and widths must match the native signature: accounting object, account number
            // padded to 18 characters, create flag as short, output structure.
            Parameter[] invokeParameters = new Parameter[]
            {
                buchhaltungsInfoCobol,
                Structures.AlphaNumeric.ToAlphaNumeric(nummer, 18, ' '), // Kontonummer
                Convert.ToInt16(kontoErstellen), // Kontoanlegen
				kontodaten
            };
            // Status 0 means success; any other status leaves kontodaten as the empty instance
            // from the start.
            Wrapper.Invoke(NativeClass.Pr1, "KontenEingabePruefen", ref invokeParameters, out short status);

            if (0 == status)
            {
                // The native side writes the account data into entry 3 of the array passed by
                // reference.
                kontodaten = (Kontodaten)invokeParameters[3];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Die Methode fragt die Kontodaten lt. der übergebenen Kontonummer ab und übergibt diese in das ausgehende <code>kontodaten</code>.
    /// Falls das Konto noch nicht existiert, kann es über <code>kontoErstellen</code> angelegt werden.
    /// Operiert auf die Bilanzkonten.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="nummer">Die zu suchende oder neuanzulegende Kontonummer.</param>
    /// <param name="kontoErstellen">Erstellt ein Konto mit der Nummer, falls dieses nicht vorhanden ist.</param>
    /// <param name="kontodaten">Die Kontodaten, die aus der internen Anwendung abgefragt oder neu angelegt wurden.</param>
    /// <returns><code>true</code>, wenn die Kontodaten vorhanden waren oder die Suche erfolgreich war; ansonsten <code>false</code>.</returns>
    public static bool TryGetKontodatenBilanz(NativeObject buchhaltungsInfoCobol, string nummer, bool kontoErstellen, out Kontodaten kontodaten)
    {
        kontodaten = new Kontodaten();

        if (!string.IsNullOrEmpty(nummer))
        {
            Parameter[] invokeParameters = new Parameter[]
            {
                buchhaltungsInfoCobol,
                Structures.AlphaNumeric.ToAlphaNumeric(nummer, 18, ' '), // Kontonummer
                Convert.ToInt16(kontoErstellen), // Kontoanlegen
				kontodaten
            };
            // Same layout as the general account check, but a different native method is called,
            // so only balance sheet accounts are checked here.
            Wrapper.Invoke(NativeClass.Pr1, "BilanzkontenEingabePruefen", ref invokeParameters, out short status);

            if (0 == status)
            {
                kontodaten = (Kontodaten)invokeParameters[3];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Die Methode fragt die Kostenstellendaten lt. der übergebenen Nummer ab und übergibt diese in das ausgehende <code>kStDaten</code>.
    /// Falls die Kostenstelle noch nicht existiert, kann sie über <code>kontoErstellen</code> angelegt werden.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche den Wirtschaftsjahr-Container enthält.</param>
    /// <param name="nummer">Die zu suchende oder neuanzulegende Nummer.</param>
    /// <param name="kontoErstellen">Erstellt eine Kostenstelle mit der Nummer, falls diese nicht vorhanden ist.</param>
    /// <param name="kStDaten">Die Kostenstellendaten, die aus der internen Anwendung abgefragt oder neu angelegt wurden.</param>
    /// <returns><code>true</code>, wenn die Kostenstellendaten vorhanden waren oder die Suche erfolgreich war; ansonsten <code>false</code>.</returns>
    public static bool TryGetKostenstellenDaten(Info.UnternehmensInfo unternehmensInfo, string nummer, bool kontoErstellen, out Kostenstellendaten kStDaten)
    {
        return TryGetKostenstellenDaten(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, nummer, kontoErstellen, out kStDaten);
    }

    /// <summary>
    /// Die Methode fragt die Kostenstellendaten lt. der übergebenen Nummer ab und übergibt diese in das ausgehende <code>kStDaten</code>.
    /// Falls die Kostenstelle noch nicht existiert, kann sie über <code>kontoErstellen</code> angelegt werden.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="nummer">Die zu suchende oder neuanzulegende Nummer.</param>
    /// <param name="kontoErstellen">Erstellt eine Kostenstelle mit der Nummer, falls diese nicht vorhanden ist.</param>
    /// <param name="kStDaten">Die Kostenstellendaten, die aus der internen Anwendung abgefragt oder neu angelegt wurden.</param>
    /// <returns><code>true</code>, wenn die Kostenstellendaten vorhanden waren oder die Suche erfolgreich war; ansonsten <code>false</code>.</returns>
    public static bool TryGetKostenstellenDaten(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, string nummer, bool kontoErstellen, out Kostenstellendaten kStDaten)
    {
        return TryGetKostenstellenDaten(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, nummer, kontoErstellen, out kStDaten);
    }

    /// <summary>
    /// Die Methode fragt die Kostenstellendaten lt. der übergebenen Nummer ab und übergibt diese in das ausgehende <code>kStDaten</code>.
    /// Falls die Kostenstelle noch nicht existiert, kann sie über <code>kontoErstellen</code> angelegt werden.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="nummer">Die zu suchende oder neuanzulegende Nummer.</param>
    /// <param name="kontoErstellen">Erstellt eine Kostenstelle mit der Nummer, falls diese nicht vorhanden ist.</param>
    /// <param name="kStDaten">Die Kostenstellendaten, die aus der internen Anwendung abgefragt oder neu angelegt wurden.</param>
    /// <returns><code>true</code>, wenn die Kostenstellendaten vorhanden waren oder die Suche erfolgreich war; ansonsten <code>false</code>.</returns>
    public static bool TryGetKostenstellenDaten(NativeObject buchhaltungsInfoCobol, string nummer, bool kontoErstellen, out Kostenstellendaten kStDaten)
    {
        // An empty structure is assigned first so the out parameter is always set, even when the
        // number is null or empty or the call fails.
        kStDaten = new Kostenstellendaten();

        if (!string.IsNullOrEmpty(nummer))
        {
            // The number is padded to 18 characters with blanks, the same fixed width the account
            // lookups use; the create flag is sent as a short 0 or 1.
            Parameter[] invokeParameters = new Parameter[]
            {
                buchhaltungsInfoCobol,
                Structures.AlphaNumeric.ToAlphaNumeric(nummer, 18, ' '), // Nummer
                Convert.ToInt16(kontoErstellen), // Kontoanlegen
				kStDaten
            };
            Wrapper.Invoke(NativeClass.Pr1, "KSTEingabePruefen", ref invokeParameters, out short status);

            if (0 == status)
            {
                // The filled structure is taken from index 3 because the native method returns it
                // in the fourth array entry.
                kStDaten = (Kostenstellendaten)invokeParameters[3];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Die Methode fragt die Kostenplatzdaten lt. der übergebenen Nummer ab und übergibt die Bezeichnung in das ausgehende <code>kSt2Bez</code>.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche den Wirtschaftsjahr-Container enthält.</param>
    /// <param name="nummer">Die zu suchende Nummer.</param>
    /// <param name="kSt2Bez">Die Bezeichnung des Kostenplatzes, die aus der internen Anwendung abgefragt wurde.</param>
    /// <returns><code>true</code>, wenn die Kostenplatzdaten vorhanden waren; ansonsten <code>false</code>.</returns>
    public static bool TryGetKostenplatzDaten(Info.UnternehmensInfo unternehmensInfo, string nummer, out string kSt2Bez)
    {
        return TryGetKostenplatzDaten(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, nummer, out kSt2Bez);
    }

    /// <summary>
    /// Die Methode fragt die Kostenplatzdaten lt. der übergebenen Nummer ab und übergibt die Bezeichnung in das ausgehende <code>kSt2Bez</code>.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="nummer">Die zu suchende Nummer.</param>
    /// <param name="kSt2Bez">Die Bezeichnung des Kostenplatzes, die aus der internen Anwendung abgefragt wurde.</param>
    /// <returns><code>true</code>, wenn die Kostenplatzdaten vorhanden waren; ansonsten <code>false</code>.</returns>
    public static bool TryGetKostenplatzDaten(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, string nummer, out string kSt2Bez)
    {
        return TryGetKostenplatzDaten(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, nummer, out kSt2Bez);
    }

    /// <summary>
    /// Die Methode fragt die Kostenplatzdaten lt. der übergebenen Nummer ab und übergibt die Bezeichnung in das ausgehende <code>kSt2Bez</code>.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="nummer">Die zu suchende Nummer.</param>
    /// <param name="kSt2Bez">Die Bezeichnung des Kostenplatzes, die aus der internen Anwendung abgefragt wurde.</param>
    /// <returns><code>true</code>, wenn die Kostenplatzdaten vorhanden waren; ansonsten <code>false</code>.</returns>
    public static bool TryGetKostenplatzDaten(NativeObject buchhaltungsInfoCobol, string nummer, out string kSt2Bez)
    {
        // On every failure path, including a null or empty number, the description stays an empty
        // string.
        kSt2Bez = string.Empty;

        if (!string.IsNullOrEmpty(nummer))
        {
            // The number is padded to three characters and the description slot to 60 blank
            // characters; the native core writes the description into the third entry.
            Parameter[] invokeParameters = new Parameter[]
            {
                buchhaltungsInfoCobol,
                Structures.AlphaNumeric.ToAlphaNumeric(nummer, 3, ' '),
                Structures.AlphaNumeric.ToAlphaNumeric(kSt2Bez, 60, ' ')
            };
            Wrapper.Invoke(NativeClass.Pr1, "KSt2EingabePruefen", ref invokeParameters, out short status);

            if (0 == status)
            {
                // The result is read from the parameter array, not from kSt2Bez, which is still
                // empty at this point.
                kSt2Bez = Structures.AlphaNumeric.FromAlphaNumeric(invokeParameters[2]);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Die Methode fragt die Umsatzsteuerdaten lt. der übergebenen Nummer ab und übergibt diese in das ausgehende <code>bezeichnung</code>.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche den Wirtschaftsjahr-Container enthält.</param>
    /// <param name="nummer">Die zu suchende Nummer.</param>
    /// <param name="bezeichnung">Die Nummer und die Bezeichnung des Umsatzsteuerschlüssels.</param>
    /// <returns><code>true</code>, wenn die Umsatzsteuerdaten vorhanden waren; ansonsten <code>false</code>.</returns>
    public static bool TryGetUmsatzsteuerDaten(Info.UnternehmensInfo unternehmensInfo, string nummer, out string bezeichnung)
    {
        return TryGetUmsatzsteuerDaten(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, nummer, out bezeichnung);
    }

    /// <summary>
    /// Die Methode fragt die Umsatzsteuerdaten lt. der übergebenen Nummer ab und übergibt diese in das ausgehende <code>bezeichnung</code>.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="nummer">Die zu suchende Nummer.</param>
    /// <param name="bezeichnung">Die Nummer und die Bezeichnung des Umsatzsteuerschlüssels.</param>
    /// <returns><code>true</code>, wenn die Umsatzsteuerdaten vorhanden waren; ansonsten <code>false</code>.</returns>
    public static bool TryGetUmsatzsteuerDaten(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, string nummer, out string bezeichnung)
    {
        return TryGetUmsatzsteuerDaten(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, nummer, out bezeichnung);
    }

    /// <summary>
    /// Die Methode fragt die Umsatzsteuerdaten lt. der übergebenen Nummer ab und übergibt diese in das ausgehende <code>bezeichnung</code>.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="nummer">Die zu suchende Nummer.</param>
    /// <param name="bezeichnung">Die Nummer und die Bezeichnung des Umsatzsteuerschlüssels.</param>
    /// <returns><code>true</code>, wenn die Umsatzsteuerdaten vorhanden waren; ansonsten <code>false</code>.</returns>
    public static bool TryGetUmsatzsteuerDaten(NativeObject buchhaltungsInfoCobol, string nummer, out string bezeichnung)
    {
        // The 50-character buffer starts blank so that a failed lookup still produces a
        // well-defined text for the description below.
        char[] ust = Structures.AlphaNumeric.ToAlphaNumeric(string.Empty, 50);
        var ok = false;

        // The code must parse as int because it is passed as a four-digit numeric field; text like
        // "A1" returns false without calling the native core.
        if (!string.IsNullOrEmpty(nummer) && int.TryParse(nummer, out var code))
        {
            Parameter[] invokeParameters = new Parameter[]
            {
                buchhaltungsInfoCobol,
                Structures.Numeric.ToNumeric(code, 4),
                ust
            };
            Wrapper.Invoke(NativeClass.Pr1, "UStEingabePruefen", ref invokeParameters, out short status);

            if (0 == status)
            {
                // On success the native side has replaced the buffer, so it is read back from
                // index 2 rather than from the local variable.
                ust = (char[])invokeParameters[2];
                ok = true;
            }
        }
        // The description is built even on failure: then it is just the number, such as "19", and
        // the trim removes the trailing blank. On success it is the number followed by the native
        // text, for example "19 " plus the description.
        bezeichnung = $"{nummer} {Structures.AlphaNumeric.FromAlphaNumeric(ust)}".Trim();
        return ok;
    }

    /// <summary>
    /// Turns a window handle into a native GUI object to use as dialog parent. ToInt32 throws
    /// OverflowException on a 64-bit process if the handle does not fit into 32 bits.
    /// </summary>
    public static NativeObject GetUnmanagedGuiObject(this IntPtr value)
    {
        // The native side takes the handle as a 32-bit int.
        Wrapper.Invoke(NativeClass.GuiObject, "FromHandle", out NativeObject guiObject, value.ToInt32());
        return guiObject;
    }

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser auf, der die Kontonummern von 1000 bis 9000 anzeigt.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle) =>
        AnzeigenKontoauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, new Selection(1000, 9000));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser auf, der die Kontonummern von 1000 bis 9000 anzeigt.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle) =>
        AnzeigenKontoauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, new Selection(1000, 9000));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser auf, der die Kontonummern von 1000 bis 9000 anzeigt.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(NativeObject buchhaltungsInfoCobol, nint handle) =>
        AnzeigenKontoauswahl(buchhaltungsInfoCobol, handle, new Selection(1000, 9000));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser auf, der die Kontonummern von <code>from</code> bis <code>to</code> anzeigt.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <param name="from">Die Kontonummer, ab der die Kontonummern im Browser gelistet werden.</param>
    /// <param name="to">Die Kontonummer, bis zu der die KOntonummern im Browser gelistet werden.</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle, short from, short to) =>
        AnzeigenKontoauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, new Selection(from, to));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser auf, der die Kontonummern von <code>from</code> bis <code>to</code> anzeigt.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <param name="from">Die Kontonummer, ab der die Kontonummern im Browser gelistet werden.</param>
    /// <param name="to">Die Kontonummer, bis zu der die KOntonummern im Browser gelistet werden.</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle, short from, short to) =>
        AnzeigenKontoauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, new Selection(from, to));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser der COBOL-Anwendung auf, der die Konten von <code>from</code> bis <code>to</code> anzeigt.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="from">Die Kontonummer, ab der die Kontonummern im Browser gelistet werden.</param>
    /// <param name="to">Die Kontonummer, bis zu der die KOntonummern im Browser gelistet werden.</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(NativeObject buchhaltungsInfoCobol, nint handle, short from, short to) =>
        AnzeigenKontoauswahl(buchhaltungsInfoCobol, handle, new Selection(from, to));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser der COBOL-Anwendung auf, der die Konten-Nummern der übergebenen Kontoart <code>kontoart</code> enthält.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="kontoart">Die Kontoart (es wird 'from' und 'to' mit der Kontoart befüllt).</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle, Globals.C0472Kontoart kontoart) =>
        AnzeigenKontoauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, new Selection(Convert.ToInt16(kontoart), Convert.ToInt16(kontoart)));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser der COBOL-Anwendung auf, der die Konten-Nummern der übergebenen Kontoart <code>kontoart</code> enthält.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="kontoart">Die Kontoart (es wird 'from' und 'to' mit der Kontoart befüllt).</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle, Globals.C0472Kontoart kontoart) =>
        AnzeigenKontoauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, new Selection(Convert.ToInt16(kontoart), Convert.ToInt16(kontoart)));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser der COBOL-Anwendung auf, der die Konten-Nummern der übergebenen Kontoart <code>kontoart</code> enthält.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="kontoart">Die Kontoart (es wird 'from' und 'to' mit der Kontoart befüllt).</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(NativeObject buchhaltungsInfoCobol, nint handle, Globals.C0472Kontoart kontoart) =>
        AnzeigenKontoauswahl(buchhaltungsInfoCobol, handle, new Selection(Convert.ToInt16(kontoart), Convert.ToInt16(kontoart)));

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser der COBOL-Anwendung auf, der die Konten-Nummern der übergebenen Selektionen enthält.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="selections">Die Selektionen, deren Konten angezeigt werden</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle, params Selection[] selections) =>
        AnzeigenKontoauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, selections);

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser der COBOL-Anwendung auf, der die Konten-Nummern der übergebenen Selektionen enthält.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="selections">Die Selektionen, deren Konten angezeigt werden</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle, params Selection[] selections) =>
        AnzeigenKontoauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, selections);

    /// <summary>
    /// Die Methode ruft den Kontoauswahlbrowser der COBOL-Anwendung auf, der die Konten-Nummern der übergebenen Selektionen enthält.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="selections">Die Selektionen, deren Konten angezeigt werden</param>
    /// <returns>Die Kontonummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKontoauswahl(NativeObject buchhaltungsInfoCobol, nint handle, params Selection[] selections)
    {
        // Kind 1 selects the account browser in the shared native factory; the cost centre browser
        // uses the same call with kind 2. The returned number may carry padding and is trimmed.
        Wrapper.Invoke(NativeClass.Mrs1210, "NewFromResCodeReturn", out string result, GetUnmanagedGuiObject(handle), buchhaltungsInfoCobol, Convert.ToInt16(1), new SelectionArray(selections));
        // The native MDI frame is hidden after the dialog closes so it does not stay visible over
        // the managed window.
        Wrapper.NativeMdiFrame.Invoke("Hide");
        return result.Trim();
    }

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser auf, der die Kostenstellen von 1000 bis 9000 anzeigt.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle) =>
        AnzeigenKostenstellenauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, new Selection(1000, 9000));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser auf, der die Kostenstellen von 1000 bis 9000 anzeigt.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle) =>
        AnzeigenKostenstellenauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, new Selection(1000, 9000));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser auf, der die Kostenstellen von 1000 bis 9000 anzeigt.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(NativeObject buchhaltungsInfoCobol, nint handle) =>
        AnzeigenKostenstellenauswahl(buchhaltungsInfoCobol, handle, new Selection(1000, 9000));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser auf, der die Kostenstellen von <code>from</code> bis <code>to</code> anzeigt.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <param name="from">Die Kostenstellennummer, ab der die Kostenstellenummern im Browser gelistet werden.</param>
    /// <param name="to">Die Kostenstellennummer, bis zu der die Kostenstellennummern im Browser gelistet werden.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle, short from, short to) =>
        AnzeigenKostenstellenauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, new Selection(from, to));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser auf, der die Kostenstellen von <code>from</code> bis <code>to</code> anzeigt.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <param name="from">Die Kostenstellennummer, ab der die Kostenstellenummern im Browser gelistet werden.</param>
    /// <param name="to">Die Kostenstellennummer, bis zu der die Kostenstellennummern im Browser gelistet werden.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle, short from, short to) =>
        AnzeigenKostenstellenauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, new Selection(from, to));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser der COBOL-Anwendung auf, der die Kostenstellen von <code>from</code> bis <code>to</code> anzeigt.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="from">Die Kostenstellennummer, ab der die Kostenstellennummern im Browser gelistet werden.</param>
    /// <param name="to">Die Kostenstellennummer, bis zu der die Kostenstellennummern im Browser gelistet werden.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(NativeObject buchhaltungsInfoCobol, nint handle, short from, short to) =>
        AnzeigenKostenstellenauswahl(buchhaltungsInfoCobol, handle, new Selection(from, to));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser der COBOL-Anwendung auf, der die Kostenstellen-Nummern der übergebenen Kostenstellenart <code>kontoart</code> enthält.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="kontoart">Die Kostenstellenart (es wird 'from' und 'to' mit der Kostenstellenart befüllt).</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle, Globals.C0472Kontoart kontoart) =>
        AnzeigenKostenstellenauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, new Selection(Convert.ToInt16(kontoart), Convert.ToInt16(kontoart)));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser der COBOL-Anwendung auf, der die Kostenstellen-Nummern der übergebenen Kostenstellenart <code>kontoart</code> enthält.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="kontoart">Die Kostenstellenart (es wird 'from' und 'to' mit der Kostenstellenart befüllt).</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle, Globals.C0472Kontoart kontoart) =>
        AnzeigenKostenstellenauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, new Selection(Convert.ToInt16(kontoart), Convert.ToInt16(kontoart)));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser der COBOL-Anwendung auf, der die Kostenstellen-Nummern der übergebenen Kostenstellenart <code>kontoart</code> enthält.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="kontoart">Die Kostenstellenart (es wird 'from' und 'to' mit der Kostenstellenart befüllt).</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(NativeObject buchhaltungsInfoCobol, nint handle, Globals.C0472Kontoart kontoart) =>
        AnzeigenKostenstellenauswahl(buchhaltungsInfoCobol, handle, new Selection(Convert.ToInt16(kontoart), Convert.ToInt16(kontoart)));

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser der COBOL-Anwendung auf, der die Kostenstellennummern der übergebenen Selektionen enthält.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="selections">Die Selektionen, deren Kostenstellen angezeigt werden.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle, params Selection[] selections) =>
        AnzeigenKostenstellenauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle, selections);

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser der COBOL-Anwendung auf, der die Kostenstellennummern der übergebenen Selektionen enthält.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="selections">Die Selektionen, deren Kostenstellen angezeigt werden.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle, params Selection[] selections) =>
        AnzeigenKostenstellenauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle, selections);

    /// <summary>
    /// Die Methode ruft den Kostenstellenauswahlbrowser der COBOL-Anwendung auf, der die Kostenstellennummern der übergebenen Selektionen enthält.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="selections">Die Selektionen, deren Kostenstellen angezeigt werden.</param>
    /// <returns>Die Kostenstellennummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenstellenauswahl(NativeObject buchhaltungsInfoCobol, nint handle, params Selection[] selections)
    {
        // Same factory as the account browser, but kind 2 opens cost centres; the selections are
        // passed as one SelectionArray.
        Wrapper.Invoke(NativeClass.Mrs1210, "NewFromResCodeReturn", out string result, GetUnmanagedGuiObject(handle), buchhaltungsInfoCobol, Convert.ToInt16(2), new SelectionArray(selections));
        Wrapper.NativeMdiFrame.Invoke("Hide");
        return result.Trim();
    }

    /// <summary>
    /// Die Methode ruft den Kostenplatzauswahlbrowser auf, der die Kostenplatznummern anzeigt.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kostenplatznummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenplatzauswahl(Info.UnternehmensInfo unternehmensInfo, nint handle) =>
        AnzeigenKostenplatzauswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle);

    /// <summary>
    /// Die Methode ruft den Kostenplatzauswahlbrowser auf, der die Kostenplatznummern anzeigt.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Die Kostenplatznummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenplatzauswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle) =>
        AnzeigenKostenplatzauswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle);

    /// <summary>
    /// Die Methode ruft den Kostenplatzauswahlbrowser der COBOL-Anwendung auf, der die Kostenplatz-Nummern enthält.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <returns>Die Kostenplatznummer, die als Rückgabe des Browser-Aufrufes angesehen wird.</returns>
    public static string AnzeigenKostenplatzauswahl(NativeObject buchhaltungsInfoCobol, nint handle)
    {
        // The cost place browser takes no ranges; it lists every cost place the native core knows.
        Wrapper.Invoke(NativeClass.Pr1, "KSt2Auswahl", out string result, GetUnmanagedGuiObject(handle), buchhaltungsInfoCobol);
        Wrapper.NativeMdiFrame.Invoke("Hide");
        return result.Trim();
    }

    /// <summary>
    /// Die Methode ruft den Umsatzsteuerschlüsselauswahlbrowser auf.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Der gewählte Umsatzsteuerschlüssel oder eine leere Zeichenfolge, falls keiner gewählt wurde.</returns>
    public static string AnzeigenUmsatzsteuerschluesselAuswahl(Info.UnternehmensInfo unternehmensInfo, nint handle) =>
        AnzeigenUmsatzsteuerschluesselAuswahl(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol, handle);

    /// <summary>
    /// Die Methode ruft den Umsatzsteuerschlüsselauswahlbrowser auf.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Wirtschaftsjahrinformationen enthält.</param>
    /// <param name="handle">Der native Handle des bestehenden Fensters.</param>
    /// <returns>Der gewählte Umsatzsteuerschlüssel oder eine leere Zeichenfolge, falls keiner gewählt wurde.</returns>
    public static string AnzeigenUmsatzsteuerschluesselAuswahl(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo, nint handle) =>
        AnzeigenUmsatzsteuerschluesselAuswahl(wirtschaftsjahrInfo.BuchhaltungsInfoCobol, handle);

    /// <summary>
    /// Die Methode ruft den Umsatzsteuerschlüsselauswahlbrowser der COBOL-Anwendung auf.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <returns>Der gewählte Umsatzsteuerschlüssel oder eine leere Zeichenfolge, falls keiner gewählt wurde.</returns>
    public static string AnzeigenUmsatzsteuerschluesselAuswahl(NativeObject buchhaltungsInfoCobol, nint handle)
    {
        var result = string.Empty;
        // The last argument 1 is passed to the native factory as is; the returned object may be
        // unavailable, which is checked before use.
        Wrapper.Invoke(NativeClass.Mruust1210, "newFromReswithroll", out NativeObject mruust1210, GetUnmanagedGuiObject(handle), buchhaltungsInfoCobol, Convert.ToInt16(1));

        if (mruust1210.IsAvailable)
        {
            // The array must match the native signature in order and type: date, two empty
            // objects, a short, a byte and a short slot that receives the result.
            Parameter[] invokeParameters = new Parameter[]
            {
                DateTime.Now,
                NativeObject.Empty,
                NativeObject.Empty,
                Convert.ToInt16(1),
                Convert.ToByte(0),
                Convert.ToInt16(0)
            };
            // The parameters are passed by reference; the native method writes its result back
            // into the array, which is why the indices are read after the call.
            mruust1210.Invoke("UstAuswahlGeld", ref invokeParameters);

            // Index 5 is the key the dialog returns. Only a value above zero counts as a choice,
            // and it is shifted by 1000 and padded to four digits: 5 becomes "1005", 23 becomes
            // "1023". If nothing is chosen the result stays empty.
            if ((int)invokeParameters[5] > 0) 
                result = ((int)invokeParameters[5] + 1000).ToString("D4");

            // The dialog object is disposed only when it was available. If UstAuswahlGeld throws,
            // Dispose is skipped.
            mruust1210.Dispose();
        }

        // The MDI frame is hidden even when the dialog could not be created, so every path leaves
        // the native frame hidden.
        Wrapper.NativeMdiFrame.Invoke("Hide");
        return result;
    }

    /// <summary>
    /// Die Methode ruft die Anlagenauswahl auf, welche die Anlagen Nummern von 1100 bis 1199 anzeigt.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Anlagenfunktionen enthällt.</param>
    /// <param name="handle">Der native Handle.</param>
    /// <param name="aufrufUrsprung">Der Ursprung des Anlagenaufrufes.</param>
    /// <param name="inventarNr">Die Inventarnummer der gewählten Anlage.</param>
    /// <returns>0 im Falle nicht gefundener Anlagen oder die Nummer der gewählten Anlage.</returns>
    public static int AnzeigenAnlagenauswahl(NativeObject buchhaltungsInfoCobol, nint handle, AufrufUrsprung aufrufUrsprung, out short inventarNr)
    {
        // The order and types of these eleven entries must match the native method. The range 1100
        // to 1199 is fixed here, and the last two slots start at 0 so that 0 is returned when
        // nothing is selected.
        Parameter[] invokeParameters = new Parameter[]
        {
            GetUnmanagedGuiObject(handle),
            new NativeObject(),
            buchhaltungsInfoCobol,
            Convert.ToInt16(31),
            new NativeObject(),
            new NativeObject(),
            Convert.ToInt16(1100),
            Convert.ToInt16(1199),
            Convert.ToInt16(aufrufUrsprung),
            Convert.ToInt32(0),
            Convert.ToInt16(0)
        };
        // The array is passed by reference so the native side can fill the output slots.
        Wrapper.Invoke(NativeClass.Mrs1210, "NewFromResAnlagenAbTS4", ref invokeParameters);
        // Hiding the MDI frame follows every selection dialog in this class.
        Wrapper.NativeMdiFrame.Invoke("Hide");
        // Index 10 is the short output slot for the inventory number and index 9 the int output
        // slot for the asset number; the casts must match the types given in the array.
        inventarNr = (short)invokeParameters[10];
        return (int)invokeParameters[9];
    }

    /// <summary>
    /// Die Methode prüft, ob die Kostenstellenart 1 im Wirtschaftsjahr verfügbar ist.
    /// </summary>
    /// <param name="unternehmensInfo">Die Unternehmensinformation, welche die Wirtschaftsjahr-Information in der Eigenschaft <code>AktuellesWJ</code> enthält.</param>
    /// <returns><code>true</code>, wenn Kostenstelle1 verfügbar; ansonsten <code>false</code>.</returns>
    public static bool IstKst1Verfuegbar(Info.UnternehmensInfo unternehmensInfo) =>
        unternehmensInfo.AktuellesWJ.Kontenrahmen.Typ == Info.KontenrahmenTyp.VierStellig;

    /// <summary>
    /// Die Methode prüft, ob die Kostenstellenart 1 im Wirtschaftsjahr verfügbar ist.
    /// </summary>
    /// <param name="wirtschaftsjahrInfo">Die Wirtschaftsjahrsinformation, welche die Informationen enthält.</param>
    /// <returns><code>true</code>, wenn Kostenstelle1 verfügbar; ansonsten <code>false</code>.</returns>
    public static bool IstKst1Verfuegbar(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo) =>
        wirtschaftsjahrInfo.Kontenrahmen.Typ == Info.KontenrahmenTyp.VierStellig;

    /// <summary>
    /// Die Methode prüft, ob die Kostenstellenart 1 im Wirtschaftsjahr verfügbar ist.
    /// </summary>
    /// <param name="buchhaltungsInfoCobol">Das Buchhaltungselement, welches als <code>NativeObject</code> die Kontenfunktionen enthällt.</param>
    /// <returns><code>true</code>, wenn Kostenstelle1s verfügbar; ansonsten <code>false</code>.</returns>
    public static bool IstKst1Verfuegbar(NativeObject buchhaltungsInfoCobol) =>
        Info.KontenrahmenInfo.GetKontenrahmenTyp(Info.KontenrahmenInfo.GetKontenrahmennummer(buchhaltungsInfoCobol)) == Info.KontenrahmenTyp.VierStellig;

    /// <summary>
    /// The overloads only choose the native accounting object; the logic lives in the NativeObject
    /// overload.
    /// </summary>
    public static bool IstKst2Verfuegbar(Info.UnternehmensInfo unternehmensInfo) =>
        IstKst2Verfuegbar(unternehmensInfo.AktuellesWJ.BuchhaltungsInfoCobol);

    public static bool IstKst2Verfuegbar(Info.WirtschaftsjahrInfo wirtschaftsjahrInfo) =>
        IstKst2Verfuegbar(wirtschaftsjahrInfo.BuchhaltungsInfoCobol);

    /// <summary>
    /// Cost place availability (level 2) is asked of the native core, unlike level 1, which depends
    /// only on the chart of accounts type.
    /// </summary>
    public static bool IstKst2Verfuegbar(NativeObject buchhaltungsInfoCobol)
    {
        short result;
        Wrapper.Invoke(NativeClass.Kst2, "istKostenstellen2Installiert", out result, buchhaltungsInfoCobol);

        // A result of 0 from the installation check is not final: the setting is then read again
        // from the fiscal year record, so a 0 here can still end as true.
        if (result == 0)
        {
            // The company ID is built from advisor number and business number, both read from the
            // same native object; GetBeraterBetriebsNr is called once for each field.
            var unternehmensID = Info.UnternehmensInfo.GetUnternehmensID(Info.UnternehmensInfo.GetBeraterBetriebsNr(buchhaltungsInfoCobol).Item1, Info.UnternehmensInfo.GetBeraterBetriebsNr(buchhaltungsInfoCobol).Item2).ToString();
            // The fiscal year marker needs the company ID again together with the start date of
            // the fiscal year taken from the same native object.
            var wirtschaftsjahrID = Info.WirtschaftsjahrInfo.GetWjKennzeichen(Info.UnternehmensInfo.GetUnternehmensID(Info.UnternehmensInfo.GetBeraterBetriebsNr(buchhaltungsInfoCobol).Item1, Info.UnternehmensInfo.GetBeraterBetriebsNr(buchhaltungsInfoCobol).Item2), Info.WirtschaftsjahrInfo.GetWJBeginnEnde(buchhaltungsInfoCobol).Item1);
            // The wj1610 object opened here is disposed once the field is read; if GetFeld or the
            // conversion throws, Dispose is not reached.
            Wrapper.Invoke(NativeClass.Wj1610, "new", out NativeObject wj1610, unternehmensID, wirtschaftsjahrID);
            wj1610.Invoke("GetFeld", out IntPtr feldPtr, (short)148);
            // GetFeld returns a pointer to at least two ANSI characters; they are parsed as a
            // byte, and only the value 2 counts as installed. Convert.ToByte throws if the two
            // characters are not a number in the byte range, for example blanks.
            result = (short)(Convert.ToByte(Marshal.PtrToStringAnsi(feldPtr, 2)) == 2 ? 1 : 0);
            wj1610.Dispose();
        }

        // Any nonzero short counts as true, so the native check may return values other than 1.
        return Convert.ToBoolean(result);
    }
}
