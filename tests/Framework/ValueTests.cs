/*
 * Tests the value types and small helpers of the framework: company-id codes, version numbers,
 * enum text lookups, string and number helpers, product codes, account-type ranges, ranges and
 * random numbers. Each assertion pins one input-to-output pair, often at a boundary.
 */
using System;
using System.Linq;
using Xunit;
using Zendania.A03.Framework.Communication;
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.Framework.Globals;
using Zendania.A03.Framework.Info;
using Version = Zendania.A03.Framework.DataTypes.Version;

namespace Zendania.Tests.Framework
{
    public class ValueTests
    {
        /// <summary>
        /// Up to 9999 the code is the four-digit number. Beyond that, the first letter counts
        /// blocks of 46656 (36³) and the last three characters are base 36: "AZZZ" is 10000 +
        /// 46655, and "ZZZZ" is 10000 + 26 × 46656 − 1.
        /// </summary>
        [Theory]
        [InlineData(42, "0042")]
        [InlineData(9999, "9999")]
        [InlineData(10000, "A000")]
        [InlineData(56655, "AZZZ")]
        [InlineData(56656, "B000")]
        [InlineData(1223055, "ZZZZ")]
        public void UnternehmensId_TurnsNumberAndCodeIntoEachOther(int number, string code)
        {
            Assert.Equal(code, new UnternehmensId(number).ToString());
            Assert.Equal(number, (int)new UnternehmensId(code));
            Assert.Equal(new UnternehmensId(number), new UnternehmensId(code));
        }

        [Fact]
        public void UnternehmensId_RejectsWhatItCannotWrite()
        {
            // One past "ZZZZ" cannot be written and throws; lower-case letters are rejected.
            Assert.Throws<Exception>(() => new UnternehmensId(1223056).ToString());
            Assert.Throws<Exception>(() => new UnternehmensId("a000"));
            // The id converts to a char by its number: 65 gives 'A'.
            Assert.Equal('A', ((IConvertible)new UnternehmensId(65)).ToChar(null));
        }

        [Fact]
        public void Version_ParsesComparesAndSteps()
        {
            var version = new Version("3.1.45");
            // The number form is major × 100000 + minor × 1000 + patch: 3, 1 and 45 give 301045.
            Assert.Equal(301045, version.ToInt());
            Assert.Equal("03.01.045", version.ToString());
            Assert.Equal(version, new Version(301045));
            // "3.2" is larger, so a missing third part does not block the comparison; "3" alone is
            // rejected.
            Assert.True(new Version("3.2") > version);
            // ++ and -- step the patch part by one on the variable itself.
            Assert.Equal("03.01.046", (++version).ToString());
            Assert.Equal("03.01.045", (--version).ToString());
            // Addition works on the number form and carries: 301045 + 955 = 302000, which is
            // 3.2.0.
            Assert.Equal("03.02.000", (version + 955).ToString());
            Assert.Throws<ArgumentException>(() => new Version("3"));
        }

        [Fact]
        public void ValueHelpers()
        {
            Assert.Equal("Abbruch durch Anwender", MailSendResult.UserAbort.GetStringValue());
            // The reverse lookup finds the enum member whose attribute text matches.
            Assert.Equal(9, EnumExtensions.GetEnumFromStringValue("Es wurden zu viele Anhänge angegeben", typeof(MailSendResult)));
            Assert.Equal("Auflösung", C1031Vorgangsart.Aufloesung.GetDisplayValue());
            // Combined flags are split into single flags, Class (4) before Method (64).
            Assert.Equal(new Enum[] { AttributeTargets.Class, AttributeTargets.Method },
                (AttributeTargets.Class | AttributeTargets.Method).GetIndividualFlags().ToArray());
            // The text is cut at the first NUL and trailing blanks are trimmed.
            Assert.Equal("Konto 1200", "Konto 1200   \0Rest".TrimFromCOBOL());
            Assert.Equal(17, "17".Convert<int>());
            // The decimal midpoint 2.345 rounds up to 2.35, not to the even 2.34.
            Assert.Equal(2.35m, 2.345m.Round(2));
            Assert.Equal(2.35, 2.345.Round(2), 10);
            // Inner messages follow on new lines, each prefixed with "--> ".
            Assert.Equal("außen\n--> innen", new Exception("außen", new Exception("innen")).GetFullMessage());

            // Fields are split on ';' by position: the surname is the fifth, the postcode the
            // ninth and the phone number the eleventh.
            var adresse = new AddressInformation("Herr;Landwirt;Dr.;Max;Muster;jun.;Celle;Hofweg 1;29221;max@example.org;05141 1234");
            Assert.Equal("Muster", adresse.Nachname);
            Assert.Equal("29221", adresse.Postleitzahl);
            Assert.Equal("05141 1234", adresse.Telefon);
        }

        [Fact]
        public void Produkt_FromCodeAndNumber()
        {
            // Both "C"-codes and a name such as "ALUX" resolve. An unknown code gives
            // UngueltigesProdukt, five characters throw ArgumentException and an empty string
            // throws ArgumentNullException.
            Assert.Equal(B0140ProduktNummer.AssGELD, B0140ProduktnummerExtensions.GetProdukt("C143"));
            Assert.Equal(B0140ProduktNummer.ALUX, B0140ProduktnummerExtensions.GetProdukt("ALUX"));
            Assert.Equal(B0140ProduktNummer.AssFAKTDienste, B0140ProduktnummerExtensions.GetProdukt("W150"));
            Assert.Equal(B0140ProduktNummer.UngueltigesProdukt, B0140ProduktnummerExtensions.GetProdukt("C998"));
            Assert.Throws<ArgumentException>(() => B0140ProduktnummerExtensions.GetProdukt("C1430"));
            Assert.Throws<ArgumentNullException>(() => B0140ProduktnummerExtensions.GetProdukt(""));
            // the test host's process name is no product code
            Assert.Equal(B0140ProduktNummer.UngueltigesProdukt, Helpers.GetAktuellesProdukt());

            // ProduktInfo matches codes regardless of case, and GetProduktNummer and GetProdukt
            // turn into each other.
            Assert.Equal(Produkt.AssBWK, ProduktInfo.GetProdukt("c109"));
            Assert.Equal(Produkt.AssFAKTDienste, ProduktInfo.GetProdukt(ProduktInfo.GetProduktNummer(Produkt.AssFAKTDienste)));
            Assert.Equal(Produkt.Unbekannt, ProduktInfo.GetProdukt("C998"));
        }

        [Fact]
        public void Kontoarten_AreClassifiedByTheirRanges()
        {
            // Account 1725 falls in both the Finanzkonto and Kapitalkonto ranges, but not in the
            // overall Gesellschafterkonto range.
            Assert.True(C0472KontoartPruefung.IsFinanzkonto(1725) && C0472KontoartPruefung.IsKapitalkonto(1725));
            Assert.False(C0472KontoartPruefung.IsGesellschafterkontoGesamt(1725));
            Assert.True(C0472KontoartPruefung.IsKontokorrent(1750));
            // The FinanzKontokorrent member itself does not count as Kontokorrent.
            Assert.False(C0472KontoartExtensions.IsKontokorrent(C0472Kontoart.FinanzKontokorrent));
            // 6999 is the last Durchgangskonto and 7000 lies outside the range.
            Assert.True(C0472KontoartExtensions.IsDurchgangskonto((C0472Kontoart)6999));
            Assert.False(C0472KontoartExtensions.IsDurchgangskonto((C0472Kontoart)7000));
            Assert.Equal('C', C0721Kapitalgruppe.Kapitalgesellschaften.AlphaCode());
            Assert.Throws<ArgumentOutOfRangeException>(() => ((C0721Kapitalgruppe)9).AlphaCode());
            // ToPic99Display writes the value with two digits, zero-padded.
            Assert.Equal("09", C0765Unternehmensbeziehung.Bearbeitungszusammenhang.ToPic99Display());
        }

        [Fact]
        public void RangesAndRandomNumbers()
        {
            var range = new DateTimeRange(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            Assert.True(range.Includes(new DateTime(2024, 12, 31)));
            // Includes keeps both bounds; IncludesWithoutBounds excludes them, so the last day is
            // outside.
            Assert.False(range.IncludesWithoutBounds(new DateTime(2024, 12, 31)));
            Assert.True(range.Includes(new DateTimeRange(new DateTime(2024, 2, 1), new DateTime(2024, 3, 1))));
            // The range starting at 0 begins below 0.5, so it is not contained.
            Assert.False(new DoubleRange(0.5, 1.5).Includes(new DoubleRange(0, 1)));

            // The upper bound is exclusive: fifty draws with bounds 1 and 10 all fall in 1 to 9.
            Assert.All(Enumerable.Range(0, 50).Select(i => Helpers.GetRandomInt(1, 10)), n => Assert.InRange(n, 1, 9));
            // With bounds 7 and 8 the only possible value is 7, so the result is fixed.
            Assert.Equal("7", Helpers.GetRandomIntAsString(7, 8));
        }
    }
}
