/*
 * Holds a summary of an AI provider: its display name, type, identity, three usage flags, and who
 * last modified it and when. Initialize runs from the constructor and before deserialization, so
 * Identity and LastModifiedBy start as empty objects instead of null.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class AIProviderSummary
    {
        public AIProviderSummary()
        {
            Initialize();
        }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public Enumerations.AIProviderType AIProviderType { get; set; }
        [DataMember]
        public AIProviderIdentity Identity { get; set; }
        [DataMember]
        public bool UseForCoPilot { get; set; }
        [DataMember]
        public bool UseForExtraction { get; set; }
        [DataMember]
        public bool UseForClassification { get; set; }
        [DataMember]
        public DalsaTix.Core.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }
        [DataMember]
        public DateTime LastModified { get; set; }
        private void Initialize()
        {
            Identity = new AIProviderIdentity();
            LastModifiedBy = new Resources.ResourceIdentity();
        }
        /// <summary>
        /// Without this hook, a payload lacking Identity or LastModifiedBy would leave them null,
        /// since DataContractSerializer skips the constructor.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            this.Initialize();
        }
    }
}
