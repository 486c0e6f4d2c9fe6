using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// The process runtime separation classification activity settings.
    /// </summary>
    [DataContract]
    public class SeparationClassificationRuntimeActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeparationClassificationRuntimeActivitySettings"/> class.
        /// </summary>
        public SeparationClassificationRuntimeActivitySettings(ClassificationGroupIdentity classificationGroupIdentity, SeparationProfile profile, string classificationGroupVarId)
        {
            // This constructor skips Initialize, so any argument passed as null stays null instead
            // of getting an empty default object.
            ClassificationGroup = classificationGroupIdentity;
            ClassificationGroupVarId = classificationGroupVarId;
            SeparationProfile = profile;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeparationClassificationRuntimeActivitySettings"/> class.
        /// </summary>
        public SeparationClassificationRuntimeActivitySettings()
        {
            // Starts with empty group and profile objects so callers can read their members
            // without first checking for null.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the default classification group.
        /// </summary>
        /// <value>The default classification group.</value>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>
        /// Gets or sets the classification group variable identity.
        /// </summary>
        /// <value>The default classification group.</value>
        [DataMember]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Gets or sets the default separation profile.
        /// </summary>
        /// <value>The separation profile.</value>
        [DataMember]
        public SeparationProfile SeparationProfile { get; set; }

        /// <summary>
        /// Nullable so that "not set" can be told apart from an explicit false.
        /// </summary>
        [DataMember]
        public bool? PartialCompletion { get; set; }

        [DataMember]
        public ExtractionBehaviorType PdfTextExtractionMode { get; set; }

        [DataMember]
        public string PdfTextWordSeparationChars { get; set; }

        [DataMember]
        public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

        [DataMember]
        public long PdfTextExtractionMaxNumberOfPages { get; set; }

        /// <summary>
        /// Shared by the constructor and the deserialization hook so both start from the same
        /// non-null objects.
        /// </summary>
        private void Initialize()
        {
            ClassificationGroup = new ClassificationGroupIdentity();
            SeparationProfile = new SeparationProfile();
        }

        /// <summary>
        /// Without this hook, a payload that leaves out the group or the profile would leave them
        /// null, because constructors are skipped during data contract deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
