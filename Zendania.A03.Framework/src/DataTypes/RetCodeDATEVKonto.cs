/*
 * Return codes: AllesOk is zero, and values 1 to 4 each name a failure.
 */
namespace Zendania.A03.Framework.DataTypes
{
    public enum RetCodeDATEVKonto
    {
        AllesOk = 0,
        FehlerEingabe = 1,
        KontoNichtBuchbar = 2,
        Benutzungssperre = 3,
        KeinDatensatz = 4
    }
}
