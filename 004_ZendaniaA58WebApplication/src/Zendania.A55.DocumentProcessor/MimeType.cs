// Zendania.A55.DocumentProcessor: the product's document processor library, missing from the fragment.
// Declared here with the members Entities/File.cs calls; the work is done by the document processor issue.
using System;

namespace Zendania.A55.DocumentProcessor.MimeType
{
    public static class Processor
    {
        public static string GetMimeType(string path)
        {
            throw new NotImplementedException();
        }
    }
}
