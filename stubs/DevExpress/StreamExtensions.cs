// Stand-in for DevExpress.Office.Utils.StreamExtensions (commercial, not served here): the one member the
// web application calls, writing a text into a stream in the given encoding.
using System.IO;
using System.Text;

namespace DevExpress.Office.Utils
{
    public static class StreamExtensions
    {
        public static void Write(this Stream stream, string value, Encoding encoding)
        {
            byte[] bytes = encoding.GetBytes(value);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
