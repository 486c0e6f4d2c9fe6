/*
 * Serializable summary of a separation profile that gives Identity a fresh instance on
 * construction and before deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Separation
{
    [DataContract]
    public class SeparationProfileSummary
    {
        public SeparationProfileSummary()
        {
            Initialize();
        }

        [DataMember]
        public SeparationProfileIdentity Identity { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public PermissionType PermissionType { get; set; }

        /// <summary>
        /// Data contract deserialization skips constructors, so this hook sets a default Identity
        /// that stays if the incoming data lacks one.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
            Identity = new SeparationProfileIdentity();
        }
    }
}
