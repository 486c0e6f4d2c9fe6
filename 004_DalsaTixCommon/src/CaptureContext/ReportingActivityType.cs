using System.Security;

namespace DalsaTix.Common.CaptureContext
{
  /// <summary>
  /// Reporting Activity Type.
  /// Explicit numbers should be used, as SQL scripts use them
  /// </summary>
  [SecuritySafeCritical]
  public enum ReportingActivityType
  {
  	/// <summary>
    /// Represents reporting activity type scan client
    /// </summary>
  	ScanClient = 0,
		/// <summary>
    /// Represents reporting activity type scan activity
    /// </summary>
		ScanActivity = 1,
		/// <summary>
    /// Represents reporting activity type validation activity
    /// </summary>
		ValidationActivity = 2,
		/// <summary>
    /// Represents reporting activity type verification activity
    /// </summary>
		VerificationActivity = 3,
		/// <summary>
    /// Represents reporting activity type document review activity
    /// </summary>
		DocumentReviewActivity = 4,
		/// <summary>
    /// Represents reporting activity type dordalix activity
    /// </summary>		
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification ="DORDALIX is Galtarix component")]
		DordalixActivity = 5,
		/// <summary>
    /// Represents reporting activity type no activity
    /// </summary>
		NoActivity = 6,
		/// <summary>
    /// Represents reporting activity type import service
    /// </summary>
    ImportService = 7,
		/// <summary>
    /// Represents reporting activity type export service
    /// </summary>
		ExportService = 8,
		/// <summary>
    /// Represents reporting activity type transfer server
    /// </summary>
		TransferServer = 9,
		/// <summary>
    /// Represents reporting activity type separation classification
    /// </summary>
		SeparationClassification = 10,
		/// <summary>
    /// Represents reporting activity type extraction activity
    /// </summary>
		Extraction = 11,
		/// <summary>
    /// Represents reporting activity type image processing
    /// </summary>
		ImageProcessing = 12,
		/// <summary>
    /// Represents reporting activity type pdf generation
    /// </summary>
    PdfGeneration = 13,
    /// <summary>
    /// Represents reporting activity type online learning
    /// </summary>
    OnlineLearning=14,
    /// <summary>
    /// Represents reporting activity type document conversion
    /// </summary>
    DocumentConversion=15,
    /// <summary>
    /// Represents reporting activity type image quality analysis
    /// </summary>
    ImageQualityAnalysis = 16,
    Capture = 17,
    Export = 18,
    Notification = 19,
    OrchestrationAutomatic = 20,
    OrchestrationManual = 21,
    Validate = 22,
    ValidateCapture = 23,
    Classification = 24,
    Completed = 25,
    CreateDoc = 26,
    CreateFolder = 27,
    Custom = 28,
    DataExtraction = 29,
    DependantProcess = 30,
    DocumentScan = 31,
    DotNet = 32,
    HumanBatches = 33,
    HumanTaskExternal = 34,
    Indexing = 35,
    JobCreation = 36,
    KTM = 37,
    PendingBatch = 38,
    Questionnaire = 39,
    QuestionnaireIndexing = 40,
    Script = 41,
    Suspended = 42,
    Validation = ValidationActivity,
    ScanCreateNewJob = 44,
  }
}
