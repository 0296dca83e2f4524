// Stand-in for DevExpress.Web.UploadedFile (commercial, not served here): a file received by an upload control,
// with the members the web application reads. Its web controls are not rebuilt; a host fills it in.
namespace DevExpress.Web
{
    public class UploadedFile
    {
        public UploadedFile(string fileName, string contentType, byte[] fileBytes)
        {
            FileName = fileName;
            ContentType = contentType;
            FileBytes = fileBytes;
        }

        public string FileName { get; }

        public string ContentType { get; }

        public byte[] FileBytes { get; }
    }
}
