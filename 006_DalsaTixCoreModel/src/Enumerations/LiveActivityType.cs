/*
 * Describes what happens when an activity is scheduled, as a [Flags] enum whose values can be
 * tested bit by bit. The members up to ManualMobile are single bits, but many later values combine
 * or reuse bits. The capture and script kinds from 131073 carry the AutoXml bit plus low bits, and
 * a block from 1073741825 adds bit 1073741824 to a small count. A test with HasFlag or & can
 * therefore be true for members that only share a bit, and only comparing whole values tells such
 * kinds apart.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Live activity type - What happens when this activity is scheduled
    /// </summary>
    [Flags]
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification = "Even though this is a bitwise flag enum, LiveActivityType should not be plural")]
    public enum LiveActivityType
    {
        /// <summary>
        /// None is 0, the default, and has no bits set, so HasFlag(None) is true for every value.
        /// </summary>
        [EnumMember]
        [Description("None")]
        None = 0,

        #region Manual based activity types

        /// <summary>
        /// The manual kinds in this region take the single bits 1, 2, 4 and 8.
        /// </summary>
        [EnumMember]
        [Description("Manual Ordinary")]
        ManualOrdinary = 1,

        [EnumMember]
        [Description("Manual Com")]
        ManualCom = 2,

        [EnumMember]
        [Description("Manual Script")]
        ManualScript = 4,

        [EnumMember]
        [Description("Manual Create New Job")]
        ManualCreateNewJob = 8,

        #endregion

        #region Auto based activity types
        /// <summary>
        /// The auto kinds in this region take the single bits 16 through 512, ending with
        /// StraightThrough at 256 and EmbeddedStraightThrough at 512.
        /// </summary>
        [EnumMember]
        [Description("Auto Com")]
        AutoCom = 16,

        [EnumMember]
        [Description("Auto Script")]
        AutoScript = 32,

        [EnumMember]
        [Description("Auto Transactional")]
        AutoTransactional = 64,

        [EnumMember]
        [Description("Auto Create New Job")]
        AutoCreateNewJob = 128,

        [EnumMember]
        [Description("Straight Through")]
        StraightThrough = 256,

        [EnumMember]
        [Description("Embedded Straight Through")]
        EmbeddedStraightThrough = 512,

        #endregion

        /// <summary>
        /// ManualDotNet and ManualWebService are the single bits 1024 and 2048.
        /// </summary>
        [EnumMember]
        [Description("Manual DotNet")]
        ManualDotNet = 1024,

        [EnumMember]
        [Description("Manual WebService")]
        ManualWebService = 2048,

        [EnumMember]
        [Description("Auto DotNet")]
        AutoDotNet = 4096,

        /// <summary>
        /// Same value as AutoDotNet, 4096, so any test matches both names. ConcurrentAccess shares
        /// 8192 with AutoWebService in the same way.
        /// </summary>
        [EnumMember]
        [Description("Sequential Assignment")]
        SequentialAssignment = 4096,

        [EnumMember]
        [Description("Auto Web Service")]
        AutoWebService = 8192,

        [EnumMember]
        [Description("Concurrent Access")]
        ConcurrentAccess = 8192,

        /// <summary>
        /// AdvWorkflowRulesOn (16384) and AutoCreateNewSubJob (32768) together make
        /// AwrCreateSubJob, 49152.
        /// </summary>
        [EnumMember]
        [Description("Advanced Workflow Rules On")]
        AdvWorkflowRulesOn = 16384,

        [EnumMember]
        [Description("Auto Create New Sub Job")]
        AutoCreateNewSubJob = 32768,

        [EnumMember]
        [Description("Manual Xml")]
        ManualXml = 65536,

        /// <summary>
        /// AutoXml is the bit 131072, and every value from 131073 to 131101 below also contains it.
        /// </summary>
        [EnumMember]
        [Description("Auto Xml")]
        AutoXml = 131072,

        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling of Adhoc", Justification = "This is Adhoc type")]
        [EnumMember]
        [Description("Manual Adhoc")]
        ManualAdhoc = 262144,

        /// <summary>
        /// ManualMobile is 524288, and DocumentDeliveryActivity is an alias of it.
        /// </summary>
        [EnumMember]
        [Description("Manual Mobile")]
        ManualMobile = 524288,

        /// <summary>
        /// 131073 is 131072 + 1, the bits of AutoXml and ManualOrdinary, so HasFlag(AutoXml) and
        /// HasFlag(ManualOrdinary) are both true for it. AutoCSharp, 131074, carries AutoXml and
        /// ManualCom.
        /// </summary>
        [EnumMember]
        [Description("Manual CSharp")]
        ManualCSharp = 131073,

        [EnumMember]
        [Description("Auto CSharp")]
        AutoCSharp = 131074,

        /// <summary>
        /// 131075 is AutoXml plus 3, so it also contains both ManualOrdinary and ManualCom.
        /// </summary>
        [EnumMember]
        [Description("Manual VBNet")]
        ManualVBNet = 131075,

        [EnumMember]
        [Description("Auto VBNet")]
        AutoVBNet = 131076,

        [EnumMember]
        [Description("Auto Data Access")]
        AutoDataAccess = 131077,

        [EnumMember]
        [Description("Auto Design")]
        AutoDesign = 131078,

        [EnumMember]
        [Description("Auto Synch")]
        AutoSynch = 131079,

        [EnumMember]
        [Description("Auto Sleep")]
        AutoSleep = 131080,

        [EnumMember]
        [Description("Auto Job Owner")]
        AutoJobOwner = 131081,

        [EnumMember]
        [Description("Auto Get Job Variable Node")]
        AutoGetJobVariableNode = 131082,

        [EnumMember]
        [Description("Auto Bam")]
        AutoBam = 131083,

        [EnumMember]
        [Description("Auto Resource Info")]
        AutoResInfo = 131084,

        [EnumMember]
        [Description("Auto Extraction Capture")]
        AutoExtractionCapture = 131085,

        [EnumMember]
        [Description("Auto Separation Classification Capture")]
        AutoSeparationClassificationCapture = 131086,

        [EnumMember]
        [Description("Auto Online Learning Capture")]
        AutoOnlineLearningCapture = 131087,

        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [EnumMember]
        [Description("Auto PDF Generation Capture")]
        AutoPDFGenerationCapture = 131088,

        [EnumMember]
        [Description("Manual Scan Capture")]
        ManualScanCapture = 131089,

        [EnumMember]
        [Description("Manual Validation Capture")]
        ManualValidationCapture = 131090,

        [EnumMember]
        [Description("Manual Verification Capture")]
        ManualVerificationCapture = 131091,

        [EnumMember]
        [Description("Manual Document Review Capture")]
        ManualDocumentReviewCapture = 131092,

        [EnumMember]
        [Description("Manual ImageProcessing Capture")]
        AutoImageProcessingCapture = 131093,

        [EnumMember]
        [Description("Manual Composite Capture")]
        AutoCompositeCapture = 131094,

        [EnumMember]
        [Description("Manual GarroTix Sign Documents")]
        ManualGarrotixSignDocumentsActivity = 131095,

        [EnumMember]
        [Description("Manual KCM Compose and Sign Activity")]
        ManualCCMComposeActivity = 131096,

        [EnumMember]
        [Description("Manual KCM Distribute Activity")]
        ManualCCMDistributeActivity = 131097,

        [EnumMember]
        [Description("Manual Document Conversion Activity")]
        AutoDocumentConversionCapture = 131098,

        [EnumMember]
        [Description("Auto Image QualityAnalysis Capture")]
        AutoImageQualityAnalysisCapture = 131099,

        [EnumMember]
        [Description("Barcode Patchcode Detection")]
        BarcodePatchcodeDetection = 131100,

        /// <summary>
        /// 131101 is AutoXml plus 29 (16 + 8 + 4 + 1), so it also holds the AutoCom,
        /// ManualCreateNewJob, ManualScript and ManualOrdinary bits.
        /// </summary>
        [EnumMember]
        [Description("OCR")]
        AutoOCRActivity = 131101,

        /// <summary>
        /// AlertTask is 1048576, the single bit above ManualMobile's 524288.
        /// FormsProcessingActivity and AlertActivity are aliases of it.
        /// </summary>
        [EnumMember]
        [Description("Alert Task")]
        AlertTask = 1048576,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        [Description("Manual Adhoc")]
        AdhocTask = ManualAdhoc,
        /// <summary>
        /// AneTransport, Arrival and the Ato members are the single bits 4194304, 16777216, and
        /// 33554432 through 134217728.
        /// </summary>
        [EnumMember]
        AneTransport = 4194304,
        [EnumMember]
        [Description("Manual CSharp")]
        ApprovalActivity = ManualCSharp,
        [EnumMember]
        Arrival = 16777216,
        [EnumMember]
        AtoDeparture = 33554432,
        [EnumMember]
        AtoLoad = 67108864,
        [EnumMember]
        AtoMove = 134217728,
        [EnumMember]
        [Description("Auto Design")]
        AutoDesignASP = AutoDesign,
        /// <summary>
        /// Automatic is 1073741825, which is bit 1073741824 plus 1, so it contains the
        /// ManualOrdinary bit. The block counts up from here to 1073741890. For example, Script,
        /// 1073741868, is that bit plus 44 and so holds the ManualScript, ManualCreateNewJob and
        /// AutoScript bits.
        /// </summary>
        [EnumMember]
        Automatic = 1073741825,
        /// <summary>
        /// AutomaticActivity equals ManualOrdinary, 1, not Automatic.
        /// </summary>
        [EnumMember]
        [Description("Manual Ordinary")]
        AutomaticActivity = ManualOrdinary,
        [EnumMember]
        AutomaticPoolBased = 1073741827,
        [EnumMember]
        Calculation = 1073741828,
        [EnumMember]
        DatLoadUnload = 1073741829,
        [EnumMember]
        DatMove = 1073741830,
        [EnumMember]
        Data = 1073741831,
        [EnumMember]
        DataChange = 1073741832,
        [EnumMember]
        Decision = 1073741833,
        [EnumMember]
        Delay = 1073741834,
        [EnumMember]
        Depart = 1073741835,
        [EnumMember]
        Dispatch = 1073741836,
        /// <summary>
        /// DocumentAutomationActivity, AdhocTask and AdhocActivity all equal ManualAdhoc, 262144.
        /// </summary>
        [EnumMember]
        [Description("Manual Adhoc")]
        DocumentAutomationActivity = ManualAdhoc,
        [EnumMember]
        [Description("Manual Mobile")]
        DocumentDeliveryActivity = ManualMobile,
        [EnumMember]
        EmbeddedProcess = 1073741839,
        [EnumMember]
        Equipment = 1073741840,
        [EnumMember]
        EquipmentReturn = 1073741841,
        [EnumMember]
        Event = 1073741842,
        [EnumMember]
        [Description("Manual Validation Capture")]
        ExchangeIntegrationActivity = ManualValidationCapture,
        [EnumMember]
        ExternalEvent = 1073741844,
        [EnumMember]
        [Description("Alert Task")]
        FormsProcessingActivity = AlertTask,
        [EnumMember]
        InboundArrive = 1073741846,
        [EnumMember]
        InboundDepart = 1073741847,
        [EnumMember]
        InboundDispatch = 1073741848,
        [EnumMember]
        InboundLoad = 1073741849,
        [EnumMember]
        InboundMove = 1073741850,
        [EnumMember]
        InboundUnload = 1073741851,
        [EnumMember]
        Load = 1073741852,
        [EnumMember]
        Manual = 1073741853,
        /// <summary>
        /// ManualActivity equals ManualCom, 2, while Manual is 1073741853.
        /// </summary>
        [EnumMember]
        [Description("Manual Com")]
        ManualActivity = ManualCom,
        [EnumMember]
        Move = 1073741855,
        [EnumMember]
        Notification = 1073741856,
        /// <summary>
        /// PDFActionActivity equals ManualScanCapture (131089), and PDFGenerationActivity below
        /// equals ManualVerificationCapture (131091).
        /// </summary>
        [EnumMember]
        [Description("Manual Scan Capture")]
        PDFActionActivity = ManualScanCapture,
        [EnumMember]
        [Description("Manual Verification Capture")]
        PDFGenerationActivity = ManualVerificationCapture,
        [EnumMember]
        [Description("Manual Create New Job")]
        PostProcessingTriggerActivity = ManualCreateNewJob,
        [EnumMember]
        [Description("Manual WebService")]
        ProcessingActivity = ManualWebService,
        /// <summary>
        /// RenderingActivity equals ManualDotNet, 1024, and takes its description.
        /// </summary>
        [EnumMember]
        [Description("Manual DotNet")]
        RenderingActivity = ManualDotNet,
        [EnumMember]
        [Description("Manual VBNet")]
        ReportingActivity = ManualVBNet,
        [EnumMember]
        Route = 1073741863,
        [EnumMember]
        RouteToBusinessAppDataGroup = 1073741864,
        [EnumMember]
        RouteToContentSourceGroup = 1073741865,
        [EnumMember]
        RouteToPatternGroup = 1073741866,
        [EnumMember]
        RouteToUserGroup = 1073741867,
        [EnumMember]
        Script = 1073741868,
        [EnumMember]
        ServerTask = 1073741869,
        [EnumMember]
        TugTransport = 1073741870,
        [EnumMember]
        Undefined = 1073741871,
        [EnumMember]
        Unload = 1073741872,
        [EnumMember]
        [Description("Manual Document Review Capture")]
        WebServiceActivity = ManualDocumentReviewCapture,
        [EnumMember]
        [Description("Manual Script")]
        WorkAssignmentActivity = ManualScript,
        [EnumMember]
        WorkPoolBased = 1073741875,
        [EnumMember]
        WorkbasketRouteToUser = 1073741876,
        /// <summary>
        /// 1073741877 is bit 1073741824 plus 53 (32 + 16 + 4 + 1), not the union of the other
        /// kinds.
        /// </summary>
        [EnumMember]
        ALL_CURRENT_ACTIVITIES = 1073741877,
        [EnumMember]
        [Description("Manual Adhoc")]
        AdhocActivity = ManualAdhoc,
        [EnumMember]
        [Description("Alert Task")]
        AlertActivity = AlertTask,
        [EnumMember]
        BlockStart = 1073741880,
        [EnumMember]
        Unknown = 1073741881,
        [EnumMember]
        Default = 1073741882,
        [EnumMember]
        ActionActivity = 1073741883,
        [EnumMember]
        Associate = 1073741884,
        // A create-sub-job activity under advanced workflow rules: 025 JobEvaluator tests a
        // combined activity type for these bits (all of them in UpdateNodeList, any of them for
        // an origin in ProcessOriginNode).
        [EnumMember]
        AwrCreateSubJob = AdvWorkflowRulesOn | AutoCreateNewSubJob,
        [EnumMember]
        ParallelSplit = 1073741886,
        /// <summary>
        /// Equals AwrCreateSubJob, 16384 | 32768 = 49152.
        /// </summary>
        [EnumMember]
        SparseAwrCreateSubJob = AwrCreateSubJob,
        [EnumMember]
        SplitActivity = 1073741888,
        [EnumMember]
        Validation = 1073741889,
        /// <summary>
        /// Equals Decision, 1073741833.
        /// </summary>
        [EnumMember]
        DecisionActivity = Decision,
        [EnumMember]
        LoopActivity = 1073741890,
    }
}
