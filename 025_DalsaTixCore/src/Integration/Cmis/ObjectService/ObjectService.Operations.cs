// The object service operations of the CMIS 1.0 Web Services binding (OASIS) that the CMIS
// integration calls: their message members, the content stream and access control types, and the
// client calls.
namespace DalsaTix.Core.Integration.Cmis.ObjectService {
    using System.Xml;
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/")]
    public partial class cmisContentStreamType {

        /// <summary>
        /// The declared size of the content is kept as integer text, separate from stream, and
        /// nothing here ties it to the number of bytes in stream.
        /// </summary>
        [XmlElementAttribute(DataType="integer")]
        public string length;

        /// <summary>
        /// The MIME type of the content, for example "application/pdf".
        /// </summary>
        public string mimeType;

        public string filename;

        /// <summary>
        /// The whole content travels inside the message as base64 text, four characters for every
        /// three bytes. A 3000-byte file becomes 4000 characters in the body, and it is held in
        /// memory in full.
        /// </summary>
        [XmlElementAttribute(DataType="base64Binary")]
        public byte[] stream;

        /// <summary>
        /// Unrecognized child elements of the content stream are kept here as raw nodes.
        /// </summary>
        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisAccessControlPrincipalType {

        /// <summary>
        /// This identifies who the access control entry applies to.
        /// </summary>
        public string principalId;

        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisAccessControlEntryType {

        public cmisAccessControlPrincipalType principal;

        /// <summary>
        /// There is one "permission" element per permission, repeated with no wrapper, so a single
        /// entry can carry several permissions.
        /// </summary>
        [XmlElementAttribute("permission")]
        public string[] permission;

        /// <summary>
        /// This is a plain bool, so it reads as false when the element is absent.
        /// </summary>
        public bool direct;

        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    public partial class createDocumentRequest {

        /// <summary>
        /// Order values 0 to 8 fix the sequence of the request's body elements, and renumbering
        /// them changes the wire format.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        /// <summary>
        /// The property values the new document is created with.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public cmisPropertiesType properties;

        /// <summary>
        /// The folder the new document is filed in.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public string folderId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public cmisContentStreamType contentStream;

        /// <summary>
        /// The state is nullable so it can be left unset instead of silently taking the enum's
        /// first value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        public System.Nullable<enumVersioningState> versioningState;

        /// <summary>
        /// Each policy id becomes its own "policies" element with no wrapper element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("policies")]
        public string[] policies;

        /// <summary>
        /// Entries to add to the new object are each written as their own "addACEs" element, and
        /// removeACEs below follows the same pattern.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=6)]
        [System.Xml.Serialization.XmlElementAttribute("addACEs")]
        public cmisAccessControlEntryType[] addACEs;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("removeACEs")]
        public cmisAccessControlEntryType[] removeACEs;

        /// <summary>
        /// createDocument sends this extension with the request and then replaces the caller's copy
        /// with the one from the response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=8)]
        public cmisExtensionType extension;
    }

    public partial class createDocumentResponse {

        /// <summary>
        /// createDocument returns this id, which the repository assigned to the new document.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string objectId;

        /// <summary>
        /// createDocument copies the extension the service sends back into the caller's ref
        /// argument.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public cmisExtensionType extension;
    }

    public partial class createFolderRequest {

        /// <summary>
        /// This has the same members as createDocumentRequest except the content stream and
        /// versioning state, so every Order number after folderId is two lower here.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public cmisPropertiesType properties;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public string folderId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("policies")]
        public string[] policies;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute("addACEs")]
        public cmisAccessControlEntryType[] addACEs;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("removeACEs")]
        public cmisAccessControlEntryType[] removeACEs;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=6)]
        public cmisExtensionType extension;
    }

    public partial class createFolderResponse {

        /// <summary>
        /// createFolder returns this id of the new folder.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public cmisExtensionType extension;
    }

    public partial class getAllowableActionsRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public cmisExtensionType extension;
    }

    public partial class getAllowableActionsResponse {

        /// <summary>
        /// This is the response's only member, and getAllowableActions returns it directly.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisAllowableActionsType allowableActions;
    }

    public partial class getObjectRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public string filter;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public System.Nullable<bool> includeAllowableActions;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        public System.Nullable<enumIncludeRelationships> includeRelationships;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=5)]
        public string renditionFilter;

        /// <summary>
        /// includePolicyIds and includeACL are nullable like the other flags, so leaving either
        /// null sends no choice.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=6)]
        public System.Nullable<bool> includePolicyIds;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=7)]
        public System.Nullable<bool> includeACL;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=8)]
        public cmisExtensionType extension;
    }

    public partial class getObjectResponse {

        /// <summary>
        /// The @ only escapes the C# keyword object, so the member is still named "object" in the
        /// message.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisObjectType @object;
    }

    public partial class getPropertiesRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public string filter;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public cmisExtensionType extension;
    }

    public partial class getPropertiesResponse {

        /// <summary>
        /// This is the response's only member, and getProperties returns it directly.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisPropertiesType properties;
    }

    public partial class getContentStreamRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public string streamId;

        /// <summary>
        /// offset and length select a byte range of the content as integer text: offset "1024" with
        /// length "512" asks for bytes 1024 through 1535.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string offset;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string length;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=5)]
        public cmisExtensionType extension;
    }

    public partial class getContentStreamResponse {

        /// <summary>
        /// This is the response's only member, and getContentStream returns it directly.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisContentStreamType contentStream;
    }

    public partial class updatePropertiesRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        /// <summary>
        /// The token the caller holds for the object is sent so the repository can detect a change
        /// made since that token was issued.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public string changeToken;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public cmisPropertiesType properties;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        public cmisExtensionType extension;
    }

    public partial class updatePropertiesResponse {

        /// <summary>
        /// The id after the update may differ from the one sent, and updateProperties writes it
        /// back into the caller's objectId.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string objectId;

        /// <summary>
        /// updateProperties writes the new change token back into the caller's changeToken, ready
        /// for the next update.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string changeToken;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public cmisExtensionType extension;
    }

    public partial class ObjectServicePortClient {

        /// <summary>
        /// The method packs the arguments into a createDocumentRequest, sends it over
        /// IObjectServicePort and returns the new object id. The ref extension goes out with the
        /// request and is then overwritten with whatever the response carries, null included, so a
        /// caller that reuses the variable sends the service's extension on its next call.
        /// </summary>
        public string createDocument(string repositoryId, cmisPropertiesType properties, string folderId, cmisContentStreamType contentStream, System.Nullable<enumVersioningState> versioningState, string[] policies, cmisAccessControlEntryType[] addACEs, cmisAccessControlEntryType[] removeACEs, ref cmisExtensionType extension) {
            createDocumentRequest inValue = new createDocumentRequest();
            inValue.repositoryId = repositoryId;
            inValue.properties = properties;
            inValue.folderId = folderId;
            inValue.contentStream = contentStream;
            inValue.versioningState = versioningState;
            inValue.policies = policies;
            inValue.addACEs = addACEs;
            inValue.removeACEs = removeACEs;
            inValue.extension = extension;
            createDocumentResponse retVal = ((IObjectServicePort)(this)).createDocument(inValue);
            extension = retVal.extension;
            return retVal.objectId;
        }

        /// <summary>
        /// This follows the same flow as createDocument, but for a folder: the request is built
        /// from the arguments, the extension is replaced by the response's, and the new folder id
        /// is returned.
        /// </summary>
        public string createFolder(string repositoryId, cmisPropertiesType properties, string folderId, string[] policies, cmisAccessControlEntryType[] addACEs, cmisAccessControlEntryType[] removeACEs, ref cmisExtensionType extension) {
            createFolderRequest inValue = new createFolderRequest();
            inValue.repositoryId = repositoryId;
            inValue.properties = properties;
            inValue.folderId = folderId;
            inValue.policies = policies;
            inValue.addACEs = addACEs;
            inValue.removeACEs = removeACEs;
            inValue.extension = extension;
            createFolderResponse retVal = ((IObjectServicePort)(this)).createFolder(inValue);
            extension = retVal.extension;
            return retVal.objectId;
        }

        /// <summary>
        /// The method sends the ids and the extension and returns only the allowable actions; the
        /// extension here goes in only and is never updated from the response.
        /// </summary>
        public cmisAllowableActionsType getAllowableActions(string repositoryId, string objectId, cmisExtensionType extension) {
            getAllowableActionsRequest inValue = new getAllowableActionsRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.extension = extension;
            getAllowableActionsResponse retVal = ((IObjectServicePort)(this)).getAllowableActions(inValue);
            return retVal.allowableActions;
        }

        /// <summary>
        /// The method copies all nine arguments into a getObjectRequest and returns the single
        /// object from the response, and any nullable flag left null is sent unset.
        /// </summary>
        public cmisObjectType getObject(string repositoryId, string objectId, string filter, System.Nullable<bool> includeAllowableActions, System.Nullable<enumIncludeRelationships> includeRelationships, string renditionFilter, System.Nullable<bool> includePolicyIds, System.Nullable<bool> includeACL, cmisExtensionType extension) {
            getObjectRequest inValue = new getObjectRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.filter = filter;
            inValue.includeAllowableActions = includeAllowableActions;
            inValue.includeRelationships = includeRelationships;
            inValue.renditionFilter = renditionFilter;
            inValue.includePolicyIds = includePolicyIds;
            inValue.includeACL = includeACL;
            inValue.extension = extension;
            getObjectResponse retVal = ((IObjectServicePort)(this)).getObject(inValue);
            return retVal.@object;
        }

        /// <summary>
        /// The method returns only the response's properties, and the extension is passed in but
        /// not read back.
        /// </summary>
        public cmisPropertiesType getProperties(string repositoryId, string objectId, string filter, cmisExtensionType extension) {
            getPropertiesRequest inValue = new getPropertiesRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.filter = filter;
            inValue.extension = extension;
            getPropertiesResponse retVal = ((IObjectServicePort)(this)).getProperties(inValue);
            return retVal.properties;
        }

        /// <summary>
        /// The method builds a getContentStreamRequest from the arguments, passing offset and
        /// length as strings, and returns the content stream, whose bytes are held fully in memory
        /// once the call returns.
        /// </summary>
        public cmisContentStreamType getContentStream(string repositoryId, string objectId, string streamId, string offset, string length, cmisExtensionType extension) {
            getContentStreamRequest inValue = new getContentStreamRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.streamId = streamId;
            inValue.offset = offset;
            inValue.length = length;
            inValue.extension = extension;
            getContentStreamResponse retVal = ((IObjectServicePort)(this)).getContentStream(inValue);
            return retVal.contentStream;
        }

        /// <summary>
        /// The method returns nothing; instead objectId, changeToken and extension are all ref, and
        /// each is overwritten from the response after the call. After a successful update the
        /// caller's variables hold the id and token for the next update, and if the service call
        /// throws, none of them has changed.
        /// </summary>
        public void updateProperties(string repositoryId, ref string objectId, ref string changeToken, cmisPropertiesType properties, ref cmisExtensionType extension) {
            updatePropertiesRequest inValue = new updatePropertiesRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.changeToken = changeToken;
            inValue.properties = properties;
            inValue.extension = extension;
            updatePropertiesResponse retVal = ((IObjectServicePort)(this)).updateProperties(inValue);
            objectId = retVal.objectId;
            changeToken = retVal.changeToken;
            extension = retVal.extension;
        }
    }
}
