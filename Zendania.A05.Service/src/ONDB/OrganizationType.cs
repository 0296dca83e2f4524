/*
 * Organization codes in steps of ten; Buchstelle is 0 and Unbekannt 99.
 */
namespace Zendania.A05.Service.ONDB
{
    public enum OrganizationType
    {
        Buchstelle,
        Betrieb = 10,
        Buchfuehrungshelfer = 20,
        zendania = 30,
        Unbekannt = 99
    }
}
