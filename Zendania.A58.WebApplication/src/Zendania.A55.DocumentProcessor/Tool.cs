// Zendania.A55.DocumentProcessor: the product's document processor library.
// Runs the command-line tools the processors hand their work to (poppler-utils, tesseract-ocr, LibreOffice).
using System;
using System.Diagnostics;
using System.IO;

namespace Zendania.A55.DocumentProcessor
{
    internal static class Tool
    {
        /// <summary>
        /// Runs the tool in workingDirectory and returns its standard output; a non-zero exit code or a run
        /// longer than five minutes throws.
        /// </summary>
        internal static string Run(string fileName, string arguments, string workingDirectory)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workingDirectory
            };
            using (var process = Process.Start(startInfo))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                if (!process.WaitForExit(5 * 60 * 1000))
                {
                    process.Kill();
                    throw new TimeoutException($"{fileName} did not finish.");
                }
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException($"{fileName} failed with exit code {process.ExitCode}: {error.Result}");
                }
                return output.Result;
            }
        }

        /// <summary>
        /// A new empty folder under the temp path; the caller deletes it.
        /// </summary>
        internal static string CreateTempDirectory() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "A55-" + Guid.NewGuid().ToString("N"))).FullName;
    }
}
