/*
 * Describes one attribute of a Dynamics AX entity as a node in a tree. It holds names, type,
 * source, operator, value and allowed enum values, and child attributes for complex types.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class DaxAttribute
    {
        [DataMember]
        public bool HasChild { get; set; }

        [DataMember]
        public string EntityTypeName { get; set; }

        [DataMember]
        public bool IsAlreadyLoaded { get; set; }

        /// <summary>
        /// Nested attributes of the same type, forming the tree; null unless a caller sets it, as
        /// no constructor creates it.
        /// </summary>
        [DataMember]
        public DaxAttributeCollection ChildElements { get; set; }

        [DataMember]
        public string AttributeType { get; set; }

        [DataMember]
        public object AttributeValue { get; set; }

        [DataMember]
        public string AttributeName { get; set; }

        [DataMember]
        public string AttributeDisplayName { get; set; }

        [DataMember]
        public string AttributeSource { get; set; }

        [DataMember]
        public string AttributeOperator { get; set; }

        [DataMember]
        public bool IsMandatory { get; set; }

        [DataMember]
        public StringCollection EnumValues { get; set; }
    }
}
