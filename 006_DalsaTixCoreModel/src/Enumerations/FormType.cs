/*
 * Declares FormType, the [Flags] data-contract enum that names each kind of form, with EnumMember
 * on every member. The first members use hexadecimal values 0x0 through 0x25 (0x3 and 0x9 are
 * unused). Later members use decimal codes, and many alias names are assigned from another member
 * so they carry its number. An alias compares equal to its target and cannot appear beside it as a
 * case label in one switch. Enum.ToString on a shared value may return any of the names that hold
 * it. Wherever an alias sits between explicitly numbered members, the decimal sequence steps over
 * a number.
 */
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
        /// <summary>
        /// From here on values are written in decimal; MFPVerificationTakeActivityForm (38) follows
        /// directly after MFPTakeActivityForm (0x25, which is 37).
        /// </summary>
        [EnumMember]
        MFPVerificationTakeActivityForm = 38,
        [EnumMember]
        MFPValidationTakeActivityForm = 39,
        /// <summary>
        /// StandardForm is 40, and the one-line members after it continue the decimal run from 41
        /// upward.
        /// </summary>
        [EnumMember]
        StandardForm = 40,
        /// <summary>
        /// Activity (41) and CaptureActivity (48) are separate values, and neither is an alias.
        /// </summary>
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
        /// <summary>
        /// CaptureDocumentReviewActivityForm reuses CaptureDocumentReviewForm (0x16, 22) instead of
        /// taking 53, so 53 names no member.
        /// </summary>
        [EnumMember] CaptureDocumentReviewActivityForm = CaptureDocumentReviewForm,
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
        /// <summary>
        /// CaptureScanActivity equals CaptureScanActivityForm (0x17, 23); 65 and 66 name no member,
        /// and CaptureScanCreateNewActivity takes 67.
        /// </summary>
        [EnumMember] CaptureScanActivity = CaptureScanActivityForm,
        [EnumMember] CaptureScanCreateNewActivity = 67,
        [EnumMember] CaptureSeparationActivity = 68,
        /// <summary>
        /// CaptureValidationActivity equals CaptureValidationActivityForm (0x10, 16).
        /// </summary>
        [EnumMember] CaptureValidationActivity = CaptureValidationActivityForm,
        [EnumMember] CaptureValidationDocumentForm = 70,
        /// <summary>
        /// CaptureVerificationActivity equals CaptureVerificationActivityForm (0x15, 21).
        /// </summary>
        [EnumMember] CaptureVerificationActivity = CaptureVerificationActivityForm,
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
        /// <summary>
        /// CustomerProcessStartEnd equals None, so it is 0; HasFlag with a zero argument returns
        /// true for every FormType value, whichever of the two names is used.
        /// </summary>
        [EnumMember] CustomerProcessStartEnd = None,
        [EnumMember] DeviceForm = 84,
        /// <summary>
        /// DocReview is its own value 85, not an alias of CaptureDocumentReviewForm.
        /// </summary>
        [EnumMember] DocReview = 85,
        [EnumMember] DocumentCreationCapture = 86,
        [EnumMember] DocumentEdit = 87,
        [EnumMember] DocumentEditFormView = 88,
        [EnumMember] DocumentForm = 89,
        /// <summary>
        /// DocumentReview has its own value 90, unlike DocumentReviewActivity and
        /// DocumentReviewCapture below, which both equal CaptureDocumentReviewForm (22).
        /// </summary>
        [EnumMember] DocumentReview = 90,
        [EnumMember] DocumentReviewActiveDocumentMetadataForm = 91,
        [EnumMember] DocumentReviewActiveFolderMetadataForm = 92,
        [EnumMember] DocumentReviewActivity = CaptureDocumentReviewForm,
        [EnumMember] DocumentReviewCapture = CaptureDocumentReviewForm,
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
        /// <summary>
        /// Header equals HeaderForm (7).
        /// </summary>
        [EnumMember] Header = HeaderForm,
        [EnumMember] ImportActive = 115,
        [EnumMember] ImportDocument = 116,
        [EnumMember] Inbox = 117,
        [EnumMember] InboxFolder = 118,
        /// <summary>
        /// Login is the separate value 119 and does not equal LogOnForm (1).
        /// </summary>
        [EnumMember] Login = 119,
        [EnumMember] MFPBackOfficeForm = 120,
        [EnumMember] MFPFrontOfficeForm = 121,
        [EnumMember] MfpCaptureActivity = 122,
        /// <summary>
        /// MfpTakeActivity equals MFPTakeActivityForm (37), as does MFPTakeActivity further down.
        /// The two names differ only in letter case, so a case-insensitive parse may match either,
        /// and both give 37.
        /// </summary>
        [EnumMember] MfpTakeActivity = MFPTakeActivityForm,
        [EnumMember] MobileActivity = 124,
        [EnumMember] MonitorEventActionable = 125,
        [EnumMember] MonitorEventInformation = 126,
        [EnumMember] MonitorEventNotActionable = 127,
        [EnumMember] MonitorEventSummary = 128,
        /// <summary>
        /// The four MultiView...TypeForm names equal the multiview forms for review (0x1D, 29),
        /// scan (0x1B, 27), validate (0x1C, 28) and verify (0x1E, 30).
        /// </summary>
        [EnumMember] MultiViewActivityReviewTypeForm = DocumentReviewActivityMultiviewForm,
        [EnumMember] MultiViewActivityScanTypeForm = ScanActivityMultiviewForm,
        [EnumMember] MultiViewActivityValidateTypeForm = ValidationActivityMultiviewForm,
        [EnumMember] MultiViewActivityVerifyTypeForm = VerificationActivityMultiviewForm,
        /// <summary>
        /// Navigation is 134 because the four aliases above sit where 129 to 132 would be; 129 to
        /// 133 name no member.
        /// </summary>
        [EnumMember] Navigation = 134,
        [EnumMember] Other = 135,
        [EnumMember] Preview = 136,
        [EnumMember] ProcessFolder = 137,
        [EnumMember] ProcessTab = 138,
        [EnumMember] Retrieve = 139,
        [EnumMember] RetrieveFolder = 140,
        [EnumMember] ReviewCaptureActivity = 141,
        /// <summary>
        /// ScanActivity is another name for CaptureScanActivityForm (23).
        /// </summary>
        [EnumMember] ScanActivity = CaptureScanActivityForm,
        [EnumMember] ScanClient = 143,
        [EnumMember] TargetSession = 144,
        [EnumMember] TemplateDocumentReviewActivityFormDocument = 145,
        [EnumMember] TemplateDocumentReviewActivityFormFolder = 146,
        [EnumMember] Undefined = 147,
        [EnumMember] UserInteraction = 148,
        /// <summary>
        /// ValidationActivity is 16 (CaptureValidationActivityForm), but ValidationActivityForm on
        /// the next line is the separate value 150, so the two names do not compare equal.
        /// </summary>
        [EnumMember] ValidationActivity = CaptureValidationActivityForm,
        [EnumMember] ValidationActivityForm = 150,
        [EnumMember] ValidationCaptureActivity = CaptureValidationActivityForm,
        [EnumMember] ValidationDocumentActivity = 152,
        [EnumMember] ValidationDocumentForm = 153,
        [EnumMember] ValidationException = 154,
        [EnumMember] ValidationFolderActivity = 155,
        [EnumMember] ValidationFolderForm = 156,
        [EnumMember] ValidationJob = 157,
        [EnumMember] ValidationPage = 158,
        [EnumMember] ValidationTab = 159,
        [EnumMember] VerificationActive = 160,
        /// <summary>
        /// VerificationActivity and VerificationCaptureActivity both equal
        /// CaptureVerificationActivityForm (21).
        /// </summary>
        [EnumMember] VerificationActivity = CaptureVerificationActivityForm,
        [EnumMember] VerificationCaptureActivity = CaptureVerificationActivityForm,
        [EnumMember] VerificationDocumentActivity = 163,
        [EnumMember] VerificationFolder = 164,
        [EnumMember] VerificationFolderActivity = 165,
        [EnumMember] VerificationPage = 166,
        [EnumMember] VerificationTab = 167,
        [EnumMember] ViewDocForm = 168,
        [EnumMember] WebFormsCapture = 169,
        [EnumMember] WorkFlowDesigner = 170,
        /// <summary>
        /// CaptureActivityForm (171) is unrelated to CaptureActivity (48); the values 171 to 180
        /// continue the decimal run.
        /// </summary>
        [EnumMember] CaptureActivityForm = 171,
        [EnumMember] CustomObjectFinderBulkFormTemplate = 172,
        [EnumMember] CustomUploadMessageBuilderTemplate = 173,
        [EnumMember] MobileForm = 174,
        [EnumMember] ObjectFinderForm = 175,
        [EnumMember] ProcessIntakeForm = 176,
        [EnumMember] TaskCompletionForm = 177,
        [EnumMember] UploadMessageBuilder = 178,
        [EnumMember] WebFormObjectFinderForm = 179,
        /// <summary>
        /// WebFormUploadMessageBuilder (180) ends the first decimal run; the run resumes at 181
        /// with MultiviewDocumentReview after the members valued 256, 1024 and 2048.
        /// </summary>
        [EnumMember] WebFormUploadMessageBuilder = 180,
        // Members the repositories (017, 037, 054) name.
        [EnumMember] DocumentTypeReviewForm = 256,
        /// <summary>
        /// DocumentTypeScanForm equals DocumentScan (0xD, 13); DocumentTypeReviewForm just above is
        /// 256, which is 0x100.
        /// </summary>
        [EnumMember]
        DocumentTypeScanForm = DocumentScan,
        /// <summary>
        /// FormTemplate is 1024 (0x400) and MFPScanActivity below is 2048 (0x800); these are the
        /// two largest values in the enum.
        /// </summary>
        [EnumMember] FormTemplate = 1024,
        [EnumMember] MFPScanActivity = 2048,
        /// <summary>
        /// MFPScanCNJ equals MFPScanCNJForm (0x23, 35), while ScanCNJ further down is its own value
        /// 185.
        /// </summary>
        [EnumMember]
        MFPScanCNJ = MFPScanCNJForm,
        [EnumMember]
        MFPTakeActivity = MFPTakeActivityForm,
        /// <summary>
        /// MFPWorkQueue equals MFPWorkQueueForm (0x22, 34).
        /// </summary>
        [EnumMember]
        MFPWorkQueue = MFPWorkQueueForm,
        /// <summary>
        /// MultiviewDocumentReview (181), MultiviewValidation (182) and MultiviewVerification (183)
        /// are new values that do not equal the ...ActivityMultiviewForm members; only
        /// MultiviewScanActivity equals ScanActivityMultiviewForm (27).
        /// </summary>
        [EnumMember] MultiviewDocumentReview = 181,
        [EnumMember]
        MultiviewScanActivity = ScanActivityMultiviewForm,
        [EnumMember] MultiviewValidation = 182,
        [EnumMember] MultiviewVerification = 183,
        [EnumMember] ProcessDataTemplate = 184,
        [EnumMember] ScanCNJ = 185,
        /// <summary>
        /// TakeActivityForm equals TakeActivity (4), as does NewActivity further down.
        /// </summary>
        [EnumMember]
        TakeActivityForm = TakeActivity,
        /// <summary>
        /// Validation (186) and ValidationForm (187) are separate from
        /// CaptureValidationActivityForm (16); Verification (188) and VerificationForm (189)
        /// likewise stand apart from CaptureVerificationActivityForm (21).
        /// </summary>
        [EnumMember] Validation = 186,
        [EnumMember] ValidationForm = 187,
        [EnumMember] Verification = 188,
        [EnumMember] VerificationForm = 189,
        [EnumMember] Code = 190,
        /// <summary>
        /// CreateNewJob is 191, distinct from CreateNewJobForm (0x5), CaptureCreateNewJob (288) and
        /// ScanCreateNewJob (298).
        /// </summary>
        [EnumMember] CreateNewJob = 191,
        [EnumMember] DocumentViewer = 192,
        [EnumMember] FormClass = 193,
        [EnumMember] FormXhtml = 194,
        [EnumMember] ResponsiveForm = 195,
        [EnumMember] TabletFormsBase = 196,
        [EnumMember] Acquisition = 197,
        [EnumMember] Query = 198,
        /// <summary>
        /// Multiview equals MultiviewForm (0xA, 10), as does Workspace at the end.
        /// </summary>
        [EnumMember]
        Multiview = MultiviewForm,
        [EnumMember] Indexing = 199,
        [EnumMember] DataVerification = 200,
        [EnumMember] DataReview = 201,
        [EnumMember] CaptureFormsDesigner = 202,
        [EnumMember] MobileCaptureDesigner = 203,
        /// <summary>
        /// From here the decimal run climbs to 320 and uses every number except 256, which
        /// DocumentTypeReviewForm already holds, and 310.
        /// </summary>
        [EnumMember]
        AdHocLink = 204,
        /// <summary>
        /// Basic equals SimpleMFPForm (0x21, 33).
        /// </summary>
        [EnumMember]
        Basic = SimpleMFPForm,
        [EnumMember]
        Batch = 205,
        [EnumMember]
        BatchClassDocReview = 206,
        [EnumMember]
        BatchClassIndividualDocReviewViaActivity = 207,
        [EnumMember]
        BatchList = 208,
        [EnumMember]
        BatchValidation = 209,
        [EnumMember]
        BatchVerification = 210,
        [EnumMember]
        CNJForm = 211,
        /// <summary>
        /// Capture (212) is a standalone value; none of the Capture... aliases equal it.
        /// </summary>
        [EnumMember]
        Capture = 212,
        [EnumMember]
        CaptureActivityScan = CaptureScanActivityForm,
        [EnumMember]
        CaptureCNJ = 213,
        [EnumMember]
        CaptureCNJMFP = 214,
        [EnumMember]
        CaptureCheckBoxVerification = 215,
        [EnumMember]
        CaptureComboBoxVerification = 216,
        /// <summary>
        /// CaptureCreateNewJob is assigned from NewJob, which is declared later; C# allows this
        /// forward reference because the values form no cycle, so both are 288.
        /// </summary>
        [EnumMember]
        CaptureCreateNewJob = NewJob,
        /// <summary>
        /// CaptureDocumentReview equals CaptureDocumentReviewForm (22), which makes six names share
        /// 22 with DocReviewQueue, DocumentReviewActivity, DocumentReviewCapture and
        /// CaptureDocumentReviewActivityForm.
        /// </summary>
        [EnumMember]
        CaptureDocumentReview = CaptureDocumentReviewForm,
        [EnumMember]
        CaptureFreeForm = 217,
        [EnumMember]
        CaptureIndexing = 218,
        [EnumMember]
        CaptureInsideProcess = 219,
        /// <summary>
        /// CaptureScanTakeActivity and CaptureActivityScan both equal CaptureScanActivityForm (23).
        /// </summary>
        [EnumMember]
        CaptureScanTakeActivity = CaptureScanActivityForm,
        [EnumMember]
        CaptureTextVerification = 220,
        /// <summary>
        /// CaptureValidation (16) and CaptureVerification (21) join ValidationActivity,
        /// ValidationCaptureActivity, ValidationProcessQueue and their verification counterparts on
        /// the capture activity form values.
        /// </summary>
        [EnumMember]
        CaptureValidation = CaptureValidationActivityForm,
        [EnumMember]
        CaptureVerification = CaptureVerificationActivityForm,
        [EnumMember]
        CaseAttachmentForm = 221,
        [EnumMember]
        CaseAttachmentMobileForm = 222,
        [EnumMember]
        CaseAttachmentMultiPageView = 223,
        [EnumMember]
        CaseAttachmentSubmittedView = 224,
        [EnumMember]
        CaseAttachmentTabletForm = 225,
        [EnumMember]
        CaseTextEntryForm = 226,
        [EnumMember]
        CaseTextMultiPageView = 227,
        [EnumMember]
        CaseTextSubmittedView = 228,
        [EnumMember]
        CustomCapture = 229,
        [EnumMember]
        DBBatch = 230,
        [EnumMember]
        DBBatchDocument = 231,
        [EnumMember]
        DBBatchFieldCapture = 232,
        [EnumMember]
        DBBatchFieldCaptureScan = 233,
        [EnumMember]
        DeviceCapture = 234,
        [EnumMember]
        DeviceCaptureForm = 235,
        [EnumMember]
        Dialog = 236,
        [EnumMember]
        DocReviewQueue = CaptureDocumentReviewForm,
        [EnumMember]
        DocumentExport = 237,
        [EnumMember]
        DocumentList = 238,
        /// <summary>
        /// DocumentReviewForm is its own value 239 and does not equal CaptureDocumentReviewForm
        /// (22).
        /// </summary>
        [EnumMember]
        DocumentReviewForm = 239,
        [EnumMember]
        DocumentTypeCapture = 240,
        [EnumMember]
        DocumentTypeDocumentReview = 241,
        [EnumMember]
        DocumentTypeValidation = 242,
        [EnumMember]
        DocumentTypeVerification = 243,
        [EnumMember]
        DocumentView = 244,
        [EnumMember]
        DocumentViewerScanControl = 245,
        [EnumMember]
        DordalixScanCreateNewJob = 246,
        [EnumMember]
        EntityForm = 247,
        [EnumMember]
        Error = 248,
        [EnumMember]
        ExceptionCaptureCheckBoxVeritification = 249,
        [EnumMember]
        ExceptionCaptureComboBoxVerification = 250,
        [EnumMember]
        ExceptionCaptureTextVerification = 251,
        [EnumMember]
        ExceptionCustomCapture = 252,
        [EnumMember]
        ExternalLink = 253,
        [EnumMember]
        FileBatch = 254,
        [EnumMember]
        FileBatchFieldCapture = 255,
        /// <summary>
        /// FilePDFBatch is 257 because 256 already belongs to DocumentTypeReviewForm;
        /// FileBatchFieldCapture just above is 255.
        /// </summary>
        [EnumMember]
        FilePDFBatch = 257,
        [EnumMember]
        FolderBatchFieldCapture = 258,
        [EnumMember]
        FolderBatchFieldCaptureScan = 259,
        [EnumMember]
        FolderPDFBatchFieldCapture = 260,
        [EnumMember]
        FolderTypeCapture = 261,
        [EnumMember]
        FolderTypeDocumentReview = 262,
        [EnumMember]
        FolderTypeExport = 263,
        [EnumMember]
        FolderTypeValidation = 264,
        [EnumMember]
        FolderTypeVerification = 265,
        [EnumMember]
        FtpImportScan = 266,
        [EnumMember]
        HotfolderScan = 267,
        [EnumMember]
        HtmlCapture = 268,
        [EnumMember]
        IndexMultiSelect = 269,
        [EnumMember]
        IndividualDocValidationViaActivity = 270,
        [EnumMember]
        IndividualDocVerificationViaActivity = 271,
        [EnumMember]
        Link = 272,
        /// <summary>
        /// LogOn equals LogOnForm (1), as does Logon near the end, which differs only in letter
        /// case.
        /// </summary>
        [EnumMember]
        LogOn = LogOnForm,
        [EnumMember]
        MFP = 273,
        [EnumMember]
        MFPCaptureDocumentReview = 274,
        [EnumMember]
        MFPCaptureScanTakeActivity = 275,
        [EnumMember]
        MFPCaptureValidation = 276,
        [EnumMember]
        MFPCaptureVerification = 277,
        [EnumMember]
        MFPForm = 278,
        [EnumMember]
        MFPFormPoint = 279,
        /// <summary>
        /// MFPScanCreateNewJob is 280, distinct from MFPScanCNJForm (35).
        /// </summary>
        [EnumMember]
        MFPScanCreateNewJob = 280,
        /// <summary>
        /// MFPScanTakeActivity equals MFPScanTakeActivityForm (0x24, 36), while
        /// MFPCaptureScanTakeActivity above is the separate value 275.
        /// </summary>
        [EnumMember]
        MFPScanTakeActivity = MFPScanTakeActivityForm,
        [EnumMember]
        MFPScannerJob = 281,
        [EnumMember]
        ManagedDocument = 282,
        [EnumMember]
        Mobile = 283,
        [EnumMember]
        MobileDocumentViewerScanControl = 284,
        [EnumMember]
        MobileError = 285,
        [EnumMember]
        MobileTabletForm = 286,
        [EnumMember]
        MultipleViewSummary = 287,
        /// <summary>
        /// NewActivity equals TakeActivity (4), but NewJob below is the new value 288, not
        /// CreateNewJobForm (5).
        /// </summary>
        [EnumMember]
        NewActivity = TakeActivity,
        [EnumMember]
        NewJob = 288,
        [EnumMember]
        NewMessage = 289,
        [EnumMember]
        PrintDocumentExceptionImprint = 290,
        [EnumMember]
        PrintMultipleDocumentExceptionImprint = 291,
        [EnumMember]
        PrintMultipleDocumentImprint = 292,
        /// <summary>
        /// Responsive is 293, distinct from ResponsiveForm (195).
        /// </summary>
        [EnumMember]
        Responsive = 293,
        [EnumMember]
        Results = 294,
        [EnumMember]
        RootWFOP = 295,
        [EnumMember]
        Runtime = 296,
        [EnumMember]
        Scan = 297,
        [EnumMember]
        ScanCreateNewJob = 298,
        [EnumMember]
        ScanForm = 299,
        [EnumMember]
        ScannerConfiguration = 300,
        [EnumMember]
        Search = 301,
        [EnumMember]
        SearchResults = 302,
        [EnumMember]
        SearchStart = 303,
        [EnumMember]
        SubWFOP = 304,
        [EnumMember]
        TabletCapture = 305,
        [EnumMember]
        TabletDocumentViewerScanControl = 306,
        [EnumMember]
        Task = 307,
        [EnumMember]
        TaskList = 308,
        [EnumMember]
        TaskProperty = 309,
        /// <summary>
        /// TemplateForm equals SimpleForm (6); the explicit numbers jump from TaskProperty (309) to
        /// 311, so 310 names no member.
        /// </summary>
        [EnumMember]
        TemplateForm = SimpleForm,
        [EnumMember]
        TouchDocumentViewerScanControl = 311,
        [EnumMember]
        TouchPdfViewerScanControl = 312,
        [EnumMember]
        TouchlessVerification = 313,
        [EnumMember]
        Unknown = 314,
        /// <summary>
        /// ValidationProcessQueue and VerificationProcessQueue equal the capture validation (16)
        /// and verification (21) activity forms.
        /// </summary>
        [EnumMember]
        ValidationProcessQueue = CaptureValidationActivityForm,
        [EnumMember]
        VerificationProcessQueue = CaptureVerificationActivityForm,
        /// <summary>
        /// WatchFolderBatch through WorkQueue take 315 to 318; WorkQueue (318) equals neither
        /// WorkQueueForm (0x2) nor MFPWorkQueueForm (34).
        /// </summary>
        [EnumMember]
        WatchFolderBatch = 315,
        [EnumMember]
        WatchFolderPDFBatch = 316,
        [EnumMember]
        WatchFolderTextBatch = 317,
        [EnumMember]
        WorkQueue = 318,
        /// <summary>
        /// SimpleFormType equals SimpleForm (6) and is the third name, after TemplateForm, to hold
        /// that value.
        /// </summary>
        [EnumMember]
        SimpleFormType = SimpleForm,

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
        Default = 319,

        /// <summary>
        /// Workspace (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Workspace = MultiviewForm,

        /// <summary>
        /// FindEntityInstance (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        FindEntityInstance = 320,
    }
}
