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
        StandardForm = 40,
        [EnumMember] Activity = 41,
        [EnumMember] ActivityFormInbox = 42,
        [EnumMember] BatchClassDataEntryJob = 43,
        [EnumMember] BatchClassManualIndexing = 44,
        [EnumMember] BatchClassScanJob = 45,
        [EnumMember] BatchClassVerificationJob = 46,
        [EnumMember] BulkMode = 47,
        [EnumMember] CaptureActivity = 48,
        [EnumMember] CaptureClassificationActivity = 49,
        [EnumMember] CaptureDocument = 50,
        [EnumMember] CaptureDocumentForm = 51,
        [EnumMember] CaptureDocumentReviewActivity = 52,
        [EnumMember] CaptureDocumentReviewActivityForm = 53,
        [EnumMember] CaptureDocumentReviewValidationActivity = 54,
        [EnumMember] CaptureExtractionActivity = 55,
        [EnumMember] CaptureFolder = 56,
        [EnumMember] CaptureFolderContentForm = 57,
        [EnumMember] CaptureFolderForm = 58,
        [EnumMember] CaptureMultiViewForm = 59,
        [EnumMember] CapturePage = 60,
        [EnumMember] CaptureProcessingCompletedForm = 61,
        [EnumMember] CaptureProcessingForm = 62,
        [EnumMember] CaptureReindexDocumentForm = 63,
        [EnumMember] CaptureReindexFolderContent = 64,
        [EnumMember] CaptureScanActivity = 65,
        [EnumMember] CaptureScanCreateNewActivity = 67,
        [EnumMember] CaptureSeparationActivity = 68,
        [EnumMember] CaptureValidationActivity = 69,
        [EnumMember] CaptureValidationDocumentForm = 70,
        [EnumMember] CaptureVerificationActivity = 71,
        [EnumMember] CaptureVerificationDocumentForm = 72,
        [EnumMember] CaptureVerificationFolderForm = 73,
        [EnumMember] CapturingDocument = 74,
        [EnumMember] CapturingFolder = 75,
        [EnumMember] CreateJobForCaseCaptureActivity = 76,
        [EnumMember] CreateNewActivityDocReviewActivity = 77,
        [EnumMember] CreateNewActivityScanActivity = 78,
        [EnumMember] CreateNewActivityValidationActivity = 79,
        [EnumMember] CreateNewActivityVerificationActivity = 80,
        [EnumMember] CreateNewJobCnJ = 81,
        [EnumMember] CreateNewJobScanActivity = 82,
        [EnumMember] CustomerProcessStartEnd = 83,
        [EnumMember] DeviceForm = 84,
        [EnumMember] DocReview = 85,
        [EnumMember] DocumentCreationCapture = 86,
        [EnumMember] DocumentEdit = 87,
        [EnumMember] DocumentEditFormView = 88,
        [EnumMember] DocumentForm = 89,
        [EnumMember] DocumentReview = 90,
        [EnumMember] DocumentReviewActiveDocumentMetadataForm = 91,
        [EnumMember] DocumentReviewActiveFolderMetadataForm = 92,
        [EnumMember] DocumentReviewActivity = 93,
        [EnumMember] DocumentReviewCapture = 94,
        [EnumMember] DocumentReviewDocumentActivity = 95,
        [EnumMember] DocumentReviewFolderActivity = 96,
        [EnumMember] DocumentReviewJob = 97,
        [EnumMember] DocumentValidationCapture = 98,
        [EnumMember] DocumentVerificationCapture = 99,
        [EnumMember] ExceptionActive = 100,
        [EnumMember] Exceptions = 101,
        [EnumMember] FolderContents = 102,
        [EnumMember] FolderEdit = 103,
        [EnumMember] FolderEditFormView = 104,
        [EnumMember] FolderForm = 105,
        [EnumMember] FolderLevelCaptureActiveChildMetadataForm = 106,
        [EnumMember] FolderLevelCaptureActiveTopLevelMetadataForm = 107,
        [EnumMember] FolderLevelValidationActiveChildMetadataForm = 108,
        [EnumMember] FolderLevelValidationActiveTopLevelMetadataForm = 109,
        [EnumMember] FolderLevelVerificationActiveChildMetadataForm = 110,
        [EnumMember] FolderLevelVerificationActiveTopLevelMetadataForm = 111,
        [EnumMember] ForecastWorkPageForm = 112,
        [EnumMember] GenericDocumentForm = 113,
        [EnumMember] Header = 114,
        [EnumMember] ImportActive = 115,
        [EnumMember] ImportDocument = 116,
        [EnumMember] Inbox = 117,
        [EnumMember] InboxFolder = 118,
        [EnumMember] Login = 119,
        [EnumMember] MFPBackOfficeForm = 120,
        [EnumMember] MFPFrontOfficeForm = 121,
        [EnumMember] MfpCaptureActivity = 122,
        [EnumMember] MfpTakeActivity = 123,
        [EnumMember] MobileActivity = 124,
        [EnumMember] MonitorEventActionable = 125,
        [EnumMember] MonitorEventInformation = 126,
        [EnumMember] MonitorEventNotActionable = 127,
        [EnumMember] MonitorEventSummary = 128,
        [EnumMember] MultiViewActivityReviewTypeForm = 129,
        [EnumMember] MultiViewActivityScanTypeForm = 130,
        [EnumMember] MultiViewActivityValidateTypeForm = 131,
        [EnumMember] MultiViewActivityVerifyTypeForm = 132,
        [EnumMember] Navigation = 134,
        [EnumMember] Other = 135,
        [EnumMember] Preview = 136,
        [EnumMember] ProcessFolder = 137,
        [EnumMember] ProcessTab = 138,
        [EnumMember] Retrieve = 139,
        [EnumMember] RetrieveFolder = 140,
        [EnumMember] ReviewCaptureActivity = 141,
        [EnumMember] ScanActivity = 142,
        [EnumMember] ScanClient = 143,
        [EnumMember] TargetSession = 144,
        [EnumMember] TemplateDocumentReviewActivityFormDocument = 145,
        [EnumMember] TemplateDocumentReviewActivityFormFolder = 146,
        [EnumMember] Undefined = 147,
        [EnumMember] UserInteraction = 148,
        [EnumMember] ValidationActivity = 149,
        [EnumMember] ValidationActivityForm = 150,
        [EnumMember] ValidationCaptureActivity = 151,
        [EnumMember] ValidationDocumentActivity = 152,
        [EnumMember] ValidationDocumentForm = 153,
        [EnumMember] ValidationException = 154,
        [EnumMember] ValidationFolderActivity = 155,
        [EnumMember] ValidationFolderForm = 156,
        [EnumMember] ValidationJob = 157,
        [EnumMember] ValidationPage = 158,
        [EnumMember] ValidationTab = 159,
        [EnumMember] VerificationActive = 160,
        [EnumMember] VerificationActivity = 161,
        [EnumMember] VerificationCaptureActivity = 162,
        [EnumMember] VerificationDocumentActivity = 163,
        [EnumMember] VerificationFolder = 164,
        [EnumMember] VerificationFolderActivity = 165,
        [EnumMember] VerificationPage = 166,
        [EnumMember] VerificationTab = 167,
        [EnumMember] ViewDocForm = 168,
        [EnumMember] WebFormsCapture = 169,
        [EnumMember] WorkFlowDesigner = 170,
        [EnumMember] CaptureActivityForm = 171,
        [EnumMember] CustomObjectFinderBulkFormTemplate = 172,
        [EnumMember] CustomUploadMessageBuilderTemplate = 173,
        [EnumMember] MobileForm = 174,
        [EnumMember] ObjectFinderForm = 175,
        [EnumMember] ProcessIntakeForm = 176,
        [EnumMember] TaskCompletionForm = 177,
        [EnumMember] UploadMessageBuilder = 178,
        [EnumMember] WebFormObjectFinderForm = 179,
        [EnumMember] WebFormUploadMessageBuilder = 180,
        // Members the repositories (017, 037, 054) name.
        DocumentTypeReviewForm = 256,
        DocumentTypeScanForm = 512,
        FormTemplate = 1024,
        MFPScanActivity = 2048,
        MFPScanCNJ = 4096,
        MFPTakeActivity = 8192,
        MFPWorkQueue = 16384,
        MultiviewDocumentReview = 32768,
        MultiviewScanActivity = 65536,
        MultiviewValidation = 131072,
        MultiviewVerification = 262144,
        ProcessDataTemplate = 524288,
        ScanCNJ = 1048576,
        TakeActivityForm = 2097152,
        Validation = 4194304,
        ValidationForm = 8388608,
        Verification = 16777216,
        VerificationForm = 33554432,
        Code = 67108864,
        CreateNewJob = 134217728,
        DocumentViewer = 268435456,
        FormClass = 536870912,
        FormXhtml = 1073741824,
        ResponsiveForm = 1073741825,
        TabletFormsBase = 1073741826,
        Acquisition = 1073741827,
        Query = 1073741828,
        Multiview = 1073741829,
        Indexing = 1073741830,
        DataVerification = 1073741831,
        DataReview = 1073741832,
        CaptureFormsDesigner = 1073741833,
        MobileCaptureDesigner = 1073741834,
        [EnumMember]
        AdHocLink = 1073741835,
        [EnumMember]
        Basic = 1073741836,
        [EnumMember]
        Batch = 1073741837,
        [EnumMember]
        BatchClassDocReview = 1073741838,
        [EnumMember]
        BatchClassIndividualDocReviewViaActivity = 1073741839,
        [EnumMember]
        BatchList = 1073741840,
        [EnumMember]
        BatchValidation = 1073741841,
        [EnumMember]
        BatchVerification = 1073741842,
        [EnumMember]
        CNJForm = 1073741843,
        [EnumMember]
        Capture = 1073741844,
        [EnumMember]
        CaptureActivityScan = 1073741845,
        [EnumMember]
        CaptureCNJ = 1073741846,
        [EnumMember]
        CaptureCNJMFP = 1073741847,
        [EnumMember]
        CaptureCheckBoxVerification = 1073741848,
        [EnumMember]
        CaptureComboBoxVerification = 1073741849,
        [EnumMember]
        CaptureCreateNewJob = 1073741850,
        [EnumMember]
        CaptureDocumentReview = 1073741851,
        [EnumMember]
        CaptureFreeForm = 1073741852,
        [EnumMember]
        CaptureIndexing = 1073741853,
        [EnumMember]
        CaptureInsideProcess = 1073741854,
        [EnumMember]
        CaptureScanTakeActivity = 1073741855,
        [EnumMember]
        CaptureTextVerification = 1073741856,
        [EnumMember]
        CaptureValidation = 1073741857,
        [EnumMember]
        CaptureVerification = 1073741858,
        [EnumMember]
        CaseAttachmentForm = 1073741859,
        [EnumMember]
        CaseAttachmentMobileForm = 1073741860,
        [EnumMember]
        CaseAttachmentMultiPageView = 1073741861,
        [EnumMember]
        CaseAttachmentSubmittedView = 1073741862,
        [EnumMember]
        CaseAttachmentTabletForm = 1073741863,
        [EnumMember]
        CaseTextEntryForm = 1073741864,
        [EnumMember]
        CaseTextMultiPageView = 1073741865,
        [EnumMember]
        CaseTextSubmittedView = 1073741866,
        [EnumMember]
        CustomCapture = 1073741867,
        [EnumMember]
        DBBatch = 1073741868,
        [EnumMember]
        DBBatchDocument = 1073741869,
        [EnumMember]
        DBBatchFieldCapture = 1073741870,
        [EnumMember]
        DBBatchFieldCaptureScan = 1073741871,
        [EnumMember]
        DeviceCapture = 1073741872,
        [EnumMember]
        DeviceCaptureForm = 1073741873,
        [EnumMember]
        Dialog = 1073741874,
        [EnumMember]
        DocReviewQueue = 1073741875,
        [EnumMember]
        DocumentExport = 1073741876,
        [EnumMember]
        DocumentList = 1073741877,
        [EnumMember]
        DocumentReviewForm = 1073741878,
        [EnumMember]
        DocumentTypeCapture = 1073741879,
        [EnumMember]
        DocumentTypeDocumentReview = 1073741880,
        [EnumMember]
        DocumentTypeValidation = 1073741881,
        [EnumMember]
        DocumentTypeVerification = 1073741882,
        [EnumMember]
        DocumentView = 1073741883,
        [EnumMember]
        DocumentViewerScanControl = 1073741884,
        [EnumMember]
        DordalixScanCreateNewJob = 1073741885,
        [EnumMember]
        EntityForm = 1073741887,
        [EnumMember]
        Error = 1073741888,
        [EnumMember]
        ExceptionCaptureCheckBoxVeritification = 1073741889,
        [EnumMember]
        ExceptionCaptureComboBoxVerification = 1073741890,
        [EnumMember]
        ExceptionCaptureTextVerification = 1073741891,
        [EnumMember]
        ExceptionCustomCapture = 1073741892,
        [EnumMember]
        ExternalLink = 1073741893,
        [EnumMember]
        FileBatch = 1073741894,
        [EnumMember]
        FileBatchFieldCapture = 1073741895,
        [EnumMember]
        FilePDFBatch = 1073741896,
        [EnumMember]
        FolderBatchFieldCapture = 1073741897,
        [EnumMember]
        FolderBatchFieldCaptureScan = 1073741898,
        [EnumMember]
        FolderPDFBatchFieldCapture = 1073741899,
        [EnumMember]
        FolderTypeCapture = 1073741900,
        [EnumMember]
        FolderTypeDocumentReview = 1073741901,
        [EnumMember]
        FolderTypeExport = 1073741902,
        [EnumMember]
        FolderTypeValidation = 1073741903,
        [EnumMember]
        FolderTypeVerification = 1073741904,
        [EnumMember]
        FtpImportScan = 1073741905,
        [EnumMember]
        HotfolderScan = 1073741906,
        [EnumMember]
        HtmlCapture = 1073741907,
        [EnumMember]
        IndexMultiSelect = 1073741908,
        [EnumMember]
        IndividualDocValidationViaActivity = 1073741909,
        [EnumMember]
        IndividualDocVerificationViaActivity = 1073741910,
        [EnumMember]
        Link = 1073741911,
        [EnumMember]
        LogOn = LogOnForm,
        [EnumMember]
        MFP = 1073741913,
        [EnumMember]
        MFPCaptureDocumentReview = 1073741914,
        [EnumMember]
        MFPCaptureScanTakeActivity = 1073741915,
        [EnumMember]
        MFPCaptureValidation = 1073741916,
        [EnumMember]
        MFPCaptureVerification = 1073741917,
        [EnumMember]
        MFPForm = 1073741918,
        [EnumMember]
        MFPFormPoint = 1073741919,
        [EnumMember]
        MFPScanCreateNewJob = 1073741920,
        [EnumMember]
        MFPScanTakeActivity = 1073741921,
        [EnumMember]
        MFPScannerJob = 1073741922,
        [EnumMember]
        ManagedDocument = 1073741923,
        [EnumMember]
        Mobile = 1073741924,
        [EnumMember]
        MobileDocumentViewerScanControl = 1073741925,
        [EnumMember]
        MobileError = 1073741926,
        [EnumMember]
        MobileTabletForm = 1073741927,
        [EnumMember]
        MultipleViewSummary = 1073741928,
        [EnumMember]
        NewActivity = 1073741929,
        [EnumMember]
        NewJob = 1073741930,
        [EnumMember]
        NewMessage = 1073741931,
        [EnumMember]
        PrintDocumentExceptionImprint = 1073741932,
        [EnumMember]
        PrintMultipleDocumentExceptionImprint = 1073741933,
        [EnumMember]
        PrintMultipleDocumentImprint = 1073741934,
        [EnumMember]
        Responsive = 1073741935,
        [EnumMember]
        Results = 1073741936,
        [EnumMember]
        RootWFOP = 1073741937,
        [EnumMember]
        Runtime = 1073741938,
        [EnumMember]
        Scan = 1073741939,
        [EnumMember]
        ScanCreateNewJob = 1073741940,
        [EnumMember]
        ScanForm = 1073741941,
        [EnumMember]
        ScannerConfiguration = 1073741942,
        [EnumMember]
        Search = 1073741943,
        [EnumMember]
        SearchResults = 1073741944,
        [EnumMember]
        SearchStart = 1073741945,
        [EnumMember]
        SubWFOP = 1073741946,
        [EnumMember]
        TabletCapture = 1073741947,
        [EnumMember]
        TabletDocumentViewerScanControl = 1073741948,
        [EnumMember]
        Task = 1073741949,
        [EnumMember]
        TaskList = 1073741950,
        [EnumMember]
        TaskProperty = 1073741951,
        [EnumMember]
        TemplateForm = 1073741952,
        [EnumMember]
        TouchDocumentViewerScanControl = 1073741953,
        [EnumMember]
        TouchPdfViewerScanControl = 1073741954,
        [EnumMember]
        TouchlessVerification = 1073741955,
        [EnumMember]
        Unknown = 1073741956,
        [EnumMember]
        ValidationProcessQueue = 1073741957,
        [EnumMember]
        VerificationProcessQueue = 1073741958,
        [EnumMember]
        WatchFolderBatch = 1073741959,
        [EnumMember]
        WatchFolderPDFBatch = 1073741960,
        [EnumMember]
        WatchFolderTextBatch = 1073741961,
        [EnumMember]
        WorkQueue = 1073741962,
        [EnumMember]
        SimpleFormType = 1073741963,

        /// <summary>
        /// Logon (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Logon = LogOnForm,

        /// <summary>
        /// TakeActivityWorkspace (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        TakeActivityWorkspace = TakeActivityWorkspaceForm,

        /// <summary>
        /// Default (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Default = 1073741964,

        /// <summary>
        /// Workspace (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Workspace = 1073741965,

        /// <summary>
        /// FindEntityInstance (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        FindEntityInstance = 1073741966,
    }
}
