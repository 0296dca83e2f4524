// Zendania.A55.DocumentProcessor: the product's document processor library, missing from the fragment.
// Declared here with the members Entities/File.cs calls; the work is done by the document processor issue.
using System;
using System.Collections.Generic;

namespace Zendania.A55.DocumentProcessor.Pdf
{
    public static class Processor
    {
        public enum IsPdfEncryptedResult
        {
            False,
            True
        }

        public static int GetPdfPageCount(byte[] content)
        {
            throw new NotImplementedException();
        }

        public static bool IsPdfA(byte[] content, out string conformance)
        {
            throw new NotImplementedException();
        }

        public static bool IsSigned(byte[] content, out string signer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// One document per page.
        /// </summary>
        public static IEnumerable<byte[]> SplitPdf(byte[] content)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns pages pageFrom..pageTo (1-based) as a new document; with deletePages they are removed from source.
        /// </summary>
        public static byte[] SplitPdf(ref byte[] source, out bool isSourceModified, int pageFrom, int pageTo, bool deletePages)
        {
            throw new NotImplementedException();
        }

        public static byte[] ConcatDocuments(IEnumerable<byte[]> contents)
        {
            throw new NotImplementedException();
        }

        public static IsPdfEncryptedResult IsPdfEncrypted(byte[] content)
        {
            throw new NotImplementedException();
        }

        public static bool IsPdfPageSizeLimitExceeded(byte[] content)
        {
            throw new NotImplementedException();
        }
    }
}
