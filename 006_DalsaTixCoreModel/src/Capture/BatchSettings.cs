using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Model for models of present  and next job.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1659:ItemsMustBeOrderedByName", Justification = "Items ordered by access control level first.")]
    public class BatchSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BatchSettings"/> class.
        /// </summary>
        public BatchSettings()
        {
            // Objects built in code get the same defaults as deserialized ones.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the document variant.
        /// </summary>
        /// <value>The document variant.</value>
        [DataMember]
        public string DocumentVariant { get; set; }

        /// <summary>
        /// Gets or sets the activity variant.
        /// </summary>
        /// <value>The activity variant.</value>
        [DataMember]
        public string ActivityVariant { get; set; }

        /// <summary>
        /// Gets or sets the available volume.
        /// </summary>
        /// <value>The available volume.</value>
        [DataMember]
        public string AvailableVolume { get; set; }

        /// <summary>
        /// Gets or sets the Batch id.
        /// </summary>
        /// <value>The Batch id.</value>
        [DataMember]
        public string BatchId { get; set; }
        
        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {
            // The variant and volume strings default to empty, also on deserialization, so absent
            // members read as empty text. BatchId is not set here and stays null when absent.
            DocumentVariant = string.Empty;
            ActivityVariant = string.Empty;
            AvailableVolume = string.Empty;
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because DataContractSerializer creates the object without running the
            // constructor.
            Initialize();
        }
    }
}
