namespace Agility.Sdk.Model
{
    using CoreFormType = DalsaTix.Core.Model.Enumerations.FormType;

    /// <summary>
    /// The form types the SDK form factory builds, as the short values the SDK forms carry. A type
    /// the core model also has takes the core value, so it converts to the core form type; the SDK
    /// only types follow the last core value.
    /// </summary>
    public static class FormType
    {
        public const short Login = (short)CoreFormType.LogOnForm;

        public const short WorkQueue = (short)CoreFormType.WorkQueueForm;

        public const short Simple = (short)CoreFormType.SimpleForm;

        public const short Multiview = (short)CoreFormType.MultiviewForm;

        public const short Capture = (short)CoreFormType.Entity;

        public const short CaptureScanCNJ = (short)CoreFormType.CaptureScanCNJForm;

        public const short CaptureValidation = (short)CoreFormType.CaptureValidationActivityForm;

        public const short DocumentVerification = (short)CoreFormType.DocumentVerification;

        public const short CaptureVerification = (short)CoreFormType.CaptureVerificationActivityForm;

        public const short CaptureDocumentReview = (short)CoreFormType.CaptureDocumentReviewForm;

        public const short CaptureScan = (short)CoreFormType.CaptureScanActivityForm;

        public const short CaptureDORDALIXScanCNJ = (short)CoreFormType.DORDALIXScanCreateNewJobForm;

        public const short ScanActivityMultiviewForm = (short)CoreFormType.ScanActivityMultiviewForm;

        public const short ValidationActivityMultiviewForm = (short)CoreFormType.ValidationActivityMultiviewForm;

        public const short DocumentReviewActivityMultiviewForm = (short)CoreFormType.DocumentReviewActivityMultiviewForm;

        public const short VerificationActivityMultiviewForm = (short)CoreFormType.VerificationActivityMultiviewForm;

        public const short MFPSimple = (short)CoreFormType.SimpleMFPForm;

        public const short MFPWorkqueue = (short)CoreFormType.MFPWorkQueueForm;

        public const short MFPCaptureScanCNJ = (short)CoreFormType.MFPScanCNJForm;

        public const short MFPCaptureScanTake = (short)CoreFormType.MFPScanTakeActivityForm;

        public const short MFPCaptureTake = (short)CoreFormType.MFPTakeActivityForm;

        public const short XPlatformDocumentForm = (short)CoreFormType.DocumentScan;

        public const short CaptureDocumentReviewActivity = 41;

        public const short Document_2 = 42;

        public const short Folder = 43;

        public const short Folder_2 = 44;

        public const short ManageAllDocuments = 45;

        public const short ManageAllFolders = 46;

        public const short UploadFolder = 47;

        public const short ValidationStation = 48;
    }
}
