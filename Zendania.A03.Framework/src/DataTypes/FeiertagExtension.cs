/*
 * Turns a holiday and a year into its date: fixed holidays by month and day, movable ones as an
 * offset from Easter Monday, which a Gauss-style Easter formula computes.
 */
using System;

namespace Zendania.A03.Framework.DataTypes
{
    public static class FeiertagExtension
    {
        public static DateTime GetDate(this Feiertag tag, int year)
        {
            // Years 1 to 998 are treated as short years and moved into the 2000s, so 24 becomes
            // 2024; 0 and 999 stay as given.
            if (year > 0 && year < 999)
            {
                year = 2000 + year;
            }
            int month = 0, day = 0;
            switch (tag)
            {
                case Feiertag.ZweiterWeihnachtstag: month = 12; day = 26; break;
                case Feiertag.TagDerDeutschenEinheit: month = 10; day = 3; break;
                case Feiertag.TagDerArbeit: month = 5; day = 1; break;
                case Feiertag.Reformationstag: month = 10; day = 31; break;
                case Feiertag.Pfingstmontag:
                    // Offsets from Easter Monday: Karfreitag −3, ChristiHimmelfahrt +38,
                    // Pfingstmontag +49 and Fronleichnam +59 days.
                    var pfingstmontag = GetDate(Feiertag.Ostermontag, year).AddDays(+49);
                    month = pfingstmontag.Month; day = pfingstmontag.Day;
                    break;
                case Feiertag.Neujahr: month = 1; day = 1; break;
                case Feiertag.MariaeHimmelfahrt: month = 8; day = 15; break;
                case Feiertag.Karfreitag:
                    var karfreitag = GetDate(Feiertag.Ostermontag, year).AddDays(-3);
                    month = karfreitag.Month; day = karfreitag.Day;
                    break;
                case Feiertag.HeiligeDreiKoenige: month = 1; day = 6; break;
                case Feiertag.Fronleichnam:
                    var fronleichnam = GetDate(Feiertag.Ostermontag, year).AddDays(59);
                    month = fronleichnam.Month; day = fronleichnam.Day;
                    break;
                case Feiertag.ErsterWeihnachtstag: month = 12; day = 25; break;
                case Feiertag.ChristiHimmelfahrt:
                    var christiHimmelfahrt = GetDate(Feiertag.Ostermontag, year).AddDays(38);
                    month = christiHimmelfahrt.Month; day = christiHimmelfahrt.Day;
                    break;
                case Feiertag.Ostermontag:
                    int a = year % 19;
                    int b = year % 4;
                    int c1 = year % 7;
                    int k = year / 100;
                    int p = (8 * k + 13) / 25;
                    int q = k / 4;
                    int m = (15 + k - p - q) % 30;
                    int n = (4 + k - q) % 7;
                    int d = (19 * a + m) % 30;
                    int e = (2 * b + 4 * c1 + 6 * d + n) % 7;
                    // Gauss's two exceptions: never later than 25 April (19 instead of 26), and
                    // 18 instead of 25 April when d = 28 and e = 6 with (11m + 11) % 30 < 19.
                    if (d == 29 && e == 6 || d == 28 && e == 6 && (11 * m + 11) % 30 < 19)
                    {
                        d -= 7;
                    }
                    // 22 + d + e is Easter Sunday counted as a day of March, and the increment
                    // turns it into Monday; for 2024, d = 4 and e = 5 give Sunday 31, so Monday is
                    // 32, which becomes 1 April.
                    int osterSonntag = 22 + d + e;
                    ++osterSonntag;
                    if (osterSonntag > 31)
                    {
                        month = 4; day = osterSonntag - 31;
                    }
                    else
                    {
                        month = 3; day = osterSonntag;
                    }
                    break;
                case Feiertag.BussUndBettag:
                    // If 22 November is a Sunday, (0 + 4) % 7 = 4 gives day 18, a Wednesday; if 22
                    // November is itself a Wednesday, the day stays 22.
                    month = 11;
                    // The Wednesday before 23 November.
                    day = 22 - ((int)new DateTime(year, 11, 22).DayOfWeek + 4) % 7;
                    break;
                case Feiertag.Allerheiligen:
                    month = 11; day = 1;
                    break;
                default:
                    // None and any other value fall back to 1 January of the year.
                    day = 1; month = 1;
                    break;
            }
            // A year outside DateTime's range, such as 0, makes this constructor throw
            // ArgumentOutOfRangeException.
            return new DateTime(year, month, day);
        }
    }
}
