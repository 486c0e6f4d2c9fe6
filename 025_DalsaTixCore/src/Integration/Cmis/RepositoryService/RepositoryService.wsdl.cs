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

// Data and message contracts of the CMIS 1.0 Web Services binding (OASIS) that the generated port interface of this namespace names, and its client.
namespace DalsaTix.Core.Integration.Cmis.RepositoryService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisExtensionType {
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisProperty {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string propertyDefinitionId;
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisChoice {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName;
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumPropertyType {
        boolean,
        
        id,
        
        integer,
        
        datetime,
        
        @decimal,
        
        html,
        
        @string,
        
        uri,
        
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumUpdatability {
        [System.Xml.Serialization.XmlEnumAttribute("readonly")]
        @readonly,
        
        readwrite,
        
        whencheckedout,
        
        oncreate,
        
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public enum enumCardinality {
        single,
        
        multi,
        
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyDefinitionType {
        
        public string id;
        
        public string localName;
        
        public string displayName;
        
        public string queryName;
        
        public string description;
        
        public enumPropertyType propertyType;
        
        public enumCardinality cardinality;
        
        public enumUpdatability updatability;
        
        public bool inherited;
        
        public bool required;
        
        public bool queryable;
        
        public bool orderable;
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(cmisTypeItemDefinitionType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisTypeDefinitionType {
        
        public string id;
        
        public string localName;
        
        public string displayName;
        
        public string queryName;
        
        public string description;
        
        public enumBaseObjectTypeIds baseId;
        
        public string parentId;
        
        public bool creatable;
        
        public bool fileable;
        
        public bool queryable;
        
        [System.Xml.Serialization.XmlElementAttribute("propertyDefinition")]
        public cmisPropertyDefinitionType[] Items;
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisTypeItemDefinitionType : cmisTypeDefinitionType {
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisTypeDefinitionListType {
        
        [System.Xml.Serialization.XmlElementAttribute("types")]
        public cmisTypeDefinitionType[] types;
        
        public bool hasMoreItems;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string numItems;
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisRepositoryEntryType {
        
        public string repositoryId;
        
        public string repositoryName;
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisRepositoryInfoType {
        
        public string repositoryId;
        
        public string repositoryName;
        
        public string repositoryDescription;
        
        public string vendorName;
        
        public string productName;
        
        public string productVersion;
        
        public string rootFolderId;
        
        public string latestChangeLogToken;
        
        public string cmisVersionSupported;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getRepositories", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getRepositoriesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisExtensionType extension;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getRepositoriesResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getRepositoriesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisRepositoryEntryType[] repositories;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getRepositoryInfo", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getRepositoryInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public cmisExtensionType extension;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getRepositoryInfoResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getRepositoryInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisRepositoryInfoType repositoryInfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTypeChildren", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getTypeChildrenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string typeId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public System.Nullable<bool> includePropertyDefinitions;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public string maxItems;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        public string skipCount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=5)]
        public cmisExtensionType extension;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTypeChildrenResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getTypeChildrenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisTypeDefinitionListType types;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTypeDescendants", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getTypeDescendantsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string typeId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public string depth;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public System.Nullable<bool> includePropertyDefinitions;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        public cmisExtensionType extension;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTypeDescendantsResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getTypeDescendantsResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTypeDefinition", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getTypeDefinitionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string typeId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public cmisExtensionType extension;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTypeDefinitionResponse", WrapperNamespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", IsWrapped=true)]
    public partial class getTypeDefinitionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisTypeDefinitionType type;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class RepositoryServicePortClient : System.ServiceModel.ClientBase<IRepositoryServicePort>, IRepositoryServicePort {
        
        public RepositoryServicePortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRepositoriesResponse IRepositoryServicePort.getRepositories(getRepositoriesRequest request) {
            return base.Channel.getRepositories(request);
        }
        
        public cmisRepositoryEntryType[] getRepositories(cmisExtensionType extension) {
            getRepositoriesRequest inValue = new getRepositoriesRequest();
            inValue.extension = extension;
            getRepositoriesResponse retVal = ((IRepositoryServicePort)(this)).getRepositories(inValue);
            return retVal.repositories;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRepositoryInfoResponse IRepositoryServicePort.getRepositoryInfo(getRepositoryInfoRequest request) {
            return base.Channel.getRepositoryInfo(request);
        }
        
        public cmisRepositoryInfoType getRepositoryInfo(string repositoryId, cmisExtensionType extension) {
            getRepositoryInfoRequest inValue = new getRepositoryInfoRequest();
            inValue.repositoryId = repositoryId;
            inValue.extension = extension;
            getRepositoryInfoResponse retVal = ((IRepositoryServicePort)(this)).getRepositoryInfo(inValue);
            return retVal.repositoryInfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getTypeChildrenResponse IRepositoryServicePort.getTypeChildren(getTypeChildrenRequest request) {
            return base.Channel.getTypeChildren(request);
        }
        
        public cmisTypeDefinitionListType getTypeChildren(string repositoryId, string typeId, System.Nullable<bool> includePropertyDefinitions, string maxItems, string skipCount, cmisExtensionType extension) {
            getTypeChildrenRequest inValue = new getTypeChildrenRequest();
            inValue.repositoryId = repositoryId;
            inValue.typeId = typeId;
            inValue.includePropertyDefinitions = includePropertyDefinitions;
            inValue.maxItems = maxItems;
            inValue.skipCount = skipCount;
            inValue.extension = extension;
            getTypeChildrenResponse retVal = ((IRepositoryServicePort)(this)).getTypeChildren(inValue);
            return retVal.types;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getTypeDescendantsResponse IRepositoryServicePort.getTypeDescendants(getTypeDescendantsRequest request) {
            return base.Channel.getTypeDescendants(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getTypeDefinitionResponse IRepositoryServicePort.getTypeDefinition(getTypeDefinitionRequest request) {
            return base.Channel.getTypeDefinition(request);
        }
        
        public cmisTypeDefinitionType getTypeDefinition(string repositoryId, string typeId, cmisExtensionType extension) {
            getTypeDefinitionRequest inValue = new getTypeDefinitionRequest();
            inValue.repositoryId = repositoryId;
            inValue.typeId = typeId;
            inValue.extension = extension;
            getTypeDefinitionResponse retVal = ((IRepositoryServicePort)(this)).getTypeDefinition(inValue);
            return retVal.type;
        }
    }
    }
