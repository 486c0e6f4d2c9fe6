using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureDesign
{
    /// <summary>
    /// Represents the Basic Document Group information
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class BasicDocumentGroup
    {
        /// <summary>
        /// Default constructor for BasicDocumentGroup
        /// </summary>
        public BasicDocumentGroup()
        {
            Initialize();
        }

        /// <summary>
        /// Document Group Identifier
        /// </summary>        
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Document Group Name
        /// </summary>        
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Document Group Description
        /// </summary>        
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// List of Document Types in the group
        /// </summary>
        [DataMember]
        public BasicDocumentTypeCollection BasicDocumentTypes { get; set; }

        /// <summary>
        /// Only the type list and Description get defaults; Id and Name stay null until set or
        /// deserialized.
        /// </summary>
        private void Initialize()
        {
            BasicDocumentTypes = new BasicDocumentTypeCollection();
            Description = string.Empty;
        }

        /// <summary>
        /// Needed because the serializer does not run the constructor; without it an omitted
        /// BasicDocumentTypes would be null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
