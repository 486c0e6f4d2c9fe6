namespace Agility.Sdk.Model
{
    using CoreFormType = DalsaTix.Core.Model.Enumerations.FormType;

    /// <summary>
    /// The form types the SDK form factory builds, as the short values the SDK forms carry. Each
    /// takes the value of the core form type it stands for, so the factory builds the SDK form of a
    /// core form's type and the form converts back to the same core form type. The four document and
    /// the four folder types are the core's four stages (scan, validation, verification, document
    /// review) in the order the factory lists them.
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

        public const short CaptureDocumentReview = (short)CoreFormType.DocumentScan;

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

        public const short CaptureDocumentReviewActivity = (short)CoreFormType.CaptureDocumentReviewForm;

        public const short Document_2 = (short)CoreFormType.DocumentValidation;

        public const short Folder = (short)CoreFormType.FolderDocumentReview;

        public const short Folder_2 = (short)CoreFormType.FolderValidation;

        public const short ManageAllDocuments = (short)CoreFormType.DocumentDocumentReview;

        public const short ManageAllFolders = (short)CoreFormType.FolderVerification;

        public const short UploadFolder = (short)CoreFormType.FolderScan;

        public const short ValidationStation = (short)CoreFormType.TakeActivityWorkspaceForm;
    }
}
