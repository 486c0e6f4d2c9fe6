namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The activity type enumerator for bitwise query filtering
    /// </summary>
    [DataContract]
    public enum ActivityType
    {
        /// <summary>
        /// No filtering on the activity type
        /// </summary>
        [EnumMember]
        None = -1,

        /// <summary>
        /// The activity type script
        /// </summary>
        [EnumMember]
        ScriptActivity,

        /// <summary>
        /// The activity type COM
        /// </summary>
        [EnumMember]
        ComActivity,

        /// <summary>
        /// The activity type manual
        /// </summary>
        [EnumMember]
        OrdinaryActivity,

        /// <summary>
        ///  The activity type integration 
        /// </summary>
        [EnumMember]
        TransactionalActivity = 4,

        /// <summary>
        ///  The activity type create new job 
        /// </summary>
        [EnumMember]
        CreateNewJobActivity,

        /// <summary>
        /// The activity type straight through 
        /// </summary>
        [EnumMember]
        StraightThroughActivity,

        /// <summary>
        /// The activity type .NET
        /// </summary>
        [EnumMember]
        DotNetActivity,

        /// <summary>
        /// The activity type web service 
        /// </summary>
        [EnumMember]
        WebServiceActivity,
        
        /// <summary>
        /// The create sub job activity 
        /// </summary>
        [EnumMember]
        CreateSubJobActivity,

        /// <summary>
        /// The XML activity
        /// </summary>
        [EnumMember]
        XmlActivity,

        /// <summary>
        /// The C-Sharp activity
        /// </summary>
        [EnumMember]
        CSharpActivity,

        /// <summary>
        /// The VB.NET activity
        /// </summary>
        [EnumMember]
        VBNetActivity,

        /// <summary>
        /// The Data access activty
        /// </summary>
        [EnumMember]
        DataAccessActivity,

        /// <summary>
        /// The Design activty
        /// </summary>
        [EnumMember]
        DesignActivity,

        /// <summary>
        /// The Sync activty
        /// </summary>
        [EnumMember]
        SynchronizationActivity,

        /// <summary>
        /// The Sleep activty
        /// </summary>
        [EnumMember]
        SleepActivity,

        /// <summary>
        /// The Job Owner activty
        /// </summary>
        [EnumMember]
        JobOwnerActivity,

        /// <summary>
        /// The Job Variable Info activty
        /// </summary>
        [EnumMember]
        JobVariableInfoActivity,

        /// <summary>
        /// The Resouce Info activty
        /// </summary>
        [EnumMember]
        ResourceInfoActivity,

        /// <summary>
        /// The Event activty
        /// </summary>
        [EnumMember]
        EventActivity,

        /// <summary>
        /// The Extraction activty
        /// </summary>
        [EnumMember]
        ExtractionCaptureActivity = 25,

        /// <summary>
        /// The Separation and Classification activty
        /// </summary>
        [EnumMember]
        SeparationClassificationCaptureActivity,

        /// <summary>
        /// The PDF Generation activity
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        PDFGenerationActivity = 28,

        /// <summary>
        /// The Scan activty
        /// </summary>
        [EnumMember]
        ScanCaptureActivity ,

        /// <summary>
        /// The Revaidation activty
        /// </summary>
        [EnumMember]
        ValidationCaptureActivity,

        /// <summary>
        /// The Data Verification activty
        /// </summary>
        [EnumMember]
        VerificationCaptureActivity,

        /// <summary>
        /// The Data Entry activty
        /// </summary>
        [EnumMember]
        DocumentReviewCaptureActivity,

        /// <summary>
        /// The Image Processing activty
        /// </summary>
        [EnumMember]
        ImageProcessingCaptureActivity = 108,

        /// <summary>
        /// The Composite activty
        /// </summary>
        [EnumMember]
        CompositeCaptureActivity = 109,

        /// <summary>
        /// The Export activty
        /// </summary>
        [EnumMember]
        ExportCaptureActivity = 122,

        /// <summary>
        /// The GarroTix Sign Documents activty
        /// </summary>
        [EnumMember]
        GarrotixSignDocumentsActivity,

        /// <summary>
        /// The CCM Compose activty
        /// </summary>
        [EnumMember]
        CCMComposeActivity,

        /// <summary>
        /// The CCM Distribute activty
        /// </summary>
        [EnumMember]
        CCMDistributeActivity,

        /// <summary>
        /// Embedded Through activty
        /// </summary>
        [EnumMember]
        EmbeddedStraightThrough,

        /// <summary>
        /// The CCM Pack activty
        /// </summary>
        [EnumMember]
        CCMPackActivity,

        /// <summary>
        /// The Document Conversion activty
        /// </summary>
        [EnumMember]
        DocumentConversionActivity,

        /// <summary>
        /// The Image (Pixel) quality analysis
        /// </summary>
        [EnumMember]
        ImageQualityAnalysisCaptureActivity,

        /// <summary>
        /// The AIS Document Submission
        /// </summary>
        [EnumMember]
        AutoStoreDocumentSubmissionActivity,

        /// <summary>
        /// Complex Variable
        /// </summary>
        [EnumMember]
        ComplexVariableActivity,

        /// <summary>
        /// Condition
        /// </summary>
        [EnumMember]
        ConditionActivity,

        /// <summary>
        /// The Bar code and Patch code detectation activty
        /// </summary>
        [EnumMember]
        BarcodePatchcodeDetection,

        /// <summary>
        /// The OCR activty
        /// </summary>
        [EnumMember]
        OCRActivity = 155,

        /// <summary>
        /// The Datalist Activity
        /// </summary>
        [EnumMember]
        DataListActivity,

        /// <summary>
        /// The Azure Blob Storage Import
        /// </summary>
        [EnumMember]
        AzureBlobStorageImport = 158,

        /// <summary>
        /// The Azure Blob Storage Export
        /// </summary>
        [EnumMember]
        AzureBlobStorageExport,
        [EnumMember]
        RunEmbeddedProcess = 160,
        [EnumMember]
        Artificial = 161,
        [EnumMember]
        Bridge = 162,
        [EnumMember]
        SwitchBlock = 163,
        [EnumMember]
        DataMatch = 164,
        [EnumMember]
        WorkType = 165,
        [EnumMember]
        DMS = 166,
        [EnumMember]
        Messaging = 167,
        [EnumMember]
        StraightThrough = StraightThroughActivity,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AbstractLoad = 256,
        [EnumMember]
        AbstractTransportation = 512,
        [EnumMember]
        AbstractUnload = 1024,
        [EnumMember]
        AllActivities = 2048,
        [EnumMember]
        Ato = 4096,
        [EnumMember]
        BaggageHandling = 8192,
        [EnumMember]
        Boarding = 16384,
        [EnumMember]
        Break = 32768,
        [EnumMember]
        Calculation = 168,
        [EnumMember]
        CaptureValueActivity = 169,
        [EnumMember]
        CargoHandling = 170,
        [EnumMember]
        Catering = 171,
        [EnumMember]
        Cleaning = 172,
        [EnumMember]
        CrewTransport = 175,
        [EnumMember]
        Custom = 176,
        [EnumMember]
        Dat = 177,
        [EnumMember]
        DataChange = 178,
        [EnumMember]
        Deboarding = 179,
        [EnumMember]
        Decision = 180,
        [EnumMember]
        Deicing = 181,
        [EnumMember]
        Delay = 182,
        [EnumMember]
        EndProcess = 183,
        [EnumMember]
        Equipment = 184,
        [EnumMember]
        Fueling = 186,
        [EnumMember]
        InboundArrival = 187,
        [EnumMember]
        InboundLoad = 188,
        [EnumMember]
        InboundUnload = 189,
        [EnumMember]
        Inspection = 190,
        [EnumMember]
        Lavatory = 191,
        [EnumMember]
        MailHandling = 192,
        [EnumMember]
        Maintenance = 193,
        [EnumMember]
        Meeting = 194,
        [EnumMember]
        Normal = None,
        [EnumMember]
        OpenPropertiesAutomatic = 197,
        [EnumMember]
        OpenPropertiesManual = 198,
        [EnumMember]
        PassengerAssistance = 199,
        [EnumMember]
        Pushback = 200,
        [EnumMember]
        Scheduled = 201,
        [EnumMember]
        ScheduledClose = 202,
        [EnumMember]
        ScheduledDelete = 203,
        [EnumMember]
        ScheduledOpenProperty = 204,
        [EnumMember]
        StandBy = 205,
        [EnumMember]
        SystemInvoked = 206,
        [EnumMember]
        SystemInvokedClose = 207,
        [EnumMember]
        SystemInvokedDelete = 208,
        [EnumMember]
        SystemInvokedOpenProperty = 209,
        [EnumMember]
        Towing = 210,
        [EnumMember]
        Training = 211,
        [EnumMember]
        Travel = 212,
        [EnumMember]
        TugTransportation = 213,
        [EnumMember]
        Undefined = 214,
        [EnumMember]
        Water = 215,
        [EnumMember]
        AI = 32769,
        [EnumMember]
        Action = 32770,
        [EnumMember]
        CallMap = 32771,
        [EnumMember]
        CustomService = 32773,
        [EnumMember]
        DA = 32774,
        [EnumMember]
        DotNetScript = 32777,
        [EnumMember]
        Gateway = 32778,
        [EnumMember]
        Key = 32781,
        [EnumMember]
        MapSubJob = 32782,
        [EnumMember]
        SubMap = 32785,
        [EnumMember]
        View = 32786,
        [EnumMember]
        ValidationTask = 32788,
        [EnumMember]
        IndexingTask = 32789,
        [EnumMember]
        QuestionnaireTask = 32790,
        [EnumMember]
        ClassificationTask = 32791,
        [EnumMember]
        DependantProcessTask = 32792,
        [EnumMember]
        ScriptTask = 32793,
        [EnumMember]
        HumanTaskExternal = 32794,
        [EnumMember]
        DataExtractionTask = 32795,
        [EnumMember]
        CustomTask = 32796,
        [EnumMember]
        DocumentScanTask = 32797,
        [EnumMember]
        KtmTask = 32798,
    }

    /// <summary>
    /// The activity type filters bitflags enum
    /// </summary>
    [Flags]
    [DataContract]
    public enum ActivityTypeFilters
    {
        /// <summary>
        /// No filtering on the activity type
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Hide the manual instruction activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualOrdinary = 1 << 0,

        /// <summary>
        /// Hide the manual COM activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualCom = 1 << 1,

        /// <summary>
        /// Hide the manual script activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualScript = 1 << 2,

        /// <summary>
        /// Hide the manual create new job activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualCreateNewJob = 1 << 3,

        /// <summary>
        /// Hide the manual .NET activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualDotNet = 1 << 4,

        /// <summary>
        /// Hide the manual web service activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualWebService = 1 << 5,

        /// <summary>
        /// Hide the manual C# activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualCSharp = 1 << 6,

        /// <summary>
        /// Hide the manual VB.NET activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualVBNet = 1 << 7,

        /// <summary>
        /// Hide the manual adhoc instruction activities in the queue
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling of Adhoc", Justification = "This is Adhoc type")]
        FilterManualAdhoc = 1 << 8,

        /// <summary>
        /// Hide the manual mobile activities in the queue
        /// </summary>
        [EnumMember]
        FilterManualMobile = 1 << 9,

        /// <summary>
        /// Hide the manual alert tasks in the queue
        /// </summary>
        [EnumMember]
        FiltersManualAlertTask = 1 << 10,

        /// <summary>
        /// Hide the manual document review activities in the queue
        /// </summary>
        [EnumMember]
        FiltersManualDocumentReviewCapture = 1 << 11,

        /// <summary>
        /// Hide the manual revaidation activities in the queue
        /// </summary>
        [EnumMember]
        FiltersManualValidationCapture = 1 << 12,

        /// <summary>
        /// Hide the manual verification activities in the queue
        /// </summary>
        [EnumMember]
        FiltersManualVerificationCapture = 1 << 13,

        /// <summary>
        /// Hide the manual Scan activities in the queue
        /// </summary>
        [EnumMember]
        FiltersManualScanCapture = 1 << 14,

        /// <summary>
        /// Every manual activity type is filtered out of the queue
        /// </summary>
        [EnumMember]
        FilterAllManualActivities = 1 << 15,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AllActivities = None,
        [EnumMember]
        AllManual = FilterAllManualActivities,
        [EnumMember]
        ApprovalActivity = FilterManualCSharp,
        [EnumMember]
        Automatic = 524288,
        [EnumMember]
        AutomaticActivity = FilterManualOrdinary,
        [EnumMember]
        Calculation = 2097152,
        [EnumMember]
        Data = 4194304,
        [EnumMember]
        DataChange = 8388608,
        [EnumMember]
        Decision = 16777216,
        [EnumMember]
        Delay = 33554432,
        [EnumMember]
        DocumentAutomationActivity = FilterManualAdhoc,
        [EnumMember]
        DocumentDeliveryActivity = FilterManualMobile,
        [EnumMember]
        Event = 268435456,
        [EnumMember]
        ExchangeIntegrationActivity = FiltersManualValidationCapture,
        [EnumMember]
        ExternalEvent = 1073741824,
        [EnumMember]
        FormsProcessingActivity = FiltersManualAlertTask,
        [EnumMember]
        ManualActivity = FilterManualCom,
        [EnumMember]
        PdfActionActivity = FiltersManualScanCapture,
        [EnumMember]
        PdfGenerationActivity = FiltersManualVerificationCapture,
        [EnumMember]
        PostProcessingTriggerActivity = FilterManualCreateNewJob,
        [EnumMember]
        ProcessingActivity = FilterManualWebService,
        [EnumMember]
        RenderingActivity = FilterManualDotNet,
        [EnumMember]
        ReportingActivity = FilterManualVBNet,
        [EnumMember]
        Route = 1073741833,
        [EnumMember]
        RouteToBusinessAppDataGroup = 1073741834,
        [EnumMember]
        RouteToContentSourceGroup = 1073741835,
        [EnumMember]
        RouteToPatternGroup = 1073741836,
        [EnumMember]
        RouteToUserGroup = 1073741837,
        [EnumMember]
        Script = 1073741838,
        [EnumMember]
        WebServiceActivity = FiltersManualDocumentReviewCapture,
        [EnumMember]
        WorkAssignmentActivity = FilterManualScript,
        [EnumMember]
        WorkbasketRouteToUser = 1073741841,
        [EnumMember]
        AllWorkAssignableActivities = FilterAllManualActivities,
        [EnumMember]
        ShowDelayPendingActivities = 1073741843,
        [EnumMember]
        ShowManualPendingActivities = 1073741844,
        [EnumMember]
        Client = 1073741845,
    }
}
