/*
 * Checks how an Account formats its group, code and suffix into a number, and how ValidateAccount
 * reformats or rejects typed input.
 */
using System.ComponentModel.DataAnnotations;
using Xunit;
using Zendania.A58.WebApplication;
using Zendania.A58.WebApplication.Entities;

namespace Zendania.Tests.WebApplication
{
    public class AccountTests
    {
        [Fact]
        public void AccountNumbers_FollowTheChartOfAccounts()
        {
            var account = new Account
            {
                AccountSystemType = AccountSystemType.zendaniaCodeGewerbePro,
                AccountGroup = new AccountGroup { Number = 19 },
                AccountCode = new AccountCode { Number = 97 }
            };
            Assert.Equal("19", account.Group);
            // Without a suffix, the code is padded to four digits.
            Assert.Equal("0097", account.Code);
            Assert.Equal("19.0097", account.Number);
            account.Suffix = 5;
            // With a suffix, the code takes three digits and so does the suffix.
            Assert.Equal("19.097.005", account.Number);

            string value = "19097005 Kasse";
            // The eight digits are split 2.3.3, and the text after the space is dropped.
            Assert.Equal(ValidationResult.Success, AccountSystemType.zendaniaCodeGewerbe.ValidateAccount(ref value, "Konto"));
            Assert.Equal("19.097.005", value);
            value = "1369";
            Assert.Equal(ValidationResult.Success, AccountSystemType.Gewerbe103.ValidateAccount(ref value, "Konto"));
            // Gewerbe103 pads the number to five digits.
            Assert.Equal("01369", value);

            string invalid = "1234";
            Assert.Equal("Konto ungültig.", AccountSystemType.zendaniaCodeGewerbe.ValidateAccount(ref invalid, "Konto").ErrorMessage);
        }
    }
}
