/*
 * Data contract grouping template settings: an optional expected cost, a duration, triggers, a Rag
 * status, a budget, an id, a name and an owning resource. Its Initialize creates no objects, so
 * every reference member starts null, both when constructed and when deserialized without that
 * member.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
namespace DalsaTix.Core.Model.Processes {
    [DataContract]
    public class TemplateData {
        public TemplateData() {
            Initialize();
        }

        #region Properties
        [DataMember]
        public double? ExpectedCost { get; set; }
        [DataMember]
        public Duration Duration { get; set; }
        [DataMember]
        public TriggerCollection Triggers { get; set; }
        [DataMember]
        public RagStatus Rag { get; set; }
        [DataMember]
        public Budget Budget { get; set; }
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        #endregion
        [DataMember]
        public ResourceIdentity ProcessOwner { get; set; }
        /// <summary>
        /// Nulls every member except Id and Name, which are already null by default; ExpectedCost
        /// is a nullable double, so null means no cost is set rather than a cost of zero.
        /// </summary>
        private void Initialize() {
            ExpectedCost = null;
            Duration = null;
            Triggers = null;
            Rag = null;
            Budget = null;
            ProcessOwner = null;
        }
        [OnDeserializing]
        void OnDeserializing(StreamingContext context) {
            Initialize();
        }
    }
}
