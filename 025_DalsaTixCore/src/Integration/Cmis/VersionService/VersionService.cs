// Port interface, message contracts and client of the CMIS 1.0 Web Services versioning service (OASIS); the generated file of this namespace is missing.
namespace DalsaTix.Core.Integration.Cmis.VersionService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VersionService.IVersioningServicePort")]
    public interface IVersioningServicePort {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVersioningServicePort/checkOut", ReplyAction="http://tempuri.org/IVersioningServicePort/checkOutResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        checkOutResponse checkOut(checkOutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVersioningServicePort/cancelCheckOut", ReplyAction="http://tempuri.org/IVersioningServicePort/cancelCheckOutResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        cancelCheckOutResponse cancelCheckOut(cancelCheckOutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVersioningServicePort/checkIn", ReplyAction="http://tempuri.org/IVersioningServicePort/checkInResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        checkInResponse checkIn(checkInRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVersioningServicePort/getObjectOfLatestVersion", ReplyAction="http://tempuri.org/IVersioningServicePort/getObjectOfLatestVersionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getObjectOfLatestVersionResponse getObjectOfLatestVersion(getObjectOfLatestVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVersioningServicePort/getPropertiesOfLatestVersion", ReplyAction="http://tempuri.org/IVersioningServicePort/getPropertiesOfLatestVersionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getPropertiesOfLatestVersionResponse getPropertiesOfLatestVersion(getPropertiesOfLatestVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVersioningServicePort/getAllVersions", ReplyAction="http://tempuri.org/IVersioningServicePort/getAllVersionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getAllVersionsResponse getAllVersions(getAllVersionsRequest request);
        
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisExtensionType {
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkOut", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class checkOutRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkOutResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class checkOutResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="cancelCheckOut", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class cancelCheckOutRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="cancelCheckOutResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class cancelCheckOutResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkIn", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class checkInRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkInResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class checkInResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getObjectOfLatestVersion", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getObjectOfLatestVersionRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getObjectOfLatestVersionResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getObjectOfLatestVersionResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPropertiesOfLatestVersion", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getPropertiesOfLatestVersionRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPropertiesOfLatestVersionResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getPropertiesOfLatestVersionResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAllVersions", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getAllVersionsRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAllVersionsResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getAllVersionsResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class VersioningServicePortClient : System.ServiceModel.ClientBase<IVersioningServicePort>, IVersioningServicePort {
        
        public VersioningServicePortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        checkOutResponse IVersioningServicePort.checkOut(checkOutRequest request) {
            return base.Channel.checkOut(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        cancelCheckOutResponse IVersioningServicePort.cancelCheckOut(cancelCheckOutRequest request) {
            return base.Channel.cancelCheckOut(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        checkInResponse IVersioningServicePort.checkIn(checkInRequest request) {
            return base.Channel.checkIn(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getObjectOfLatestVersionResponse IVersioningServicePort.getObjectOfLatestVersion(getObjectOfLatestVersionRequest request) {
            return base.Channel.getObjectOfLatestVersion(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getPropertiesOfLatestVersionResponse IVersioningServicePort.getPropertiesOfLatestVersion(getPropertiesOfLatestVersionRequest request) {
            return base.Channel.getPropertiesOfLatestVersion(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAllVersionsResponse IVersioningServicePort.getAllVersions(getAllVersionsRequest request) {
            return base.Channel.getAllVersions(request);
        }
    }
    }
