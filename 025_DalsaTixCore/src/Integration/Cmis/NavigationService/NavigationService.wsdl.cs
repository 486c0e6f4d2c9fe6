namespace DalsaTix.Core.Integration.Cmis.NavigationService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="NavigationService.INavigationServicePort")]
    public interface INavigationServicePort {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INavigationServicePort/getDescendants", ReplyAction="http://tempuri.org/INavigationServicePort/getDescendantsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getDescendantsResponse getDescendants(getDescendantsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INavigationServicePort/getChildren", ReplyAction="http://tempuri.org/INavigationServicePort/getChildrenResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getChildrenResponse getChildren(getChildrenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INavigationServicePort/getFolderParent", ReplyAction="http://tempuri.org/INavigationServicePort/getFolderParentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getFolderParentResponse getFolderParent(getFolderParentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INavigationServicePort/getFolderTree", ReplyAction="http://tempuri.org/INavigationServicePort/getFolderTreeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getFolderTreeResponse getFolderTree(getFolderTreeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INavigationServicePort/getObjectParents", ReplyAction="http://tempuri.org/INavigationServicePort/getObjectParentsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getObjectParentsResponse getObjectParents(getObjectParentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INavigationServicePort/getCheckedOutDocs", ReplyAction="http://tempuri.org/INavigationServicePort/getCheckedOutDocsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getCheckedOutDocsResponse getCheckedOutDocs(getCheckedOutDocsRequest request);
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
}
