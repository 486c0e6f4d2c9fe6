using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureDesign
{
    /// <summary>
    /// Represents the Basic Field Group information
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class BasicFieldGroup
    {
        /// <summary>
        /// Default constructor for BasicFieldGroup
        /// </summary>
        public BasicFieldGroup()
        {
            Initialize();
        }

        /// <summary>
        /// Field Group Identifier
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Field Group Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// List of Basic Fields in the group
        /// </summary>
        [DataMember]
        public BasicFieldCollection BasicFields { get; set; }

        private void Initialize()
        {
            // Only BasicFields is defaulted; Id and Name remain null until assigned.
            BasicFields = new BasicFieldCollection();
        }

        /// <summary>
        /// The serializer does not call the constructor, so the empty field list is created here
        /// before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
