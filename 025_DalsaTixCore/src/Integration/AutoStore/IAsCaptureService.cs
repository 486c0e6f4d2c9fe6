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
