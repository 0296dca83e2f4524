/*
 * Maps each AccountSystemType to the strings used to show and check account numbers: composite
 * format strings for the group, the code and the full account, validators that normalise typed
 * input, and a default counter account. The seven plain zendania code types use a three-digit code
 * and the seven Pro types a four-digit code. Gewerbe103 and Gewerbe104 use a five-digit account
 * with no group. The display strings take the group as argument 0, the code as 1 and a sub account
 * as 2. None and unlisted types get empty formats and keep their text on validation whenever it
 * holds a parseable number.
 */
using Microsoft.AspNet.Identity;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Configuration;

namespace Zendania.A58.WebApplication
{
    /// <summary>
    /// Provides an extension method for AccountSystemType
    /// </summary>
    public static class AccountSystemTypeExtension
    {
        /// <summary>
        /// Gets the account group display format.
        /// </summary>
        /// <param name="type">The AccountSystemType.</param>
        public static string GetAccountGroupDisplayFormat(this AccountSystemType type)
        {
            // Only the zendania code types have a group format. Every other type gets an empty
            // string.
            switch (type)
            {
                case AccountSystemType.zendaniaCodeWeinbau:
                case AccountSystemType.zendaniaCodeGewerbe:
                case AccountSystemType.zendaniaCodeGartenbau:
                case AccountSystemType.zendaniaCodeGenossenschaft:
                case AccountSystemType.zendaniaCodeSteuerberater:
                case AccountSystemType.zendaniaCodeBiogas:
                case AccountSystemType.zendaniaEinheitscode:
                case AccountSystemType.zendaniaCodeWeinbauPro:
                case AccountSystemType.zendaniaCodeGewerbePro:
                case AccountSystemType.zendaniaCodeGartenbauPro:
                case AccountSystemType.zendaniaCodeGenossenschaftPro:
                case AccountSystemType.zendaniaCodeSteuerberaterPro:
                case AccountSystemType.zendaniaCodeBiogasPro:
                case AccountSystemType.zendaniaEinheitscodePro:
                    return "{0:D2}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the account code display format.
        /// </summary>
        /// <param name="type">The AccountSystemType.</param>
        public static string GetAccountCodeDisplayFormat(this AccountSystemType type)
        {
            // Code width follows the account system. The code 7 becomes "007" for plain types and
            // for Gewerbe, and "0007" for Pro types. ValidateAccountCode pads typed input to these
            // same widths.
            switch (type)
            {
                case AccountSystemType.zendaniaCodeWeinbau:
                case AccountSystemType.zendaniaCodeGewerbe:
                case AccountSystemType.zendaniaCodeGartenbau:
                case AccountSystemType.zendaniaCodeGenossenschaft:
                case AccountSystemType.zendaniaCodeSteuerberater:
                case AccountSystemType.zendaniaCodeBiogas:
                case AccountSystemType.zendaniaEinheitscode:
                    return "{0:D3}";
                case AccountSystemType.zendaniaCodeWeinbauPro:
                case AccountSystemType.zendaniaCodeGewerbePro:
                case AccountSystemType.zendaniaCodeGartenbauPro:
                case AccountSystemType.zendaniaCodeGenossenschaftPro:
                case AccountSystemType.zendaniaCodeSteuerberaterPro:
                case AccountSystemType.zendaniaCodeBiogasPro:
                case AccountSystemType.zendaniaEinheitscodePro:
                    return "{0:D4}";
                case AccountSystemType.Gewerbe103:
                case AccountSystemType.Gewerbe104:
                    return "{0:D3}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the account display format.
        /// </summary>
        /// <param name="type">The AccountSystemType.</param>
        public static string GetAccountDisplayFormat(this AccountSystemType type)
        {
            switch (type)
            {
                case AccountSystemType.zendaniaCodeWeinbau:
                case AccountSystemType.zendaniaCodeGewerbe:
                case AccountSystemType.zendaniaCodeGartenbau:
                case AccountSystemType.zendaniaCodeGenossenschaft:
                case AccountSystemType.zendaniaCodeSteuerberater:
                case AccountSystemType.zendaniaCodeBiogas:
                case AccountSystemType.zendaniaEinheitscode:
                    // Example: group 5, code 7 and sub account 12 give "05.007.012". The custom
                    // format "\.000" writes a literal dot followed by three digits. string.Format
                    // writes nothing for a null argument, so a null sub account with group 19 and
                    // code 97 gives "19.097".
                    return "{0:D2}.{1:D3}{2:\\.000}";
                case AccountSystemType.zendaniaCodeWeinbauPro:
                case AccountSystemType.zendaniaCodeGewerbePro:
                case AccountSystemType.zendaniaCodeGartenbauPro:
                case AccountSystemType.zendaniaCodeGenossenschaftPro:
                case AccountSystemType.zendaniaCodeSteuerberaterPro:
                case AccountSystemType.zendaniaCodeBiogasPro:
                case AccountSystemType.zendaniaEinheitscodePro:
                    // The code section "D3;2,D4" is meant for AccountDisplayFormatter.Format,
                    // which splits it at ';' and ','. It uses D3 unless the formatter's
                    // Arguments[2] is null, and then it uses D4. With a formatter built on {19,
                    // 970, null} and the same arguments, the result is "19.0970". With {19, 97, 5}
                    // the result is "19.097.005".
                    return "{0:D2}.{1:D3;2,D4}{2:\\.000}";
                case AccountSystemType.Gewerbe103:
                case AccountSystemType.Gewerbe104:
                    // There is no group part. The custom format "###00000" pads the code to at
                    // least five digits, so 1369 gives "01369", and 1369 with sub account 12 gives
                    // "01369.012".
                    return "{1:###00000}{2:\\.000}";
            }

            // None and every type not listed fall through to an empty format.
            return string.Empty;
        }

        /// <summary>
        /// Validates the account code.
        /// </summary>
        /// <param name="type">The AccountSystemType.</param>
        /// <param name="value">The account code value.</param>
        /// <param name="displayName">The account display value.</param>
        public static ValidationResult ValidateAccountCode(this AccountSystemType type, ref string value, string displayName)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Only the text before the first space is read, and every non-digit in it is
                // dropped. So "19.097 Kasse" yields "19097", and "-7" yields "7". The length of
                // this digit string, leading zeros included, decides which rule below applies.
                string numbers = new string(value.Split(' ')[0].Where(char.IsDigit).ToArray());

                // TryParse fails when no digit remains or when the digits exceed int.MaxValue.
                // Both cases reach the error result, even for None.
                if (int.TryParse(numbers, out int number))
                {
                    switch (type)
                    {
                        case AccountSystemType.None:
                            return ValidationResult.Success;
                        case AccountSystemType.zendaniaCodeWeinbau:
                        case AccountSystemType.zendaniaCodeGewerbe:
                        case AccountSystemType.zendaniaCodeGartenbau:
                        case AccountSystemType.zendaniaCodeGenossenschaft:
                        case AccountSystemType.zendaniaCodeSteuerberater:
                        case AccountSystemType.zendaniaCodeBiogas:
                        case AccountSystemType.zendaniaEinheitscode:
                            // Up to three digits are accepted and zero-padded, so "7" becomes
                            // "007". "0042" is rejected because its four digits count, not its
                            // value.
                            if (numbers.Length <= 3)
                            {
                                value = string.Format("{0:D3}", number);
                                return ValidationResult.Success;
                            }
                            // Too many digits leaves the switch and reaches the error result
                            // below.
                            break;
                        case AccountSystemType.zendaniaCodeWeinbauPro:
                        case AccountSystemType.zendaniaCodeGewerbePro:
                        case AccountSystemType.zendaniaCodeGartenbauPro:
                        case AccountSystemType.zendaniaCodeGenossenschaftPro:
                        case AccountSystemType.zendaniaCodeSteuerberaterPro:
                        case AccountSystemType.zendaniaCodeBiogasPro:
                        case AccountSystemType.zendaniaEinheitscodePro:
                            if (numbers.Length <= 4)
                            {
                                value = string.Format("{0:D4}", number);
                                return ValidationResult.Success;
                            }
                            break;
                        case AccountSystemType.Gewerbe103:
                        case AccountSystemType.Gewerbe104:
                            if (numbers.Length <= 3)
                            {
                                value = string.Format("{0:D3}", number);
                                return ValidationResult.Success;
                            }
                            break;
                        // Types without their own rule accept any parseable number and keep the
                        // text exactly as typed.
                        default:
                            return ValidationResult.Success;
                    }
                }

                // Reached when no number could be read or when the digit count fits no rule. The
                // message uses displayName as given, for example "Konto ungültig.".
                return new ValidationResult(string.Format("{0} ungültig.", displayName));
            }

            // A null or empty value is accepted and left unchanged.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates the account.
        /// </summary>
        /// <param name="type">The AccountSystemType.</param>
        /// <param name="value">The account value.</param>
        /// <param name="displayName">The account display value.</param>
        public static ValidationResult ValidateAccount(this AccountSystemType type, ref string value, string displayName)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Digits are gathered the same way as in ValidateAccountCode. Typed punctuation,
                // such as the dots in "19.097", is ignored, and the number is formatted again from
                // scratch.
                string numbers = new string(value.Split(' ')[0].Where(char.IsDigit).ToArray());

                if (int.TryParse(numbers, out int number))
                {
                    switch (type)
                    {
                        case AccountSystemType.None:
                            return ValidationResult.Success;
                        case AccountSystemType.zendaniaCodeWeinbau:
                        case AccountSystemType.zendaniaCodeGewerbe:
                        case AccountSystemType.zendaniaCodeGartenbau:
                        case AccountSystemType.zendaniaCodeGenossenschaft:
                        case AccountSystemType.zendaniaCodeSteuerberater:
                        case AccountSystemType.zendaniaCodeBiogas:
                        case AccountSystemType.zendaniaEinheitscode:
                            // Three digits are a bare code, five are group plus code, and eight
                            // are group, code and sub account. The format strings put the dots
                            // back and restore leading zeros lost in parsing: "01097" parses to
                            // 1097 and becomes "01.097", and "19097005" becomes "19.097.005".
                            // Lengths 1, 2, 4, 6 and 7 are rejected.
                            if (numbers.Length == 3)
                            {
                                value = string.Format("{0:000}", number);
                                return ValidationResult.Success;
                            }
                            else if (numbers.Length == 5)
                            {
                                value = string.Format("{0:00\\.000}", number);
                                return ValidationResult.Success;
                            }
                            else if (numbers.Length == 8)
                            {
                                value = string.Format("{0:00\\.000\\.000}", number);
                                return ValidationResult.Success;
                            }
                            break;
                        case AccountSystemType.zendaniaCodeWeinbauPro:
                        case AccountSystemType.zendaniaCodeGewerbePro:
                        case AccountSystemType.zendaniaCodeGartenbauPro:
                        case AccountSystemType.zendaniaCodeGenossenschaftPro:
                        case AccountSystemType.zendaniaCodeSteuerberaterPro:
                        case AccountSystemType.zendaniaCodeBiogasPro:
                        case AccountSystemType.zendaniaEinheitscodePro:
                            // Pro accounts have a four-digit code. Four digits stand alone, and
                            // six are group plus code ("190970" becomes "19.0970"). Eight digits
                            // use the same three-digit split as plain types ("19097005" becomes
                            // "19.097.005"). Three, five and seven digits are rejected here.
                            if (numbers.Length == 4)
                            {
                                value = string.Format("{0:0000}", number);
                                return ValidationResult.Success;
                            }
                            else if (numbers.Length == 6)
                            {
                                value = string.Format("{0:00\\.0000}", number);
                                return ValidationResult.Success;
                            }
                            else if (numbers.Length == 8)
                            {
                                value = string.Format("{0:00\\.000\\.000}", number);
                                return ValidationResult.Success;
                            }
                            break;
                        case AccountSystemType.Gewerbe103:
                        case AccountSystemType.Gewerbe104:
                            // Three to five digits are padded to a five-digit account ("1369"
                            // becomes "01369"). Eight digits are read as account plus three-digit
                            // sub account ("01369012" becomes "01369.012"). Six or seven digits
                            // are rejected.
                            if (numbers.Length >= 3 && numbers.Length <= 5)
                            {
                                value = string.Format("{0:00000}", number);
                                return ValidationResult.Success;
                            }
                            else if (numbers.Length == 8)
                            {
                                value = string.Format("{0:00000\\.000}", number);
                                return ValidationResult.Success;
                            }
                            break;
                        default:
                            return ValidationResult.Success;
                    }
                }

                // Same error result as in ValidateAccountCode, reached on a failed parse or a
                // digit count with no matching rule.
                return new ValidationResult(string.Format("{0} ungültig.", displayName));
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Get default counter account value.
        /// </summary>
        public static string GetDefaultCounterAccount(this Zendania.A58.WebApplication.AccountSystemType value)
        {
            // Each default has the shape ValidateAccount produces for its type. "19.097" is the
            // five-digit group-and-code form, "19.0970" is the six-digit Pro form, and "01369" and
            // "01469" are the five-digit Gewerbe form.
            switch (value)
            {
                case AccountSystemType.None:
                    return string.Empty;
                case AccountSystemType.zendaniaCodeBiogas:
                case AccountSystemType.zendaniaEinheitscode:
                case AccountSystemType.zendaniaCodeGewerbe:
                case AccountSystemType.zendaniaCodeGartenbau:
                case AccountSystemType.zendaniaCodeGenossenschaft:
                case AccountSystemType.zendaniaCodeSteuerberater:
                case AccountSystemType.zendaniaCodeWeinbau:
                    return "19.097";
                case AccountSystemType.zendaniaCodeBiogasPro:
                case AccountSystemType.zendaniaEinheitscodePro:
                case AccountSystemType.zendaniaCodeGewerbePro:
                case AccountSystemType.zendaniaCodeGartenbauPro:
                case AccountSystemType.zendaniaCodeGenossenschaftPro:
                case AccountSystemType.zendaniaCodeSteuerberaterPro:
                case AccountSystemType.zendaniaCodeWeinbauPro:
                    return "19.0970";
                case AccountSystemType.Gewerbe103:
                    return "01369";
                case AccountSystemType.Gewerbe104:
                    return "01469";
                default:
                    return string.Empty;
            }
        }
    }
}
