/*
 * Wraps an uploaded or loaded document as a name, MIME type and byte array. Every content-setting
 * constructor sanitizes the name and then calls SetMetaData. SetMetaData runs OCR through the
 * document processor and may replace the content, type and extension with a converted form. The
 * remaining members classify the content type and delegate PDF, QR code, Office, XRechnung,
 * antivirus and zip work to external processors. Equality and hashing depend only on the bytes.
 * The workspace region moves Content out to deflate-compressed files under ROOTPATH, and
 * UpdateExternalData must be called before ReadExternalData can restore the bytes.
 */
using MimeTypes;
using Zendania.A55.DocumentProcessor;
using Zendania.A55.DocumentProcessor.MimeType;
using Zendania.A55.DocumentProcessor.Ocr;
using Zendania.A55.DocumentProcessor.Pdf;
using Zendania.A55.DocumentProcessor.QRCode;
using Zendania.A55.DocumentProcessor.XRechnung;
using XRechnung = Zendania.A55.DocumentProcessor.XRechnung;
using MimeType = Zendania.A55.DocumentProcessor.MimeType;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Zendania.A55.DocumentProcessor.Office;

namespace Zendania.A58.WebApplication.Entities
{
    [Serializable, MetadataType(typeof(FileMetadata))]
    public class File : IEquatable<File>
    {
        /// <summary>
        /// Fallback MIME type assigned by the default constructor before any other constructor
        /// overwrites it.
        /// </summary>
        const string DEFAULTMIMETYPE = "application/octet-stream";
        /// <summary>
        /// Cache for ROOTPATH, filled on first access and shared by all instances.
        /// </summary>
        static string _ROOTPATH = default;

        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Strips any directory and the last extension, so "scan.tif" becomes "scan".
        /// </summary>
        public string Label { get => Path.GetFileNameWithoutExtension(Name); }

        public string ContentType { get; set; }

        public byte[] Content { get; set; }

        public int Length { get; set; }

        public string FullText { get; set; }

        public string OptimizedFullText { get => this.FullText.GetOptimizedString(); }

        /// <summary>
        /// False for both null and zero-length content. After UpdateExternalData the content is
        /// emptied, so this stays false until ReadExternalData restores it.
        /// </summary>
        public bool IsAvailable { get => this.Content != null && this.Content.Length > 0; }

        public bool IsTemporary { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public File()
        {
            // Every instance gets a fresh Id, including those built from uploads or splits.
            this.Id = Guid.NewGuid();
            this.Name = String.Empty;
            this.ContentType = DEFAULTMIMETYPE;
            // Starts as an empty array rather than null, so IsAvailable is false and GetHashCode
            // and Equals have content to work on.
            this.Content = new byte[] { };
            this.IsTemporary = false;
        }

        public File(string path) : this(path, false, false, PdfQualityType.ReducedColored) { }

        /// <summary>
        /// Reads the whole file into memory and keeps only the file-name part of the path as Name.
        /// </summary>
        public File(string path, bool addRecognizedTextToDocument, bool saveImagesAsPdf, PdfQualityType pdfQuality) : this(Path.GetFileName(path), System.IO.File.ReadAllBytes(path), addRecognizedTextToDocument, saveImagesAsPdf, pdfQuality) { }

        public File(string name, byte[] content) : this(name, content, false, false, PdfQualityType.ReducedColored) { }

        /// <summary>
        /// The MIME type is looked up from the extension, so "a.pdf" yields "application/pdf".
        /// </summary>
        public File(string name, byte[] content, bool addRecognizedTextToDocument, bool saveImagesAsPdf, PdfQualityType pdfQuality) : this(name, content, MimeTypeMap.GetMimeType(Path.GetExtension(name)), addRecognizedTextToDocument, saveImagesAsPdf, pdfQuality) { }

        /// <summary>
        /// Unlike the other convenience overloads, this one passes true for
        /// addRecognizedTextToDocument. PdfSplit and PdfConcat create their results through it.
        /// </summary>
        public File(string name, byte[] content, string contentType) : this(name, content, contentType, true, false, PdfQualityType.ReducedColored) { }

        public File(string name, byte[] content, string contentType, bool addRecognizedTextToDocument, bool saveImagesAsPdf, PdfQualityType pdfQuality) : this()
        {
            // The name is stripped of directories and invalid characters before SetMetaData, so
            // any extension change made there applies to the sanitized name.
            this.Name = Path.GetFileName(name).ReplaceInvalidFileNameChars();
            this.ContentType = contentType;
            this.Content = content;

            // Must run after Content and ContentType are assigned, because OCR reads both.
            this.SetMetaData(addRecognizedTextToDocument, saveImagesAsPdf, pdfQuality);
        }

        public File(HttpPostedFile httpPostedFile, bool addRecognizedTextToDocument, bool saveImagesAsPdf, PdfQualityType pdfQuality) : this(httpPostedFile, httpPostedFile.ContentType, addRecognizedTextToDocument, saveImagesAsPdf, pdfQuality) { }

        public File(HttpPostedFile httpPostedFile, string contentType, bool addRecognizedTextToDocument, bool saveImagesAsPdf, PdfQualityType pdfQuality) : this()
        {
            try
            {
                this.Name = httpPostedFile.FileName.ReplaceInvalidFileNameChars();
                this.ContentType = contentType;

                // The buffer is sized from ContentLength, so the byte count comes from the upload
                // metadata.
                byte[] buffer = new byte[httpPostedFile.ContentLength];
                httpPostedFile.InputStream.Read(buffer, 0, buffer.Length);
                this.Content = buffer;

                this.SetMetaData(addRecognizedTextToDocument, saveImagesAsPdf, pdfQuality);
            }
            finally
            {
                // Resets the posted stream to its start even if reading throws, so later code can
                // read the same upload again.
                httpPostedFile.InputStream.Position = 0;
            }
        }

        public File(DevExpress.Web.UploadedFile uploadedFile, bool addRecognizedTextToDocument, bool saveImagesAsPdf, PdfQualityType pdfQuality) : this()
        {
            this.Name = uploadedFile.FileName.ReplaceInvalidFileNameChars();
            this.ContentType = uploadedFile.ContentType;
            this.Content = uploadedFile.FileBytes;

            this.SetMetaData(addRecognizedTextToDocument, saveImagesAsPdf, pdfQuality);
        }

        /// <summary>
        /// Setting following meta data: Full-text
        /// </summary>        
        private void SetMetaData(bool addRecognizedTextToDocument, bool saveImagesAsPdf, PdfQualityType pdfQuality)
        {
            // When the shared flag is off, no FullText is produced and no conversion happens.
            if (File.PerformSetMetaData)
            {
                try
                {
                    var processorSetttings = new Zendania.A55.DocumentProcessor.Ocr.Processor.ProcessorSettings
                    {
                        AddRecognizedTextToDocument = addRecognizedTextToDocument,
                        SaveImagesAsPdf = saveImagesAsPdf,
                        PdfQuality = (Zendania.A55.DocumentProcessor.Ocr.Processor.PdfQualityType)pdfQuality
                    };
                    this.FullText = Zendania.A55.DocumentProcessor.Ocr.Processor.OpticalCharacterRecognition(this.Content, this.ContentType, processorSetttings, out bool isConverted, out byte[] convertedContent, out string convertedContentType);
                    if (isConverted)
                    {
                        this.Content = convertedContent;
                        this.ContentType = convertedContentType;
                        // Keeps the name consistent with the converted type. For example,
                        // "scan.tif" converted to application/pdf becomes "scan.pdf".
                        this.Name = Path.ChangeExtension(this.Name, MimeTypeMap.GetExtension(convertedContentType));
                    }
                }
                catch
                {
                    // Any failure in OCR or conversion is swallowed and leaves FullText null.
                    // Construction still succeeds.
                    this.FullText = null;
                }
            }
        }

        /// <summary>
        /// Copies only name, content, type and full text. Id, Length and IsTemporary stay
        /// unchanged.
        /// </summary>
        public void Update(File source)
        {
            this.Name = source.Name;
            this.Content = source.Content;
            this.ContentType = source.ContentType;
            this.FullText = source.FullText;
        }

        public FileContentResult GetFileContent(bool download)
        {
            FileContentResult fileContentResult = new FileContentResult(this.Content, this.ContentType);
            if (download)
            {
                // A download name makes MVC send the file as an attachment. Without it, the
                // browser may display the content inline.
                fileContentResult.FileDownloadName = this.Name.ReplaceInvalidFileNameChars();
            }
            return fileContentResult;
        }

        public string GetFullTextFromDatabase()
        {
            // Opens a separate context and returns the stored FullText for this Id, or null when
            // no row exists.
            using (DatabaseContext context = new DatabaseContext(false))
            {
                var file = context.Files.Find(this.Id);
                return file != null ? file.FullText : null;
            }
        }

        /// <summary>
        /// Compares case-insensitively against the MIME type MimeTypeMap gives for the extension.
        /// The other Is* checks follow the same pattern.
        /// </summary>
        public bool IsPdf() => this.ContentType.Equals(MimeTypeMap.GetMimeType("pdf"), StringComparison.OrdinalIgnoreCase);

        public bool IsDocx() => this.ContentType.Equals(MimeTypeMap.GetMimeType("docx"), StringComparison.OrdinalIgnoreCase);

        public bool IsXlsx() => this.ContentType.Equals(MimeTypeMap.GetMimeType("xlsx"), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Prüft auf Tiff-Format.
        /// </summary>
        /// <returns></returns>
        public bool IsTiff() => this.ContentType.Equals(MimeTypeMap.GetMimeType("tif"), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Prüft auf Xml-Format.
        /// </summary>
        /// <returns></returns>
        public bool IsXml() => this.ContentType.Equals(MimeTypeMap.GetMimeType("xml"), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Prüft auf XRechnung-Format.
        /// </summary>
        /// <returns></returns>
        public bool IsXRechnung()
        {
            try
            {
                // Only XML content is parsed. Any parse error is reported as not XRechnung.
                return this.IsXml() && (XRechnung.Processor.GetType(this.Content) != XRechnung.Type.Undefined);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true if the content type starts with "text/".
        /// </summary>
        /// <returns></returns>
        public bool IsText() => this.ContentType.StartsWith("text/", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Returns true if the content type starts with "image/".
        /// </summary>
        /// <returns></returns>
        public bool IsImage() => this.ContentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase);

        public static string GetMimeType(string path) => MimeType.Processor.GetMimeType(path);

        /// <summary>
        /// Returns 0 for non-PDF content. Here the type comparison is exact and case-sensitive,
        /// unlike IsPdf.
        /// </summary>
        public int GetPdfPageCount() => this.ContentType == MimeTypeMap.GetMimeType("pdf") ? Zendania.A55.DocumentProcessor.Pdf.Processor.GetPdfPageCount(this.Content) : 0;

        /// <summary>
        /// Prüft auf PDF-A Format.
        /// </summary>
        /// <returns></returns>
        public bool IsPdfA() => this.ContentType == MimeTypeMap.GetMimeType("pdf") && Zendania.A55.DocumentProcessor.Pdf.Processor.IsPdfA(this.Content, out _);

        public bool IsSigned() => this.ContentType == MimeTypeMap.GetMimeType("pdf") && Zendania.A55.DocumentProcessor.Pdf.Processor.IsSigned(this.Content, out _);

        public IEnumerable<File> PdfSplit(string name)
        {
            byte[][] contents = Zendania.A55.DocumentProcessor.Pdf.Processor.SplitPdf(this.Content).ToArray();
            // A name containing "{0}" is used as the format directly. Otherwise "Invoice.pdf"
            // becomes "Invoice (Seite {0}).pdf", which yields "Invoice (Seite 1).pdf" for the
            // first page.
            string format = name.Contains("{0}") ? name : Path.GetFileNameWithoutExtension(name) + " (Seite {0}).pdf";
            for (int i = 0; i < contents.Length; i++)
            {
                // Pages are numbered from 1. Because of yield, this loop, and the OCR run by each
                // File constructor, happen only as the result is enumerated.
                yield return new File(String.Format(format, i + 1), contents[i], "application/pdf");
            }
        }

        public File PdfSplit(string name, int pageFrom, int pageTo, bool deletePages, out bool isSourceModified, out byte[] modifiedSource)
        {
            // The processor modifies the source through ref, so it works on a copy. this.Content
            // stays unchanged, and the caller decides from isSourceModified whether to adopt
            // modifiedSource.
            modifiedSource = new byte[this.Content.Length];
            this.Content.CopyTo(modifiedSource, 0);
            byte[] content = Zendania.A55.DocumentProcessor.Pdf.Processor.SplitPdf(ref modifiedSource, out isSourceModified, pageFrom, pageTo, deletePages);
            return new File(Path.ChangeExtension(name, "pdf"), content, "application/pdf");
        }

        public static File PdfConcat(string name, IEnumerable<byte[]> contents)
        {
            var content = Zendania.A55.DocumentProcessor.Pdf.Processor.ConcatDocuments(contents);
            return new File(Path.ChangeExtension(name, "pdf"), content, "application/pdf");
        }

        /// <summary>
        /// True only when the processor reports True. IsPdfReadonly below treats every result other
        /// than False as read-only.
        /// </summary>
        public static bool IsPdfProtected(byte[] content, string contentType) => contentType == MimeTypeMap.GetMimeType("pdf") && Zendania.A55.DocumentProcessor.Pdf.Processor.IsPdfEncrypted(content) == Zendania.A55.DocumentProcessor.Pdf.Processor.IsPdfEncryptedResult.True;

        public bool IsPdfReadonly() => this.ContentType == MimeTypeMap.GetMimeType("pdf") && Zendania.A55.DocumentProcessor.Pdf.Processor.IsPdfEncrypted(this.Content) != Zendania.A55.DocumentProcessor.Pdf.Processor.IsPdfEncryptedResult.False;

        public static bool IsPdfPageSizeLimitExceeded(byte[] content, string contentType, out int recommendedMaxSizePerPageInByte)
        {
            // The out value is always 175 * 1024 = 179200 bytes, set even for non-PDF content.
            recommendedMaxSizePerPageInByte = 175 * 1024;
            return contentType == MimeTypeMap.GetMimeType("pdf") && Zendania.A55.DocumentProcessor.Pdf.Processor.IsPdfPageSizeLimitExceeded(content);
        }

        public IEnumerable<string> SplitByQRCode()
        {
            // Only an exact "application/pdf" type is scanned. Every other type returns an empty
            // sequence.
            if (this.ContentType == "application/pdf")
            {
                using (var stream = new MemoryStream(this.Content))
                {
                    return Zendania.A55.DocumentProcessor.QRCode.Processor.SplitBy(stream, false, 30f);
                }
            }
            return Enumerable.Empty<string>();
        }

        public static IEnumerable<string> SplitByQRCode(string path)
        {
            using (var stream = System.IO.File.OpenRead(path))
            {
                return Zendania.A55.DocumentProcessor.QRCode.Processor.SplitBy(stream, false, 30f);
            }
        }

        public static IEnumerable<string> SplitByQRCode(Stream stream) => Zendania.A55.DocumentProcessor.QRCode.Processor.SplitBy(stream, false, 30f);

        public bool MicrosoftOfficeExportToPdf(out byte[] content)
        {
            content = null;
            // content stays null for anything other than docx or xlsx, because the export is
            // attempted only for those.
            return (this.IsDocx() || this.IsXlsx()) && Zendania.A55.DocumentProcessor.Office.Processor.ExportToPdf(this.Content, this.ContentType, out content);
        }

        public override bool Equals(Object obj) => this.Equals(obj as File);

        public bool Equals(File value)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(value, null))
            {
                return false;
            }
            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, value))
            {
                return true;
            }
            // If run-time types are not exactly the same, return false.
            if (this.GetType() != value.GetType())
            {
                return false;
            }
            // Equality depends on the bytes alone, so files with different names or types but
            // identical content are equal.
            return this.Content.SequenceEqual(value.Content);
        }

        public static bool operator ==(File first, File second)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(first, null))
            {
                if (Object.ReferenceEquals(second, null))
                {
                    // null == null = true.
                    return true;
                }
                return false;
            }
            // Equals handles the case of null on right side.
            return first.Equals(second);
        }

        public static bool operator !=(File first, File second) => !(first == second);

        /// <summary>
        /// Consistent with Equals because equal byte sequences give equal hashes. Content {1,2}
        /// gives 17*31+1 = 528, then 528*31+2 = 16370. Empty content gives 17, and overflow wraps
        /// silently.
        /// </summary>
        public override int GetHashCode() => this.Content == null ? 0 : this.Content.Aggregate(17, (hash, b) => unchecked(hash * 31 + b));

        public bool CheckForViruses() => CheckForViruses(this);

        public static bool CheckForViruses(File file) => CheckForViruses(file.Name, file.Content);

        public static bool CheckForViruses(string filename, byte[] content)
        {
            // A missing name or empty content is reported as clean without scanning.
            if (string.IsNullOrEmpty(filename) || content == null || content.Length == 0)
            {
                return true;
            }

            try
            {
                using (var scanner = new Zendania.A58.Antivirus.Scanner())
                {
                    // Only Clean returns true. Infected, Unknown and any other result return
                    // false.
                    switch (scanner.Scan(filename, content))
                    {
                        case Antivirus.ScanResult.Clean: return true;
                        case Antivirus.ScanResult.Infected:
                        case Antivirus.ScanResult.Unknown:
                        default: return false;
                    }
                }
            }
            catch { }
            // Reached when the scanner throws, so a scanner failure counts as not clean.
            return false;
        }

        public static byte[] CreateZipFile(IEnumerable<File> files)
        {
            using (var stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    foreach (File file in files)
                    {
                        // Each entry is named after file.Name and holds the raw bytes of Content.
                        using (var entryStream = zip.CreateEntry(file.Name).Open())
                        {
                            using (var contentStream = new MemoryStream(file.Content))
                            {
                                contentStream.CopyTo(entryStream);
                            }
                        }
                    }
                }
                // Runs after the ZipArchive is disposed, because the archive's central directory
                // is written on disposal. Reading the stream earlier would give an incomplete zip.
                return stream.ToArray();
            }
        }

        public static FileContentResult GetZipFile(IEnumerable<File> files)
        {
            // The download name is the current tick count, so each response gets a distinct
            // numeric name.
            return new FileContentResult(CreateZipFile(files), "application/zip")
            {
                FileDownloadName = $@"{DateTime.Now.Ticks}.zip"
            };
        }

        public bool XRechnungToHtml(out string html)
        {
            html = null;
            if (this.IsXRechnung())
            {
                html = XRechnung.Processor.ToHtml(this.Content, out XRechnung.Type type);
            }
            // Returns true only when HTML was produced, which requires XRechnung content and a
            // non-empty conversion result.
            return !string.IsNullOrEmpty(html);
        }

        public override string ToString() => this.OptimizedFullText;

        #region Methods Workspace

        public static string ROOTPATH
        {
            get
            {
                // Read once from the applicationSettings section key DOCUMENT_ROOTPATH and
                // resolved to an absolute path. If the key is missing, Path.GetFullPath throws.
                if (string.IsNullOrEmpty(_ROOTPATH))
                {
                    var configurationSectionCollection = ConfigurationManager.GetSection("applicationSettings") as NameValueCollection;
                    var path = configurationSectionCollection["DOCUMENT_ROOTPATH"];
                    _ROOTPATH = Path.GetFullPath(path);
                }
                return _ROOTPATH;
            }
        }

        public static string EXTENSION => "doc";

        #region Shared Content

        public enum PdfQualityType
        {
            [Display(Name = "Keine Optimierung")]
            Standard,
            [Display(Name = "Reduzierte Qualität (schwarz-weiß)")]
            ReducedBlackWhite,
            [Display(Name = "Reduzierte Qualität (farbig)")]
            ReducedColored = 3
        }

        /// <summary>
        /// A static flag shared by all instances. Setting it to false disables OCR and conversion
        /// for every File constructed in the process.
        /// </summary>
        protected internal static bool PerformSetMetaData { get; set; } = true;

        #endregion

        private string GetExternalFileName(string prefix) => this.GetExternalFileName(false, prefix);

        /// <summary>
        /// Builds ROOTPATH\prefix.doc, or ROOTPATH\prefix.* for searching. A prefix such as
        /// "ab\123" places the file in a subdirectory.
        /// </summary>
        private string GetExternalFileName(bool withWildCard, string prefix) => Path.Combine(File.ROOTPATH, string.Format("{0}.{1}", prefix,  withWildCard ? "*" : File.EXTENSION));

        private bool ExternalFileExists(bool withWildCard, string prefix, out string path)
        {
            path = this.GetExternalFileName(withWildCard, prefix);
            var directory = Path.GetDirectoryName(path);
            // In wildcard mode the first file matching prefix.* is returned. Otherwise only the
            // exact .doc path is checked.
            if (withWildCard && Directory.Exists(directory))
            {
                path = Directory.GetFiles(directory, Path.GetFileName(path)).FirstOrDefault();
                return !string.IsNullOrEmpty(path);
            }
            return System.IO.File.Exists(path);
        }

        public void UpdateExternalData(string prefix)
        {
            // Removes an existing stored file under any extension before writing, and only the
            // first match is deleted.
            if (this.ExternalFileExists(true, prefix, out string path))
            {
                System.IO.File.Delete(path);
            }
            if (this.IsAvailable)
            {
                path = this.GetExternalFileName(prefix);
                // Creates the directory first, because the prefix may point into a subdirectory
                // that does not exist yet.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.Compress(path, this.Content);
                // Content is cleared after writing, so the bytes live only on disk until
                // ReadExternalData reloads them.
                this.Content = new byte[] { };
            }
        }

        public void ReadExternalData(string prefix)
        {
            // Loads only when Content is empty, so bytes already in memory are never overwritten
            // by the stored copy.
            if (!this.IsAvailable && this.ExternalFileExists(false, prefix, out string path))
            {
                this.Content = File.Decompress(path);
            }
        }

        public void DeleteExternalData(string prefix)
        {
            if (this.ExternalFileExists(false, prefix, out string path))
            {
                System.IO.File.Delete(path);
            }
        }

        private static void Compress(string path, byte[] data)
        {
            // FileMode.Create truncates any existing file. The raw deflate format used here has no
            // header, so Decompress must read it back with DeflateStream.
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                using (DeflateStream deflate = new DeflateStream(stream, CompressionMode.Compress))
                {
                    deflate.Write(data, 0, data.Length);
                }
            }
        }

        private static byte[] Decompress(string path)
        {
            using (var stream = new MemoryStream())
            {
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    using (DeflateStream deflate = new DeflateStream(file, CompressionMode.Decompress))
                    {
                        deflate.CopyTo(stream);
                    }
                    // Runs after the deflate stream is disposed, so all decompressed bytes have
                    // been copied.
                    return stream.ToArray();
                }
            }
        }
        #endregion
    }
}
