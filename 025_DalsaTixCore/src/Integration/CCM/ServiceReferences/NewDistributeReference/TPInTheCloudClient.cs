namespace DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TPInTheCloudClient : System.ServiceModel.ClientBase<ITPInTheCloud>, ITPInTheCloud {
        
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
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTAComposeAndDistributeDocumentPackV1(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Request request) {
            return base.Channel.KTAComposeAndDistributeDocumentPackV1(request);
        }
        
        public NewDistributeReference.requestinfo KTAComposeAndDistributeDocumentPackV1(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, 
                byte[] databackbonexml, string channel, byte[] organizationalmetadata, byte[] importdocuments, string status, byte[] outputformatdefinition, 
                string closedloopidentifier, bool returndocumentpack, out string ccmsessionid, out byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1RequestBody();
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
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTAComposeAndDistributeDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            documentpack = retVal.Body.documentpack;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTAComposeAndDistributeDocumentPackV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Request request) {
            return base.Channel.KTAComposeAndDistributeDocumentPackV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Response> KTAComposeAndDistributeDocumentPackV1Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, 
                byte[] databackbonexml, string channel, byte[] organizationalmetadata, byte[] importdocuments, string status, byte[] outputformatdefinition, 
                string closedloopidentifier, bool returndocumentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeDocumentPackV1RequestBody();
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
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTAComposeAndDistributeDocumentPackV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTAComposeAndDistributeOMDocumentPackV1(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Request request) {
            return base.Channel.KTAComposeAndDistributeOMDocumentPackV1(request);
        }
        
        public NewDistributeReference.requestinfo KTAComposeAndDistributeOMDocumentPackV1(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, 
                byte[] databackbonexml, byte[] importrequest, byte[] importdocuments, string status, string closedloopidentifier, 
                out string ccmsessionid, out string distributionname) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.importrequest = importrequest;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTAComposeAndDistributeOMDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            distributionname = retVal.Body.distributionname;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTAComposeAndDistributeOMDocumentPackV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Request request) {
            return base.Channel.KTAComposeAndDistributeOMDocumentPackV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Response> KTAComposeAndDistributeOMDocumentPackV1Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, 
                byte[] databackbonexml, byte[] importrequest, byte[] importdocuments, string status, string closedloopidentifier) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndDistributeOMDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.project = project;
            inValue.Body.templatetype = templatetype;
            inValue.Body.templatename = templatename;
            inValue.Body.databackbonexml = databackbonexml;
            inValue.Body.importrequest = importrequest;
            inValue.Body.importdocuments = importdocuments;
            inValue.Body.status = status;
            inValue.Body.closedloopidentifier = closedloopidentifier;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTAComposeAndDistributeOMDocumentPackV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTAComposeAndSignDocumentPackV2(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Request request) {
            return base.Channel.KTAComposeAndSignDocumentPackV2(request);
        }
        
        public NewDistributeReference.requestinfo KTAComposeAndSignDocumentPackV2(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, 
                byte[] databackbonexml, System.Uri signdocurl, string signdocapikey, string ktacorrelationid, byte[] importdocuments, 
                string status, byte[] outputformatdefinition, string closedloopidentifier, bool returndocumentpack, out string ccmsessionid, 
                out string signdocpackageid, out byte[] documentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2RequestBody();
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
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTAComposeAndSignDocumentPackV2(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            signdocpackageid = retVal.Body.signdocpackageid;
            documentpack = retVal.Body.documentpack;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTAComposeAndSignDocumentPackV2Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Request request) {
            return base.Channel.KTAComposeAndSignDocumentPackV2Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Response> KTAComposeAndSignDocumentPackV2Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string project, string templatetype, string templatename, 
                byte[] databackbonexml, System.Uri signdocurl, string signdocapikey, string ktacorrelationid, byte[] importdocuments, 
                string status, byte[] outputformatdefinition, string closedloopidentifier, bool returndocumentpack) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTAComposeAndSignDocumentPackV2RequestBody();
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
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTAComposeAndSignDocumentPackV2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeDocumentPackV1(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Request request) {
            return base.Channel.KTADistributeDocumentPackV1(request);
        }
        
        public NewDistributeReference.requestinfo KTADistributeDocumentPackV1(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, string channel, byte[] organizationalmetadata, 
                out string ccmsessionid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.channel = channel;
            inValue.Body.organizationalmetadata = organizationalmetadata;
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeDocumentPackV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Request request) {
            return base.Channel.KTADistributeDocumentPackV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Response> KTADistributeDocumentPackV1Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, string channel, byte[] organizationalmetadata) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.channel = channel;
            inValue.Body.organizationalmetadata = organizationalmetadata;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeDocumentPackV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeDocumentPackFromSessionV1(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Request request) {
            return base.Channel.KTADistributeDocumentPackFromSessionV1(request);
        }
        
        public NewDistributeReference.requestinfo KTADistributeDocumentPackFromSessionV1(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string ccmsessionid, string channel, byte[] organizationalmetadata) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Request();
            inValue.partner = partner;
            inValue.customer = customer;
            inValue.contracttypename = contracttypename;
            inValue.contracttypeversion = contracttypeversion;
            inValue.jobid = jobid;
            inValue.ccmsessionid = ccmsessionid;
            inValue.channel = channel;
            inValue.organizationalmetadata = organizationalmetadata;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeDocumentPackFromSessionV1(inValue).requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeDocumentPackFromSessionV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Request request) {
            return base.Channel.KTADistributeDocumentPackFromSessionV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Response> KTADistributeDocumentPackFromSessionV1Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string ccmsessionid, string channel, byte[] organizationalmetadata) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeDocumentPackFromSessionV1Request();
            inValue.partner = partner;
            inValue.customer = customer;
            inValue.contracttypename = contracttypename;
            inValue.contracttypeversion = contracttypeversion;
            inValue.jobid = jobid;
            inValue.ccmsessionid = ccmsessionid;
            inValue.channel = channel;
            inValue.organizationalmetadata = organizationalmetadata;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeDocumentPackFromSessionV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeOMDocumentPackV1(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Request request) {
            return base.Channel.KTADistributeOMDocumentPackV1(request);
        }
        
        public NewDistributeReference.requestinfo KTADistributeOMDocumentPackV1(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, byte[] importrequest, 
                out string distributionname) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.importrequest = importrequest;
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeOMDocumentPackV1(inValue);
            distributionname = retVal.Body.distributionname;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeOMDocumentPackV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Request request) {
            return base.Channel.KTADistributeOMDocumentPackV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Response> KTADistributeOMDocumentPackV1Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, byte[] importrequest) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.importrequest = importrequest;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeOMDocumentPackV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeOMDocumentPackFromSessionV1(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Request request) {
            return base.Channel.KTADistributeOMDocumentPackFromSessionV1(request);
        }
        
        public NewDistributeReference.requestinfo KTADistributeOMDocumentPackFromSessionV1(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string ccmsessionid, byte[] importrequest, 
                out string distributionname) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            inValue.Body.importrequest = importrequest;
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeOMDocumentPackFromSessionV1(inValue);
            distributionname = retVal.Body.distributionname;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTADistributeOMDocumentPackFromSessionV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Request request) {
            return base.Channel.KTADistributeOMDocumentPackFromSessionV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Response> KTADistributeOMDocumentPackFromSessionV1Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, string ccmsessionid, byte[] importrequest) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTADistributeOMDocumentPackFromSessionV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.ccmsessionid = ccmsessionid;
            inValue.Body.importrequest = importrequest;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTADistributeOMDocumentPackFromSessionV1Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Response DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTASignDocumentPackV1(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Request request) {
            return base.Channel.KTASignDocumentPackV1(request);
        }
        
        public NewDistributeReference.requestinfo KTASignDocumentPackV1(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, System.Uri signdocurl, 
                string signdocapikey, string ktacorrelationid, out string ccmsessionid, out string signdocpackageid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.signdocurl = signdocurl;
            inValue.Body.signdocapikey = signdocapikey;
            inValue.Body.ktacorrelationid = ktacorrelationid;
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Response retVal = ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTASignDocumentPackV1(inValue);
            ccmsessionid = retVal.Body.ccmsessionid;
            signdocpackageid = retVal.Body.signdocpackageid;
            return retVal.Body.requestinfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Response> DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud.KTASignDocumentPackV1Async(DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Request request) {
            return base.Channel.KTASignDocumentPackV1Async(request);
        }
        
        public System.Threading.Tasks.Task<DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Response> KTASignDocumentPackV1Async(string partner, string customer, 
                string contracttypename, string contracttypeversion, string jobid, byte[] documentpack, System.Uri signdocurl, 
                string signdocapikey, string ktacorrelationid) {
            DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Request inValue = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1Request();
            inValue.Body = new DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.KTASignDocumentPackV1RequestBody();
            inValue.Body.partner = partner;
            inValue.Body.customer = customer;
            inValue.Body.contracttypename = contracttypename;
            inValue.Body.contracttypeversion = contracttypeversion;
            inValue.Body.jobid = jobid;
            inValue.Body.documentpack = documentpack;
            inValue.Body.signdocurl = signdocurl;
            inValue.Body.signdocapikey = signdocapikey;
            inValue.Body.ktacorrelationid = ktacorrelationid;
            return ((DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference.ITPInTheCloud)(this)).KTASignDocumentPackV1Async(inValue);
        }
    }
}
