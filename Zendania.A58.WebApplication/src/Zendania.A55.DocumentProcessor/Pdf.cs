// Zendania.A55.DocumentProcessor: the product's document processor library.
// PDF checks, split and concatenation over PDFsharp; PdfPig reads the files PDFsharp cannot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace Zendania.A55.DocumentProcessor.Pdf
{
    public static class Processor
    {
        public enum IsPdfEncryptedResult
        {
            False,
            True,
            /// <summary>
            /// The content cannot be read as a PDF, so it is not known.
            /// </summary>
            Unknown
        }

        /// <summary>
        /// Above this average size per page a PDF is too large (scans saved in too high a quality).
        /// </summary>
        const int MaxSizePerPageInByte = 175 * 1024;

        /// <summary>
        /// Null when the content cannot be read as a PDF: damaged beyond repair, not a PDF, or it needs a password to open.
        /// </summary>
        static PdfDocument TryOpen(byte[] content)
        {
            try
            {
                return Open(content);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A file PDFsharp cannot read (e.g. a broken cross-reference table) is opened from its repaired copy.
        /// </summary>
        static PdfDocument Open(byte[] content, PdfDocumentOpenMode mode = PdfDocumentOpenMode.Import)
        {
            try
            {
                return PdfReader.Open(new MemoryStream(content), mode);
            }
            catch (Exception) when (TryRepair(content, out byte[] repaired))
            {
                return PdfReader.Open(new MemoryStream(repaired), mode);
            }
        }

        /// <summary>
        /// PdfPig reads the file leniently, repairing what it can, and its pages are written into a new file.
        /// </summary>
        static bool TryRepair(byte[] content, out byte[] repaired)
        {
            repaired = null;
            try
            {
                using (var document = UglyToad.PdfPig.PdfDocument.Open(content, new UglyToad.PdfPig.ParsingOptions { UseLenientParsing = true }))
                using (var builder = new UglyToad.PdfPig.Writer.PdfDocumentBuilder())
                {
                    for (int i = 1; i <= document.NumberOfPages; i++)
                    {
                        builder.AddPage(document, i);
                    }
                    repaired = builder.Build();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        static byte[] Save(PdfDocument document)
        {
            using (var stream = new MemoryStream())
            {
                document.Save(stream, false);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 0 when the content cannot be read as a PDF.
        /// </summary>
        public static int GetPdfPageCount(byte[] content)
        {
            using (var document = TryOpen(content))
            {
                return document?.PageCount ?? 0;
            }
        }

        /// <summary>
        /// Reads the PDF/A identification (part and conformance level) from the document's XMP metadata;
        /// conformance is e.g. "PDF/A-3B".
        /// </summary>
        public static bool IsPdfA(byte[] content, out string conformance)
        {
            conformance = null;
            using (var document = TryOpen(content))
            {
                var metadata = document?.Internals.Catalog.Elements.GetDictionary("/Metadata");
                if (metadata?.Stream == null)
                {
                    return false;
                }
                var xmp = System.Text.Encoding.UTF8.GetString(metadata.Stream.UnfilteredValue);
                var part = Regex.Match(xmp, @"pdfaid:part\s*(?:=\s*[""']|>)\s*(\d+)");
                if (!part.Success)
                {
                    return false;
                }
                var level = Regex.Match(xmp, @"pdfaid:conformance\s*(?:=\s*[""']|>)\s*([A-Za-z])");
                conformance = "PDF/A-" + part.Groups[1].Value + (level.Success ? level.Groups[1].Value.ToUpperInvariant() : string.Empty);
                return true;
            }
        }

        /// <summary>
        /// True when a signature field of the form holds a signature; signer is the name the signature gives.
        /// </summary>
        public static bool IsSigned(byte[] content, out string signer)
        {
            signer = null;
            using (var document = TryOpen(content))
            {
                var form = document?.Internals.Catalog.Elements.GetDictionary("/AcroForm");
                var signature = GetFields(form?.Elements.GetArray("/Fields")).FirstOrDefault(f => f.Elements.GetName("/FT") == "/Sig" && f.Elements.GetDictionary("/V") != null)?.Elements.GetDictionary("/V");
                signer = signature?.Elements.GetString("/Name");
                return signature != null;
            }
        }

        /// <summary>
        /// The form fields with their kids, depth first.
        /// </summary>
        static IEnumerable<PdfDictionary> GetFields(PdfArray fields)
        {
            foreach (var item in fields?.Elements ?? Enumerable.Empty<PdfItem>())
            {
                if (((item as PdfReference)?.Value ?? item) is PdfDictionary field)
                {
                    yield return field;
                    foreach (var kid in GetFields(field.Elements.GetArray("/Kids")))
                    {
                        yield return kid;
                    }
                }
            }
        }

        /// <summary>
        /// One document per page.
        /// </summary>
        public static IEnumerable<byte[]> SplitPdf(byte[] content)
        {
            using (var document = Open(content))
            {
                var pages = new List<byte[]>();
                foreach (var page in document.Pages)
                {
                    using (var single = new PdfDocument())
                    {
                        single.AddPage(page);
                        pages.Add(Save(single));
                    }
                }
                return pages;
            }
        }

        /// <summary>
        /// Returns pages pageFrom..pageTo (1-based) as a new document; with deletePages they are removed from source.
        /// A source never loses all its pages: when the range covers them all, source stays as it is.
        /// </summary>
        public static byte[] SplitPdf(ref byte[] source, out bool isSourceModified, int pageFrom, int pageTo, bool deletePages)
        {
            isSourceModified = false;
            byte[] part;
            int pageCount;
            using (var document = Open(source))
            {
                pageCount = document.PageCount;
                if (pageFrom < 1 || pageTo > pageCount || pageFrom > pageTo)
                {
                    throw new ArgumentOutOfRangeException(nameof(pageFrom), $"Pages {pageFrom}-{pageTo} are not within 1-{pageCount}.");
                }
                using (var target = new PdfDocument())
                {
                    for (int i = pageFrom - 1; i < pageTo; i++)
                    {
                        target.AddPage(document.Pages[i]);
                    }
                    part = Save(target);
                }
            }
            if (deletePages && pageTo - pageFrom + 1 < pageCount)
            {
                using (var document = Open(source, PdfDocumentOpenMode.Modify))
                {
                    for (int i = pageTo - 1; i >= pageFrom - 1; i--)
                    {
                        document.Pages.RemoveAt(i);
                    }
                    source = Save(document);
                    isSourceModified = true;
                }
            }
            return part;
        }

        public static byte[] ConcatDocuments(IEnumerable<byte[]> contents)
        {
            using (var target = new PdfDocument())
            {
                foreach (var content in contents)
                {
                    using (var document = Open(content))
                    {
                        foreach (var page in document.Pages)
                        {
                            target.AddPage(page);
                        }
                    }
                }
                return Save(target);
            }
        }

        /// <summary>
        /// True for an encrypted PDF, whether it needs a password to open or only restricts what may be done with it.
        /// </summary>
        public static IsPdfEncryptedResult IsPdfEncrypted(byte[] content)
        {
            bool passwordAsked = false;
            try
            {
                using (var document = PdfReader.Open(new MemoryStream(content), PdfDocumentOpenMode.Import, args => { passwordAsked = true; args.Abort = true; }))
                {
                    // A document opened without a password keeps the encryption dictionary of its file here.
                    return document.SecurityHandler.Elements.ContainsKey("/Filter") ? IsPdfEncryptedResult.True : IsPdfEncryptedResult.False;
                }
            }
            catch when (passwordAsked)
            {
                return IsPdfEncryptedResult.True;
            }
            catch
            {
                using (var document = TryOpen(content))
                {
                    return document == null ? IsPdfEncryptedResult.Unknown : IsPdfEncryptedResult.False;
                }
            }
        }

        /// <summary>
        /// False when the content cannot be read as a PDF.
        /// </summary>
        public static bool IsPdfPageSizeLimitExceeded(byte[] content)
        {
            var pageCount = GetPdfPageCount(content);
            return pageCount > 0 && content.Length / pageCount > MaxSizePerPageInByte;
        }
    }
}
