namespace Zendania.A58.WebService.ServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Zendania.A58.WebService")]
    public enum StreamingType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Both,
        
        /// <remarks/>
        Upload,
        
        /// <remarks/>
        Download,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference.IService")]
    public interface IService {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/IsClientVersionCompatible", ReplyAction="http://tempuri.org/IService/IsClientVersionCompatibleResponse")]
        IsClientVersionCompatibleResponse IsClientVersionCompatible(IsClientVersionCompatibleRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/IsClientVersionCompatible", ReplyAction="http://tempuri.org/IService/IsClientVersionCompatibleResponse")]
        System.Threading.Tasks.Task<IsClientVersionCompatibleResponse> IsClientVersionCompatibleAsync(IsClientVersionCompatibleRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/Interchange", ReplyAction="http://tempuri.org/IService/InterchangeResponse")]
        WcfDownload Interchange(WcfUpload request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/Interchange", ReplyAction="http://tempuri.org/IService/InterchangeResponse")]
        System.Threading.Tasks.Task<WcfDownload> InterchangeAsync(WcfUpload request);
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "WcfDownload", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class WcfDownload
    {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public long length;

        /// <remarks/>
        [System.ServiceModel.MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream stream;

        public WcfDownload()
        {
        }

        public WcfDownload(long length, System.IO.Stream stream)
        {
            this.length = length;
            this.stream = stream;
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "IsClientVersionCompatible", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class IsClientVersionCompatibleRequest
    {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public string version;
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "IsClientVersionCompatibleResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class IsClientVersionCompatibleResponse
    {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public bool IsClientVersionCompatibleResult;
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "WcfUpload", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class WcfUpload
    {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public string assemblyClass;

        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public string assemblyFile;

        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public long length;

        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public string metadata;

        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public string method;

        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public string parameters;

        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public StreamingType streamingType;

        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public System.IO.Stream stream;
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ServiceClient : System.ServiceModel.ClientBase<IService>, IService {

        public ServiceClient() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IsClientVersionCompatibleResponse IService.IsClientVersionCompatible(IsClientVersionCompatibleRequest request) {
            return base.Channel.IsClientVersionCompatible(request);
        }

        public bool IsClientVersionCompatible(string version) {
            IsClientVersionCompatibleRequest inValue = new IsClientVersionCompatibleRequest();
            inValue.version = version;
            IsClientVersionCompatibleResponse retVal = ((IService)(this)).IsClientVersionCompatible(inValue);
            return retVal.IsClientVersionCompatibleResult;
        }

        public System.Threading.Tasks.Task<IsClientVersionCompatibleResponse> IsClientVersionCompatibleAsync(IsClientVersionCompatibleRequest request) {
            return base.Channel.IsClientVersionCompatibleAsync(request);
        }

        public WcfDownload Interchange(WcfUpload request) {
            return base.Channel.Interchange(request);
        }

        public System.Threading.Tasks.Task<WcfDownload> InterchangeAsync(WcfUpload request) {
            return base.Channel.InterchangeAsync(request);
        }
    }
}
