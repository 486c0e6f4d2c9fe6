using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// IndexField.
    /// </summary>
    [DataContract]
    public class IndexField
    {
        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets DisplayName.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets DataType.
        /// </summary>
        [DataMember]
        public IndexFieldType Type { get; set; }

        /// <summary>
        /// Gets or sets Searchable.
        /// </summary>
        [DataMember]
        public bool Searchable { get; set; }

        /// <summary>
        /// Gets or sets Retrievable.
        /// </summary>
        [DataMember]
        public bool Retrievable { get; set; }

        /// <summary>
        /// Gets or sets Filterable.
        /// </summary>
        [DataMember]
        public bool Filterable { get; set; }

        /// <summary>
        /// Gets or sets Vectorized.
        /// </summary>
        [DataMember]
        public bool Vectorized { get; set; }
    }
}
