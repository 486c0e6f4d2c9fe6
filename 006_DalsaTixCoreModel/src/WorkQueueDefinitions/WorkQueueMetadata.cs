using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    /// <summary>
    /// The metadata of a work type, as stored with it.
    /// </summary>
    [DataContract]
    public class WorkQueueMetadata
    {
        [DataMember]
        public WorkQueueDefinitionIdentity Identity { get; set; }

        [DataMember]
        public string Metadata { get; set; }

        /// <summary>The value of the metadata field, stored in its FieldN column.</summary>
        [DataMember]
        public object Value { get; set; }
    }
}
