namespace DalsaTix.Core.Integration.Cmis.ObjectService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ObjectService.IObjectServicePort")]
    public interface IObjectServicePort {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/createDocument", ReplyAction="http://tempuri.org/IObjectServicePort/createDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        createDocumentResponse createDocument(createDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/createDocumentFromSource", ReplyAction="http://tempuri.org/IObjectServicePort/createDocumentFromSourceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        createDocumentFromSourceResponse createDocumentFromSource(createDocumentFromSourceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/createFolder", ReplyAction="http://tempuri.org/IObjectServicePort/createFolderResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        createFolderResponse createFolder(createFolderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/createRelationship", ReplyAction="http://tempuri.org/IObjectServicePort/createRelationshipResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        createRelationshipResponse createRelationship(createRelationshipRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/createPolicy", ReplyAction="http://tempuri.org/IObjectServicePort/createPolicyResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        createPolicyResponse createPolicy(createPolicyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/getAllowableActions", ReplyAction="http://tempuri.org/IObjectServicePort/getAllowableActionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getAllowableActionsResponse getAllowableActions(getAllowableActionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/getObject", ReplyAction="http://tempuri.org/IObjectServicePort/getObjectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getObjectResponse getObject(getObjectRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/getProperties", ReplyAction="http://tempuri.org/IObjectServicePort/getPropertiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getPropertiesResponse getProperties(getPropertiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/getRenditions", ReplyAction="http://tempuri.org/IObjectServicePort/getRenditionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getRenditionsResponse getRenditions(getRenditionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/getObjectByPath", ReplyAction="http://tempuri.org/IObjectServicePort/getObjectByPathResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getObjectByPathResponse getObjectByPath(getObjectByPathRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/getContentStream", ReplyAction="http://tempuri.org/IObjectServicePort/getContentStreamResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getContentStreamResponse getContentStream(getContentStreamRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/updateProperties", ReplyAction="http://tempuri.org/IObjectServicePort/updatePropertiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        updatePropertiesResponse updateProperties(updatePropertiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/moveObject", ReplyAction="http://tempuri.org/IObjectServicePort/moveObjectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        moveObjectResponse moveObject(moveObjectRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/deleteObject", ReplyAction="http://tempuri.org/IObjectServicePort/deleteObjectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        deleteObjectResponse deleteObject(deleteObjectRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/deleteTree", ReplyAction="http://tempuri.org/IObjectServicePort/deleteTreeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        deleteTreeResponse deleteTree(deleteTreeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/setContentStream", ReplyAction="http://tempuri.org/IObjectServicePort/setContentStreamResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        setContentStreamResponse setContentStream(setContentStreamRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IObjectServicePort/deleteContentStream", ReplyAction="http://tempuri.org/IObjectServicePort/deleteContentStreamResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        deleteContentStreamResponse deleteContentStream(deleteContentStreamRequest request);
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumIncludeRelationships {
        
        none,
        
        source,
        
        target,
        
        both,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumTypeOfChanges {
        
        created,
        
        updated,
        
        deleted,
        
        security,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumUnfileObject {
        
        unfile,
        
        deletesinglefiled,
        
        delete,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumVersioningState {
        
        none,
        
        checkedout,
        
        minor,
        
        major,
    }
}
