namespace Zendania.A03.Framework.Info;

/// <summary>
/// Ids of the native fiscal-year fields read through GetFeld.
/// </summary>
public enum FelderID : short
{
    Registergericht = 157,
    Registerart = 158,
    Registernummer = 159,
    Unternehmensnamen_Register = 178,
    Kundennummer = 212
}

/// <summary>
/// Byte lengths of the fields named in <see cref="FelderID"/>.
/// </summary>
public enum Felder
{
    Registergericht = 60,
    Registerart = 2,
    Registernummer = 15,
    Unternehmensnamen_Register = 100,
    Kundennummer = 12
}
