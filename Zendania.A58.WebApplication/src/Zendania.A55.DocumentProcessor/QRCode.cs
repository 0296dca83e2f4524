// Zendania.A55.DocumentProcessor: the product's document processor library.
// Finds the separator QR codes on the pages of a scanned PDF: pages rendered by poppler-utils (pdftoppm),
// codes read by ZXing.Net.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZXing;

namespace Zendania.A55.DocumentProcessor.QRCode
{
    public static class Processor
    {
        /// <summary>
        /// One entry per page, in page order: the text of the QR code found in the upper scanAreaPercent percent
        /// of the page, or null when there is none. The list is complete when this returns (File.cs returns it
        /// from inside its using(stream)).
        /// </summary>
        public static IEnumerable<string> SplitBy(Stream stream, bool tryHarder, float scanAreaPercent)
        {
            var directory = Tool.CreateTempDirectory();
            try
            {
                var source = Path.Combine(directory, "source.pdf");
                using (var file = System.IO.File.Create(source))
                {
                    stream.CopyTo(file);
                }
                Tool.Run("pdftoppm", $"-gray -r 150 \"{source}\" \"{Path.Combine(directory, "page")}\"", directory);
                var reader = new BarcodeReaderGeneric();
                reader.Options.TryHarder = tryHarder;
                reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
                var texts = new List<string>();
                // pdftoppm pads the page numbers to one width, so the names sort in page order.
                foreach (var page in Directory.GetFiles(directory, "page*.pgm").OrderBy(p => p, StringComparer.Ordinal))
                {
                    var pixels = ReadGrayImage(page, out int width, out int height);
                    int rows = Math.Max(1, Math.Min(height, (int)(height * scanAreaPercent / 100)));
                    texts.Add(reader.Decode(new RGBLuminanceSource(pixels, width, rows, RGBLuminanceSource.BitmapFormat.Gray8))?.Text);
                }
                return texts;
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// A binary PGM ("P5", 8 bits) as pdftoppm -gray writes it: header, then one byte per pixel, row by row.
        /// </summary>
        static byte[] ReadGrayImage(string path, out int width, out int height)
        {
            var bytes = System.IO.File.ReadAllBytes(path);
            var header = new List<string>();
            int position = 0;
            while (header.Count < 4)
            {
                while (char.IsWhiteSpace((char)bytes[position]))
                {
                    position++;
                }
                int start = position;
                while (!char.IsWhiteSpace((char)bytes[position]))
                {
                    position++;
                }
                header.Add(Encoding.ASCII.GetString(bytes, start, position - start));
            }
            width = int.Parse(header[1]);
            height = int.Parse(header[2]);
            return bytes.Skip(position + 1).ToArray();
        }
    }
}
