/*
 * Holidays that FeiertagExtension.GetDate can date; None (0) means no holiday, and IsWerktag
 * counts only nine of the others as non-working days.
 */
namespace Zendania.A03.Framework.DataTypes
{
    public enum Feiertag
    {
        None = 0,
        Allerheiligen = 1,
        BussUndBettag = 2,
        ChristiHimmelfahrt = 3,
        ErsterWeihnachtstag = 4,
        Fronleichnam = 5,
        HeiligeDreiKoenige = 6,
        Karfreitag = 7,
        MariaeHimmelfahrt = 8,
        Neujahr = 9,
        Ostermontag = 10,
        Pfingstmontag = 11,
        Reformationstag = 12,
        TagDerArbeit = 13,
        TagDerDeutschenEinheit = 14,
        ZweiterWeihnachtstag = 15
    }
}
