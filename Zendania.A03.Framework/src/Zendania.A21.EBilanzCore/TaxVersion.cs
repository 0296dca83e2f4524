namespace Zendania.A21.EBilanzCore.Core.Enumerations
{
    /// <summary>
    /// Versions of the E-Bilanz taxonomy; TaxonomieInfo finds a member by the version digits in
    /// its name ("6.5" gives V65).
    /// </summary>
    public enum TaxVersion
    {
        Unbekannt = 0,
        V51,
        V52,
        V53,
        V54,
        V60,
        V61,
        V62,
        V63,
        V64,
        V65,
        V66,
        V67,
        V68
    }
}
