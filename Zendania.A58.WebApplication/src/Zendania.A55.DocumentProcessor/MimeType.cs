// Zendania.A55.DocumentProcessor: the product's document processor library.
// The content type of a file from its extension (MediaTypeMap.Core); unknown extensions give application/octet-stream.
using System.IO;
using MimeTypes;

namespace Zendania.A55.DocumentProcessor.MimeType
{
    public static class Processor
    {
        public static string GetMimeType(string path) => MimeTypeMap.GetMimeType(Path.GetExtension(path));
    }
}
