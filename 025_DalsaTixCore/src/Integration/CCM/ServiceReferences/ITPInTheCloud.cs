namespace DalsaTix.Core.Integration.CCM.ServiceReferences {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.zalsania.com/cloud/v1", ConfigurationName="Server.Core.Integration.CCM.ServiceReferences.ITPInTheCloud")]
    public interface ITPInTheCloud {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/admin/getlogs/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/admin/getlogs/v2", Name="DorvivioFaultV1")]
        AdminGetLogsV2Response AdminGetLogsV2(AdminGetLogsV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/admin/getlogs/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<AdminGetLogsV2Response> AdminGetLogsV2Async(AdminGetLogsV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/compose/documentpack/get/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/compose/documentpack/get/v1", Name="DorvivioFaultV1")]
        ComposeDocumentPackGetV1Response ComposeDocumentPackGetV1(ComposeDocumentPackGetV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/compose/documentpack/get/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<ComposeDocumentPackGetV1Response> ComposeDocumentPackGetV1Async(ComposeDocumentPackGetV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/compose/interactive/getsuspendedsession/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/compose/interactive/getsuspendedsession/v1", Name="DorvivioFaultV1")]
        ComposeInteractiveGetSuspendedSessionV1Response ComposeInteractiveGetSuspendedSessionV1(ComposeInteractiveGetSuspendedSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/compose/interactive/getsuspendedsession/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<ComposeInteractiveGetSuspendedSessionV1Response> ComposeInteractiveGetSuspendedSessionV1Async(ComposeInteractiveGetSuspendedSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/compose/interactive/resumesuspendedsession/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/compose/interactive/resumesuspendedsession/v1", Name="DorvivioFaultV1")]
        ComposeInteractiveResumeSuspendedSessionV1Response ComposeInteractiveResumeSuspendedSessionV1(ComposeInteractiveResumeSuspendedSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/compose/interactive/resumesuspendedsession/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<ComposeInteractiveResumeSuspendedSessionV1Response> ComposeInteractiveResumeSuspendedSessionV1Async(ComposeInteractiveResumeSuspendedSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getdatabackbonedefinition/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/getdatabackbonedefinition/v1", Name="DorvivioFaultV1")]
        DesignerGetDataBackBoneDefinitionV1Response DesignerGetDataBackBoneDefinitionV1(DesignerGetDataBackBoneDefinitionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getdatabackbonedefinition/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerGetDataBackBoneDefinitionV1Response> DesignerGetDataBackBoneDefinitionV1Async(DesignerGetDataBackBoneDefinitionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getdocumentpacktemplate/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/getdocumentpacktemplate/v1", Name="DorvivioFaultV1")]
        DesignerGetDocumentPackTemplateV1Response DesignerGetDocumentPackTemplateV1(DesignerGetDocumentPackTemplateV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getdocumentpacktemplate/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerGetDocumentPackTemplateV1Response> DesignerGetDocumentPackTemplateV1Async(DesignerGetDocumentPackTemplateV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getdocumenttemplate/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/getdocumenttemplate/v1", Name="DorvivioFaultV1")]
        DesignerGetDocumentTemplateV1Response DesignerGetDocumentTemplateV1(DesignerGetDocumentTemplateV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getdocumenttemplate/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerGetDocumentTemplateV1Response> DesignerGetDocumentTemplateV1Async(DesignerGetDocumentTemplateV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getletterbook/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/getletterbook/v2", Name="DorvivioFaultV1")]
        DesignerGetLetterbookV2Response DesignerGetLetterbookV2(DesignerGetLetterbookV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/getletterbook/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerGetLetterbookV2Response> DesignerGetLetterbookV2Async(DesignerGetLetterbookV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/listletterbooks/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/listletterbooks/v2", Name="DorvivioFaultV1")]
        DesignerListLetterbooksV2Response DesignerListLetterbooksV2(DesignerListLetterbooksV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/listletterbooks/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerListLetterbooksV2Response> DesignerListLetterbooksV2Async(DesignerListLetterbooksV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/listprojects/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/listprojects/v2", Name="DorvivioFaultV1")]
        DesignerListProjectsV2Response DesignerListProjectsV2(DesignerListProjectsV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/listprojects/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerListProjectsV2Response> DesignerListProjectsV2Async(DesignerListProjectsV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/listtemplates/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/listtemplates/v1", Name="DorvivioFaultV1")]
        DesignerListTemplatesV1Response DesignerListTemplatesV1(DesignerListTemplatesV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/listtemplates/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerListTemplatesV1Response> DesignerListTemplatesV1Async(DesignerListTemplatesV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/startsession/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/designer/startsession/v2", Name="DorvivioFaultV1")]
        DesignerStartSessionV2Response DesignerStartSessionV2(DesignerStartSessionV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/designer/startsession/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<DesignerStartSessionV2Response> DesignerStartSessionV2Async(DesignerStartSessionV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/modify/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/modify/v1", Name="DorvivioFaultV1")]
        DocumentPackInteractiveModifyV1Response DocumentPackInteractiveModifyV1(DocumentPackInteractiveModifyV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/modify/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DocumentPackInteractiveModifyV1Response> DocumentPackInteractiveModifyV1Async(DocumentPackInteractiveModifyV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/modifyfromreview/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/modifyfromreview/v1", Name="DorvivioFaultV1")]
        DocumentPackInteractiveModifyFromReviewV1Response DocumentPackInteractiveModifyFromReviewV1(DocumentPackInteractiveModifyFromReviewV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/modifyfromreview/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DocumentPackInteractiveModifyFromReviewV1Response> DocumentPackInteractiveModifyFromReviewV1Async(DocumentPackInteractiveModifyFromReviewV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/review/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/review/v1", Name="DorvivioFaultV1")]
        DocumentPackInteractiveReviewV1Response DocumentPackInteractiveReviewV1(DocumentPackInteractiveReviewV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/documentpack/interactive/review/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DocumentPackInteractiveReviewV1Response> DocumentPackInteractiveReviewV1Async(DocumentPackInteractiveReviewV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/finish/session/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/finish/session/v1", Name="DorvivioFaultV1")]
        FinishSessionV1Response FinishSessionV1(FinishSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/finish/session/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<FinishSessionV1Response> FinishSessionV1Async(FinishSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/compose/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/compose/documentpack/v1", Name="DorvivioFaultV1")]
        KTAComposeDocumentPackV1Response KTAComposeDocumentPackV1(KTAComposeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/compose/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeDocumentPackV1Response> KTAComposeDocumentPackV1Async(KTAComposeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/compose/documentpack/interactive/start/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/compose/documentpack/interactive/start/v1", Name="DorvivioFaultV1")]
        KTAComposeDocumentPackInteractiveStartV1Response KTAComposeDocumentPackInteractiveStartV1(KTAComposeDocumentPackInteractiveStartV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/compose/documentpack/interactive/start/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeDocumentPackInteractiveStartV1Response> KTAComposeDocumentPackInteractiveStartV1Async(KTAComposeDocumentPackInteractiveStartV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/convert/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/convert/documentpack/v1", Name="DorvivioFaultV1")]
        KTAConvertDocumentPackV1Response KTAConvertDocumentPackV1(KTAConvertDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/convert/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAConvertDocumentPackV1Response> KTAConvertDocumentPackV1Async(KTAConvertDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/designer/startsession/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/designer/startsession/v1", Name="DorvivioFaultV1")]
        KTADesignerStartSessionV1Response KTADesignerStartSessionV1(KTADesignerStartSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/designer/startsession/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTADesignerStartSessionV1Response> KTADesignerStartSessionV1Async(KTADesignerStartSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/system/check/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/system/check/v1", Name="DorvivioFaultV1")]
        SystemCheckV1Response SystemCheckV1(SystemCheckV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/system/check/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<SystemCheckV1Response> SystemCheckV1Async(SystemCheckV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/system/check/interactive/get/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/system/check/interactive/get/v2", Name="DorvivioFaultV1")]
        SystemCheckInteractiveGetV2Response SystemCheckInteractiveGetV2(SystemCheckInteractiveGetV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/system/check/interactive/get/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<SystemCheckInteractiveGetV2Response> SystemCheckInteractiveGetV2Async(SystemCheckInteractiveGetV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/system/check/interactive/start/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/system/check/interactive/start/v2", Name="DorvivioFaultV1")]
        SystemCheckInteractiveStartV2Response SystemCheckInteractiveStartV2(SystemCheckInteractiveStartV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/system/check/interactive/start/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<SystemCheckInteractiveStartV2Response> SystemCheckInteractiveStartV2Async(SystemCheckInteractiveStartV2Request request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.zalsania.com/cloud/v1", ConfigurationName="Server.Core.Integration.CCM.ServiceReferences.ITPInTheCloudDistribute")]
    public interface ITPInTheCloudDistribute {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/distribute/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/distribute/documentpack/v1", Name="DorvivioFaultV1")]
        DistributeDocumentPackV1Response DistributeDocumentPackV1(DistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/distribute/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DistributeDocumentPackV1Response> DistributeDocumentPackV1Async(DistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/distribute/documentpackfromsession/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/distribute/documentpackfromsession/v1", Name="DorvivioFaultV1")]
        DistributeDocumentPackFromSessionV1Response DistributeDocumentPackFromSessionV1(DistributeDocumentPackFromSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/distribute/documentpackfromsession/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<DistributeDocumentPackFromSessionV1Response> DistributeDocumentPackFromSessionV1Async(DistributeDocumentPackFromSessionV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/documentpack/v1", Name="DorvivioFaultV1")]
        KTAComposeAndDistributeDocumentPackV1Response KTAComposeAndDistributeDocumentPackV1(KTAComposeAndDistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeanddistribute/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeAndDistributeDocumentPackV1Response> KTAComposeAndDistributeDocumentPackV1Async(KTAComposeAndDistributeDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v1", Name="DorvivioFaultV1")]
        KTAComposeAndSignDocumentPackV1Response KTAComposeAndSignDocumentPackV1(KTAComposeAndSignDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeAndSignDocumentPackV1Response> KTAComposeAndSignDocumentPackV1Async(KTAComposeAndSignDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/sign/documentpack/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/sign/documentpack/v1", Name="DorvivioFaultV1")]
        KTASignDocumentPackV1Response KTASignDocumentPackV1(KTASignDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/sign/documentpack/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<KTASignDocumentPackV1Response> KTASignDocumentPackV1Async(KTASignDocumentPackV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v2", Name="DorvivioFaultV1")]
        KTAComposeAndSignDocumentPackV2Response KTAComposeAndSignDocumentPackV2(KTAComposeAndSignDocumentPackV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/kta/composeandsign/documentpack/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<KTAComposeAndSignDocumentPackV2Response> KTAComposeAndSignDocumentPackV2Async(KTAComposeAndSignDocumentPackV2Request request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.zalsania.com/cloud/v2", ConfigurationName="Server.Core.Integration.CCM.ServiceReferences.ITPInTheCloudPartnerAdmin")]
    public interface ITPInTheCloudPartnerAdmin {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v2/ccm/partneradmin/getcontract/v2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v2/ccm/partneradmin/getcontract/v2", Name="DorvivioFaultV1")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CCMPartnerAdminGetContractV2Response CCMPartnerAdminGetContractV2(CCMPartnerAdminGetContractV2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v2/ccm/partneradmin/getcontract/v2", ReplyAction="*")]
        System.Threading.Tasks.Task<CCMPartnerAdminGetContractV2Response> CCMPartnerAdminGetContractV2Async(CCMPartnerAdminGetContractV2Request request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.zalsania.com/cloud/v1", ConfigurationName="DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloudVerification")]
    public interface ITPInTheCloudVerification {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/ccm/capabilities/verifycontracttypeavailable/v1", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(DorvivioFaultV1), Action="http://www.zalsania.com/cloud/v1/ccm/capabilities/verifycontracttypeavailable/v1", Name="DorvivioFaultV1")]
        CCMCapabilitiesVerifyContractTypeAvailableV1Response CCMCapabilitiesVerifyContractTypeAvailableV1(CCMCapabilitiesVerifyContractTypeAvailableV1Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.zalsania.com/cloud/v1/ccm/capabilities/verifycontracttypeavailable/v1", ReplyAction="*")]
        System.Threading.Tasks.Task<CCMCapabilitiesVerifyContractTypeAvailableV1Response> CCMCapabilitiesVerifyContractTypeAvailableV1Async(CCMCapabilitiesVerifyContractTypeAvailableV1Request request);
    }
}
