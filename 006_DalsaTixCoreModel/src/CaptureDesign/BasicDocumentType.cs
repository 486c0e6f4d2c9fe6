using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureDesign
{
    /// <summary>
    /// Represents the Basic Document Type data
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class BasicDocumentType
    {
        /// <summary>
        /// Default Constructor for Basic Document Type
        /// </summary>
        public BasicDocumentType()
        {
            Initialize();
        }
        /// <summary>
        /// Document Type Identifier
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Document Type Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Document Type Description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Indicates if the Document Type is available for Manual Classification
        /// </summary>
        [DataMember]
        public bool AvailableForManualClassification { get; set; }
        /// <summary>
        /// List of Basic Field Groups for Basic Document Type
        /// </summary>
        [DataMember]
        public BasicFieldGroupCollection BasicFieldGroups { get; set; }

        /// <summary>
        /// Id and Name are not defaulted and stay null until set.
        /// </summary>
        private void Initialize()
        {
            BasicFieldGroups = new BasicFieldGroupCollection();
            Description = string.Empty;
            // Defaults to true, so a type whose payload omits this member stays available for
            // manual classification; only an explicit false removes it.
            AvailableForManualClassification = true;
    }

        /// <summary>
        /// Runs before member values are read on deserialization, which is what makes the true
        /// default above apply to payloads without the member.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
