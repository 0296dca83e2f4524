/*
 * Sends mail by starting an external mail program with recipient, subject, body and an optional
 * attachment list as command-line arguments, and returns that program's exit code, which
 * MailSendResult names. Every Send overload ends in the five-argument Send, where the Zendania
 * environment flag lets a COBOL class call blank the body first. SendFromCobol sets the shared
 * static fromCobol flag around its send so that this check is skipped, then shows a German error
 * dialog for failing codes. ValidateMailAddress tests an address against one regular expression
 * and, if it fails, reports the first problem it finds.
 */
using Zendania.A03.Framework.DataTypes;
using Zendania.A03.Framework.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Zendania.A03.Framework.Communication
{
    public class DefaultClientMailer
    {
        /// <summary>
        /// Only a bare file name is given, so Process.Start must find the executable without a
        /// path; the second constant is tried only after the first program exits with one specific
        /// code.
        /// </summary>
        private const string ZendaniaMailCallProgram = "Zendania.A03.Framework.Communication.4a.exe";
        private const string ZendaniaMailCallProgram64 = "Zendania.A03.Framework.Communication64.4a.exe";

        /// <summary>
        /// Set while SendFromCobol sends, so the COBOL empty-body check is skipped for that send.
        /// </summary>
        private static bool fromCobol;

        /// <summary>
        /// Hinzufügen von HTML-Tags in die Mail ist möglich
        /// </summary>
        /// <param name="mailAddress">Zieladresse</param>
        /// <param name="subject">Mailbetreff</param>
        /// <param name="body">Text der Mail</param>
        /// <returns>Gibt Status der E-Mail-Verarbeitung zurück</returns>
        public static int Send(string mailAddress, string subject, string body, List<string> attachmentFullName,
                                bool hasZendaniaEnvironment)
        {
            if (!fromCobol)
            {
                if (hasZendaniaEnvironment)
                {
                    #region Check for hidden E-Mail-Body-Logics (emptiness)

                    var emptyMailBodyFlag = new CobolParameter<int>(CobolFieldType.Pic_X_1_Comp_5);
                    // The COBOL method writes its answer into this parameter; only the value 1
                    // blanks the body, and any other value keeps it.
                    CobolClass.Invoke("EditOptions", "GetEmptyEMailInf", emptyMailBodyFlag);

                    if (emptyMailBodyFlag.Value == 1)
                    {
                        body = string.Empty;
                    }

                    #endregion
                }
            }

            #region build parameter string

            // Double quotes are removed rather than escaped because each value is wrapped in
            // quotes to stay one argument despite spaces, so the subject Offer "A" becomes Offer
            // A; a null address, subject or body throws here before any process starts.
            var to = "\"" + mailAddress.Replace("\"", string.Empty) + "\"";
            var betreff = "\"" + subject.Replace("\"", string.Empty) + "\"";
            var meldung = "\"" + body.Replace("\"", string.Empty) + "\"";

            // Argument order is recipient, subject, body, and then, if there is one, the
            // attachment list file as the fourth argument.
            var info = to + " " + betreff + " " + meldung;

            if (attachmentFullName != null)
            {
                // Attachment paths travel in a temporary file, one path per line, instead of on
                // the command line; an empty list still creates a file and adds the fourth
                // argument.
                var anlagenDatei = Path.GetTempFileName();
                File.WriteAllLines(anlagenDatei, attachmentFullName);
                info = string.Format("{0} \"{1}\"", info, anlagenDatei);
            }

            #endregion

            #region call mail program

            var mailProcess = new Process();
            mailProcess.StartInfo.FileName = ZendaniaMailCallProgram;
            mailProcess.StartInfo.Arguments = info;
            mailProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            mailProcess.Start();

            // Blocks the calling thread until the mail program ends; ExitCode can only be read
            // after that.
            mailProcess.WaitForExit();

            // On this exit code the same Process object is started again with the second program
            // and the same Arguments, and its exit code replaces the first; every other code,
            // failures included, is returned unchanged.
            if (mailProcess.ExitCode == -2147467259)
            {
                mailProcess.StartInfo.FileName = ZendaniaMailCallProgram64;
                mailProcess.Start();
                mailProcess.WaitForExit();
            }

            #endregion

            return mailProcess.ExitCode;
        }


        /// <summary>
        /// Hinzufügen von HTML-Tags in die Mail ist möglich
        /// </summary>
        /// <param name="mailAddress">Zieladresse</param>
        /// <param name="subject">Mailbetreff</param>
        /// <param name="body">Text der Mail</param>
        /// <returns>Gibt Status der E-Mail-Verarbeitung zurück</returns>
        public static int Send(string mailAddress, string subject, string body, List<string> attachmentFullName)
        {
            // Passes true, so this overload runs the COBOL empty-body check unless fromCobol is
            // set.
            return Send(mailAddress, subject, body, attachmentFullName, true);
        }

        /// <summary>
        /// Hinzufügen von HTML-Tags in die Mail ist möglich
        /// </summary>
        /// <param name="mailAddress">Zieladresse</param>
        /// <param name="subject">Mailbetreff</param>
        /// <param name="body">Text der Mail</param>
        /// <returns>Gibt Status der E-Mail-Verarbeitung zurück</returns>
        public static int Send(string mailAddress, string subject, string body, bool hasZendaniaEnvironment)
        {
            // With no attachment list no temporary file is written and the program gets three
            // arguments.
            return Send(mailAddress, subject, body, null, hasZendaniaEnvironment);
        }

        public static int Send(string mailAddress, string subject, string body)
        {
            // Reaches the four-argument overload with a null list, so the environment flag is true
            // here as well.
            return Send(mailAddress, subject, body, null);
        }

        #region public static MailAddressResult ValidateMailAddress(string mailAddress)

        public static MailAddressResult ValidateMailAddress(string mailAddress)
        {
            // The local part is either quoted, or starts and ends with a letter or digit and has
            // no two dots in a row; the domain is either a bracketed dotted numeric literal or
            // labels ending in a top-level part of 2 to 6 letters.
            var regex =
                @"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$";

            var isValid = Regex.IsMatch(mailAddress, regex);

            if (isValid)
            {
                return MailAddressResult.Ok;
            }

            // These checks run only after the expression failed and return the first problem
            // found, in this order; an empty string stops here as AtSymbolMissing, while a null
            // address already throws in Regex.IsMatch.
            if (!mailAddress.Contains('@'))
            {
                return MailAddressResult.AtSymbolMissing;
            }

            if (mailAddress[0] == '@')
            {
                return MailAddressResult.LocalPartMissing;
            }

            if (mailAddress[mailAddress.Length - 1] == '@')
            {
                return MailAddressResult.DomainMissing;
            }

            var splitted = mailAddress.Split('@');
            // Only the text between the first and second '@' is examined; anything after a further
            // '@' is ignored.
            var domainPart = splitted[1];

            // Example: "user@host" has no dot in "host" and returns TopLevelDomainMissing.
            if (!domainPart.Contains('.'))
            {
                return MailAddressResult.TopLevelDomainMissing;
            }

            if (domainPart.Substring(Math.Max(0, domainPart.Length - 2)).Contains('.'))
            {
                return MailAddressResult.TopLevelDomainMissing;
            }

            // "user@.host.de" passes both dot checks but starts with a dot, so it returns
            // SubDomainMissing.
            if (domainPart[0] == '.')
            {
                return MailAddressResult.SubDomainMissing;
            }

            return MailAddressResult.InvalidSymbols;
        }

        #endregion

        #region id8001

        /// <summary>
        /// Takes the attachments as one '|'-separated string, and before returning the code it
        /// shows a message box for any code other than Ok, UserAbort and ExternalFailure.
        /// </summary>
        internal static int SendFromCobol(string mailAddress, string subject, string body,
                                          string attachments)
        {
            var result = 0;

            List<string> attachList = null;

            if (attachments != null && attachments != string.Empty)
            {
                // "a.pdf|b.xls" gives two entries, and a trailing '|' adds an empty entry that is
                // still written to the list file.
                attachList = attachments.Split('|').ToList();
            }

            // Set before the call and cleared in finally, so an exception from Send cannot leave
            // the empty-body check switched off for later sends.
            fromCobol = true;
            try
            {
                result = Send(mailAddress, subject, body, attachList);
            }
            finally
            {
                fromCobol = false;
            }

            if (result != (int)MailSendResult.Ok && result != (int)MailSendResult.ExternalFailure && result != (int)MailSendResult.UserAbort) // excelfile nicht vorhanden, oder keine MailAngabe
            {
                // Codes outside the enum fall back to Unknown's text; GetStringValue is only
                // called on defined members because it looks the value up as a field name.
                var resultString = MailSendResult.Unknown.GetStringValue();
                if (Enum.IsDefined(typeof (MailSendResult), result))
                {
                    resultString = ((MailSendResult) result).GetStringValue();
                }

                MessageBox.Show(
                    string.Format(
                        "Es ist ein Fehler beim Versenden der E-Mail aufgetreten." +
                        "{2}{2}Der Fehlercode lautet: {0} ({1})", result, resultString, Environment.NewLine),
                    "Fehler beim E-Mail-Versand",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }

            return result;
        }

        #endregion
    }
}
