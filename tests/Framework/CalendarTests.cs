/*
 * Checks the holiday calendar, the working-day test and the 30-day-month interest arithmetic of
 * the date extensions. Each case compares a result with a date or count worked out by hand for a
 * fixed year.
 */
using System;
using Xunit;
using Zendania.A03.Framework.DataTypes;

namespace Zendania.Tests.Framework
{
    public class CalendarTests
    {
        /// <summary>
        /// Easter Sunday 2024 is 31 March, so Monday is 1 April. 1954 and 1981 are the two
        /// well-known years in which the raw Gauss result moves back a week, to Easter Sundays on
        /// 18 and 19 April.
        /// </summary>
        [Theory]
        [InlineData(2024, 4, 1)]
        [InlineData(1954, 4, 19)]
        [InlineData(1981, 4, 20)]
        public void Ostermontag_FollowsGaussWithBothExceptions(int year, int month, int day)
        {
            Assert.Equal(new DateTime(year, month, day), Feiertag.Ostermontag.GetDate(year));
        }

        [Fact]
        public void Holidays_AreDerivedFromEasterAndTheWeekday()
        {
            // Karfreitag is Easter Sunday minus two days (31 to 29 March) and Pfingstmontag is
            // plus fifty (to 20 May). Buß- und Bettag is the Wednesday before 23 November; 2100 is
            // divisible by 4 but not a leap year.
            Assert.Equal(new DateTime(2024, 3, 29), Feiertag.Karfreitag.GetDate(2024));
            Assert.Equal(new DateTime(2024, 5, 9), Feiertag.ChristiHimmelfahrt.GetDate(24));
            Assert.Equal(new DateTime(2024, 11, 20), Feiertag.BussUndBettag.GetDate(2024));
            Assert.Equal(new DateTime(2100, 11, 17), Feiertag.BussUndBettag.GetDate(2100));
            Assert.Equal(Feiertag.Pfingstmontag, new DateTime(2024, 5, 20).GetFeiertag());
        }

        [Fact]
        public void IsWerktag_IgnoresTheTimeOfDay()
        {
            // A holiday stays a holiday at 10:00. Saturday 30 March counts as a working day, and
            // so does 30 May 2024 (Fronleichnam).
            Assert.False(new DateTime(2024, 12, 25, 10, 0, 0).IsWerktag());
            Assert.False(new DateTime(2024, 3, 31).IsWerktag());
            Assert.True(new DateTime(2024, 3, 30, 8, 0, 0).IsWerktag());
            Assert.True(new DateTime(2024, 5, 30).IsWerktag());
        }

        [Fact]
        public void InterestDays_Count30DayMonths()
        {
            DateTime any = DateTime.Today;
            // Two months of 30 days plus 30 − 15, with day 31 read as day 30, gives 75. Swapping
            // the dates only flips the sign.
            Assert.Equal(75, any.GetAnzahlZinsTage(new DateTime(2024, 1, 15), new DateTime(2024, 3, 31)));
            Assert.Equal(-75, any.GetAnzahlZinsTage(new DateTime(2024, 3, 31), new DateTime(2024, 1, 15)));
            // The static variant answers 30 in both orders, so unlike the extension above it
            // carries no sign.
            Assert.Equal(30, DateTimeExtensions.GetAnzahlZinstage(new DateTime(2024, 1, 31), new DateTime(2024, 3, 1)));
            Assert.Equal(30, DateTimeExtensions.GetAnzahlZinstage(new DateTime(2024, 3, 1), new DateTime(2024, 1, 31)));
            Assert.Equal(60, DateTimeExtensions.GetAnzahlZinstage(new DateTime(2024, 1, 31), new DateTime(2024, 3, 31)));
            // From January 2024 to March 2025 is 12 + 2 = 14 months, even though the 1st comes
            // before the 31st, so days of the month are not weighed.
            Assert.Equal(14, DateTimeExtensions.MonthDifference(new DateTime(2025, 3, 1), new DateTime(2024, 1, 31)));
        }

        [Fact]
        public void ShortFiscalYear_AndDatesInText()
        {
            // IsRumpfWJ is false for a full calendar year and true for a year from 1 July to 31
            // December.
            Assert.False(new DateTime(2023, 1, 1).IsRumpfWJ(new DateTime(2023, 12, 31)));
            Assert.True(new DateTime(2023, 7, 1).IsRumpfWJ(new DateTime(2023, 12, 31)));
            Assert.True(DateTimeExtensions.StringContainsValidDate("Beleg vom 2024-03-15, Nr. 17"));
            Assert.False(DateTimeExtensions.StringContainsValidDate("Konto 1200 Betrag 15,00"));
        }
    }
}
