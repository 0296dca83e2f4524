/*
 * Sends a single message through an SMTP server with System.Net.Mail and reports the outcome as
 * text instead of throwing: "ok" on success, otherwise a German message carrying the exception
 * text. The port string is applied only when IsNumeric accepts it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Reflection;

namespace Zendania.A03.Framework.Communication
{
    public static class Smtp
    {
        #region public static string SendMail(string recipient, string sender, string subject, string body, List<string> attachmentFilenames, string server, string port, bool auth, string user, string pass, bool isBodyHtml = false)

        /// <summary>
        /// Senden einer Mail über SMTP-Mailserver
        /// </summary>
        /// <param name="recipient">Empfänger E-Mailadresse</param>
        /// <param name="sender">Absender E-Mailadresse</param>
        /// <param name="subject">Betreff</param>
        /// <param name="body">Mailtext</param>
        /// <param name="attachmentFilenames">Liste der Dateien, welche als Anlage (Attachement) versendet werden sollen. (FUllname bzw. FQFN)</param>
        /// <param name="server">SMTPs-Server-Name (oder IP)</param>
        /// <param name="port">Port (normalerweise 25)</param>
        /// <param name="auth">Muss am Server authentifiziert werden (für den User?)</param>
        /// <param name="user">Username für den ggf. Authentifizierung nötig ist</param>
        /// <param name="pass">Passwort zum Username</param>
        /// 
        /// <returns>Status als String. Bei erfolgreichem Versenden -> "ok"</returns>
        public static string SendMail(string recipient, string sender, string subject, string body, List<string> attachmentFilenames, string server, string port, bool auth, string user, string pass, bool isBodyHtml = false)
        {
            string sOutput = string.Empty;

            try
            {
                using (SmtpClient smtpClient = new SmtpClient())
                {
                    NetworkCredential networkCredential = null;
                    using (MailMessage mailMessage = new MailMessage())
                    {
                        var fromAddress = new MailAddress(sender);

                        smtpClient.Host = server;
                        // A port such as "abc" or an empty string is skipped, leaving SmtpClient's
                        // default port.
                        if (IsNumeric(port))
                        {
                            smtpClient.Port = Convert.ToInt32(port);
                        }
                        // With auth the given user and password become the network credentials and
                        // default credentials are switched off.
                        if (auth)
                        {
                            networkCredential = new NetworkCredential(user, pass);
                            smtpClient.UseDefaultCredentials = false;
                        }
                        else
                        {
                            smtpClient.UseDefaultCredentials = true;
                        }

                        smtpClient.Credentials = networkCredential;
                        // The timeout is in milliseconds, so 300000 allows five minutes for the
                        // send.
                        smtpClient.Timeout = 300000;
                        mailMessage.From = fromAddress;
                        mailMessage.Subject = subject;
                        mailMessage.IsBodyHtml = isBodyHtml;
                        mailMessage.Body = body;
                        mailMessage.To.Add(recipient);
                        // A null list throws here and lands in the outer catch, so callers must
                        // pass a list, even an empty one.
                        foreach (string currAttachment in attachmentFilenames)
                        {
                            // Null and empty names are skipped; any other name must point to a
                            // readable file, or the Attachment constructor throws into the outer
                            // catch.
                            if (currAttachment != null && currAttachment != string.Empty)
                            {
                                mailMessage.Attachments.Add(new Attachment(currAttachment));
                            }
                        }
                        // Only failures of the send itself are caught here under "Fehler beim
                        // Versenden der Mail"; errors while building the message, such as a
                        // malformed sender address, reach the outer catch, whose text names the
                        // method SendMail.
                        try
                        {
                            smtpClient.Send(mailMessage);
                            sOutput = "ok";
                        }
                        catch (Exception ex)
                        {
                            sOutput = "Fehler beim Versenden der Mail: " + ex.Message;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sOutput = "Fehler in der Methode '" + MethodBase.GetCurrentMethod().Name + "': " + ex.Message;
            }
            return sOutput;
        }

        #endregion

        #region private static bool IsNumeric(string wert)

        /// <summary>
        /// int.Parse runs inside try, so null, empty, non-digit and out-of-range strings all give
        /// false, while "25" gives true.
        /// </summary>
        private static bool IsNumeric(string wert)
        {
            try
            {
                int.Parse(wert);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
