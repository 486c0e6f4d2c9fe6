/*
 * Pairs a work queue definition identity with its column identities for serialization. Initialize
 * gives both members non-null empty objects on construction and, through OnDeserializing, before a
 * deserializer fills them.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Forms.Controls
{
    #region Field Metadata Mapping Results
    [DataContract]
    public class WorkQueueInfo
    {
        public WorkQueueInfo()
        {
            this.Initialize();
        }

        [DataMember]
        public WorkQueueDefinitionIdentity Identity { get; set; }

        [DataMember]
        public WorkQueueColumnIdentityCollection Columns { get; set; }

        private void Initialize()
        {
            this.Identity = new WorkQueueDefinitionIdentity();
            this.Columns = new WorkQueueColumnIdentityCollection();
        }

        /// <summary>
        /// A data contract deserializer skips the constructor, so without this hook an Identity or
        /// Columns missing from the data would stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
    #endregion
}
