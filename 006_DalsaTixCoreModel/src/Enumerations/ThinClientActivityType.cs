using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// None is -1, so 0 and therefore the default is ScanClient, not None. The summaries give the
    /// display names, which differ from the member names.
    /// </summary>
    [DataContract]
    public enum ThinClientActivityType
    {
        /// <summary>
        /// For Process Definitions with no Human Activity steps
        /// </summary>
        [EnumMember]
        None = -1,
        /// <summary>
        /// Scan
        /// </summary>
        [EnumMember]
        ScanClient = 0,
        /// <summary>
        /// Capture
        /// </summary>
        [EnumMember]
        ScanActivity = 1,
        /// <summary>
        /// Indexing
        /// </summary>
        [EnumMember]
        ValidationActivity = 2,
        /// <summary>
        /// Verification
        /// </summary>
        [EnumMember]
        VerificationActivity = 3,
        /// <summary>
        /// Review
        /// </summary>
        [EnumMember]
        DocumentReviewActivity = 4,
        /// <summary>
        /// Data Services (Transfomation)
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Dordalix", Justification="Want to match the version in DocumentServices")]
        DordalixActivity = 5,
        [EnumMember]
        CaptureAndVerify = 6,
        [EnumMember]
        ScanJob = 7,
        [EnumMember]
        Undefined = 8,
        [EnumMember]
        Capture = 9,
        [EnumMember]
        Indexing = 11,
        [EnumMember]
        LearningQuestionnaire = 12,
        [EnumMember]
        Classification = 13,
        [EnumMember]
        QuestionnaireIndexing = 14,
    }
}
