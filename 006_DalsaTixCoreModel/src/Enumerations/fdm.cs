using System;
using DalsaTix.Core.Model.Enumerations;

using EnumMemberAttribute = System.Runtime.Serialization.EnumMemberAttribute;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Members carry no explicit values, so the numeric value of each is its position; data
    /// contract serialization writes the member name, but any stored or cast integer depends on
    /// this order.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
    public enum MFPReady
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        No,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MFPFriendly,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MFPOnly,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MFPOnlyNoPasswordRequired,
        // Members the repositories (017, 037, 054) name.
        Completions,
        DocumentFailure,
        DocumentFatalFailure,
        EnterUntilValid,
        Entire,
        None,
        NotReady,
        Phone,
        Ready,
        Resume,
        Start,
        SupportsNone,
        Suspend,
        Tablet,
        UI,
        ValidateUntilExit,
        Watch,
        WatchAndWait,
        Assigned,
        Completed,
        Definition,
        PartiallyReady,
        Yes,
    }

    /// <summary>
    /// Values follow declaration order: Inactive 0, Active 1, Removed 2; a default value is
    /// Inactive.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MachineStatus
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [System.ComponentModel.Description("Inactive")]
        Inactive,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [System.ComponentModel.Description("Active")]
        Active,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [System.ComponentModel.Description("Removed")]
        Removed,
        // Members the repositories (017, 037, 054) name.
        [System.ComponentModel.Description("Active")]
        Running = Active,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MapDocumentFormat
    {
        /// <summary>
        /// None is set to -1 so that the first real format, Rtf, still gets 0 by implicit
        /// numbering.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None=-1,
        // do not change the numbers
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rtf,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Html,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Xml,
    }    

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MappedItemType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseClassificationGroup,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseVariable,
        // Members the repositories (017, 037, 054) name.
        Category = UseClassificationGroup,
        ServerVariable = UseVariable,
        ProcessData = UseVariable,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MappedTargetType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Inline,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormField,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormVariable,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GlobalVariable,
    }

    /// <summary>
    /// UserName is 0 and therefore the default when no value is set.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MatchExistingUserToType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UserName,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EmailAddress,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MenuDirection
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Left,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Top,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Right,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Bottom,
    }

    /// <summary>
    /// Values are explicit, so they stay fixed even if the members are reordered.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageBoxType
    {
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Alert = 0,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Prompt = 1,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Confirmation = 2,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Toast = 3,
        Confirm = Confirmation,
    }

    /// <summary>
    /// A flags enum: each member is a single bit so several features combine with bitwise OR, e.g.
    /// SMTP | Mailbox | Folder is 0x02 | 0x10 | 0x20 = 0x32.
    /// </summary>
    [global::System.FlagsAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageConnectorFeatureBits
    {

        /// <summary>
        /// None is zero and therefore cannot be tested with HasFlag, which is always true for zero;
        /// test the whole value against None instead.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FOIP = 0x01,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SMTP = 0x02,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WS = 0x04,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Fax = 0x08,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Mailbox = 0x10,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Folder = 0x20,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VRS = 0x40,

        /// <summary>
        /// Evaluation sits at bit 16, well apart from the feature bits 0x01 to 0x40, so testing it
        /// never overlaps a feature; with everything set the value is 0x7F | 0x10000 = 0x1007F.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Evaluation = 0x00010000
    }

    /// <summary>
    /// Unknown comes first, so a default or uninitialised status reads as Unknown (0) rather than
    /// Running.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageConnectorPoolStatus
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Running,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NotRunning,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageFlowDirection
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Horizontal,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Vertical,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Centre,
    }

    /// <summary>
    /// UseOperationID is 0 and therefore the default when no value is set.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MethodNameGenerationMode
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseOperationID,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseHttpVerb,

        // The name the OpenAPI integrator gives the operation id mode.
        APIType = UseOperationID,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MilestoneScope
    {        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Process,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Case,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Job = Process,
        // Members the repositories (017, 037, 054) name.
        Global = Case,
        Local = Process,
    }

    /// <summary>
    /// This enum has no data contract attributes and relies on implicit numbering in declaration
    /// order, e.g. Bmp is 0 and Xlsx is 20; inserting a member shifts every later value.
    /// </summary>
    public enum MimeType
    {
        Bmp,
        Dicom,
        Doc,
        Docx,
        Email,
        Gif,
        Html,
        Jbig2,
        Jpeg,
        Jpeg2000,
        Message,
        Pcx,
        Pdf,
        Png,
        Rtf,
        Text,
        Tiff,
        /// <summary>
        /// Unknown lies in the middle of the list, not at zero, so a default MimeType value is Bmp,
        /// not Unknown.
        /// </summary>
        Unknown,
        Wmp,
        Xls,
        Xlsx,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MiniViewerPosition
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Left,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Right,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Above,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Below,
        MiniViewerBottomLabelLeft = Below,
        MiniViewerLeftLabelLeft = Left,
        MiniViewerRightLabelLeft = Right,
        MiniViewerTopLabelLeft = Above,
        TopLeft = MiniViewerTopLabelLeft,
    }

    /// <summary>
    /// This enum has no member with value zero, so Aztec, at position 0, is what a default
    /// MobileBarcodeTypes value holds.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Required")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification="Zero not required")]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MobileBarcodeTypes
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Aztec,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Codabar", Justification="This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Codabar,

        /// <summary>
        /// Code25 (also known as Code2of5) with Code25Interleaved
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code25,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code39,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code93,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code128,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataMatrix,
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "EAN", Justification = "Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EAN,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Pdf417,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        QR,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="UPC", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UPC,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum ModuleType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Server,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Client,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ClientLogOn,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ClientHome,
    }

    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NavigationMenuHeightWidthMode
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Custom,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Auto,
    }

    /// <summary>
    /// The members carry EnumMember but the enum itself has no DataContract attribute; values
    /// follow declaration order, with None at 0.
    /// </summary>
    public enum NextADObject
    {        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CommonName,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DomainComponent,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        OrganizationUnit,
        OrganizationalUnit,
    }

    /// <summary>
    /// None is the only member, so every value of this type is 0 unless an undefined integer is
    /// cast in.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nlp", Justification = "ok here")]
    public enum NlpEntitySubtype
    {
        None,
    }

    /// <summary>
    /// Values are explicit, with None at 0 as the default.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nlp", Justification = "ok here")]
    public enum NlpEntityType
    {
        None = 0,
        Person = 1,
        Location = 2,
        Organization = 3,
    }

    /// <summary>
    /// Values are explicit, so members can be reordered without changing stored numbers, but an
    /// existing number must not be reused for a different group.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeColorGroup
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ManualGeneral = 1,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ManualCapture = 2,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticGeneral = 3,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticCapture = 4,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticDotNet = 5,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticWebService = 6,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationMicrosoft = 7,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationKapow = 8,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationSignDoc = 9,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationCCM = 10,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is valid.")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationCmis = 11,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationHPTrim = 12,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationPerceptive = 13,

        /// <summary>
        /// Miscellaneous is 14 and IntegrationControlSuite follows at 15, so the numbers are not
        /// grouped by kind; take the next free number for new groups.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Miscellaneous = 14,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationControlSuite = 15,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CSharpScriptNode = 16,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaptureActivity = ManualCapture,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaptureEngineActivity = AutomaticCapture,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataAccessActivity = 19,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DesignActivity = 20,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNetActivity = 21,
        Applications = 22,
        _4_STEP_NODE = 23,
        migrated = 24,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StandardNodes = 25,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Production = 26,
        Automatic = AutomaticCapture,
    }

    /// <summary>
    /// A flags enum with int as its underlying type: each setting is one bit, e.g. HasStateOrigins
    /// | EvaluateScoreWhenActivityIsCompleted = 1 | 8 = 9.
    /// </summary>
    [global::System.FlagsAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeRuntimeSettings : int
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        HasStateOrigins = 1,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        HasEventMappings = 2,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EvaluateScoreWhenActivityBecomesAvailable = 4,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EvaluateScoreWhenActivityIsCompleted = 8,

        /// <summary>
        /// Bit 16 is the highest defined bit, so every defined combination stays in the range 0 to
        /// 31.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BranchingRuleXorType = 16,
        // Members the repositories (017, 037, 054) name.
        AVAILABLE_EVENT_PROCESSED = 32,
        BRANCHING_RULE_XOR = BranchingRuleXorType,
        BranchEvalXOR = BranchingRuleXorType,
        Logging = 256,
        MULTIPLE_STATE_NODE = HasStateOrigins,
        NodeVisitLog = HasStateOrigins,
        SCORING_EVALUATION_AVAILABLE = EvaluateScoreWhenActivityBecomesAvailable,
        SCORING_EVALUATION_COMPLETED = EvaluateScoreWhenActivityIsCompleted,
        ShouldEvaluateScoreWhenAvailable = EvaluateScoreWhenActivityBecomesAvailable,
        ShouldEvaluateScoreWhenCompleted = EvaluateScoreWhenActivityIsCompleted,
        evaulateScoreWhenAvailable = EvaluateScoreWhenActivityBecomesAvailable,
        evaulateScoreWhenCompleted = EvaluateScoreWhenActivityIsCompleted,
    }

    /// <summary>
    /// Active is 0, so a default NodeStatus value reads as Active.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeStatus
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Active,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Completed,
    }

    /// <summary>
    /// Values are explicit and are not contiguous: 31 is unused, 42 to 98 and 100 are unused, and
    /// CustomNode is 99. New kinds must take a value not already used so existing numbers keep
    /// their meaning.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeType
    {
        /// <summary>
        /// The Description text is the display name and may differ from the member name, e.g.
        /// OrdinaryActivity is shown as "Ordinary".
        /// </summary>
        [global::System.ComponentModel.Description("None")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        [global::System.ComponentModel.Description("Ordinary")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        OrdinaryActivity = 1,
        [global::System.ComponentModel.Description("Decision")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Decision = 2,
        [global::System.ComponentModel.Description("Embedded Process")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EmbeddedProcess = 3,
        [global::System.ComponentModel.Description("Library")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Library = 4,
        [global::System.ComponentModel.Description("Start Point")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StartPoint = 5,
        [global::System.ComponentModel.Description("End Point")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EndPoint = 6,
        [global::System.ComponentModel.Description("Script")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ScriptActivity = 7,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="COM", Justification="iOS is a technology platform")]
        [global::System.ComponentModel.Description("COM")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        COMActivity = 8,
        [global::System.ComponentModel.Description("Transactional")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TransactionalActivity = 9,
        [global::System.ComponentModel.Description("DotNet")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNetActivity = 10,
        [global::System.ComponentModel.Description("Web Service")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WebServiceActivity = 11,
        [global::System.ComponentModel.Description("Xml")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        XmlActivity = 12,
        [global::System.ComponentModel.Description("CSharp")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CSharpActivity = 13,
        [global::System.ComponentModel.Description("VBNet")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VBNetActivity = 14,
        [global::System.ComponentModel.Description("Create New Job")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreateNewJobActivity = 15,
        [global::System.ComponentModel.Description("Create Sub Job")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreateSubJobActivity = 16,
        [global::System.ComponentModel.Description("Data Access")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataAccessActivity = 17,
        [global::System.ComponentModel.Description("Design")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DesignActivity = 18,
        [global::System.ComponentModel.Description("Event")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EventActivity = 19,
        [global::System.ComponentModel.Description("Resource Info")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ResourceInfoActivity = 20,
        [global::System.ComponentModel.Description("Job Owner")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JobOwnerActivity = 21,
        [global::System.ComponentModel.Description("JobVariable Info")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JobVariableInfoActivity = 22,
        [global::System.ComponentModel.Description("Sleep")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SleepActivity = 23,
        [global::System.ComponentModel.Description("Synchronization")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SynchronizationActivity = 24,
        [global::System.ComponentModel.Description("Capture - Extraction")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExtractionCaptureActivity = 25,
        [global::System.ComponentModel.Description("Capture - Separation & Classification")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SeparationClassificationCaptureActivity = 26,
        [global::System.ComponentModel.Description("Capture - Scan")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ScanCaptureActivity = 27,
        [global::System.ComponentModel.Description("Capture - Validation")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ValidationCaptureActivity = 28,
        [global::System.ComponentModel.Description("Capture - Verification")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VerificationCaptureActivity = 29,
        [global::System.ComponentModel.Description("Capture - Document Review")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReviewCaptureActivity = 30,
        /// <summary>
        /// LoopActivity is 32; no member uses 31.
        /// </summary>
        [global::System.ComponentModel.Description("Loop")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LoopActivity = 32,
        [global::System.ComponentModel.Description("Expression")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExpressionActivity = 33,
        [global::System.ComponentModel.Description("SharePoint Create Site")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointCreateSite = 34,
        [global::System.ComponentModel.Description("SharePoint Create Folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointCreateFolder = 35,
        [global::System.ComponentModel.Description("SharePoint Add Item")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointAddItem = 36,
        [global::System.ComponentModel.Description("SharePoint Delete Item")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointDeleteItem = 37,
        [global::System.ComponentModel.Description("SharePoint UpLoader")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointUpLoader = 38,
        [global::System.ComponentModel.Description("SharePoint Move Item")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointMoveItem = 39,
        [global::System.ComponentModel.Description("SharePoint Get Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointGetDocument = 40,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification="For Now no change in method name")]
        [global::System.ComponentModel.Description("PDF Generation")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PDFGenerationActivity = 41,
        /// <summary>
        /// CustomNode is 99, separate from the runs of kinds on either side; BusinessRuleActivity
        /// carries on at 101.
        /// </summary>
        [global::System.ComponentModel.Description("Custom")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomNode = 99,
        [global::System.ComponentModel.Description("Business Rule")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BusinessRuleActivity = 101,
        [global::System.ComponentModel.Description("Email")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EmailActivity = 102,
        /// <summary>
        /// CustomerData is shown as "Supporting info".
        /// </summary>
        [global::System.ComponentModel.Description("Supporting info")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomerData = 103,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="RES", Justification="This is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Tful", Justification="This is ok")]
        [global::System.ComponentModel.Description("RESTful Service")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        RESTfulService = 104,
        /// <summary>
        /// DocumentGenerationActivity is shown as "Document Creation".
        /// </summary>
        [global::System.ComponentModel.Description("Document Creation")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentGenerationActivity = 105,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="CRM", Justification="This is ok")]
        [global::System.ComponentModel.Description("Dynamics CRM")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DynamicsCRM = 106,
        [global::System.ComponentModel.Description("Ready For Review")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ReadyForReview = 107,
        [global::System.ComponentModel.Description("Image Processing")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageProcessing = 108,
        [global::System.ComponentModel.Description("Composite")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Composite = 109,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="CMIS", Justification="This is ok")]
        [global::System.ComponentModel.Description("CMIS Get Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISGetDocument = 110,
        [global::System.ComponentModel.Description("Content Manager create folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TrimCreateFolder = 111,
        [global::System.ComponentModel.Description("Content Manager add document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TrimAddDocument = 112,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Add Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISAddDocument = 113,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Update Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISUpdateDocument = 114,
        [global::System.ComponentModel.Description("Content Manager get document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TrimGetDocument = 115,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="CMIS", Justification="This is ok")]
        [global::System.ComponentModel.Description("CMIS Create Folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISCreateFolder = 116,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Check In Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISCheckInDocument = 117,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Cancel Checkout Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISCancelCheckoutDocument = 118,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Find Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISFindDocument = 119,
        /// <summary>
        /// Here and in the next few members the attribute order differs from the rest of the enum;
        /// attribute order has no effect.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Exchange Server Get Attachments")]
        ExchangeServerGetAttachments = 120,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Capture Delete Node")]
        Delete = 121,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Capture Export Node")]
        Export = 122,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Dynamics AX")]
        DynamicsAX = 123,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Dynamics AX Search")]
        DynamicsAXSearch = 124,
        /// <summary>
        /// Display name and member name differ here: Kapow is shown as "RPA".
        /// </summary>
        [global::System.ComponentModel.Description("RPA")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Kapow = 125,
        [global::System.ComponentModel.Description("Transfer")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Transfer = 126,
        [global::System.ComponentModel.Description("Document State")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentState = 127,
        [global::System.ComponentModel.Description("Document Received")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReceived = 128,
        [global::System.ComponentModel.Description("Confirm Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ConfirmDocument = 129,
        /// <summary>
        /// AddJobDocument below and AddDocumentType here have similar display names but are
        /// distinct kinds with distinct values.
        /// </summary>
        [global::System.ComponentModel.Description("Add Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddDocumentType = 130,
        [global::System.ComponentModel.Description("Garrotix Sign Documents")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GarrotixSignDocuments = 131,
        /// <summary>
        /// CCMCompose and CCMDistribute are shown with the prefix KCM, and CCMPack below with TCM;
        /// code that looks up by display text must use these strings, not the member names.
        /// </summary>
        [global::System.ComponentModel.Description("KCM Compose")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMCompose = 132,
        [global::System.ComponentModel.Description("KCM Distribution")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMDistribute = 133,
        [global::System.ComponentModel.Description("Add Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddPerceptiveDocument = 134,
        [global::System.ComponentModel.Description("Get Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GetPerceptiveDocument = 135,
        [global::System.ComponentModel.Description("Update Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UpdatePerceptiveDocument = 136,
        [global::System.ComponentModel.Description("Delete Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DeletePerceptiveDocument = 137,
        [global::System.ComponentModel.Description("Find Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FindPerceptiveDocument = 138,
        [global::System.ComponentModel.Description("Create Perceptive Folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreatePerceptiveFolder = 139,
        [global::System.ComponentModel.Description("Check-In Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CheckInPerceptiveDocument = 140,
        [global::System.ComponentModel.Description("Cancel Check-out Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CancelCheckoutPerceptiveDocument = 141,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling of Adhoc", Justification="This is Adhoc type")]
        [global::System.ComponentModel.Description("Manual Adhoc")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ManualAdhoc = 142,
        [global::System.ComponentModel.Description("Alert Task")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AlertTask = 143,
        [global::System.ComponentModel.Description("TCM Pack")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMPack = 144,
        [global::System.ComponentModel.Description("Document Conversion")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentConversion = 145,
        [global::System.ComponentModel.Description("Image Quality Analysis")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageQualityAnalysis = 146,
        /// <summary>
        /// AutoStore is shown as "ControlSuite"; code that matches on display text must use that
        /// string.
        /// </summary>
        [global::System.ComponentModel.Description("ControlSuite")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutoStore = 147,
        [global::System.ComponentModel.Description("Mark Finished")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MarkFinished = 148,
        [global::System.ComponentModel.Description("Complex Variable")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ComplexVariable = 149,
        [global::System.ComponentModel.Description("Custom Service")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomServiceActivity = 150,
        [global::System.ComponentModel.Description("Activity Custom Group DesignType")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ActivityCustomServiceGroupDesignTimeType = 151,
        [global::System.ComponentModel.Description("Condition Activity")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ConditionActivity = 152,
        [global::System.ComponentModel.Description("Add Document to Document Set")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddJobDocument = 153,
        [global::System.ComponentModel.Description("Barcode Patchcode Detection")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BarcodePatchcodeDetection = 154,
        [global::System.ComponentModel.Description("OCR")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        OCRActivity = 155,
        [global::System.ComponentModel.Description("Data List")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataList = 156,
        [global::System.ComponentModel.Description("GenerativeAI")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GenerativeAI = 157,
        [global::System.ComponentModel.Description("Azure Blob Storage Import")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AzureBlobStorageImport = 158,
        [global::System.ComponentModel.Description("Azure Blob Storage Export")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AzureBlobStorageExport = 159,
        [global::System.ComponentModel.Description("Add To Rag Knowledge Base")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddToRagKnowledgeBase = 160,
        [global::System.ComponentModel.Description("Delete From Rag Knowledge Base")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DeleteFromRagKnowledgeBase = 161,
        [global::System.ComponentModel.Description("Search Rag Knowledge Base")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SearchRagKnowledgeBase = 162,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CalculationNode = 164,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Default = 165,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Manual = 166,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        System = 167,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Automatic = 168,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Comment = 169,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Agent = 170,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Product = 171,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Mobile = 172,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMComposeActivity = CCMCompose,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMDistributeActivity = CCMDistribute,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CSharpScriptNode = 173,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomServiceGroup = 174,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReviewCaptureActivityV2 = 175,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GetJobVariableActivity = 176,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageQualityAnalysisActivity = ImageQualityAnalysis,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Start = 177,
        // Members the repositories (017, 037, 054) name.
        Activity = 178,
        ActivityType = 179,
        ApprovalActivity = 180,
        ApprovalActivityView = 181,
        AutoEndActivity = 182,
        AutoStartActivity = 183,
        CSharpScriptActivity = 184,
        Call = 185,
        CaseActivityBegin = 186,
        CaseActivityBeginOrEnd = 187,
        CaseActivityEnd = 188,
        Chat = 189,
        ChatBotActivity = 190,
        Custom = 191,
        CustomServiceType = 192,
        CustomUserExtension3 = 193,
        DataCaptureActivity = 194,
        DecisionEndorsementDecision = 195,
        DocumentCaptureActivity = 196,
        DocumentReview = DocumentReviewCaptureActivity,
        Dummy = 198,
        Email = 200,
        Embedded = 201,
        EmbeddedProcessNode = 202,
        EndActivity = 203,
        EndorsementDecision = 204,
        EscalationActivity = 205,
        EscalationActivityView = 206,
        Fax = 207,
        FormActivityBegin = 208,
        FormActivityBeginOrEnd = 209,
        FormActivityEnd = 210,
        FormCaptureActivity = 211,
        FormWrapUpReview = 212,
        FormWrapUpReviewView = 213,
        Group = 214,
        IDPIntegration = 215,
        IntermediateActivityBegin = 216,
        IntermediateActivityBeginOrEnd = 217,
        IntermediateActivityEnd = 218,
        IntermediateMessage = 219,
        Invalid = 220,
        JobOwner = 221,
        LinkSendState = 224,
        LinkSendStateEnd = 225,
        LinkWaitState = 226,
        LinkWaitStateEnd = 227,
        LinkedProcess = 228,
        MapStart = 229,
        Message = 230,
        Milestone = 231,
        NormalData = ValidationCaptureActivity,
        NotificationActivity = 233,
        NotificationActivityView = 234,
        Open = 235,
        ParallelGateway = 236,
        Process = 237,
        Research = 238,
        ReviewActivity = 239,
        ReviewActivityView = 240,
        RoutingMerge = 241,
        SUBPROC = 242,
        Scan = ScanCaptureActivity,
        SendAndReceiveNode = 244,
        ServiceActivity = 245,
        ServiceActivityView = 246,
        Sms = 247,
        Social = 248,
        StartActivity = 249,
        StopActivity = 250,
        StopActivityView = 251,
        StoredProcedureNode = 252,
        SubProcess = 253,
        Subflow = 254,
        SurveyActivity = 255,
        SurveyActivityView = 256,
        TimerActivity = 257,
        TopLevelLink = 258,
        Undefined = 259,
        Unknown = 260,
        VBDotNetScriptActivity = 261,
        Voice = 262,
        WIPCustomExtended = 263,
        Web = 264,
        Work = 265,
        WorkQueue = 266,
        WorkStart = 267,
        BatchLog = 268,
        CreateMessage = 269,
        DispatchMessage = 270,
        ExportProcess = 271,
        ImportProcess = 272,
        KCMFetch = 273,
        KCMInsert = 274,
        KCMUpdate = 275,
        NotifyMessage = 276,
        SetTargetProcess = 277,
        SetTargetProcessInstance = 278,
        SetTargetProcessWork = 279,
        SignDataUpdate = 280,
        SignExecuteAction = 281,
        SignReleaseApproval = 282,
        WebServiceCall = 283,
        WebServiceWithEndPointCall = 284,
        WorkBasketCleanUpByDataLabel = 285,
        WorkBasketCleanUpByDataObject = 286,
        WorkBasketReset = 287,
        WorkBasketSave = 288,
        WorkBasketSaveByDataLabel = 289,
        WorkBasketSaveByDataObject = 290,
        BusinessRule = 291,
        ANC = 292,
        ActionItem = 293,
        ActiveDirectory = 294,
        ActivityNode = 295,
        AgilityRobot = 296,
        AssignSchedule = 297,
        Auto = 298,
        AutoIndexing = 299,
        AutoRecognize = 300,
        AutoTrain = 301,
        AzureFunction = 302,
        BDI = 303,
        BarcodeDetection = 304,
        BarcodePatchcodeDetectionActivity = 305,
        BarcodeRecognition = 306,
        Binarization = 307,
        BusinessRuleSync = 308,
        CancelActivity = 309,
        Capture = 310,
        Capture2 = 311,
        Capture3 = 312,
        CaptureActivity = 313,
        Classification = 314,
        ComObjectNode = 315,
        CompleteActivity = 316,
        CompleteJob = 317,
        CompositeActivity = 318,
        CompositeCapture = 319,
        ContentModel = 320,
        ContentVerifier = 321,
        ContrastAndNoiseRemoval = 322,
        CreateNewJob = 323,
        CreateSubJob = 324,
        DataAccess = 325,
        DecisionNode = 326,
        Delay = 327,
        Design = 328,
        DigitalSignatureValidator = 329,
        DocumentConversionActivity = 330,
        DocumentConverter = 331,
        DocumentCreation = 332,
        DocumentFormNode = 333,
        DocumentLanguageDetector = 334,
        DocumentSeparationClassification = 335,
        Docverifier = 336,
        DotNet = 337,
        DotNetScriptCS = 338,
        DotNetScriptVB = 339,
        Edit = 340,
        End = 341,
        EndNode = 342,
        Excel = 343,
        ExportService = 344,
        Extraction = 345,
        ExtractionActivity = 346,
        FormGeneration = 347,
        FormModuleNode = 348,
        FormNode = 349,
        FormSet = 350,
        HITNotification = 351,
        HITRouting = 352,
        HITSelection = 353,
        IfElse = 354,
        ImageCaptureActivity = 355,
        ImageProcessingActivity = 356,
        ImportData = 357,
        Index = 358,
        Job = 359,
        JobOwnerInfoActivity = 360,
        JoinSchedule = 361,
        KEL = 362,
        KTM = 363,
        LearningActivity = 364,
        LivsReader = 365,
        LivsVision = 366,
        MIEvaluation = 367,
        Machine = 368,
        ManualDocumentation = 369,
        Microservice = 370,
        MilestoneTask = 371,
        OCR = 372,
        Office = 373,
        Office365Auth = 374,
        Ordinary = OrdinaryActivity,
        OrientationAndScaling = 376,
        PDFGeneration = 377,
        PDFGenerationCaptureActivity = 378,
        PDFMerge = 379,
        Parallel = 380,
        PasswordChecker = 381,
        Payment = 382,
        Pdf = 383,
        PdfMetadataExtractor = 384,
        PdfUpdater = 385,
        PdfWatermarking = 386,
        Prediction = 387,
        ProcessInternal = 388,
        ProcessWeb = 389,
        Repository = 390,
        RestfulService = RESTfulService,
        ResumeOtherActivity = 391,
        ReviewCaptureDocumentActivity = DocumentReviewCaptureActivity,
        ReviewValidation = 393,
        RobotAdapter = 394,
        RoboticProcessAutomation = 395,
        RwfInvokeProcess = 396,
        SQLLookup = 397,
        ScanActivity = 398,
        Script = 399,
        ScriptTask = 400,
        SignDocuments = 401,
        Spider = 402,
        Splitter = 403,
        StartNode = 404,
        StartTimedEvent = 405,
        StickyNote = 406,
        StopEvent = 407,
        SubJobActivity = 408,
        Subsequence = 409,
        SurfaceNode = 410,
        SuspendActivity = 411,
        SuspendJob = 412,
        Switch = 413,
        SyncActivity = 414,
        Synchronize = 415,
        TOC = 416,
        TakeActivity = 417,
        Task = 418,
        Telegram = 419,
        TextAnalysis = 420,
        TransformationActivity = 421,
        User = 422,
        Validation = ValidationCaptureActivity,
        ValidationActivity = 424,
        Validator = 425,
        VerbalIdentity = 426,
        Verification = VerificationCaptureActivity,
        VerificationActivity = 428,
        VerificationForm = 429,
        VrsExtractionActivity = 430,
        Wait = 431,
        WebForm = 432,
        WebService = 433,
        While = 434,
        XML = 435,
        XSLT = 436,
        AssignNode = 437,
        ClassificationActivityNode = 438,
        DocumentReviewStepNode = 439,
        DotNetMethodNode = 440,
        ExtractionActivityNode = 441,
        ImageProcessingActivityNode = 442,
        PDFGenerationActivityNode = 443,
        ValidationStepNode = 444,
        VerificationStepNode = 445,
        [EnumMember]
        AttachmentNode = 446,
        [EnumMember]
        Calculation = 447,
        [EnumMember]
        CaseCommentaryHandler = 448,
        [EnumMember]
        CompositeCaptureActivity = 449,
        [EnumMember]
        CustomService = 10001,
        [EnumMember]
        DotNetActivityImplementationNode = 451,
        [EnumMember]
        Finish = 452,
        [EnumMember]
        JobWait = 453,
        [EnumMember]
        StartTerminate = 454,
        [EnumMember]
        TimerWait = 455,
        [EnumMember]
        Trigger = 456,
        [EnumMember]
        TryCatch = 457,
        [EnumMember]
        WaitForAll = 458,
        [EnumMember]
        WaitForAny = 459,
        [EnumMember]
        WaitForUpdate = 460,
    }
}
