/*
 * Holds a company identifier as an int and converts it to and from a four-character text code.
 * Values up to 9999 print as zero-padded decimal. Larger ones print as a letter A–Z, which names a
 * block of 46656 (36^3) values, followed by three base-36 digits counted from 10000. The string
 * constructor tries plain decimal parsing first and decodes the letter code only if that fails, so
 * values ToString can write round-trip, e.g. 10000 ↔ "A000" and 56656 ↔ "B000". Equality, hashing
 * and the numeric IConvertible conversions all work on the stored int.
 */
using System;

namespace Zendania.A03.Framework.DataTypes
{
  /// <summary>
  /// Carries one string value, set by the constructor; the protected setter lets derived attributes
  /// replace it.
  /// </summary>
  public class StringValueAttribute : System.Attribute
  {
    public StringValueAttribute(string value)
    {
      StringValue = value;
    }
    public string StringValue { get; protected set; }
  }

  public class UnternehmensId : IConvertible
  {
    private int id;

    public UnternehmensId(int unternehmensId)
    {
      id = unternehmensId;
    }

    /// <summary>
    /// Decimal text such as "0042" becomes 42; any other text must be a letter code, decoded in
    /// CalculateToInt.
    /// </summary>
    public UnternehmensId(string unternehmensId)
    {
      id = CalculateToInt(unternehmensId);
    }

    /// <summary>
    /// The index of a character is its value: a letter's index is its block number minus one, and a
    /// digit's index is its base-36 value from 0 to 35.
    /// </summary>
    static string buchstaben = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    static string wertetabelle = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    
    public static explicit operator UnternehmensId(int value)
    {
      return new UnternehmensId(value);
    }
    public static explicit operator UnternehmensId(string value)
    {
      return new UnternehmensId(value);
    }

    /// <summary>
    /// A null reference throws NullReferenceException, since ToInt is called on it.
    /// </summary>
    public static explicit operator int(UnternehmensId value)
    {
      return value.ToInt();
    }

    public static explicit operator string(UnternehmensId value)
    {
      return value.ToString();
    }

    public TypeCode GetTypeCode()
    {
      return TypeCode.Object;
    }

    public override int GetHashCode()
    {
      return id.GetHashCode();
    }


    /// <summary>
    /// Only an object whose runtime type is exactly UnternehmensId can be equal, so a derived type
    /// or a boxed int with the same value compares false; this matches GetHashCode, which also uses
    /// only id.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;

      System.Type t = obj.GetType();
      
      if (t == typeof(UnternehmensId))
      {
        UnternehmensId compareWith = (UnternehmensId)obj;
        if (this.id == compareWith.id)
          return true;
      }

      return false;
    }

    public override string ToString()
    {
      int _number = id;

      // Ids up to 9999, negatives included, take the decimal branch at the end, e.g. 42 gives
      // "0042".
      if (_number > 9999)
      {
        int _number2 = _number;
        string _target = "0000";
        int blockNumber, rest;

        _number2 = _number2 - 9999;

        // blockNumber is the one-based block number, ceil((id - 9999) / 46656); more than 26 blocks, i.e.
        // ids above 1222055 ("ZZZZ"), cannot be written.
        blockNumber = _number2 / 46656;
        rest = _number2 % 46656;
        if (rest > 0) blockNumber++;

        if (blockNumber > 26)
          throw new Exception("zendania Ausnahme Fehler: Die maximale Anzahl an Betrieben ist überschritten.");

        // The three digits are id - 10000 in base 36, written from the last position to the first,
        // and the letter is prepended last. For example, 56655 gives 46655 = 35*1296 + 35*36 + 35,
        // so "ZZZ", in block 1, so "AZZZ".
        _number2 = _number - 10000;

        int div1 = _number2 / 36;
        rest = div1 * 36;
        _number2 = _number2 - rest;

        if (_number2 > 0)
          _target = _target.Substring(0, 3) + wertetabelle[_number2].ToString();
        else
          _target = _target.Substring(0, 3) + "0";

        _number2 = div1;
        int div2 = _number2 / 36;
        rest = div2 * 36;
        _number2 = _number2 - rest;

        if (_number2 > 0) 
          _target = _target.Substring(0, 2) + wertetabelle[_number2].ToString() + _target.Substring(3, 1);
        else
          _target = _target.Substring(0, 2) + "0" + _target.Substring(3, 1);

        _number2 = div2;
        // The first digit is div2 mod 36; whatever lies above it is carried by the letter.
        rest = _number2 / 36 * 36;
        _number2 = _number2 - rest;

        if (_number2 > 0)
          _target = _target.Substring(0, 1) + wertetabelle[_number2].ToString() + _target.Substring(2, 2);
        else
          _target = _target.Substring(0, 1) + "0" + _target.Substring(2, 2);

        // blockNumber is one-based, while index 0 of buchstaben is A.
        blockNumber--;
        _target = buchstaben[blockNumber].ToString() + _target.Substring(1, 3);
        return _target;
      }
      else 
      {
        return id.ToString("0000");
      }
    }

    #region InnerTypes Conversions

    private int ToInt()
    {
      return id;
    }

    private int CalculateToInt(string unternehmensId)
    {
      int numericId = 0;

      // Decimal text returns here. Convert.ToInt32 throws on a letter code, and any exception
      // sends control to the decoding path.
      try
      {
        numericId = Convert.ToInt32(unternehmensId);
        return numericId;
      }
      catch 
      {
        // Position 3 is the units digit, positions 2 and 1 weigh 36 and 1296, and the letter
        // weighs 46656 per step from A; 10000 is then added back, so "B000" gives 56656. Text
        // shorter than four characters throws IndexOutOfRangeException, and characters after the
        // fourth are ignored.
        numericId = FindDigitAndConvertWertetabelle(unternehmensId[3]);
        numericId += FindDigitAndConvertWertetabelle(unternehmensId[2]) * 36;
        numericId += FindDigitAndConvertWertetabelle(unternehmensId[1]) * 36 * 36;
        numericId += FindDigitAndConvertBuchstaben(unternehmensId[0]) * 46656;
        numericId += 10000;
        return numericId;
      }

    }

    /// <summary>
    /// This is a linear search over the 36 digit characters; only uppercase letters match, so
    /// lowercase input throws.
    /// </summary>
    private int FindDigitAndConvertWertetabelle(char digit)
    {
      for (int i = 0; i <= 35; i++)
        if (wertetabelle[i] == digit)
          return i;
      throw new Exception("zendania-Fehler: Ungültige Wert in der UnternehmensID");
    }

    /// <summary>
    /// Position 0 must be an uppercase letter; a digit there, as in "12A4", throws.
    /// </summary>
    private int FindDigitAndConvertBuchstaben(char digit)
    {
      for (int i = 0; i <= 25; i++)
        if (buchstaben[i] == digit)
          return i;
      throw new Exception("zendania-Fehler: Ungültige Wert in der UnternehmensID");
    }

    #endregion


    #region IConvertible Members

    /// <summary>
    /// Boolean and DateTime conversions always throw.
    /// </summary>
    bool IConvertible.ToBoolean(IFormatProvider provider)
    {
      throw new Exception("zendania Fehler: Eine Konvertierung ist nicht möglich");
    }

    /// <summary>
    /// Narrow targets use Convert on id and throw OverflowException when id is out of range, e.g.
    /// 256 to byte.
    /// </summary>
    byte IConvertible.ToByte(IFormatProvider provider)
    {
      return Convert.ToByte(id);
    }

    char IConvertible.ToChar(IFormatProvider provider)
    {
      return Convert.ToChar(id);
    }

    DateTime IConvertible.ToDateTime(IFormatProvider provider)
    {
      throw new Exception("zendania Fehler: Eine Konvertierung ist nicht möglich");
    }

    decimal IConvertible.ToDecimal(IFormatProvider provider)
    {
      return Convert.ToDecimal(id);
    }

    double IConvertible.ToDouble(IFormatProvider provider)
    {
      return Convert.ToDouble(id);
    }

    short IConvertible.ToInt16(IFormatProvider provider)
    {
      return Convert.ToInt16(id);
    }

    int IConvertible.ToInt32(IFormatProvider provider)
    {
      return Convert.ToInt32(id);
    }

    long IConvertible.ToInt64(IFormatProvider provider)
    {
      return Convert.ToInt64(id);
    }

    sbyte IConvertible.ToSByte(IFormatProvider provider)
    {
      return Convert.ToSByte(id);
    }

    float IConvertible.ToSingle(IFormatProvider provider)
    {
      return Convert.ToSingle(id);
    }

    /// <summary>
    /// Returns the encoded form, e.g. "A000", not decimal text.
    /// </summary>
    string IConvertible.ToString(IFormatProvider provider)
    {
      return this.ToString();
    }

    /// <summary>
    /// Converts the int id, so a string target yields decimal text such as "10000" rather than the
    /// letter code.
    /// </summary>
    object IConvertible.ToType(Type conversionType, IFormatProvider provider)
    {
      return Convert.ChangeType(id, conversionType);
    }

    ushort IConvertible.ToUInt16(IFormatProvider provider)
    {
      return Convert.ToUInt16(id);
    }

    uint IConvertible.ToUInt32(IFormatProvider provider)
    {
      return Convert.ToUInt32(id);
    }

    ulong IConvertible.ToUInt64(IFormatProvider provider)
    {
      return Convert.ToUInt64(id);
    }

    #endregion
  }


}
