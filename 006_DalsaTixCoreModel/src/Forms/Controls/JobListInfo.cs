/*
 * Pairs a work queue definition identity with a collection of job-list column identities for
 * data-contract serialization. Both members start as new empty objects on construction and before
 * deserialization, so members missing from a payload come back non-null.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    [DataContract()]
    public class JobListInfo
    {

        public JobListInfo()
        {
            Initialize();
        }


        [DataMember]
        public WorkQueueDefinitionIdentity Identity { get; set; }
        [DataMember]
        public JobListColumnIdentityCollection Columns { get; set; }

        /// <summary>
        /// Payload values read after this replace the empty instances.
        /// </summary>
        private void Initialize()
        {
            Identity = new WorkQueueDefinitionIdentity();
            Columns = new JobListColumnIdentityCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
