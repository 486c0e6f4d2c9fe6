/*
 * A field of a document set document type, with its kind, value and scope.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class DocumentSetDocTypeField
    {
        [DataMember]
        public DocumentSetDocTypeIdentity Identity { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public DocumentSetFieldType FieldType { get; set; }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public short Scope { get; set; }

        /// <summary>
        /// Holds nested fields of this same class, so fields can form a tree; nothing here creates
        /// it, so it is null unless set.
        /// </summary>
        [DataMember]
        public DocumentSetDocTypeFieldCollection SubFields { get; set; }
    }
}
