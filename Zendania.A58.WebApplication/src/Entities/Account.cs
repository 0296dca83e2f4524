/*
 * Represents an account record mapped to the database through data annotations, tying one account
 * group and one account code together by foreign key. The display strings Group, Code and Number
 * are computed on each read from the Number values of the loaded AccountGroup and AccountCode,
 * using format strings that depend on the unmapped AccountSystemType. Equality and hashing use
 * group, code, suffix, account type and quantity labels rather than Id, so two rows with different
 * Ids can compare equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace Zendania.A58.WebApplication.Entities
{
    [Serializable]
    public class Account
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Kontengruppe")]
        public Guid AccountGroupId { get; set; }

        [Required]
        [Display(Name = "Code")]
        public Guid AccountCodeId { get; set; }

        /// <summary>
        /// Finanz- oder Verwaltungsdatenkonto
        /// </summary>
        [Display(Name = "Kontenart")]
        public AccountType AccountType { get; set; }

        /// <summary>
        /// Dient als Adaptionsmodell wenn der Integer-Wert in den Tabellen account_group und account_code auf unterschiedliche Weisen interpretiert werden soll. Beispielweise treten für Haushaltspläne unterschiedliche Kontenrahmen auf.
        /// </summary>
        [NotMapped]
        [Display(Name = "Kontenrahmen")]
        public AccountSystemType AccountSystemType { get; set; }

        [Display(Name = "Kontengruppe")]
        public string Group
        {
            get
            {
                // If AccountGroup is not loaded, the null-conditional passes null, and
                // String.Format renders a null argument as an empty string.
                var displayFormat = AccountSystemType.GetAccountGroupDisplayFormat();
                return String.Format(displayFormat, AccountGroup?.Number);
            }
        }

        [Display(Name = "Code")]
        public string Code
        {
            get
            {
                var displayFormat = AccountSystemType.GetAccountCodeDisplayFormat();
                return String.Format(displayFormat, AccountCode?.Number);
            }
        }

        [Display(Name = "Suffix")]
        public int? Suffix { get; set; }

        [Display(Name = "Nummer")]
        public string Number
        {
            get
            {
                var displayFormat = AccountSystemType.GetAccountDisplayFormat();
                // The formatter receives the same group, code and suffix values. String.Format
                // uses it for custom formatting only if it supplies an ICustomFormatter.
                var displayFormatProvider = new AccountDisplayFormatter(AccountGroup?.Number, AccountCode?.Number, Suffix);
                return String.Format(displayFormatProvider, displayFormat, AccountGroup?.Number, AccountCode?.Number, Suffix);
            }
        }

        [Required]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        [Display(Name = "Menge 1 (Bezeichnung)")]
        public string QuantityLabel_1 { get; set; }

        [Display(Name = "Menge 2 (Bezeichnung)")]
        public string QuantityLabel_2 { get; set; }


        [ForeignKey("AccountGroupId")]
        [Display(Name = "Kontengruppe")]
        public virtual AccountGroup AccountGroup { get; set; }

        [ForeignKey("AccountCodeId")]
        [Display(Name = "Code")]
        public virtual AccountCode AccountCode { get; set; }

        [Display(Name = "Kontenpläne")]
        public virtual ICollection<AccountSystem> AccountSystems { get; set; }

        public Account()
        {
            // A newly constructed account always has a non-null, empty AccountSystems collection,
            // so callers can add to it without a null check.
            this.AccountSystems = new HashSet<AccountSystem>();
        }

        /// <summary>
        /// Both AccountGroup and AccountCode must be loaded here, or a NullReferenceException is
        /// thrown. A null Suffix hashes like 0.
        /// </summary>
        public override int GetHashCode() => AccountGroup.GetHashCode() ^ AccountCode.GetHashCode() ^ Suffix.GetValueOrDefault().GetHashCode() ^ AccountType.GetHashCode() ^ (QuantityLabel_1 ?? String.Empty).GetHashCode() ^ (QuantityLabel_1 ?? String.Empty).GetHashCode();

        public override bool Equals(object o) => o is Account a && this == a;

        public static bool operator ==(Account a, Account b)
        {
            // Two nulls are equal, and exactly one null is unequal. This check also keeps the
            // member accesses below from dereferencing null.
            if (a is null || b is null)
                return a is null && b is null;

            // Id is deliberately not compared. AccountGroup and AccountCode are compared with
            // their own == operator.
            return a.AccountGroup == b.AccountGroup
                && a.AccountCode == b.AccountCode
                && a.Suffix == b.Suffix
                && a.AccountType == b.AccountType
                && a.QuantityLabel_1 == b.QuantityLabel_1
                && a.QuantityLabel_2 == b.QuantityLabel_2;
        }

        public static bool operator !=(Account a, Account b) => !(a == b);
    }
}
