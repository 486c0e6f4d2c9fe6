using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Represents the configuration of the digital assistant
    /// </summary>
    [DataContract(Namespace = CaptureDesign.SolutionData.Namespace)]
    public class DigitalAssistantRuleDataConfiguration
    {
        /// <summary>
        /// Create an instance of the DigitalAssistantRuleDataConfiguration class
        /// </summary>
        public DigitalAssistantRuleDataConfiguration()
        {
            Initialize();
        }

        [DataMember]
        public ResourceIdentity OnBehalfOfUser { get; set; }
        [DataMember]
        public ResourceIdentity ReassignToUser { get; set; }

        /// <summary>
        /// The row ID corresponding to the record for the process node row from the config XML.
        /// </summary>
        [DataMember]
        public short RowNumber { get; set; }

        /// <summary>
        /// Both identities start as new objects; RowNumber is left at 0 when it is not set or
        /// received.
        /// </summary>
        private void Initialize()
        {
            OnBehalfOfUser = new ResourceIdentity();
            ReassignToUser = new ResourceIdentity();
        }

        /// <summary>
        /// Deserialization skips the constructor; without this hook an omitted user identity would
        /// arrive null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
