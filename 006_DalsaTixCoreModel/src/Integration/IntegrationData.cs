/*
 * Serializable description of one integration data item: its name and runtime name, its type given
 * as text, an untyped value, a description, flags for required, read-only, hidden and queryable,
 * and input field data.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationData
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string RuntimeName { get; set; }

        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Value is untyped: CustomPropertyInstance.ConvertFrom and AddDocumentInput turn it into
        /// text with the invariant culture, while the folder property conversion passes it on
        /// unchanged.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Required { get; set; }

        [DataMember]
        public bool ReadOnly { get; set; }

        [DataMember]
        public bool Hidden { get; set; }

        [DataMember]
        public bool Queryable { get; set; }

        [DataMember]
        public bool IsCustom { get; set; }

        [DataMember]
        public FieldDataCollection InputFieldData { get; set; }
    }
}
