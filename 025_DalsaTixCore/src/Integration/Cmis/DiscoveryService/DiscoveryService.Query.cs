// The query operation of the CMIS 1.0 Web Services discovery service (OASIS): its message members,
// the object list it answers with, and the client call.
namespace DalsaTix.Core.Integration.Cmis.DiscoveryService {
    using System.Xml;
    using System.Xml.Serialization;

    [XmlIncludeAttribute(typeof(cmisPropertyId))]
    [XmlIncludeAttribute(typeof(cmisPropertyString))]
    public partial class cmisProperty {
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisPropertyId : cmisProperty {

        /// <summary>
        /// There is one entry per "value" element, so a multi-valued id property arrives as several
        /// strings.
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
    public partial class cmisPropertiesType {

        /// <summary>
        /// The child element name picks the subclass, "propertyId" to cmisPropertyId and
        /// "propertyString" to cmisPropertyString, and both kinds stay mixed in document order in
        /// this one array.
        /// </summary>
        [XmlElementAttribute("propertyId", typeof(cmisPropertyId))]
        [XmlElementAttribute("propertyString", typeof(cmisPropertyString))]
        public cmisProperty[] Items;

        /// <summary>
        /// Child elements that match neither name, such as property kinds other than id and string,
        /// are kept here as raw XmlElement nodes instead of being dropped.
        /// </summary>
        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/core/200908/")]
    public partial class cmisObjectType {

        public cmisPropertiesType properties;

        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/")]
    public partial class cmisObjectListType {

        /// <summary>
        /// Each "objects" element is one query hit, repeated with no wrapper element around the
        /// list.
        /// </summary>
        [XmlElementAttribute("objects")]
        public cmisObjectType[] objects;

        /// <summary>
        /// This is a plain bool, so a missing element reads as false.
        /// </summary>
        public bool hasMoreItems;

        /// <summary>
        /// The count is kept as string because xsd:integer has no fixed range, so parse it before
        /// using it as a number.
        /// </summary>
        [XmlElementAttribute(DataType="integer")]
        public string numItems;

        /// <summary>
        /// Unrecognized child elements of the list are kept here as raw nodes.
        /// </summary>
        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    public partial class queryRequest {

        /// <summary>
        /// The Order values fix the sequence of the body elements, from repositoryId at 0 through
        /// AnyAttr at 9, and renumbering them changes what goes on the wire.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public string repositoryId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=1)]
        public string statement;

        /// <summary>
        /// The flag is nullable so a caller can leave it unset rather than forcing false, and
        /// includeAllowableActions below works the same way.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=2)]
        public System.Nullable<bool> searchAllVersions;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=3)]
        public System.Nullable<bool> includeAllowableActions;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=4)]
        public System.Nullable<enumIncludeRelationships> includeRelationships;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=5)]
        public string renditionFilter;

        /// <summary>
        /// maxItems and skipCount page through results as integer text: with maxItems "10" and
        /// skipCount "20", the service skips the first 20 hits and returns at most the next 10.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=6)]
        [XmlElementAttribute(DataType="integer")]
        public string maxItems;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=7)]
        [XmlElementAttribute(DataType="integer")]
        public string skipCount;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=8)]
        public cmisExtensionType extension;

        /// <summary>
        /// Extra attributes on the request element are collected here.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=9)]
        [XmlAnyAttributeAttribute()]
        public XmlAttribute[] AnyAttr;
    }

    public partial class queryResponse {

        /// <summary>
        /// This is the response's only member, and the query client call unwraps it and returns it
        /// directly.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        public cmisObjectListType objects;
    }

    public partial class DiscoveryServicePortClient {

        /// <summary>
        /// The method copies each argument into a queryRequest, sends it through the client's
        /// IDiscoveryServicePort interface and hands back only the object list. A fault from the
        /// service surfaces as an exception from the interface call, so the return line never runs.
        /// </summary>
        public cmisObjectListType query(string repositoryId, string statement, System.Nullable<bool> searchAllVersions, System.Nullable<bool> includeAllowableActions, System.Nullable<enumIncludeRelationships> includeRelationships, string renditionFilter, string maxItems, string skipCount, cmisExtensionType extension, XmlAttribute[] AnyAttr) {
            queryRequest inValue = new queryRequest();
            inValue.repositoryId = repositoryId;
            inValue.statement = statement;
            inValue.searchAllVersions = searchAllVersions;
            inValue.includeAllowableActions = includeAllowableActions;
            inValue.includeRelationships = includeRelationships;
            inValue.renditionFilter = renditionFilter;
            inValue.maxItems = maxItems;
            inValue.skipCount = skipCount;
            inValue.extension = extension;
            inValue.AnyAttr = AnyAttr;
            queryResponse retVal = ((IDiscoveryServicePort)(this)).query(inValue);
            return retVal.objects;
        }
    }
}
