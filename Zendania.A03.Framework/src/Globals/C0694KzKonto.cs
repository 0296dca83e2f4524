/*
 * Short-backed enumeration; the last two members take 11 and 12, apart from 0 to 3.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0694KzKonto : short
{
    Kennsatz = 0,
    Kontengruppe = 1,
    Konto = 2,
    Textschluessel = 3,
    KennsatzKontengruppe = 11,
    KennsatzKonto = 12
}
