/*
 * Date rules for fiscal years, 30/360-style interest days and holidays, plus a scan of free text
 * for plausible dates. Holiday lookup asks FeiertagExtension.GetDate for every Feiertag value, and
 * IsWerktag builds on that lookup.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zendania.A03.Framework.DataTypes
{
    /// <summary>
    /// Date helpers for fiscal years, interest days and holidays.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Returns false only when current equals the day after wjEnde one year back, time of day
        /// included; an end of 30 June makes 1 July of the previous year that start, and every
        /// other date returns true.
        /// </summary>
        public static bool IsRumpfWJ(this DateTime current, DateTime wjEnde)
        {
            var wjBeginn = wjEnde.AddYears(-1);
            wjBeginn = wjBeginn.AddDays(+1);
            if (current == wjBeginn)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Counts every month as 30 days: day 31 moves back to 30, and the last day of February
        /// counts as 30 when the other date is on day 30 or 31. Example: 31 January to the last day
        /// of a non-leap February gives vontag 30, bistag 30 and one month, so 30 days; a start
        /// after the end gives a negative count.
        /// </summary>
        public static int GetAnzahlZinsTage(this DateTime current, DateTime datumVon, DateTime datumBis)
        {
            if (datumVon.Day > 30)
            {
                datumVon = datumVon.AddDays(-1);
            }
            int vontag = datumVon.Day;

            if (datumBis.Day > 30)
            {
                datumBis = datumBis.AddDays(-1);
            }
            int bistag = datumBis.Day;

            if (datumVon.Month == 2 && datumVon.IsLastDayOfMonth() && bistag >= 30)
            {
                vontag = 30;
            }

            if (datumBis.Month == 2 && datumBis.IsLastDayOfMonth() && vontag >= 30)
            {
                bistag = 30;
            }

            if (datumVon > datumBis)
            {
                return (vontag - bistag + (datumVon.Month - datumBis.Month) * 30 + (datumVon.Year - datumBis.Year) * 360) * -1;
            }

            return bistag - vontag + (datumBis.Month - datumVon.Month) * 30 + (datumBis.Year - datumVon.Year) * 360;
        }

        /// <summary>
        /// Checks every holiday in the enum for the year of current; the time of day is ignored.
        /// </summary>
        public static Feiertag GetFeiertag(this DateTime current)
        {
            // The first match wins, so enum order decides between holidays on the same date; None
            // is left out because GetDate maps it to 1 January.
            foreach (var tag in Enum.GetValues(typeof(Feiertag)).Cast<Feiertag>().Where(s => s != Feiertag.None))
            {
                if (tag.GetDate(current.Year) == current.Date)
                {
                    return tag;
                }
            }
            return Feiertag.None;
        }

        /// <summary>
        /// Sunday and nine holidays are non-working days; Saturday counts as a working day, and the
        /// other six holidays, Allerheiligen, BussUndBettag, Fronleichnam, HeiligeDreiKoenige,
        /// MariaeHimmelfahrt and Reformationstag, return true.
        /// </summary>
        public static bool IsWerktag(this DateTime current)
        {
            if (current.DayOfWeek == DayOfWeek.Sunday)
            {
                return false;
            }
            var feiertag = current.GetFeiertag();
            switch (feiertag)
            {
                case Feiertag.ChristiHimmelfahrt:
                case Feiertag.ErsterWeihnachtstag:
                case Feiertag.Karfreitag:
                case Feiertag.Neujahr:
                case Feiertag.Ostermontag:
                case Feiertag.Pfingstmontag:
                case Feiertag.TagDerArbeit:
                case Feiertag.TagDerDeutschenEinheit:
                case Feiertag.ZweiterWeihnachtstag:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The dots in these patterns are unescaped and match any character, so
        /// ContainsPlausibleDate checks the separator later; the eight patterns cover one- or
        /// two-digit day and month with two- or four-digit years, and the first plausible hit
        /// returns true.
        /// </summary>
        public static bool StringContainsValidDate(string text)
        {
            if (ContainsPlausibleDate(new Regex(@"\d{2}.\d{2}.\d{4}"), text))
            {
                return true;
            }
            if (ContainsPlausibleDate(new Regex(@"\d{2}.\d{2}.\d{2}"), text))
            {
                return true;
            }
            if (ContainsPlausibleDate(new Regex(@"\d{1}.\d{2}.\d{4}"), text))
            {
                return true;
            }
            if (ContainsPlausibleDate(new Regex(@"\d{1}.\d{2}.\d{2}"), text))
            {
                return true;
            }
            if (ContainsPlausibleDate(new Regex(@"\d{1}.\d{1}.\d{4}"), text))
            {
                return true;
            }
            if (ContainsPlausibleDate(new Regex(@"\d{1}.\d{1}.\d{2}"), text))
            {
                return true;
            }
            if (ContainsPlausibleDate(new Regex(@"\d{2}.\d{1}.\d{4}"), text))
            {
                return true;
            }
            if (ContainsPlausibleDate(new Regex(@"\d{2}.\d{1}.\d{2}"), text))
            {
                return true;
            }
            return false;
        }

        private static bool ContainsPlausibleDate(Regex format, string text)
        {
            foreach (var x in format.Matches(text))
            {
                var match = ((Match)x).Groups[0].Value;
                DateTime dt = new DateTime();
                try
                {
                    // TryParse uses the current culture and leaves dt at DateTime.MinValue when
                    // parsing fails, which the range check below rejects.
                    DateTime.TryParse(match, out dt);
                }
                catch (Exception)
                {
                }
                // Only dates strictly after 1 January 2000 and before 1 January 2050 count, and
                // the match must contain '.', '-', '/' or '\', so a match separated only by spaces
                // is rejected even if it parses.
                if (dt > DateTime.MinValue && dt > new DateTime(2000, 01, 01) && dt < new DateTime(2050, 01, 01) && (match.Contains(".") || match.Contains("-") || match.Contains("/") || match.Contains("\\")))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsLastDayOfMonth(this DateTime dt)
        {
            return dt.Day == DateTime.DaysInMonth(dt.Year, dt.Month);
        }

        /// <summary>
        /// Counts calendar months only, ignoring days and order: 31 January to 1 March gives 2.
        /// </summary>
        public static int MonthDifference(DateTime von, DateTime bis)
        {
            return Math.Abs((von.Month - bis.Month) + 12 * (von.Year - bis.Year));
        }

        /// <summary>
        /// This second interest-day count does not depend on the order of the dates. It returns
        /// whole 30-day months when both dates are the last day of their month, or when one is the
        /// end of February and the other lies past that month's length.
        /// </summary>
        public static int GetAnzahlZinstage(DateTime von, DateTime bis)
        {
            // After the swap von is the earlier date; 15 January to 10 March gives 2 × 30 + 10 −
            // 15 = 55, and 31 January to 30 April, both month ends, gives 90.
            if (von > bis)
            {
                var tausch = von;
                von = bis;
                bis = tausch;
            }
            var monatsdifferenz = MonthDifference(von, bis);
            if ((von.Month == 2 && von.IsLastDayOfMonth() && bis.Day > DateTime.DaysInMonth(von.Year, von.Month)) ||
                (bis.Month == 2 && bis.IsLastDayOfMonth() && von.Day > DateTime.DaysInMonth(bis.Year, bis.Month)) ||
                (von.IsLastDayOfMonth() && bis.IsLastDayOfMonth()))
            {
                return 30 * monatsdifferenz;
            }
            return monatsdifferenz * 30 + bis.Day - von.Day;
        }
    }
}
