using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Model for deserializing response from scan component.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class DordalixScanCreateNewJobOutputs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DordalixScanCreateNewJobOutputs"/> class.
        /// </summary>
        public DordalixScanCreateNewJobOutputs()
        {
            // Same defaults as on deserialization.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the job id.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the binary document id.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {
            // Empty strings instead of null, also on deserialization, so a response that omits any
            // of these reads as empty text. An explicit null in the payload still sets null.
            JobId = string.Empty;
            DocumentId = string.Empty;
            FolderId = string.Empty;
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Required because DataContractSerializer does not run the constructor.
            Initialize();
        }
    }
}
