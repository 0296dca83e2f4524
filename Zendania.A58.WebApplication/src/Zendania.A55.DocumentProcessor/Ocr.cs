// Zendania.A55.DocumentProcessor: the product's document processor library.
// Text recognition handed to tesseract-ocr (German and English); PDFs read and rendered by poppler-utils.
using System;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace Zendania.A55.DocumentProcessor.Ocr
{
    public static class Processor
    {
        /// <summary>
        /// Same values as File.PdfQualityType, which is cast to it.
        /// </summary>
        public enum PdfQualityType
        {
            Standard,
            ReducedBlackWhite,
            ReducedColored = 3
        }

        public class ProcessorSettings
        {
            /// <summary>
            /// A scanned PDF (no text of its own) is replaced by one with the recognised text as an invisible layer.
            /// </summary>
            public bool AddRecognizedTextToDocument { get; set; }

            /// <summary>
            /// An image is replaced by a PDF (image and recognised text).
            /// </summary>
            public bool SaveImagesAsPdf { get; set; }

            /// <summary>
            /// How the pages of a PDF written here are stored: colour, black and white (1 bit), or colour at half the
            /// resolution with stronger JPEG compression. Scanned PDFs are rendered at 300 dpi, images keep theirs.
            /// </summary>
            public PdfQualityType PdfQuality { get; set; }
        }

        const string Languages = "deu+eng";

        /// <summary>
        /// Returns the recognised text; converted content and type come back when isConverted is true.
        /// A PDF with text of its own returns that text. Other types than PDF and images return null.
        /// </summary>
        public static string OpticalCharacterRecognition(byte[] content, string contentType, ProcessorSettings settings, out bool isConverted, out byte[] convertedContent, out string convertedContentType)
        {
            isConverted = false;
            convertedContent = null;
            convertedContentType = null;
            bool isPdf = "application/pdf".Equals(contentType, StringComparison.OrdinalIgnoreCase);
            if (content == null || content.Length == 0 || !(isPdf || (contentType ?? string.Empty).StartsWith("image/", StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }
            var directory = Tool.CreateTempDirectory();
            try
            {
                var source = Path.Combine(directory, isPdf ? "source.pdf" : "source");
                System.IO.File.WriteAllBytes(source, content);
                if (isPdf)
                {
                    var text = Tool.Run("pdftotext", $"-enc UTF-8 \"{source}\" -", directory);
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        return text;
                    }
                }
                bool writePdf = isPdf ? settings.AddRecognizedTextToDocument : settings.SaveImagesAsPdf;
                int? resolution = null;
                if (isPdf || (writePdf && settings.PdfQuality != PdfQualityType.Standard))
                {
                    resolution = 300;
                    if (!isPdf)
                    {
                        // The image goes through a PDF first, so its pages are rendered again in the chosen quality,
                        // at the image's own resolution.
                        Recognize(directory, source, "image", null, false, true, PdfQualityType.Standard);
                        source = Path.Combine(directory, "image.pdf");
                        resolution = GetResolution(source);
                    }
                    // Text alone is recognised best on the standard rendering.
                    var quality = writePdf ? settings.PdfQuality : PdfQualityType.Standard;
                    resolution = quality == PdfQualityType.ReducedColored ? resolution / 2 : resolution;
                    source = RenderPages(directory, source, quality, resolution.Value);
                }
                var result = Recognize(directory, source, "result", resolution, true, writePdf, settings.PdfQuality);
                if (writePdf)
                {
                    isConverted = true;
                    convertedContent = System.IO.File.ReadAllBytes(Path.Combine(directory, "result.pdf"));
                    convertedContentType = "application/pdf";
                }
                return result;
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// Runs tesseract on an image (or a list file of page images, rendered at resolution) and returns the text
        /// when asked for.
        /// </summary>
        static string Recognize(string directory, string source, string output, int? resolution, bool writeText, bool writePdf, PdfQualityType quality)
        {
            // tesseract stores the images it does not take over as they are as JPEG of this quality.
            int jpegQuality = quality == PdfQualityType.Standard ? 90 : 60;
            var dpi = resolution.HasValue ? $" --dpi {resolution}" : string.Empty;
            Tool.Run("tesseract", $"\"{source}\" \"{output}\" -l {Languages}{dpi} -c jpg_quality={jpegQuality}{(writeText ? " txt" : string.Empty)}{(writePdf ? " pdf" : string.Empty)}", directory);
            return writeText ? System.IO.File.ReadAllText(Path.Combine(directory, output + ".txt")) : null;
        }

        /// <summary>
        /// The resolution at which the image of the PDF's first page fills the page.
        /// </summary>
        static int GetResolution(string pdf)
        {
            using (var document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                var page = document.Pages[0];
                var image = page.Resources.Elements.GetDictionary("/XObject").Elements.Values.Select(v => (v as PdfReference)?.Value as PdfDictionary).First(x => x?.Elements.GetName("/Subtype") == "/Image");
                return (int)Math.Round(image.Elements.GetInteger("/Width") * 72 / page.Width.Point);
            }
        }

        /// <summary>
        /// Renders the PDF's pages in the given quality and returns a list file of the page images for tesseract.
        /// </summary>
        static string RenderPages(string directory, string pdf, PdfQualityType quality, int resolution)
        {
            var options = quality == PdfQualityType.ReducedBlackWhite ? "-mono" : quality == PdfQualityType.ReducedColored ? "-jpeg -jpegopt quality=60" : "-png";
            Tool.Run("pdftoppm", $"-r {resolution} {options} \"{pdf}\" \"{Path.Combine(directory, "page")}\"", directory);
            var list = Path.Combine(directory, "pages.txt");
            // pdftoppm pads the page numbers to one width, so the names sort in page order.
            System.IO.File.WriteAllLines(list, Directory.GetFiles(directory, "page-*").OrderBy(p => p, StringComparer.Ordinal));
            return list;
        }
    }
}
