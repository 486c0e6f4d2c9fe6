/*
 * Pairs a work queue definition identity with a FieldFilter of field metadata for data-contract
 * serialization. Both start as new empty objects on construction and before deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class WorkQueueMetadataInfo
    {

        public WorkQueueMetadataInfo()
        {
            Initialize();
        }

        [DataMember]
        public WorkQueueDefinitionIdentity Identity { get; set; }

        [DataMember]
        public FieldFilter FieldMetadata { get; set; }

        /// <summary>
        /// Creates both members so a payload lacking either leaves an empty object rather than
        /// null.
        /// </summary>
        private void Initialize()
        {
            Identity = new WorkQueueDefinitionIdentity();
            FieldMetadata = new FieldFilter();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
