/*
 * Three-member enumeration; DoubleQuote is 0 and therefore the default, not None.
 */
namespace Zendania.A03.Framework.IO;

public enum CsvTextQualifier
{
    DoubleQuote,
    Quote,
    None,
}
