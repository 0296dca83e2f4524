/*
 * Sends mail through Smtp.SendMail to a one-shot SMTP server on the loopback address and checks
 * the login and message it received. Also tests the text result on failure, hand-over to the
 * mail-client program, read back as an .eml file by subject, and the address checker. The server
 * runs on a background task; the test reads its captured user and data after awaiting that task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using Zendania.A03.Framework.Communication;

namespace Zendania.Tests.Framework
{
    public class MailTests
    {
        /// <summary>
        /// A minimal SMTP server on 127.0.0.1 that takes one mail (AUTH PLAIN/LOGIN offered).
        /// </summary>
        private sealed class SmtpSink
        {
            /// <summary>
            /// Port 0 lets the system pick a free port; Port reads the one actually bound.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Written by the server task and read only after that task has finished.
            /// </summary>
            public string User;
            public string Data;
            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            public Task Start()
            {
                // Starting the listener before Task.Run binds the port, so Port is valid and
                // SendMail can connect at once.
                listener.Start();
                return Task.Run(() =>
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    using (var reader = new StreamReader(stream, Encoding.ASCII))
                    using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        // The client waits for the 220 greeting before it sends EHLO.
                        writer.WriteLine("220 localhost");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string verb = line.Split(' ')[0].ToUpperInvariant();
                            // "250-" marks a continued reply line and "250 " the last one; the
                            // last line advertises both AUTH methods.
                            if (verb == "EHLO") writer.Write("250-localhost\r\n250 AUTH PLAIN LOGIN\r\n");
                            else if (verb == "AUTH" && line.ToUpperInvariant().StartsWith("AUTH PLAIN"))
                            {
                                // The PLAIN response is base64 of authzid, user and password
                                // joined by NUL. Element 1 is the user: "\0buchhalter\0geheim"
                                // gives "buchhalter".
                                User = Encoding.UTF8.GetString(Convert.FromBase64String(line.Split(' ')[2])).Split('\0')[1];
                                writer.WriteLine("235 ok");
                            }
                            else if (verb == "AUTH")
                            {
                                // For LOGIN, each 334 prompt is answered with one base64 line:
                                // first the user name, then the password, which is read and
                                // dropped.
                                writer.WriteLine("334 VXNlcm5hbWU6");
                                User = Encoding.UTF8.GetString(Convert.FromBase64String(reader.ReadLine()));
                                writer.WriteLine("334 UGFzc3dvcmQ6");
                                reader.ReadLine();
                                writer.WriteLine("235 ok");
                            }
                            else if (verb == "DATA")
                            {
                                writer.WriteLine("354 go on");
                                var data = new StringBuilder();
                                while ((line = reader.ReadLine()) != ".") data.AppendLine(line);
                                Data = data.ToString();
                                writer.WriteLine("250 queued");
                            }
                            else if (verb == "QUIT")
                            {
                                writer.WriteLine("221 bye");
                                // Leaving the loop disposes the connection, and the listener
                                // stops, so exactly one session is served.
                                break;
                            }
                            else writer.WriteLine("250 ok");
                        }
                    }
                    listener.Stop();
                });
            }
        }

        [Fact]
        public async Task SendMail_DeliversToTheSmtpServerWithAuthentication()
        {
            var sink = new SmtpSink();
            Task server = sink.Start();
            string attachment = Path.GetTempFileName();
            File.WriteAllText(attachment, "Anlage");

            // The empty entry in the attachment list still lets the send succeed.
            string result = Smtp.SendMail("empfaenger@example.org", "absender@example.org", "Betreff", "Text",
                new List<string> { attachment, "" }, "127.0.0.1", sink.Port.ToString(), true, "buchhalter", "geheim");

            Assert.Equal("ok", result);
            // Racing against a ten-second delay makes a stuck server fail the test instead of
            // hanging it.
            Assert.Same(server, await Task.WhenAny(server, Task.Delay(10000)));
            Assert.Equal("buchhalter", sink.User);
            Assert.Contains("Subject: Betreff", sink.Data);
            Assert.Contains(Path.GetFileName(attachment), sink.Data);
        }

        [Fact]
        public void SendMail_ReportsAFailureAsText()
        {
            // The invalid sender address makes SendMail return an error text instead of throwing.
            string result = Smtp.SendMail("empfaenger@example.org", "kein absender", "Betreff", "Text",
                new List<string>(), "127.0.0.1", "25", true, "u", "p");

            Assert.StartsWith("Fehler in der Methode 'SendMail'", result);
        }

        [Fact]
        public void Send_HandsTheMailToTheMailClientProgram()
        {
            string subject = "Rechnung " + Guid.NewGuid().ToString("N");
            string attachment = Path.GetTempFileName();

            int result = DefaultClientMailer.Send("kunde@example.org", subject, "<p>Guten Tag</p>", new List<string> { attachment }, false);

            // Send returns an int that is compared with the MailSendResult value.
            Assert.Equal((int)MailSendResult.Ok, result);
            string mail = TakeMail(subject);
            Assert.Contains("kunde@example.org", mail);
            Assert.Contains(Path.GetFileName(attachment), mail);
        }

        /// <summary>
        /// The mail client stand-in drops each mail as an .eml file into its folder; this takes it out.
        /// </summary>
        internal static string TakeMail(string subject)
        {
            // Single throws unless exactly one .eml holds the subject; the GUID in the subject
            // keeps it unique.
            string file = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "ZendaniaMail"), "*.eml")
                .Single(f => File.ReadAllText(f).Contains(subject));
            string mail = File.ReadAllText(file);
            // Deleting the file keeps later runs from finding this mail again.
            File.Delete(file);
            return mail;
        }

        [Fact]
        public void ValidateMailAddress_NamesTheFirstLikelyDefect()
        {
            Assert.Equal(MailAddressResult.Ok, DefaultClientMailer.ValidateMailAddress("max.muster@example.org"));
            Assert.Equal(MailAddressResult.AtSymbolMissing, DefaultClientMailer.ValidateMailAddress("max.example.org"));
            Assert.Equal(MailAddressResult.LocalPartMissing, DefaultClientMailer.ValidateMailAddress("@example.org"));
            // A one-letter ending such as ".o" counts as a missing top-level domain, and so does a
            // bare "." after the '@'.
            Assert.Equal(MailAddressResult.TopLevelDomainMissing, DefaultClientMailer.ValidateMailAddress("max@example.o"));
            Assert.Equal(MailAddressResult.TopLevelDomainMissing, DefaultClientMailer.ValidateMailAddress("max@."));
            Assert.Equal(MailAddressResult.SubDomainMissing, DefaultClientMailer.ValidateMailAddress("max@.org"));
        }
    }
}
