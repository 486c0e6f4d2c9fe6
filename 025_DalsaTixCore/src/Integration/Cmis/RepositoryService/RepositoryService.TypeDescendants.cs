// The getTypeDescendants operation of the CMIS 1.0 Web Services repository service (OASIS): the
// type tree it answers with, its response member and the client call.
namespace DalsaTix.Core.Integration.Cmis.RepositoryService {
    using System.Xml;
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/")]
    public partial class cmisTypeContainer {

        /// <summary>
        /// The definition of the type at this node of the tree.
        /// </summary>
        public cmisTypeDefinitionType type;

        /// <summary>
        /// Each "children" element is a nested container for a subtype, so the tree recurses
        /// through this same class as deep as the service returned it.
        /// </summary>
        [XmlElementAttribute("children")]
        public cmisTypeContainer[] children;

        [XmlAnyElementAttribute()]
        public XmlElement[] Any;
    }

    public partial class getTypeDescendantsResponse {

        /// <summary>
        /// There is one "types" element per top-level container, with no wrapper element around
        /// them.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://docs.oasis-open.org/ns/cmis/messaging/200908/", Order=0)]
        [XmlElementAttribute("types")]
        public cmisTypeContainer[] types;
    }

    public partial class RepositoryServicePortClient {

        /// <summary>
        /// The method builds the request from the arguments, passing depth as integer text, and
        /// returns only the top-level containers; deeper types are reached by walking each
        /// container's children.
        /// </summary>
        public cmisTypeContainer[] getTypeDescendants(string repositoryId, string typeId, string depth, System.Nullable<bool> includePropertyDefinitions, cmisExtensionType extension) {
            getTypeDescendantsRequest inValue = new getTypeDescendantsRequest();
            inValue.repositoryId = repositoryId;
            inValue.typeId = typeId;
            inValue.depth = depth;
            inValue.includePropertyDefinitions = includePropertyDefinitions;
            inValue.extension = extension;
            getTypeDescendantsResponse retVal = ((IRepositoryServicePort)(this)).getTypeDescendants(inValue);
            return retVal.types;
        }
    }
}
