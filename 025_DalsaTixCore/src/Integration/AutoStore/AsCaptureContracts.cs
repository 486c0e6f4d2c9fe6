namespace DalsaTix.Core.Integration.AutoStore
{
    using System.ServiceModel;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CaptureTransferMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CaptureTransferMessage
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public AsOccContract.DocumentInfo docInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream fileStream;
        
        public CaptureTransferMessage()
        {
        }
        
        public CaptureTransferMessage(AsOccContract.DocumentInfo docInfo, System.IO.Stream fileStream)
        {
            this.docInfo = docInfo;
            this.fileStream = fileStream;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileTransferResult", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class FileTransferResult
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool result;
        
        public FileTransferResult()
        {
        }
        
        public FileTransferResult(bool result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AsCaptureServiceClient : System.ServiceModel.ClientBase<DalsaTix.Core.Integration.AutoStore.IAsCaptureService>, DalsaTix.Core.Integration.AutoStore.IAsCaptureService
    {
        
        public AsCaptureServiceClient()
        {
        }
        
        public AsCaptureServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public AsCaptureServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AsCaptureServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AsCaptureServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.AutoStore.FileTransferResult DalsaTix.Core.Integration.AutoStore.IAsCaptureService.SendDocumentToAs(DalsaTix.Core.Integration.AutoStore.CaptureTransferMessage request)
        {
            return base.Channel.SendDocumentToAs(request);
        }
        
        public bool SendDocumentToAs(AsOccContract.DocumentInfo docInfo, System.IO.Stream fileStream)
        {
            DalsaTix.Core.Integration.AutoStore.CaptureTransferMessage inValue = new DalsaTix.Core.Integration.AutoStore.CaptureTransferMessage();
            inValue.docInfo = docInfo;
            inValue.fileStream = fileStream;
            DalsaTix.Core.Integration.AutoStore.FileTransferResult retVal = ((DalsaTix.Core.Integration.AutoStore.IAsCaptureService)(this)).SendDocumentToAs(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.AutoStore.FileTransferResult> DalsaTix.Core.Integration.AutoStore.IAsCaptureService.SendDocumentToAsAsync(DalsaTix.Core.Integration.AutoStore.CaptureTransferMessage request)
        {
            return base.Channel.SendDocumentToAsAsync(request);
        }
        
        public int TestConncetion()
        {
            return base.Channel.TestConncetion();
        }
        
        public System.Threading.Tasks.Task<int> TestConncetionAsync()
        {
            return base.Channel.TestConncetionAsync();
        }
    }
}

namespace DalsaTix.Core.Integration.AutoStore
{
    /// <summary>
    /// Service contract of the AutoStore capture service that AsCaptureServiceClient calls.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AutoStore.IAsCaptureService")]
    public interface IAsCaptureService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAsCaptureService/SendDocumentToAs", ReplyAction="http://tempuri.org/IAsCaptureService/SendDocumentToAsResponse")]
        DalsaTix.Core.Integration.AutoStore.FileTransferResult SendDocumentToAs(DalsaTix.Core.Integration.AutoStore.CaptureTransferMessage request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAsCaptureService/SendDocumentToAs", ReplyAction="http://tempuri.org/IAsCaptureService/SendDocumentToAsResponse")]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.AutoStore.FileTransferResult> SendDocumentToAsAsync(DalsaTix.Core.Integration.AutoStore.CaptureTransferMessage request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAsCaptureService/TestConncetion", ReplyAction="http://tempuri.org/IAsCaptureService/TestConncetionResponse")]
        int TestConncetion();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAsCaptureService/TestConncetion", ReplyAction="http://tempuri.org/IAsCaptureService/TestConncetionResponse")]
        System.Threading.Tasks.Task<int> TestConncetionAsync();
    }
}
