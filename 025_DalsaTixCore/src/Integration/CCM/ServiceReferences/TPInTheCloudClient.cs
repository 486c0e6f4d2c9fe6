namespace DalsaTix.Core.Integration.CCM.ServiceReferences {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TPInTheCloudClient : System.ServiceModel.ClientBase<DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud>, DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud {
        
        public TPInTheCloudClient() {
        }
        
        public TPInTheCloudClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TPInTheCloudClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TPInTheCloudClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TPInTheCloudClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.AdminGetLogsV2(DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Request request) {
            return base.Channel.AdminGetLogsV2(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo AdminGetLogsV2(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string fromdate, 
                    string todate, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.fromdate = fromdate;
            inValue.Body.todate = todate;
            DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).AdminGetLogsV2(inValue);
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.AdminGetLogsV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Request request) {
            return base.Channel.AdminGetLogsV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Response> AdminGetLogsV2Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string fromdate, 
                    string todate) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.AdminGetLogsV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.fromdate = fromdate;
            inValue.Body.todate = todate;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).AdminGetLogsV2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.ComposeDocumentPackGetV1(DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Request request) {
            return base.Channel.ComposeDocumentPackGetV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo ComposeDocumentPackGetV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid, 
                    out byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).ComposeDocumentPackGetV1(inValue);
            documentpack = retVal.Body.documentpack;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.ComposeDocumentPackGetV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Request request) {
            return base.Channel.ComposeDocumentPackGetV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Response> ComposeDocumentPackGetV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeDocumentPackGetV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).ComposeDocumentPackGetV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.ComposeInteractiveGetSuspendedSessionV1(DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Request request) {
            return base.Channel.ComposeInteractiveGetSuspendedSessionV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo ComposeInteractiveGetSuspendedSessionV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid, 
                    out byte[] sessionfile) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).ComposeInteractiveGetSuspendedSessionV1(inValue);
            sessionfile = retVal.Body.sessionfile;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.ComposeInteractiveGetSuspendedSessionV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Request request) {
            return base.Channel.ComposeInteractiveGetSuspendedSessionV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Response> ComposeInteractiveGetSuspendedSessionV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveGetSuspendedSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).ComposeInteractiveGetSuspendedSessionV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.ComposeInteractiveResumeSuspendedSessionV1(DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Request request) {
            return base.Channel.ComposeInteractiveResumeSuspendedSessionV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo ComposeInteractiveResumeSuspendedSessionV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    byte[] sessionfile, 
                    out string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.sessionfile = sessionfile;
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).ComposeInteractiveResumeSuspendedSessionV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.ComposeInteractiveResumeSuspendedSessionV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Request request) {
            return base.Channel.ComposeInteractiveResumeSuspendedSessionV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Response> ComposeInteractiveResumeSuspendedSessionV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    byte[] sessionfile) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.ComposeInteractiveResumeSuspendedSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.sessionfile = sessionfile;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).ComposeInteractiveResumeSuspendedSessionV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetDataBackBoneDefinitionV1(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Request request) {
            return base.Channel.DesignerGetDataBackBoneDefinitionV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerGetDataBackBoneDefinitionV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string status, 
                    out byte[] databackbonedefinition) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.status = status;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetDataBackBoneDefinitionV1(inValue);
            databackbonedefinition = retVal.Body.databackbonedefinition;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetDataBackBoneDefinitionV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Request request) {
            return base.Channel.DesignerGetDataBackBoneDefinitionV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Response> DesignerGetDataBackBoneDefinitionV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string status) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDataBackBoneDefinitionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.status = status;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetDataBackBoneDefinitionV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetDocumentPackTemplateV1(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Request request) {
            return base.Channel.DesignerGetDocumentPackTemplateV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerGetDocumentPackTemplateV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string documentpacktemplate, 
                    string status, 
                    out byte[] documentpacktemplate1) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.documentpacktemplate = documentpacktemplate;
            inValue.Body.status = status;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetDocumentPackTemplateV1(inValue);
            documentpacktemplate1 = retVal.Body.documentpacktemplate;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetDocumentPackTemplateV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Request request) {
            return base.Channel.DesignerGetDocumentPackTemplateV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Response> DesignerGetDocumentPackTemplateV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string documentpacktemplate, 
                    string status) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentPackTemplateV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.documentpacktemplate = documentpacktemplate;
            inValue.Body.status = status;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetDocumentPackTemplateV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetDocumentTemplateV1(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Request request) {
            return base.Channel.DesignerGetDocumentTemplateV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerGetDocumentTemplateV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string documenttemplate, 
                    string status, 
                    out byte[] documenttemplate1) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.documenttemplate = documenttemplate;
            inValue.Body.status = status;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetDocumentTemplateV1(inValue);
            documenttemplate1 = retVal.Body.documenttemplate;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetDocumentTemplateV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Request request) {
            return base.Channel.DesignerGetDocumentTemplateV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Response> DesignerGetDocumentTemplateV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string documenttemplate, 
                    string status) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetDocumentTemplateV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.documenttemplate = documenttemplate;
            inValue.Body.status = status;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetDocumentTemplateV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetLetterbookV2(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Request request) {
            return base.Channel.DesignerGetLetterbookV2(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerGetLetterbookV2(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string letterbook, 
                    string status, 
                    out byte[] letterbook1) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.letterbook = letterbook;
            inValue.Body.status = status;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetLetterbookV2(inValue);
            letterbook1 = retVal.Body.letterbook;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerGetLetterbookV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Request request) {
            return base.Channel.DesignerGetLetterbookV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Response> DesignerGetLetterbookV2Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string letterbook, 
                    string status) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerGetLetterbookV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.letterbook = letterbook;
            inValue.Body.status = status;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerGetLetterbookV2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerListLetterbooksV2(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Request request) {
            return base.Channel.DesignerListLetterbooksV2(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerListLetterbooksV2(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string status, 
                    out byte[] letterbooks) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.status = status;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerListLetterbooksV2(inValue);
            letterbooks = retVal.Body.letterbooks;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerListLetterbooksV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Request request) {
            return base.Channel.DesignerListLetterbooksV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Response> DesignerListLetterbooksV2Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string status) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListLetterbooksV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.status = status;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerListLetterbooksV2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerListProjectsV2(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Request request) {
            return base.Channel.DesignerListProjectsV2(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerListProjectsV2(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    out byte[] projects) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerListProjectsV2(inValue);
            projects = retVal.Body.projects;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerListProjectsV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Request request) {
            return base.Channel.DesignerListProjectsV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Response> DesignerListProjectsV2Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListProjectsV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerListProjectsV2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerListTemplatesV1(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Request request) {
            return base.Channel.DesignerListTemplatesV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerListTemplatesV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string status, 
                    bool ondemandonly, 
                    out byte[] templatelist) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.status = status;
            inValue.Body.ondemandonly = ondemandonly;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerListTemplatesV1(inValue);
            templatelist = retVal.Body.templatelist;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerListTemplatesV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Request request) {
            return base.Channel.DesignerListTemplatesV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Response> DesignerListTemplatesV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string status, 
                    bool ondemandonly) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerListTemplatesV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.status = status;
            inValue.Body.ondemandonly = ondemandonly;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerListTemplatesV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerStartSessionV2(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Request request) {
            return base.Channel.DesignerStartSessionV2(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DesignerStartSessionV2(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    out string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerStartSessionV2(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DesignerStartSessionV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Request request) {
            return base.Channel.DesignerStartSessionV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Response> DesignerStartSessionV2Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DesignerStartSessionV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DesignerStartSessionV2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DocumentPackInteractiveModifyV1(DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Request request) {
            return base.Channel.DocumentPackInteractiveModifyV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DocumentPackInteractiveModifyV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    byte[] documentpack, 
                    out string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DocumentPackInteractiveModifyV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DocumentPackInteractiveModifyV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Request request) {
            return base.Channel.DocumentPackInteractiveModifyV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Response> DocumentPackInteractiveModifyV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DocumentPackInteractiveModifyV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DocumentPackInteractiveModifyFromReviewV1(DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Request request) {
            return base.Channel.DocumentPackInteractiveModifyFromReviewV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DocumentPackInteractiveModifyFromReviewV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    ref string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DocumentPackInteractiveModifyFromReviewV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DocumentPackInteractiveModifyFromReviewV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Request request) {
            return base.Channel.DocumentPackInteractiveModifyFromReviewV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Response> DocumentPackInteractiveModifyFromReviewV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveModifyFromReviewV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DocumentPackInteractiveModifyFromReviewV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DocumentPackInteractiveReviewV1(DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Request request) {
            return base.Channel.DocumentPackInteractiveReviewV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DocumentPackInteractiveReviewV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    byte[] documentpack, 
                    out string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DocumentPackInteractiveReviewV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.DocumentPackInteractiveReviewV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Request request) {
            return base.Channel.DocumentPackInteractiveReviewV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Response> DocumentPackInteractiveReviewV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DocumentPackInteractiveReviewV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).DocumentPackInteractiveReviewV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.FinishSessionV1(DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Request request) {
            return base.Channel.FinishSessionV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo FinishSessionV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Request();
            inValue.partner = partner;
            inValue.customer = customer;
            inValue.contracttypename = contracttypename;
            inValue.contracttypeversion = contracttypeversion;
            inValue.jobid = jobid;
            inValue.ccmsessionid = ccmsessionid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).FinishSessionV1(inValue).requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.FinishSessionV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Request request) {
            return base.Channel.FinishSessionV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Response> FinishSessionV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.FinishSessionV1Request();
            inValue.partner = partner;
            inValue.customer = customer;
            inValue.contracttypename = contracttypename;
            inValue.contracttypeversion = contracttypeversion;
            inValue.jobid = jobid;
            inValue.ccmsessionid = ccmsessionid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).FinishSessionV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTAComposeDocumentPackV1(DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Request request) {
            return base.Channel.KTAComposeDocumentPackV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTAComposeDocumentPackV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string templatetype, 
                    string templatename, 
                    byte[] databackbonexml, 
                    byte[] importdocuments, 
                    string status, 
                    byte[] outputformatdefinition, 
                    string closedloopidentifier, 
                    out string ccmsessionid, 
                    out byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTAComposeDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            documentpack = retVal.Body.documentpack;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTAComposeDocumentPackV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Request request) {
            return base.Channel.KTAComposeDocumentPackV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Response> KTAComposeDocumentPackV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string templatetype, 
                    string templatename, 
                    byte[] databackbonexml, 
                    byte[] importdocuments, 
                    string status, 
                    byte[] outputformatdefinition, 
                    string closedloopidentifier) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTAComposeDocumentPackV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTAComposeDocumentPackInteractiveStartV1(DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Request request) {
            return base.Channel.KTAComposeDocumentPackInteractiveStartV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTAComposeDocumentPackInteractiveStartV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string templatetype, 
                    string templatename, 
                    byte[] databackbonexml, 
                    bool allowsuspend, 
                    byte[] importdocuments, 
                    string status, 
                    byte[] outputformatdefinition, 
                    string closedloopidentifier, 
                    out string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.allowsuspend = allowsuspend;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTAComposeDocumentPackInteractiveStartV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTAComposeDocumentPackInteractiveStartV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Request request) {
            return base.Channel.KTAComposeDocumentPackInteractiveStartV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Response> KTAComposeDocumentPackInteractiveStartV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string project, 
                    string templatetype, 
                    string templatename, 
                    byte[] databackbonexml, 
                    bool allowsuspend, 
                    byte[] importdocuments, 
                    string status, 
                    byte[] outputformatdefinition, 
                    string closedloopidentifier) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeDocumentPackInteractiveStartV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.allowsuspend = allowsuspend;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTAComposeDocumentPackInteractiveStartV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTAConvertDocumentPackV1(DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Request request) {
            return base.Channel.KTAConvertDocumentPackV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTAConvertDocumentPackV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    ref byte[] documentpack, 
                    byte[] outputformatdefinition, 
                    out string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTAConvertDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            documentpack = retVal.Body.documentpack;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTAConvertDocumentPackV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Request request) {
            return base.Channel.KTAConvertDocumentPackV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Response> KTAConvertDocumentPackV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    byte[] documentpack, 
                    byte[] outputformatdefinition) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAConvertDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTAConvertDocumentPackV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTADesignerStartSessionV1(DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Request request) {
            return base.Channel.KTADesignerStartSessionV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTADesignerStartSessionV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    System.Uri ktaserver, 
                    string ktaworkflowidentifier, 
                    string ktasessionidentifier, 
                    out string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ktaserver = ktaserver;
            inValue.Body.ktaworkflowidentifier = ktaworkflowidentifier;
            inValue.Body.ktasessionidentifier = ktasessionidentifier;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTADesignerStartSessionV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.KTADesignerStartSessionV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Request request) {
            return base.Channel.KTADesignerStartSessionV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Response> KTADesignerStartSessionV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    System.Uri ktaserver, 
                    string ktaworkflowidentifier, 
                    string ktasessionidentifier) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTADesignerStartSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ktaserver = ktaserver;
            inValue.Body.ktaworkflowidentifier = ktaworkflowidentifier;
            inValue.Body.ktasessionidentifier = ktasessionidentifier;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).KTADesignerStartSessionV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.SystemCheckV1(DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Request request) {
            return base.Channel.SystemCheckV1(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo SystemCheckV1(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string text, 
                    out string response, 
                    out byte[] document) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.text = text;
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).SystemCheckV1(inValue);
            response = retVal.Body.response;
            document = retVal.Body.document;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.SystemCheckV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Request request) {
            return base.Channel.SystemCheckV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Response> SystemCheckV1Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string text) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.text = text;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).SystemCheckV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.SystemCheckInteractiveGetV2(DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Request request) {
            return base.Channel.SystemCheckInteractiveGetV2(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo SystemCheckInteractiveGetV2(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid, 
                    out byte[] document) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).SystemCheckInteractiveGetV2(inValue);
            document = retVal.Body.document;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.SystemCheckInteractiveGetV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Request request) {
            return base.Channel.SystemCheckInteractiveGetV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Response> SystemCheckInteractiveGetV2Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveGetV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).SystemCheckInteractiveGetV2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.SystemCheckInteractiveStartV2(DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Request request) {
            return base.Channel.SystemCheckInteractiveStartV2(request);
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo SystemCheckInteractiveStartV2(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string text, 
                    out string ccmsessionid, 
                    out System.Uri url) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.text = text;
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).SystemCheckInteractiveStartV2(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            url = retVal.Body.url;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud.SystemCheckInteractiveStartV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Request request) {
            return base.Channel.SystemCheckInteractiveStartV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Response> SystemCheckInteractiveStartV2Async(
                    string partner, 
                    string customer, 
                    string contracttypename, 
                    string contracttypeversion, 
                    string jobid, 
                    string text) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.SystemCheckInteractiveStartV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.text = text;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloud)(this)).SystemCheckInteractiveStartV2Async(inValue);
        }
    }
}
