// Zendania.A55.DocumentProcessor: the product's document processor library.
// Office documents to PDF, handed to LibreOffice in headless mode (Debian: libreoffice-writer-nogui, -calc-nogui).
using System.Collections.Generic;
using System.IO;
using MimeTypes;

namespace Zendania.A55.DocumentProcessor.Office
{
    public static class Processor
    {
        /// <summary>
        /// LibreOffice's import filter per content type; without one it would take an unreadable file as plain text.
        /// </summary>
        static readonly Dictionary<string, string> ImportFilters = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "MS Word 2007 XML" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "Calc MS Excel 2007 XML" }
        };

        /// <summary>
        /// False when LibreOffice cannot read the document (it then writes no PDF).
        /// </summary>
        public static bool ExportToPdf(byte[] content, string contentType, out byte[] pdf)
        {
            pdf = null;
            var directory = Tool.CreateTempDirectory();
            try
            {
                var source = Path.Combine(directory, "source" + MimeTypeMap.GetExtension(contentType));
                System.IO.File.WriteAllBytes(source, content);
                var filter = ImportFilters.TryGetValue(contentType, out string name) ? $" --infilter=\"{name}\"" : string.Empty;
                // An own profile folder per run, so parallel runs do not wait for each other's lock.
                Tool.Run("soffice", $"-env:UserInstallation=file://{directory}/profile --headless{filter} --convert-to pdf --outdir \"{directory}\" \"{source}\"", directory);
                var target = Path.ChangeExtension(source, "pdf");
                if (!System.IO.File.Exists(target))
                {
                    return false;
                }
                pdf = System.IO.File.ReadAllBytes(target);
                return true;
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
