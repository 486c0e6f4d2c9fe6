using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the form type.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification = "The name will not be modified")]
    [DataContract]
    [Flags]
    public enum FormType
    {
        /// <summary>
        /// None.
        /// </summary>
        [EnumMember]
        None = 0x0,
        /// <summary>
        /// Log on form.
        /// </summary>
        [EnumMember]
        LogOnForm = 0x1,
        /// <summary>
        /// Work queue form.
        /// </summary>
        [EnumMember]
        WorkQueueForm = 0x2,
        /// <summary>
        /// Take activity.
        /// </summary>
        [EnumMember]
        TakeActivity = 0x4,
        /// <summary>
        /// Create new job form.
        /// </summary>
        [EnumMember]
        CreateNewJobForm = 0x5,
        /// <summary>
        /// Simple form.
        /// </summary>
        [EnumMember]
        SimpleForm = 0x6,
        /// <summary>
        /// Header form.
        /// </summary>
        [EnumMember]
        HeaderForm = 0x7,
        /// <summary>
        /// Take activity workspace form.
        /// </summary>
        [EnumMember]
        TakeActivityWorkspaceForm = 0x8,
        /// <summary>
        /// Multiview form.
        /// </summary>
        [EnumMember]
        MultiviewForm = 0xA,
        /// <summary>
        /// Entity.
        /// </summary>
        [EnumMember]
        Entity = 0xB,
        /// <summary>
        /// Capture scan CNJ form.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "Having capitals in this case is more readable.")]
        CaptureScanCNJForm = 0xC,
        /// <summary>
        /// Document scan.
        /// </summary>
        [EnumMember]
        DocumentScan = 0xD,
        /// <summary>
        /// Folder scan.
        /// </summary>
        [EnumMember]
        FolderScan = 0xE,
        /// <summary>
        /// Custom form.
        /// </summary>
        [EnumMember]
        CustomForm = 0xF,
        /// <summary>
        /// Capture validation activity form.
        /// </summary>
        [EnumMember]
        CaptureValidationActivityForm = 0x10,
        /// <summary>
        /// Document validation.
        /// </summary>
        [EnumMember]
        DocumentValidation = 0x11,
        /// <summary>
        /// Document verification.
        /// </summary>
        [EnumMember]
        DocumentVerification = 0x12,
        /// <summary>
        /// Folder validation.
        /// </summary>
        [EnumMember]
        FolderValidation = 0x13,
        /// <summary>
        /// Folder verification.
        /// </summary>
        [EnumMember]
        FolderVerification = 0x14,
        /// <summary>
        /// Capture verification activity form.
        /// </summary>
        [EnumMember]
        CaptureVerificationActivityForm = 0x15,
        /// <summary>
        /// Capture document review form.
        /// </summary>
        [EnumMember]
        CaptureDocumentReviewForm = 0x16,
        /// <summary>
        /// Capture scan activity form.
        /// </summary>
        [EnumMember]
        CaptureScanActivityForm = 0x17,
        /// <summary>
        /// Create entity instance form.
        /// </summary>
        [EnumMember]
        CreateEntityInstanceForm = 0x18,
        /// <summary>
        /// Modify entity instance form.
        /// </summary>
        [EnumMember]
        ModifyEntityInstanceForm = 0x19,
        /// <summary>
        /// DORDALIX Scan create new job form.
        /// </summary>
        [EnumMember]
        DORDALIXScanCreateNewJobForm = 0x1A,
        /// <summary>
        /// Scan activity multiview form.
        /// </summary>
        [EnumMember]
        ScanActivityMultiviewForm = 0x1B,
        /// <summary>
        /// Validation activity multiview form.
        /// </summary>
        [EnumMember]
        ValidationActivityMultiviewForm = 0x1C,
        /// <summary>
        /// Document review activity multiview form.
        /// </summary>
        [EnumMember]
        DocumentReviewActivityMultiviewForm = 0x1D,
        /// <summary>
        /// Verification activity multiview form.
        /// </summary>
        [EnumMember]
        VerificationActivityMultiviewForm = 0x1E,
        /// <summary>
        /// Folder document review.
        /// </summary>
        [EnumMember]
        FolderDocumentReview = 0x1F,
		/// <summary>
        /// Document document review.
        /// </summary>
        [EnumMember]
        DocumentDocumentReview = 0x20,
        /// <summary>
        /// Simple MFP form.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        SimpleMFPForm = 0x21,
        /// <summary>
        /// MFP Work queue form.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        MFPWorkQueueForm = 0x22,
        /// <summary>
        /// MFP Scan CNJ form.
        /// </summary>
        [EnumMember]
        MFPScanCNJForm = 0x23,
        /// <summary>
        /// MFP scan take activity form.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
        MFPScanTakeActivityForm = 0x24,
        /// <summary>
        /// MFP take activity form.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
        MFPTakeActivityForm = 0x25,
        [EnumMember]
        MFPVerificationTakeActivityForm = 38,
        [EnumMember]
        MFPValidationTakeActivityForm = 39,
        [EnumMember]
        StandardForm = 40
    }
}
