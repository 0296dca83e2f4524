/*
 * Explicit values, declared out of numeric order, run 1 to 8 with None as 99, so 0 has no name.
 */
namespace Zendania.A03.Framework.IO;

public enum DateiAbhaengigkeit
{
    Benutzer = 3,
    BenutzerUndStation = 5,
    Zendania = 1,
    Produkt = 4,
    ProduktUndBenutzer = 7,
    Station = 2,
    StationUndProdukt = 8,
    None = 99
}
