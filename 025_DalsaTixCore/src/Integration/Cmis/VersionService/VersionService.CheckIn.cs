// The checkOut, cancelCheckOut and checkIn operations of the CMIS 1.0 Web Services versioning service (OASIS): the properties,
// content stream and access control types it carries, its message members and the client call.
namespace DalsaTix.Core.Integration.Cmis.VersionService {
    using System.Xml;
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [XmlIncludeAttribute(typeof(cmisPropertyId))]
    [XmlIncludeAttribute(typeof(cmisPropertyString))]
    [XmlIncludeAttribute(typeof(cmisPropertyInteger))]
    [XmlIncludeAttribute(typeof(cmisPropertyDateTime))]
    [XmlIncludeAttribute(typeof(cmisPropertyBoolean))]
    [XmlIncludeAttribute(typeof(cmisPropertyDecimal))]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisProperty {

        /// <summary>
        /// This attribute names the property definition a value belongs to, and every subclass
        /// inherits it, so each property element carries it whatever its value type.
        /// </summary>
        [XmlAttributeAttribute()]
        public string propertyDefinitionId;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyId : cmisProperty {

        /// <summary>
        /// There is one string per "value" element, so a multi-valued property arrives as several
        /// entries.
        /// </summary>
        [XmlElementAttribute("value")]
        public string[] value;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyString : cmisProperty {

        [XmlElementAttribute("value")]
        public string[] value;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyInteger : cmisProperty {

        /// <summary>
        /// Integer values are kept as strings, one per "value" element, because xsd:integer has no
        /// fixed range.
        /// </summary>
        [XmlElementAttribute("value", DataType="integer")]
        public string[] value;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyDateTime : cmisProperty {

        /// <summary>
        /// Each "value" element is read into a DateTime.
        /// </summary>
        [XmlElementAttribute("value")]
        public System.DateTime[] value;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyBoolean : cmisProperty {

        /// <summary>
        /// Each "value" element is read into a bool.
        /// </summary>
        [XmlElementAttribute("value")]
        public bool[] value;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyDecimal : cmisProperty {

        /// <summary>
        /// Each "value" element is read into a decimal.
        /// </summary>
        [XmlElementAttribute("value")]
        public decimal[] value;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertiesType {

        /// <summary>
        /// The element name picks the subclass for each entry, with six names for six kinds. This
        /// namespace's cmisPropertiesType also maps boolean, dateTime, decimal and integer, unlike
        /// the discovery service's, which maps only id and string. The XmlInclude attributes on
        /// cmisProperty register the same six subclasses.
        /// </summary>
        [XmlElementAttribute("propertyBoolean", typeof(cmisPropertyBoolean))]
        [XmlElementAttribute("propertyDateTime", typeof(cmisPropertyDateTime))]
        [XmlElementAttribute("propertyDecimal", typeof(cmisPropertyDecimal))]
        [XmlElementAttribute("propertyId", typeof(cmisPropertyId))]
        [XmlElementAttribute("propertyInteger", typeof(cmisPropertyInteger))]
        [XmlElementAttribute("propertyString", typeof(cmisPropertyString))]
        public cmisProperty[] Items;

        /// <summary>
        /// Child elements matching none of the six names are kept here as raw nodes.
        /// </summary>
        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/")]
    public partial class cmisContentStreamType {

        /// <summary>
        /// The declared size as integer text, with nothing here tying it to the length of stream.
        /// </summary>
        [XmlElementAttribute(DataType="integer")]
        public string length;

        public string mimeType;

        public string filename;

        /// <summary>
        /// The content is carried in full as base64 text, four characters for every three bytes.
        /// </summary>
        [XmlElementAttribute(DataType="base64Binary")]
        public byte[] stream;

        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisAccessControlPrincipalType {

        public string principalId;

        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisAccessControlEntryType {

        public cmisAccessControlPrincipalType principal;

        /// <summary>
        /// There is one "permission" element per permission, so a single entry can carry several.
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

    public partial class checkInRequest {

        /// <summary>
        /// Order values 0 to 9 fix the sequence of the check-in body elements.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        /// <summary>
        /// The flag is nullable, so it can be left unset instead of sending false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public System.Nullable<bool> major;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public cmisPropertiesType properties;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        public cmisContentStreamType contentStream;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=5)]
        public string checkinComment;

        /// <summary>
        /// Each policy id becomes its own "policies" element, and addACEs and removeACEs below
        /// repeat the same way.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=6)]
        [XmlElementAttribute("policies")]
        public string[] policies;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=7)]
        [XmlElementAttribute("addACEs")]
        public cmisAccessControlEntryType[] addACEs;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=8)]
        [XmlElementAttribute("removeACEs")]
        public cmisAccessControlEntryType[] removeACEs;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=9)]
        public cmisExtensionType extension;
    }

    public partial class checkInResponse {

        /// <summary>
        /// checkIn writes this returned id back into the caller's objectId.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public cmisExtensionType extension;
    }

    public partial class checkOutRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public cmisExtensionType extension;

    }

    public partial class checkOutResponse {

        /// <summary>
        /// checkOut writes this returned id back into the caller's objectId.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public cmisExtensionType extension;

        /// <summary>
        /// checkOut returns this flag as its result.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public bool contentCopied;

    }

    public partial class cancelCheckOutRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string objectId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public cmisExtensionType extension;

    }

    public partial class cancelCheckOutResponse {

        /// <summary>
        /// The extension is the only thing a cancel sends back.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisExtensionType extension;

    }

    public partial class VersioningServicePortClient {

        /// <summary>
        /// The method sends the ids and extension, then overwrites the caller's objectId and
        /// extension with the response's values and returns contentCopied. Under CMIS the returned
        /// id names the private working copy, so after the call the caller's variable no longer
        /// holds the id it passed in. If the call throws, neither ref argument changes.
        /// </summary>
        public bool checkOut(string repositoryId, ref string objectId, ref cmisExtensionType extension) {
            checkOutRequest inValue = new checkOutRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.extension = extension;
            checkOutResponse retVal = ((IVersioningServicePort)(this)).checkOut(inValue);
            objectId = retVal.objectId;
            extension = retVal.extension;
            return retVal.contentCopied;
        }

        /// <summary>
        /// objectId is passed by value here, so only the extension is refreshed from the response.
        /// </summary>
        public void cancelCheckOut(string repositoryId, string objectId, ref cmisExtensionType extension) {
            cancelCheckOutRequest inValue = new cancelCheckOutRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.extension = extension;
            cancelCheckOutResponse retVal = ((IVersioningServicePort)(this)).cancelCheckOut(inValue);
            extension = retVal.extension;
        }

        /// <summary>
        /// The method copies the ten arguments into a checkInRequest, sends it, then replaces the
        /// caller's objectId and extension with the values the response carries. It returns
        /// nothing, so the updated objectId is how the caller learns the id after check-in, and a
        /// thrown fault leaves both ref arguments untouched.
        /// </summary>
        public void checkIn(string repositoryId, ref string objectId, System.Nullable<bool> major, cmisPropertiesType properties, cmisContentStreamType contentStream, string checkinComment, string[] policies, cmisAccessControlEntryType[] addACEs, cmisAccessControlEntryType[] removeACEs, ref cmisExtensionType extension) {
            checkInRequest inValue = new checkInRequest();
            inValue.repositoryId = repositoryId;
            inValue.objectId = objectId;
            inValue.major = major;
            inValue.properties = properties;
            inValue.contentStream = contentStream;
            inValue.checkinComment = checkinComment;
            inValue.policies = policies;
            inValue.addACEs = addACEs;
            inValue.removeACEs = removeACEs;
            inValue.extension = extension;
            checkInResponse retVal = ((IVersioningServicePort)(this)).checkIn(inValue);
            objectId = retVal.objectId;
            extension = retVal.extension;
        }
    }
}
