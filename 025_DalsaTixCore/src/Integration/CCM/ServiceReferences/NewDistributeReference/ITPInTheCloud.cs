namespace DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.zalsania.com/cloud/v1", ConfigurationName="NewDistributeReference.ITPInTheCloud")]
    public interface ITPInTheCloud {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/documentpack/v1" +
            "", Name="DorvivioFaultV1")]
        KTAComposeAndDistributeDocumentPackV1Response KTAComposeAndDistributeDocumentPackV1(KTAComposeAndDistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeAndDistributeDocumentPackV1Response> KTAComposeAndDistributeDocumentPackV1Async(KTAComposeAndDistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/om/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/om/documentpac" +
            "k/v1", Name="DorvivioFaultV1")]
        KTAComposeAndDistributeOMDocumentPackV1Response KTAComposeAndDistributeOMDocumentPackV1(KTAComposeAndDistributeOMDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/om/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeAndDistributeOMDocumentPackV1Response> KTAComposeAndDistributeOMDocumentPackV1Async(KTAComposeAndDistributeOMDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v2", Name="DorvivioFaultV1")]
        KTAComposeAndSignDocumentPackV2Response KTAComposeAndSignDocumentPackV2(KTAComposeAndSignDocumentPackV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeAndSignDocumentPackV2Response> KTAComposeAndSignDocumentPackV2Async(KTAComposeAndSignDocumentPackV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/distribute/documentpack/v1", Name="DorvivioFaultV1")]
        KTADistributeDocumentPackV1Response KTADistributeDocumentPackV1(KTADistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTADistributeDocumentPackV1Response> KTADistributeDocumentPackV1Async(KTADistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/documentpackfromsession/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/distribute/documentpackfromsessi" +
            "on/v1", Name="DorvivioFaultV1")]
        KTADistributeDocumentPackFromSessionV1Response KTADistributeDocumentPackFromSessionV1(KTADistributeDocumentPackFromSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/documentpackfromsession/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTADistributeDocumentPackFromSessionV1Response> KTADistributeDocumentPackFromSessionV1Async(KTADistributeDocumentPackFromSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/om/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/distribute/om/documentpack/v1" +
            "", Name="DorvivioFaultV1")]
        KTADistributeOMDocumentPackV1Response KTADistributeOMDocumentPackV1(KTADistributeOMDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/om/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTADistributeOMDocumentPackV1Response> KTADistributeOMDocumentPackV1Async(KTADistributeOMDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/om/documentpackfromsession/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/distribute/om/documentpackfromses" +
            "sion/v1", Name="DorvivioFaultV1")]
        KTADistributeOMDocumentPackFromSessionV1Response KTADistributeOMDocumentPackFromSessionV1(KTADistributeOMDocumentPackFromSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/distribute/om/documentpackfromsession/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTADistributeOMDocumentPackFromSessionV1Response> KTADistributeOMDocumentPackFromSessionV1Async(KTADistributeOMDocumentPackFromSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/sign/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/sign/documentpack/v1", Name="DorvivioFaultV1")]
        KTASignDocumentPackV1Response KTASignDocumentPackV1(KTASignDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/sign/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTASignDocumentPackV1Response> KTASignDocumentPackV1Async(KTASignDocumentPackV1Request request);
    }
}
