/*
 * Data contract pairing a process data fields entity with a collection of node identities.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessDataSummaryEntity
    {
        public ProcessDataSummaryEntity()
        {
            Initialize();
        }
        #region Properties
        [DataMember]
        public ProcessDataFieldsEntity FieldsEntity { get; set; }

        [DataMember]
        public NodeIdentityCollection NodeRefs { get; set; }
        #endregion
        /// <summary>
        /// Sets nothing, so FieldsEntity and NodeRefs are null after construction and stay null
        /// after deserialization when the payload omits them; callers must check before use.
        /// </summary>
        private void Initialize()
        {
            
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
