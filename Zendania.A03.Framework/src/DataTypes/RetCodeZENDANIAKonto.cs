/*
 * Return codes with AllesOk as zero; each of the values 1 to 8 names a case other than success.
 */
namespace Zendania.A03.Framework.DataTypes
{
    public enum RetCodeZENDANIAKonto
    {
        AllesOk = 0,
        FalscheKontenEingabe = 1,
        KontoNichtBuchbar = 2,
        Benutzungssperre = 3,
        KontoNichtImStamm = 4,
        KstEingabeNichtErlaubt = 5,
        KgFuerCodeNichtErlaubt = 6,
        KontoAngelegtNein = 7,
        Fehler = 8
    }
}
