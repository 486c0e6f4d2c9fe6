namespace DalsaTix.Core.Integration.Cmis.DiscoveryService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DiscoveryService.IDiscoveryServicePort")]
    public interface IDiscoveryServicePort {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDiscoveryServicePort/query", ReplyAction="http://tempuri.org/IDiscoveryServicePort/queryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        queryResponse query(queryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDiscoveryServicePort/getContentChanges", ReplyAction="http://tempuri.org/IDiscoveryServicePort/getContentChangesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        getContentChangesResponse getContentChanges(getContentChangesRequest request);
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
