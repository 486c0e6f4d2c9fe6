/*
 * Names the kinds of activity, service and task that the rest of the code can report. Each name is
 * given a fixed number. Several names are aliases that share a value with an earlier member.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Activity type
    /// </summary>
    public enum ActivityType
    {
        /// <summary>
        /// Scan client activity
        /// </summary>
        ScanClient = 0,
        /// <summary>
        /// Scan activity
        /// </summary>
        ScanActivity = 1,
        /// <summary>
        /// Validation activity
        /// </summary>
        ValidationActivity = 2,
        /// <summary>
        /// Verification activity
        /// </summary>
        VerificationActivity = 3,
        /// <summary>
        /// Document review activity
        /// </summary>
        DocumentReviewActivity = 4,
        /// <summary>
        /// DORDALIX activity
        /// </summary>
        DordalixActivity = 5,
        /// <summary>
        /// None
        /// </summary>
        NoActivity = 6,
        /// <summary>
        /// Import service
        /// </summary>
        ImportService = 7,
        /// <summary>
        /// Export service
        /// </summary>
        ExportService = 8,
        /// <summary>
        /// Transfer server
        /// </summary>
        TransferServer = 9,
        /// <summary>
        /// From here on each member has an explicit value. A new member added without a value would
        /// take the previous value plus one, so after Classification it would get 11 and clash with
        /// Extraction.
        /// </summary>
        Classification = 10,
        Extraction = 11,
        NewScanningAndExtraction = 12,
        DocumentProcessingActivity = 13,
        Session = 14,
        DsGetDocument = 15,
        /// <summary>
        /// Unknown is -1 but sits between 15 and 16. Every member after it sets its own value, so
        /// its position changes no numbers.
        /// </summary>
        Unknown = -1,
        DataCapture = 16,
        DordalixImport = 17,
        Import = 18,
        EvaluateValidationRules = 19,
        ActivityClassification = 20,
        BatchRetrieval = 21,
        CreateDoc = 22,
        CreateFolder = 23,
        Indexing = 24,
        OCRCorrection = 25,
        SDK = 26,
        /// <summary>
        /// Scan has the same value as ScanActivity, which is 1. Enum.ToString on 1 may return
        /// either name, so compare values, not names.
        /// </summary>
        Scan = ScanActivity,
        Validation = ValidationActivity,
        /// <summary>
        /// No member has the value 27 or 28. Casting either number to ActivityType gives a value
        /// with no name.
        /// </summary>
        Action = 29,
        Gateway = 30,
        Key = 31,
        View = 32,
        PreSubmit = 33,
        Capture = 34,
        LearningQuestionnaire = 35,
        Process = 36,
        HumanBatches = 37,
        Custom = 38,
        ScriptTask = 39,
        Completed = 40,
        DataExtractionTask = 41,
        HumanTaskExternal = 42,
        Suspended = 43,
        DocumentScanTask = 44,
        KTM = 45,
        QuestionnaireIndexing = 46,
        ImportExport = 47,
        ValidateUpdateFolderDocument = 48,
        TransferLinkedServer = 49,
        DocumentExport = 50,
        Reporting = 51,
        INCOMING_DOCUMENTS = 52,
        ActivityTypeRescan = 53,
        Form = 54,
        /// <summary>
        /// Verification and DocumentReview are aliases for 3 and 4, in the same way as Scan and
        /// Validation.
        /// </summary>
        Verification = VerificationActivity,
        DocumentReview = DocumentReviewActivity,
        /// <summary>
        /// No member has the value 55 or 56.
        /// </summary>
        CaptureInitialization = 57,
        FormOutput = 58,
    }
}
