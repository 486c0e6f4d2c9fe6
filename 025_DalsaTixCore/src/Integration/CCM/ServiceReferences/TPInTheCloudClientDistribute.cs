namespace DalsaTix.Core.Integration.CCM.ServiceReferences {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TPInTheCloudClientDistribute : System.ServiceModel.ClientBase<DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloudDistribute> {
        
        public TPInTheCloudClientDistribute(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DistributeDocumentPackV1(string partner, string customer, string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, string channel, byte[] organizationalmetadata, out string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.channel = channel;
            inValue.Body.organizationalmetadata = organizationalmetadata;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackV1Response retVal = base.Channel.DistributeDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            return retVal.Body.requestinfo;
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo DistributeDocumentPackFromSessionV1(string partner, string customer, string contracttypename, string contracttypeversion, string jobid, string ccmsessionid, string channel, byte[] organizationalmetadata) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackFromSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackFromSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackFromSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            inValue.Body.channel = channel;
            inValue.Body.organizationalmetadata = organizationalmetadata;
            DalsaTix.Core.Integration.CCM.ServiceReferences.DistributeDocumentPackFromSessionV1Response retVal = base.Channel.DistributeDocumentPackFromSessionV1(inValue);
            return retVal.Body.requestinfo;
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTAComposeAndDistributeDocumentPackV1(string partner, string customer, string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, byte[] databackbonexml, string channel, byte[] organizationalmetadata, byte[] importdocuments, string status, byte[] outputformatdefinition, string closedloopidentifier, bool returndocumentpack, out string ccmsessionid, out byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndDistributeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndDistributeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndDistributeDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.channel = channel;
            inValue.Body.organizationalmetadata = organizationalmetadata;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            inValue.Body.returndocumentpack = returndocumentpack;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndDistributeDocumentPackV1Response retVal = base.Channel.KTAComposeAndDistributeDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            documentpack = retVal.Body.documentpack;
            return retVal.Body.requestinfo;
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTAComposeAndSignDocumentPackV1(string partner, string customer, string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, byte[] databackbonexml, System.Uri signdocurl, string signdocapikey, string ktacorrelationid, byte[] importdocuments, string status, byte[] outputformatdefinition, string closedloopidentifier, out string ccmsessionid, out string signdocpackageid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.signdocurl = signdocurl;
            inValue.Body.signdocapikey = signdocapikey;
            inValue.Body.ktacorrelationid = ktacorrelationid;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV1Response retVal = base.Channel.KTAComposeAndSignDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            signdocpackageid = retVal.Body.signdocpackageid;
            return retVal.Body.requestinfo;
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTAComposeAndSignDocumentPackV2(string partner, string customer, string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, byte[] databackbonexml, System.Uri signdocurl, string signdocapikey, string ktacorrelationid, byte[] importdocuments, string status, byte[] outputformatdefinition, string closedloopidentifier, bool returndocumentpack, out string ccmsessionid, out string signdocpackageid, out byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV2RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.signdocurl = signdocurl;
            inValue.Body.signdocapikey = signdocapikey;
            inValue.Body.ktacorrelationid = ktacorrelationid;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.outputformatdefinition = outputformatdefinition;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            inValue.Body.returndocumentpack = returndocumentpack;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTAComposeAndSignDocumentPackV2Response retVal = base.Channel.KTAComposeAndSignDocumentPackV2(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            signdocpackageid = retVal.Body.signdocpackageid;
            documentpack = retVal.Body.documentpack;
            return retVal.Body.requestinfo;
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo KTASignDocumentPackV1(string partner, string customer, string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, System.Uri signdocurl, string signdocapikey, string ktacorrelationid, out string ccmsessionid, out string signdocpackageid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTASignDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTASignDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.KTASignDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.signdocurl = signdocurl;
            inValue.Body.signdocapikey = signdocapikey;
            inValue.Body.ktacorrelationid = ktacorrelationid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.KTASignDocumentPackV1Response retVal = base.Channel.KTASignDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            signdocpackageid = retVal.Body.signdocpackageid;
            return retVal.Body.requestinfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TPInTheCloudVerificationClient : System.ServiceModel.ClientBase<DalsaTix.Core.Integration.CCM.ServiceReferences.ITPInTheCloudVerification> {
        
        public TPInTheCloudVerificationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public DalsaTix.Core.Integration.CCM.ServiceReferences.requestinfo CCMCapabilitiesVerifyContractTypeAvailableV1(string partner, string customer, string contracttypename, string contracttypeversion, string jobid, out bool available, out bool enabled, out string output) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.CCMCapabilitiesVerifyContractTypeAvailableV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.CCMCapabilitiesVerifyContractTypeAvailableV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.CCMCapabilitiesVerifyContractTypeAvailableV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.CCMCapabilitiesVerifyContractTypeAvailableV1Response retVal = base.Channel.CCMCapabilitiesVerifyContractTypeAvailableV1(inValue);
            available = retVal.Body.available;
            enabled = retVal.Body.enabled;
            output = retVal.Body.output;
            return retVal.Body.requestinfo;
        }
    }
}
