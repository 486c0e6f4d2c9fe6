using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// The process runtime document review activity settings.
    /// </summary>
    [DataContract]
    public class DocumentReviewCaptureActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentReviewCaptureActivitySettings"/> class.
        /// </summary>
        public DocumentReviewCaptureActivitySettings()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the classification group used in Document Review activity.
        /// </summary>
        /// <value>The classification group identity.</value>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>
        /// Gets or sets the classification group ID variable for the document review activity.
        /// </summary>
        /// <value>The classification group variable identity.</value>
        [DataMember]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Specifies whether or not the classification group is stored at the process or case level
        /// </summary>
        [DataMember]
        public bool? ProcessLevel { get; set; }

        /// <summary>
        /// Sits beside the nullable ProcessLevel flag. Both are serialized, and this class does not
        /// keep them in agreement.
        /// </summary>
        [DataMember]
        public ClassificationGroupLevel ClassificationGroupLevel { get; set; }

        /// <summary>
        /// Gets or sets the default displayed page rendition on document review screen document viewer.
        /// </summary>
        /// <value>The displayed page rendition.</value>
        [DataMember]
        public short DefaultDisplayPageRendition { get; set; }

        /// <summary>
        /// Gets or sets whether or not to inherit the document modify settings from imported documents.
        /// </summary>
        /// <value>Inherit the document modify settings.</value>
        [DataMember]
        public bool InheritDocumentModifySettings { get; set; }

        /// <summary>
        /// Gets or sets whether re-orderring or page rotation operations are allowed on imported images.
        /// </summary>
        /// <value>Allow rotate and re-order imported image.</value>
        [DataMember]
        public bool AllowRotateReorderImportedImages { get; set; }

        /// <summary>
        /// Gets or sets whether split, merge, or delete operations are allowed on imported documents.
        /// </summary>
        /// <value>Allow split, merge or delete imported document.</value>
        [DataMember]
        public bool AllowSplitMergeDeleteImportedDocument { get; set; }

        /// <summary>
        /// Keeps the defaults shared between the constructor and deserialization.
        /// </summary>
        private void Initialize()
        {
            // Minus one stands for "no rendition chosen". The rendition lookup in the image step
            // also treats it as empty.
            DefaultDisplayPageRendition = -1;
            // New steps and old payloads that lack this member inherit the modify settings from
            // imported documents by default.
            InheritDocumentModifySettings = true;
        }

        /// <summary>
        /// Brings back the defaults above before member values are read, since the data contract
        /// serializer does not call the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
