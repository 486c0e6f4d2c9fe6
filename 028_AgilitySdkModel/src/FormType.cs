namespace Agility.Sdk.Model
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Enumerations.FormType"/>, with its members and values.
    /// </summary>
    [DataContract(Name = "FormType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [System.Flags]
    public enum FormType
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        LogOnForm = 1,

        [EnumMember]
        WorkQueueForm = 2,

        [EnumMember]
        TakeActivity = 4,

        [EnumMember]
        CreateNewJobForm = 5,

        [EnumMember]
        SimpleForm = 6,

        [EnumMember]
        HeaderForm = 7,

        [EnumMember]
        TakeActivityWorkspaceForm = 8,

        [EnumMember]
        MultiviewForm = 10,

        [EnumMember]
        Entity = 11,

        [EnumMember]
        CaptureScanCNJForm = 12,

        [EnumMember]
        DocumentScan = 13,

        [EnumMember]
        FolderScan = 14,

        [EnumMember]
        CustomForm = 15,

        [EnumMember]
        CaptureValidationActivityForm = 16,

        [EnumMember]
        DocumentValidation = 17,

        [EnumMember]
        DocumentVerification = 18,

        [EnumMember]
        FolderValidation = 19,

        [EnumMember]
        FolderVerification = 20,

        [EnumMember]
        CaptureVerificationActivityForm = 21,

        [EnumMember]
        CaptureDocumentReviewForm = 22,

        [EnumMember]
        CaptureScanActivityForm = 23,

        [EnumMember]
        CreateEntityInstanceForm = 24,

        [EnumMember]
        ModifyEntityInstanceForm = 25,

        [EnumMember]
        DORDALIXScanCreateNewJobForm = 26,

        [EnumMember]
        ScanActivityMultiviewForm = 27,

        [EnumMember]
        ValidationActivityMultiviewForm = 28,

        [EnumMember]
        DocumentReviewActivityMultiviewForm = 29,

        [EnumMember]
        VerificationActivityMultiviewForm = 30,

        [EnumMember]
        FolderDocumentReview = 31,

        [EnumMember]
        DocumentDocumentReview = 32,

        [EnumMember]
        SimpleMFPForm = 33,

        [EnumMember]
        MFPWorkQueueForm = 34,

        [EnumMember]
        MFPScanCNJForm = 35,

        [EnumMember]
        MFPScanTakeActivityForm = 36,

        [EnumMember]
        MFPTakeActivityForm = 37,

        [EnumMember]
        MFPVerificationTakeActivityForm = 38,

        [EnumMember]
        MFPValidationTakeActivityForm = 39,

        [EnumMember]
        StandardForm = 40
    }
}
