// Zendania.A55.DocumentProcessor: the product's document processor library, missing from the fragment.
// Declared here with the members Entities/File.cs calls; the work is done by the document processor issue.
using System;

namespace Zendania.A55.DocumentProcessor.Office
{
    public static class Processor
    {
        public static bool ExportToPdf(byte[] content, string contentType, out byte[] pdf)
        {
            throw new NotImplementedException();
        }
    }
}
