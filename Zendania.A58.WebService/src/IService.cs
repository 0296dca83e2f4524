using System.IO;
using System.ServiceModel;

namespace Zendania.A58.WebService
{
    /// <summary>
    /// The service's contract; ServiceReference.IService is its client-side copy.
    /// </summary>
    [ServiceContract]
    public interface IService
    {
        [OperationContract]
        bool IsClientVersionCompatible(string version);

        /// <summary>
        /// Invokes a static method of an IServiceAssembly class and returns its result as JSON.
        /// </summary>
        [OperationContract]
        WcfDownload Interchange(WcfUpload upload);
    }

    /// <summary>
    /// The call description travels in headers, since a streamed body holds only the stream: the
    /// JSON of the data argument when streamingType is Upload or Both.
    /// </summary>
    [MessageContract(WrapperName = "WcfUpload", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class WcfUpload
    {
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public long length;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public StreamingType streamingType;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string assemblyFile;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string assemblyClass;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string method;

        /// <summary>
        /// JSON of the argument dictionary.
        /// </summary>
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string parameters;

        /// <summary>
        /// JSON of the caller's IMetadata.
        /// </summary>
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string metadata;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public Stream stream;
    }

    /// <summary>
    /// The stream holds the JSON of the result, length its size in bytes.
    /// </summary>
    [MessageContract(WrapperName = "WcfDownload", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class WcfDownload
    {
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public long length;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public Stream stream;
    }
}
