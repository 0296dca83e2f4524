/*
 * Runs the web application's File entity through its document jobs on inputs that are all made in
 * memory: PDFs drawn with PDFsharp, PNG images of text drawn with System.Drawing, a hand-built
 * Word package and small invoice XML texts. Each test builds its input with MakePdf, MakeTextImage
 * or PdfFile, runs one group of File operations and asserts names, page counts, flags or extracted
 * text. Several tests also pass a non-PDF content type or broken bytes to show that an operation
 * then gives zero, null, false or an empty result, and two show which calls throw instead.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Xunit;
using File = Zendania.A58.WebApplication.Entities.File;

namespace Zendania.Tests.DocumentProcessor
{
    /// <summary>
    /// The file jobs of the web application as File runs them, over Zendania.A55.DocumentProcessor and the tools it hands work to
    /// (PDFsharp, PdfPig, ZXing.Net, poppler-utils, tesseract, LibreOffice). Every input is made here.
    /// </summary>
    public class FileProcessingTests
    {
        /// <summary>
        /// File gates its PDF checks on this content type: the same PDF bytes typed as image/png
        /// give a page count of 0 and no QR results.
        /// </summary>
        const string Pdf = "application/pdf";

        /// <summary>
        /// A PDF whose pages hold a bar of growing width and no text; extra changes the document before saving.
        /// </summary>
        static byte[] MakePdf(int pages, Action<PdfDocument> extra = null, Action<XGraphics, int> draw = null)
        {
            using (var document = new PdfDocument())
            {
                for (int i = 0; i < pages; i++)
                {
                    // Unless draw is given, page n gets a black bar 20 × (n + 1) points wide at
                    // (50, 700), so page 0 is 20 wide and page 2 is 60, and the pages differ
                    // without holding any text.
                    using (var graphics = XGraphics.FromPdfPage(document.AddPage()))
                    {
                        (draw ?? ((g, n) => g.DrawRectangle(XBrushes.Black, 50, 700, 20 * (n + 1), 20)))(graphics, i);
                    }
                }
                // extra runs after all pages exist and before Save, so settings such as passwords,
                // PDF/A or hand-made catalog entries end up in the saved bytes.
                extra?.Invoke(document);
                var stream = new MemoryStream();
                document.Save(stream, false);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Draws black 36-point DejaVu Sans text on a white 1200 × 300 bitmap and returns it as PNG
        /// bytes, giving text recognition something to read.
        /// </summary>
        static byte[] MakeTextImage(string text)
        {
            using (var bitmap = new Bitmap(1200, 300))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font("DejaVu Sans", 36))
            {
                graphics.Clear(Color.White);
                graphics.DrawString(text, font, Brushes.Black, 40, 100);
                var stream = new MemoryStream();
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Sets only name, type and content through the initializer, for tests that call the PDF
        /// operations directly.
        /// </summary>
        static File PdfFile(byte[] content) => new File { Name = "test.pdf", ContentType = Pdf, Content = content };

        [Fact]
        public void ImageIsRecognisedAndSavedAsPdfInTheChosenQuality()
        {
            // The test expects recognition to find the drawn words, the content to become a
            // single-page PDF and the name's png extension to be replaced by pdf.
            var file = new File("Scan 1.png", MakeTextImage("Rechnung Nummer 4711"), true, true, File.PdfQualityType.ReducedBlackWhite);

            Assert.Contains("Rechnung Nummer 4711", file.FullText);
            Assert.Equal(Pdf, file.ContentType);
            Assert.Equal("Scan 1.pdf", file.Name);
            Assert.Equal(1, file.GetPdfPageCount());
        }

        [Fact]
        public void ScannedPdfGetsTheRecognisedTextAsItsOwn()
        {
            // The text image goes onto the page scaled to 500 × 125, which keeps its 4:1 shape, so
            // the PDF holds only a picture of the words and no text of its own.
            var scan = MakePdf(1, draw: (g, n) => g.DrawImage(XImage.FromStream(new MemoryStream(MakeTextImage("Lieferschein 0815"))), 40, 40, 500, 125));

            var file = new File("scan.pdf", scan, Pdf);

            Assert.Contains("Lieferschein 0815", file.FullText);
            Assert.NotEqual(scan, file.Content);
            // The converted PDF carries the text itself now: read back without recognition.
            var again = new File("again.pdf", file.Content, false, false, File.PdfQualityType.Standard);
            // Equal bytes show that the second pass left the converted PDF unchanged while still
            // reading its text.
            Assert.Equal(file.Content, again.Content);
            Assert.Contains("Lieferschein", again.FullText);
            Assert.Contains("0815", again.FullText);
        }

        [Fact]
        public void SplitsAndConcatenatesPdfs()
        {
            var source = PdfFile(MakePdf(3));

            // One file per page, each named from the base name without its extension plus the page
            // number, for example "Scan (Seite 2).pdf" for page 2.
            var pages = source.PdfSplit("Scan.pdf").ToList();
            // Pages 2 to 3 go into "Teil"; with true the caller also gets the source without those
            // pages in modifiedSource (1 page left), while source.Content itself still has all 3.
            // Joining the 3-page source and the 2-page part then gives 5 pages.
            var part = source.PdfSplit("Teil", 2, 3, true, out bool isSourceModified, out byte[] modifiedSource);
            var joined = File.PdfConcat("Alles", new[] { source.Content, part.Content });

            Assert.Equal(new[] { "Scan (Seite 1).pdf", "Scan (Seite 2).pdf", "Scan (Seite 3).pdf" }, pages.Select(p => p.Name));
            Assert.All(pages, p => Assert.Equal(1, p.GetPdfPageCount()));
            Assert.Equal("Teil.pdf", part.Name);
            Assert.Equal(2, part.GetPdfPageCount());
            Assert.True(isSourceModified);
            Assert.Equal(1, PdfFile(modifiedSource).GetPdfPageCount());
            Assert.Equal(3, source.GetPdfPageCount());
            Assert.Equal("Alles.pdf", joined.Name);
            Assert.Equal(5, joined.GetPdfPageCount());
        }

        [Fact]
        public void SplittingAllPagesOutLeavesTheSource()
        {
            var source = PdfFile(MakePdf(2));

            // Taking pages 1 to 2 out of a 2-page PDF would leave nothing, so isSourceModified
            // stays false.
            var part = source.PdfSplit("Alles", 1, 2, true, out bool isSourceModified, out byte[] modifiedSource);

            Assert.Equal(2, part.GetPdfPageCount());
            Assert.False(isSourceModified);
            // Pages 2 to 3 run past the end of the 2-page source, which the test expects to throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => source.PdfSplit("Zuviel", 2, 3, false, out _, out _));
        }

        [Fact]
        public void TellsPdfAEncryptionSignatureAndPageSize()
        {
            var plain = MakePdf(2);
            var pdfA = MakePdf(1, d => d.SetPdfA());
            // A user password is needed to open this PDF; the restricted one below opens freely
            // but forbids changes. The test expects both to count as protected and read-only.
            var locked = MakePdf(1, d => d.SecuritySettings.UserPassword = "geheim");
            var restricted = MakePdf(1, d => { d.SecuritySettings.OwnerPassword = "geheim"; d.SecuritySettings.PermitModifyDocument = false; });
            var signed = MakePdf(1, d =>
            {
                // Builds only the object structure of a signature by hand, with no signature
                // bytes: a /Sig dictionary, a form field of type /Sig whose /V points to it, and
                // an /AcroForm in the catalog whose /Fields list that field. IsSigned is expected
                // to report true from this structure alone.
                var signature = new PdfDictionary(d);
                signature.Elements["/Type"] = new PdfName("/Sig");
                d.Internals.AddObject(signature);
                var field = new PdfDictionary(d);
                field.Elements["/FT"] = new PdfName("/Sig");
                field.Elements["/V"] = signature.Reference;
                d.Internals.AddObject(field);
                var form = new PdfDictionary(d);
                form.Elements["/Fields"] = new PdfArray(d, field.Reference);
                d.Internals.AddObject(form);
                d.Internals.Catalog.Elements["/AcroForm"] = form.Reference;
            });

            Assert.Equal(2, PdfFile(plain).GetPdfPageCount());
            Assert.False(PdfFile(plain).IsPdfA() || PdfFile(plain).IsSigned() || PdfFile(plain).IsPdfReadonly() || File.IsPdfProtected(plain, Pdf));
            Assert.True(PdfFile(pdfA).IsPdfA());
            Assert.True(PdfFile(signed).IsSigned());
            Assert.True(File.IsPdfProtected(locked, Pdf) && PdfFile(locked).IsPdfReadonly());
            Assert.True(File.IsPdfProtected(restricted, Pdf) && PdfFile(restricted).IsPdfReadonly());
            // The limit comes back as 175 × 1024 = 179200 bytes.
            Assert.False(File.IsPdfPageSizeLimitExceeded(plain, Pdf, out int limit));
            Assert.Equal(175 * 1024, limit);
            // Appends 2 × 179200 zero bytes after the end of the saved PDF; even split over its 2
            // pages that is at least 179200 bytes a page, so the limit counts as exceeded.
            Assert.True(File.IsPdfPageSizeLimitExceeded(plain.Concat(new byte[2 * limit]).ToArray(), Pdf, out _));
            // Not a PDF by its type: no PDF check runs.
            Assert.Equal(0, new File { ContentType = "image/png", Content = plain }.GetPdfPageCount());
        }

        [Fact]
        public void DamagedPdfIsTakenWithoutErrorAndRepairedWhereItCanBe()
        {
            var whole = MakePdf(3);
            // Keeping only the first half of the bytes cuts off the later objects and the
            // cross-reference table.
            var truncated = whole.Take(whole.Length / 2).ToArray();
            // Bytes slipped in after the header move every object away from its cross-reference entry.
            var shifted = whole.Take(15).Concat(Encoding.ASCII.GetBytes("%%%%%%%%%%%%%%%%\n")).Concat(whole.Skip(15)).ToArray();

            // The truncated PDF is expected to give empty results rather than exceptions: no text,
            // 0 pages, no PDF/A, signature or protection, and it counts as read-only.
            var file = new File("kaputt.pdf", truncated);

            Assert.Null(file.FullText);
            Assert.Equal(0, file.GetPdfPageCount());
            Assert.False(file.IsSigned() || file.IsPdfA() || File.IsPdfProtected(truncated, Pdf));
            Assert.True(file.IsPdfReadonly());
            // PdfSplit yields its files lazily, so ToList is needed for the failure to surface
            // inside the lambda.
            Assert.ThrowsAny<Exception>(() => file.PdfSplit("Teil").ToList());
            // The shifted PDF still gives all 3 pages, both when counting and when splitting, and
            // is not read-only.
            Assert.Equal(3, PdfFile(shifted).GetPdfPageCount());
            Assert.False(PdfFile(shifted).IsPdfReadonly());
            Assert.Equal(3, PdfFile(shifted).PdfSplit("Teil").Count());
        }

        [Fact]
        public void FindsTheSeparatorQRCodesPageByPage()
        {
            // Pages 0 and 2 get a QR code, with texts "TRENNBLATT-1" and "TRENNBLATT-2" from n / 2
            // + 1; odd pages stay blank.
            var scan = MakePdf(4, draw: (g, n) =>
            {
                if (n % 2 == 1)
                {
                    return;
                }
                // Width and height 0 ask for the smallest matrix; each set module is drawn below
                // as a 4-point square starting at (60, 60).
                var code = new ZXing.QrCode.QRCodeWriter().encode("TRENNBLATT-" + (n / 2 + 1), ZXing.BarcodeFormat.QR_CODE, 0, 0);
                for (int y = 0; y < code.Height; y++)
                {
                    for (int x = 0; x < code.Width; x++)
                    {
                        if (code[x, y])
                        {
                            g.DrawRectangle(XBrushes.Black, 60 + x * 4, 60 + y * 4, 4, 4);
                        }
                    }
                }
            });

            // One entry per page in page order, with null for each page where no code was found.
            Assert.Equal(new[] { "TRENNBLATT-1", null, "TRENNBLATT-2", null }, PdfFile(scan).SplitByQRCode());
            Assert.Empty(new File { ContentType = "image/png", Content = scan }.SplitByQRCode());
        }

        [Fact]
        public void ExportsWordDocumentToPdf()
        {
            // A minimal Word package: the content types, the root relationship pointing to
            // word/document.xml, and one paragraph with the text to look for.
            var docx = new MemoryStream();
            // The archive writes its central directory when it is disposed, so it must be closed
            // before docx.ToArray; true leaves the MemoryStream open for that.
            using (var zip = new ZipArchive(docx, ZipArchiveMode.Create, true))
            {
                void Add(string name, string text)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                    {
                        writer.Write(text);
                    }
                }
                Add("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Add("_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                Add("word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Angebot Nummer 815</w:t></w:r></w:p></w:body></w:document>");
            }

            Assert.True(new File("Angebot.docx", docx.ToArray()).MicrosoftOfficeExportToPdf(out byte[] pdf));
            // The PDF's own text, read back by the file's text recognition.
            Assert.Contains("Angebot Nummer 815", new File("Angebot.pdf", pdf).FullText);
            Assert.False(new File("kaputt.docx", new byte[] { 1, 2, 3 }).MicrosoftOfficeExportToPdf(out pdf));
            // Valid Word bytes under a .txt name are refused as well, and pdf is null after the
            // failed export.
            Assert.False(new File("Angebot.txt", docx.ToArray()).MicrosoftOfficeExportToPdf(out pdf));
            Assert.Null(pdf);
        }

        [Fact]
        public void ShowsXRechnungAsHtml()
        {
            // A UBL invoice whose supplier name holds non-ASCII letters and an escaped ampersand,
            // and whose amount carries a currencyID attribute.
            var ubl = "<Invoice xmlns=\"urn:oasis:names:specification:ubl:schema:xsd:Invoice-2\" xmlns:cbc=\"urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2\" xmlns:cac=\"urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2\">"
                + "<cbc:ID>RE-4711</cbc:ID><cac:AccountingSupplierParty><cac:Party><cac:PartyName><cbc:Name>Müller &amp; Söhne</cbc:Name></cac:PartyName></cac:Party></cac:AccountingSupplierParty>"
                + "<cac:LegalMonetaryTotal><cbc:PayableAmount currencyID=\"EUR\">119.00</cbc:PayableAmount></cac:LegalMonetaryTotal></Invoice>";
            var cii = "<rsm:CrossIndustryInvoice xmlns:rsm=\"urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100\"><rsm:ExchangedDocument><ram:ID xmlns:ram=\"urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100\">RE-0815</ram:ID></rsm:ExchangedDocument></rsm:CrossIndustryInvoice>";

            Assert.True(new File("rechnung.xml", Encoding.UTF8.GetBytes(ubl)).XRechnungToHtml(out string html));
            // Each row holds the element name, its attributes as name=value, and its text; nested
            // elements show as their names joined by " / ".
            Assert.Contains("<th>ID</th><td></td><td>RE-4711</td>", html);
            // Non-ASCII letters come out as numeric character references, for example ü as &#252;,
            // and the ampersand stays escaped as &amp;.
            Assert.Contains("<th>Party / PartyName / Name</th><td></td><td>M&#252;ller &amp; S&#246;hne</td>", html);
            Assert.Contains("<th>PayableAmount</th><td>currencyID=EUR</td><td>119.00</td>", html);
            Assert.True(new File("zugferd.xml", Encoding.UTF8.GetBytes(cii)).XRechnungToHtml(out html));
            // In the CII form each child of the root gets its own h2 heading followed by a table
            // of its elements.
            Assert.Contains("<h2>ExchangedDocument</h2><table><tr><th>ID</th><td></td><td>RE-0815</td>", html);
            // A root element that is neither UBL nor CII gives false; the unclosed tag below gives
            // false instead of a parse exception.
            Assert.False(new File("andere.xml", Encoding.UTF8.GetBytes("<Bestellung/>")).XRechnungToHtml(out html));
            Assert.False(new File("kaputt.xml", Encoding.UTF8.GetBytes("<Invoice")).IsXRechnung());
        }

        [Fact]
        public void VirusCheckPassesOnlyEmptyFilesWithoutScanner()
        {
            // The test expects a non-empty file to fail the check here, while an empty one passes
            // through the static overload.
            Assert.False(new File("brief.txt", Encoding.UTF8.GetBytes("Hallo")).CheckForViruses());
            Assert.True(File.CheckForViruses("leer.txt", new byte[0]));
        }
    }
}
