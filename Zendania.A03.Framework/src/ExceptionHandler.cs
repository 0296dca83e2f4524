using System;
using System.IO;
using System.Windows.Forms;
using Zendania.A03.Framework.DataTypes;

namespace Zendania.A03.Framework
{
    /// <summary>
    /// Central handling of exceptions that a caller cannot pass on (e.g. in background tasks):
    /// the full message chain is written to the debug output chosen by <see cref="OutputType"/>.
    /// </summary>
    public static class ExceptionHandler
    {
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Where handled exceptions go; a file by default, a message box for interactive hosts.
        /// </summary>
        public static DebugOutputType OutputType { get; set; } = DebugOutputType.File;

        /// <summary>
        /// The file that DebugOutputType.File appends to.
        /// </summary>
        public static string LogFile { get; set; } = Path.Combine(Path.GetTempPath(), "Zendania.A03.Framework.log");

        public static void Handle(Exception exception)
        {
            if (OutputType == DebugOutputType.MessageBox)
            {
                MessageBox.Show(exception.GetFullMessage(), "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            lock (syncRoot)
            {
                File.AppendAllText(LogFile, string.Format("{0:dd.MM.yyyy HH:mm:ss} {1}{2}{3}{2}", DateTime.Now,
                    exception.GetFullMessage(), Environment.NewLine, exception.StackTrace));
            }
        }
    }
}
