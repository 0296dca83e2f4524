// Stand-in for the desktop mail client program "Zendania.A03.Framework.Communication.4a.exe" that
// DefaultClientMailer starts (the original hands the mail to the user's MAPI mail client). This
// stand-in takes the same arguments ("to" "subject" "body" ["attachment list file"]) and returns the
// same exit codes (MailSendResult); instead of opening a mail client it writes the message as an
// .eml file into a drop folder (appSetting "MailDropDirectory", default: <temp>/ZendaniaMail).
using System;
using System.Configuration;
using System.IO;
using System.Net.Mail;

namespace Zendania.A03.Framework.Communication.Stub
{
    public static class Program
    {
        private const int Ok = 0, ASpecifiedAttachmentWasNotFound = 11, InvalidRecipients = 25, Unknown = 7,
            CommandLineArgsInvalid = 99;

        public static int Main(string[] args)
        {
            if (args.Length < 3 || args.Length > 4)
            {
                return CommandLineArgsInvalid;
            }

            var dropDirectory = ConfigurationManager.AppSettings["MailDropDirectory"];
            if (string.IsNullOrEmpty(dropDirectory))
            {
                dropDirectory = Path.Combine(Path.GetTempPath(), "ZendaniaMail");
            }
            Directory.CreateDirectory(dropDirectory);

            try
            {
                using (var message = new MailMessage())
                {
                    message.From = new MailAddress(ConfigurationManager.AppSettings["Sender"] ?? "zendania@localhost");
                    try
                    {
                        message.To.Add(args[0]);
                    }
                    catch (FormatException)
                    {
                        return InvalidRecipients;
                    }
                    message.Subject = args[1];
                    message.Body = args[2];
                    message.IsBodyHtml = true;

                    if (args.Length == 4)
                    {
                        foreach (var attachment in File.ReadAllLines(args[3]))
                        {
                            if (attachment.Length == 0)
                            {
                                continue;
                            }
                            if (!File.Exists(attachment))
                            {
                                return ASpecifiedAttachmentWasNotFound;
                            }
                            message.Attachments.Add(new Attachment(attachment));
                        }
                    }

                    using (var client = new SmtpClient())
                    {
                        client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                        client.PickupDirectoryLocation = dropDirectory;
                        client.Send(message);
                    }
                }
                return Ok;
            }
            catch (Exception x)
            {
                Console.Error.WriteLine(x.Message);
                return Unknown;
            }
        }
    }
}
