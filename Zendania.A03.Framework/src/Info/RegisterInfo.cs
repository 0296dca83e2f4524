/*
 * Reads the commercial-register data of one company and business year from the native backend, and
 * maps register-court names to and from their land and number codes. The instance properties store
 * no values of their own. Each read calls a static getter with UnternehmensID and WJKennzeichen
 * from the stored WirtschaftsjahrInfo; GerichtCodeLand and GerichtCodeNr first read Gericht and
 * look up its codes. Nothing is cached, so every property read goes back to the backend. The field
 * getters share one pattern: create a native WirtschaftsjahrInfo object, ask it for a field
 * pointer, copy a fixed number of bytes, cut them at the first NUL and dispose the object.
 */
namespace Zendania.A03.Framework.Info;

using System;
using System.Linq;

using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;

using System.Diagnostics;
using System.Runtime.InteropServices;

using ManagedWrapper;

/// <summary>
/// Register Informationen
/// </summary>
public class RegisterInfo
{
    /// <summary>
    /// Wirtschaftsjahr-Info
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WirtschaftsjahrInfo WirtschaftsjahrInfo { get; set; }

    /// <summary>
    /// Gericht
    /// </summary>
    public string Gericht { get { return RegisterInfo.GetRegisterGericht(WirtschaftsjahrInfo.UnternehmensID.ToString(), WirtschaftsjahrInfo.WJKennzeichen); } }

    /// <summary>
    /// Gericht-CodeLand
    /// </summary>
    public string GerichtCodeLand { get { return RegisterInfo.GetRegisterGerichtCodeLand(Gericht); } }

    /// <summary>
    /// Gericht-CodeNr
    /// </summary>
    public int GerichtCodeNr { get { return RegisterInfo.GetRegisterGerichtCodeNr(Gericht); } }

    /// <summary>
    /// Register-Art
    /// </summary>
    public int RegisterArt { get { return RegisterInfo.GetRegisterArt(WirtschaftsjahrInfo.UnternehmensID.ToString(), WirtschaftsjahrInfo.WJKennzeichen); } }

    /// <summary>
    /// Register-Nr
    /// </summary>
    public int RegisterNr { get { return RegisterInfo.GetRegisterNr(WirtschaftsjahrInfo.UnternehmensID.ToString(), WirtschaftsjahrInfo.WJKennzeichen); } }

    /// <summary>
    /// Unternehmensname-Register
    /// </summary>
    public string UnternehmensnameRegisterGericht { get { return RegisterInfo.GetUnternehmensnameRegisterGericht(WirtschaftsjahrInfo.UnternehmensID.ToString(), WirtschaftsjahrInfo.WJKennzeichen); } }

    /// <summary>
    /// Kundennummer
    /// </summary>
    public string Kundennummer { get { return RegisterInfo.GetKundennummer(WirtschaftsjahrInfo.UnternehmensID.ToString(), WirtschaftsjahrInfo.WJKennzeichen); } }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="wirtschaftsJahrInfo"></param>
    public RegisterInfo(WirtschaftsjahrInfo wirtschaftsJahrInfo)
    {
        // Only this reference is kept; the properties read UnternehmensID and WJKennzeichen from
        // it when they are accessed, not at construction.
        WirtschaftsjahrInfo = wirtschaftsJahrInfo;

        Initialize();
    }

    /// <summary>
    /// ToString
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Each interpolated value is a property read, so building this string makes two separate
        // backend round trips; e.g. a register-number field "HRB 4711" and a type field "1" give
        // "RegisterNr: 4711 - Registerart: 1".
        return $"RegisterNr: {RegisterNr} - Registerart: {RegisterArt}";
    }

    /// <summary>
    /// initialize
    /// </summary>
    private void Initialize()
    {

    }

    /// <summary>
    /// GetRegisterGericht
    /// </summary>
    /// <param name="unternehmensID"></param>
    /// <param name="wjKZ"></param>
    /// <returns></returns>
    public static string GetRegisterGericht(string unternehmensID, string wjKZ)
    {
        var feldID = (short)FelderID.Registergericht; // 157
        int length = (int)Felder.Registergericht; // 60

        // Sized to the fixed field width, so Marshal.Copy below reads exactly that many bytes from
        // the returned pointer.
        byte[] buffer = new byte[length];

        // The company ID is converted to a 4-character value and the year marker to a 1-character
        // value before the native constructor sees them; wjInfo is a fresh native object created
        // by this method and disposed at its end.
        Wrapper.Invoke<NativeObject>(NativeClass.WirtschaftsjahrInfo, "New", out var wjInfo,
                                     unternehmensID.ToAlphaNumeric(4),
                                     wjKZ.ToAlphaNumeric(1));

        // The pointer comes from wjInfo, so it is copied and decoded while wjInfo still exists;
        // Dispose follows only after result is built.
        wjInfo.Invoke<IntPtr>("GetFeld", out var feldPtr, (ValueType)feldID);
        Marshal.Copy(feldPtr, buffer, 0, length);

        // Decodes with Encoding.Default, keeps only the text before the first NUL and drops
        // trailing blanks; e.g. the bytes of "Amtsgericht X" followed by spaces and NULs give
        // "Amtsgericht X".
        var result = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0].TrimEnd();

        wjInfo.Dispose();

        return result;
    }

    /// <summary>
    /// GetRegisterGerichtCodeLand
    /// </summary>
    /// <param name="nameRegisterGericht"></param>
    /// <returns></returns>
    public static string GetRegisterGerichtCodeLand(string nameRegisterGericht)
    {
        var registerGerichtCodeNr = new RegistergerichtCodeNr() { RegisterGerichtCodeLand = new char[1], RegisterGerichtCodeNr = new char[4] };

        // The name is space-padded to the Registergericht field width, the same width
        // GetRegisterGericht reads, so the trimmed name from Gericht is looked up at full width. A
        // longer name is passed unchanged, since PadRight never shortens a string.
        Wrapper.Invoke<RegistergerichtCodeNr>(NativeClass.RegistergerichtCodeNr, "SuchenCodeNr", out registerGerichtCodeNr, nameRegisterGericht.PadRight((int)Felder.Registergericht));

        // Only the land part of the lookup result is used; blanks at both ends are trimmed, so a
        // blank land code returns an empty string.
        return new string(registerGerichtCodeNr.RegisterGerichtCodeLand).Trim();
    }

    /// <summary>
    /// GetRegisterGerichtCodeLand
    /// </summary>
    /// <param name="buchhaltungsInfoCobol"></param>
    /// <returns></returns>
    public static string GetRegisterGerichtCodeLand(NativeObject buchhaltungsInfoCobol)
    {
        var registerGerichtCodeNr = new RegistergerichtCodeNr() { RegisterGerichtCodeLand = new char[1], RegisterGerichtCodeNr = new char[4] };

        // Same result shape as the name-based overload, but the backend finds the court from the
        // bookkeeping native object instead of from a court name.
        Wrapper.Invoke<RegistergerichtCodeNr>(NativeClass.RegistergerichtCodeNr, "RegistergerichtCodeUnternehmen", out registerGerichtCodeNr, buchhaltungsInfoCobol);

        return new string(registerGerichtCodeNr.RegisterGerichtCodeLand).Trim();
    }

    /// <summary>
    /// GetRegisterGerichtCodeNr
    /// </summary>
    /// <param name="nameRegisterGericht"></param>
    /// <returns></returns>
    public static int GetRegisterGerichtCodeNr(string nameRegisterGericht)
    {
        var registerGerichtCodeNr = new RegistergerichtCodeNr() { RegisterGerichtCodeLand = new char[1], RegisterGerichtCodeNr = new char[4] };

        Wrapper.Invoke<RegistergerichtCodeNr>(NativeClass.RegistergerichtCodeNr, "SuchenCodeNr", out registerGerichtCodeNr, nameRegisterGericht.PadRight((int)Felder.Registergericht));

        // A blank number code maps to 0, the same 0 that GetRegisterGerichtName turns back into
        // four blanks; otherwise the four characters go through Numeric.FromNumeric.
        if (new string(registerGerichtCodeNr.RegisterGerichtCodeNr).Trim() != string.Empty)
            return Numeric.FromNumeric<int>(registerGerichtCodeNr.RegisterGerichtCodeNr);

        return 0;
    }

    /// <summary>
    /// GetRegisterGerichtCodeNr
    /// </summary>
    /// <param name="buchhaltungsInfoCobol"></param>
    /// <returns></returns>
    public static int GetRegisterGerichtCodeNr(NativeObject buchhaltungsInfoCobol)
    {
        var registerGerichtCodeNr = new RegistergerichtCodeNr() { RegisterGerichtCodeLand = new char[1], RegisterGerichtCodeNr = new char[4] };

        Wrapper.Invoke<RegistergerichtCodeNr>(NativeClass.RegistergerichtCodeNr, "RegistergerichtCodeUnternehmen", out registerGerichtCodeNr, buchhaltungsInfoCobol);

        // Same blank-to-0 rule as the name-based overload.
        if (new string(registerGerichtCodeNr.RegisterGerichtCodeNr).Trim() != string.Empty)
            return Numeric.FromNumeric<int>(registerGerichtCodeNr.RegisterGerichtCodeNr);

        return 0;
    }

    /// <summary>
    /// GetRegisterGerichtName
    /// </summary>
    /// <param name="registerGerichtCodeLand"></param>
    /// <param name="registerGerichtCodeNr"></param>
    /// <returns></returns>
    public static string GetRegisterGerichtName(string registerGerichtCodeLand, int registerGerichtCodeNr)
    {
        // Reverses the code lookup: "" and 0 become blank fields one and four characters wide.
        // These are exactly what the code getters return for blank codes, so their results can be
        // passed straight back here.
        var registerGerichtCode = new RegistergerichtCodeNr()
        {
            RegisterGerichtCodeLand = (registerGerichtCodeLand != string.Empty) ? registerGerichtCodeLand.ToAlphaNumeric(1) : new char[] { ' ' },
            RegisterGerichtCodeNr = (registerGerichtCodeNr != 0) ? registerGerichtCodeNr.ToAlphaNumeric(4) : new char[] { ' ', ' ', ' ', ' ' }
        };

        // The struct is boxed as ValueType for the native call, and the returned name is trimmed
        // at both ends before it is returned.
        Wrapper.Invoke<string>(NativeClass.RegistergerichtCodeNr, "SuchenRegistergericht", out string registerGerichtName, (ValueType)registerGerichtCode);

        return registerGerichtName.Trim();
    }

    /// <summary>
    /// GetRegisterArt
    /// </summary>
    /// <param name="unternehmensID"></param>
    /// <param name="wjKZ"></param>
    /// <returns></returns>
    public static int GetRegisterArt(string unternehmensID, string wjKZ)
    {
        var feldID = (short)FelderID.Registerart; // 158
        var length = (int)Felder.Registerart; // 2

        Wrapper.Invoke<NativeObject>(NativeClass.WirtschaftsjahrInfo, "New", out var wjInfo,
                                     unternehmensID.ToAlphaNumeric(4),
                                     wjKZ.ToAlphaNumeric(1));

        byte[] buffer = new byte[length];

        wjInfo.Invoke<IntPtr>("GetFeld", out var feldPtr, (ValueType)feldID);        
        Marshal.Copy(feldPtr, buffer, 0, length);

        // Unlike the string getters, nothing is trimmed here, because Convert.ToInt32 accepts
        // surrounding blanks itself; e.g. " 1" gives 1.
        var result = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0];

        wjInfo.Dispose();

        // An empty register type from the backend yields 0; Convert.ToInt32 still throws on
        // non-digits.
        if (result.Trim() == string.Empty)
            return 0;

        return Convert.ToInt32(result);
    }

    /// <summary>
    /// GetRegisterNr
    /// </summary>
    /// <param name="unternehmensID"></param>
    /// <param name="wjKZ"></param>
    /// <returns></returns>
    public static int GetRegisterNr(string unternehmensID, string wjKZ)
    {
        var feldID = (short)FelderID.Registernummer; // 159
        int length = (int)Felder.Registernummer; // 15

        Wrapper.Invoke<NativeObject>(NativeClass.WirtschaftsjahrInfo, "New", out var wjInfo,
                                     unternehmensID.ToAlphaNumeric(4),
                                     wjKZ.ToAlphaNumeric(1));

        byte[] buffer = new byte[length];        
        
        wjInfo.Invoke<IntPtr>("GetFeld", out var feldPtr, (ValueType)feldID);
        Marshal.Copy(feldPtr, buffer, 0, length);

        var result = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0];

        wjInfo.Dispose();

        // Keeps the digits from any position and parses them together, so "HRB 12345" gives 12345
        // and "12 A 34" gives 1234. A field with no digits, or with more digits than fit in an int
        // (the field holds 15 bytes), makes TryParse fail and leaves parsedResult at 0.
        int.TryParse(new string(result.Where(char.IsDigit).ToArray()), out var parsedResult);

        return parsedResult;
    }

    /// <summary>
    /// GetUnternehmensnameRegisterGericht
    /// </summary>
    /// <param name="unternehmensID"></param>
    /// <param name="wjKZ"></param>
    /// <returns></returns>
    public static string GetUnternehmensnameRegisterGericht(string unternehmensID, string wjKZ)
    {
        var feldID = (short)FelderID.Unternehmensnamen_Register; // 178        
        int length = (int)Felder.Unternehmensnamen_Register; // 100

        Wrapper.Invoke<NativeObject>(NativeClass.WirtschaftsjahrInfo, "New", out var wjInfo,
                                     unternehmensID.ToAlphaNumeric(4),
                                     wjKZ.ToAlphaNumeric(1));

        byte[] buffer = new byte[length];        
        
        wjInfo.Invoke<IntPtr>("GetFeld", out var feldPtr, (ValueType)feldID);
        Marshal.Copy(feldPtr, buffer, 0, length);

        var result = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0];

        wjInfo.Dispose();

        // Trims both ends, unlike Gericht and Kundennummer, which only lose trailing blanks.
        return result.Trim();
    }

    /// <summary>
    /// GetKundennummer
    /// </summary>
    /// <param name="unternehmensID"></param>
    /// <param name="wjKZ"></param>
    /// <returns></returns>
    public static string GetKundennummer(string unternehmensID, string wjKZ)
    {
        var feldID = (short)FelderID.Kundennummer; // 212
        var length = (int)Felder.Kundennummer; // 12

        Wrapper.Invoke<NativeObject>(NativeClass.WirtschaftsjahrInfo, "New", out var wjInfo,
                                     unternehmensID.ToAlphaNumeric(4),
                                     wjKZ.ToAlphaNumeric(1));

        byte[] buffer = new byte[length];

        wjInfo.Invoke<IntPtr>("GetFeld", out var feldPtr, (ValueType)feldID);
        Marshal.Copy(feldPtr, buffer, 0, length);

        // Returned as a string, so leading zeros and letters in the customer number are kept; only
        // trailing blanks are cut.
        var result = System.Text.Encoding.Default.GetString(buffer).Split('\0')[0].TrimEnd();

        wjInfo.Dispose();

        return result;
    }
}
