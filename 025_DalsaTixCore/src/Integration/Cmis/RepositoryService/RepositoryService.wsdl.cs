namespace DalsaTix.Core.Integration.Cmis.RepositoryService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumACLPropagation {
        
        repositorydetermined,
        
        objectonly,
        
        propagate,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumAllowableActionsKey {
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetDescendents.Folder")]
        canGetDescendentsFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetChildren.Folder")]
        canGetChildrenFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetParents.Folder")]
        canGetParentsFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetFolderParent.Object")]
        canGetFolderParentObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canCreateDocument.Folder")]
        canCreateDocumentFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canCreateFolder.Folder")]
        canCreateFolderFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canCreateRelationship.Source")]
        canCreateRelationshipSource,
        
        [System.Xml.Serialization.XmlEnumAttribute("canCreateRelationship.Target")]
        canCreateRelationshipTarget,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetProperties.Object")]
        canGetPropertiesObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canViewContent.Object")]
        canViewContentObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canUpdateProperties.Object")]
        canUpdatePropertiesObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canMove.Object")]
        canMoveObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canMove.Target")]
        canMoveTarget,
        
        [System.Xml.Serialization.XmlEnumAttribute("canMove.Source")]
        canMoveSource,
        
        [System.Xml.Serialization.XmlEnumAttribute("canDelete.Object")]
        canDeleteObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canDeleteTree.Folder")]
        canDeleteTreeFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canSetContent.Document")]
        canSetContentDocument,
        
        [System.Xml.Serialization.XmlEnumAttribute("canDeleteContent.Document")]
        canDeleteContentDocument,
        
        [System.Xml.Serialization.XmlEnumAttribute("canAddToFolder.Object")]
        canAddToFolderObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canAddToFolder.Folder")]
        canAddToFolderFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canRemoveFromFolder.Object")]
        canRemoveFromFolderObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canRemoveFromFolder.Folder")]
        canRemoveFromFolderFolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("canCheckout.Document")]
        canCheckoutDocument,
        
        [System.Xml.Serialization.XmlEnumAttribute("canCancelCheckout.Document")]
        canCancelCheckoutDocument,
        
        [System.Xml.Serialization.XmlEnumAttribute("canCheckin.Document")]
        canCheckinDocument,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetAllVersions.VersionSeries")]
        canGetAllVersionsVersionSeries,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetObjectRelationships.Object")]
        canGetObjectRelationshipsObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canAddPolicy.Object")]
        canAddPolicyObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canAddPolicy.Policy")]
        canAddPolicyPolicy,
        
        [System.Xml.Serialization.XmlEnumAttribute("canRemovePolicy.Object")]
        canRemovePolicyObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canRemovePolicy.Policy")]
        canRemovePolicyPolicy,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetAppliedPolicies.Object")]
        canGetAppliedPoliciesObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canGetACL.Object")]
        canGetACLObject,
        
        [System.Xml.Serialization.XmlEnumAttribute("canApplyACL.Object")]
        canApplyACLObject,
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumBaseObjectTypeIds {
        
        [System.Xml.Serialization.XmlEnumAttribute("cmis:document")]
        cmisdocument,
        
        [System.Xml.Serialization.XmlEnumAttribute("cmis:folder")]
        cmisfolder,
        
        [System.Xml.Serialization.XmlEnumAttribute("cmis:relationship")]
        cmisrelationship,
        
        [System.Xml.Serialization.XmlEnumAttribute("cmis:policy")]
        cmispolicy,
        
        [System.Xml.Serialization.XmlEnumAttribute("cmis:item")]
        cmisitem,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="RepositoryService.IRepositoryServicePort")]
    public interface IRepositoryServicePort {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRepositoryServicePort/getRepositories", ReplyAction="http://tempuri.org/IRepositoryServicePort/getRepositoriesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisChoice))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisPropertyDefinitionType))]
        getRepositoriesResponse getRepositories(getRepositoriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRepositoryServicePort/getRepositoryInfo", ReplyAction="http://tempuri.org/IRepositoryServicePort/getRepositoryInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisChoice))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisPropertyDefinitionType))]
        getRepositoryInfoResponse getRepositoryInfo(getRepositoryInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRepositoryServicePort/getTypeChildren", ReplyAction="http://tempuri.org/IRepositoryServicePort/getTypeChildrenResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisChoice))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisPropertyDefinitionType))]
        getTypeChildrenResponse getTypeChildren(getTypeChildrenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRepositoryServicePort/getTypeDescendants", ReplyAction="http://tempuri.org/IRepositoryServicePort/getTypeDescendantsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisChoice))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisPropertyDefinitionType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisTypeItemDefinitionType))]
        getTypeDescendantsResponse getTypeDescendants(getTypeDescendantsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IRepositoryServicePort/getTypeDefinition", ReplyAction="http://tempuri.org/IRepositoryServicePort/getTypeDefinitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisChoice))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisProperty))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(cmisPropertyDefinitionType))]
        getTypeDefinitionResponse getTypeDefinition(getTypeDefinitionRequest request);
    }
}
