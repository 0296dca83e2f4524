namespace Zendania.A3.Dbms
{
    /// <summary>
    /// What a data file's location depends on (Da = Datei, Be = Benutzer, St = Station,
    /// Pr = Produkt, Na = nicht abhängig).
    /// </summary>
    public enum B0377Abh
    {
        ZendaniaEnvironment,
        B0377Abh_Keine,
        B0377Abh_Na,
        B0377Abh_DaBe,
        B0377Abh_DaBeSt,
        B0377Abh_Pr,
        B0377Abh_PrDa,
        B0377Abh_St,
        B0377Abh_PrSt
    }
}
