/*
 * Names the exit codes that Send passes back from the mail program, each with a German or English
 * text in a StringValue attribute that GetStringValue reads for SendFromCobol's error message.
 * Codes 0 to 28 run without gaps, followed by 99 and ExternalFailure. SendFromCobol shows no
 * dialog for Ok, UserAbort and ExternalFailure, and shows any other code with its number, even one
 * missing from this list.
 */
using Zendania.A03.Framework.DataTypes;

namespace Zendania.A03.Framework.Communication
{
    public enum MailSendResult
    {
        [StringValue("Ok")]
        Ok = 0,
        /// <summary>
        /// A cancel by the user comes back like any other code, but SendFromCobol shows no error
        /// dialog for it.
        /// </summary>
        [StringValue("Abbruch durch Anwender")]
        UserAbort = 1,
        [StringValue("Allgemeiner MAPI-Fehler")]
        GeneralMAPIfailure = 2,
        [StringValue("MAPI Login fehlgeschlagen")]
        MAPILoginFailure = 3,
        [StringValue("Platte voll")]
        DiskFull = 4,
        [StringValue("Unzureichender Speicher")]
        InsufficientMemory = 5,
        [StringValue("Zugriff verweigert")]
        AccessDenied = 6,
        [StringValue("Unbekannter Fehler")]
        Unknown = 7,
        [StringValue("Zu viele Sitzungen")]
        TooManySessions = 8,
        [StringValue("Es wurden zu viele Anhänge angegeben")]
        TooManyFilesWereSpecified = 9,
        [StringValue("Zu viele Empfänger")]
        TooManyRecipientsWereSpecified = 10,
        [StringValue("Ein angegebener Dateianhang wurde nicht gefunden")]
        ASpecifiedAttachmentWasNotFound = 11,
        [StringValue("Fehler beim Öffnen des Anhangs")]
        AttachmentOpenFailure = 12,
        [StringValue("Fehler beim Schreiben des Anhangs")]
        AttachmentWriteFailure = 13,
        [StringValue("Unbekannter Empfänger")]
        UnknownRecipient = 14,
        [StringValue("Falsche Empfänger-Typ")]
        BadRecipientType = 15,
        [StringValue("No messages")]
        NoMessages = 16,
        [StringValue("Ungültige Nachricht")]
        InvalidMessage = 17,
        [StringValue("Text ist zu lang")]
        TextTooLarge = 18,
        [StringValue("Ungültige Sitzung")]
        InvalidSession = 19,
        [StringValue("Type not supported")]
        TypeNotSupported = 20,
        [StringValue("A recipient was specified ambiguously")]
        ARecipientWasSpecifiedAmbiguously = 21,
        [StringValue("Message in use")]
        MessageInUse = 22,
        [StringValue("Netzwerkproblem")]
        NetworkFailure = 23,
        [StringValue("Invalid edit fields")]
        InvalidEditFields = 24,
        [StringValue("Ungültige Empfänger")]
        InvalidRecipients = 25,
        [StringValue("Not supported")]
        NotSupported = 26,
        [StringValue("Unicode is not supported")]
        UnicodeNotSupported = 27,
        [StringValue("Anhang ist zu groß")]
        AttachmentTooLarge = 28,
        [StringValue("Command Line Arguments invalid")]
        CommandLineArgsInvalid = 99,
        /// <summary>
        /// The literal exceeds int.MaxValue, so unchecked wraps it to a negative int, the form in
        /// which Process.ExitCode reports it; without unchecked the constant would not compile.
        /// </summary>
        [StringValue("Fehler in einer externen Komponente")]
        ExternalFailure = unchecked((int)3221225477)
    }
}
