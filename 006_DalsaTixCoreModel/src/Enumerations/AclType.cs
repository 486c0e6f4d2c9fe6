/*
 * Defines the kinds of access-control list as an int-backed data-contract enum, with every member
 * marked EnumMember so it serializes by its name. The first block runs from 0 to 39 in steps of
 * one and carries Description text for display. The later members use explicit, non-contiguous
 * numbers and have no Description. Several later names reuse earlier values, so they are extra
 * names for an existing kind rather than new kinds: at run time a shared value cannot be told
 * apart from the member it matches. None is -1, so a default-initialised AclType is 0, not None.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;


    /// <summary>
    /// Enumeration of <see cref="AclType"/> types
    /// </summary>
    [DataContract]
    public enum AclType
    {
        /// <summary>
        /// An unset AclType
        /// </summary>
        [EnumMember]
        None = -1,

        /// <summary>
        /// Resource ACL
        /// </summary>
        [EnumMember]
        [Description("Resource ACL")]
        Resource = 0,

        /// <summary>
        /// Maintain settings server ACL
        /// </summary>
        [EnumMember]
        [Description("Settings ACL")]
        MaintainServer = 1,

        /// <summary>
        /// Simulation ACL
        /// </summary>
        [EnumMember]
        [Description("Simulation ACL")]
        Simulation = 2,

        /// <summary>
        /// Process ACL
        /// </summary>
        [EnumMember]
        [Description("Business process ACL")]
        BusinessProcess = 3,

        /// <summary>
        /// Library-item ACL
        /// </summary>
        [EnumMember]
        [Description("Library item ACL")]
        LibraryItem = 4,

        /// <summary>
        /// Process variable template ACL
        /// </summary>
        [EnumMember]
        [Description("Process variable template ACL")]
        ProcessVarTemplate = 5,

        /// <summary>
        /// Work Type ACL
        /// </summary>
        [EnumMember]
        [Description("Work type ACL")]
        WorkQueueDefinition = 6,

        /// <summary>
        /// Lock status search ACL
        /// </summary>
        [EnumMember]
        [Description("Lock status search ACL")]
        LockStatusSearch = 7,

        /// <summary>
        /// Business rule ACL
        /// </summary>
        [EnumMember]
        [Description("Business rule ACL")]
        BusinessRule = 8,

        /// <summary>
        /// Live Session ACL
        /// </summary>
        [EnumMember]
        [Description("Live session ACL")]
        LiveSession = 9,

        /// <summary>
        /// Job Clear Down ACL
        /// </summary>
        [EnumMember]
        [Description("Job clear down ACL")]
        PurgeJobData = 10,

        /// <summary>
        /// Dashboards ACL
        /// </summary>
        [EnumMember]
        [Description("Dashboards ACL")]
        Dashboards = 11,

        /// <summary>
        /// Delete Documents ACL
        /// </summary>
        [EnumMember]
        [Description("Delete Documents ACL")]
        DeleteDocuments = 12,

        /// <summary>
        /// Annotations ACL
        /// </summary>
        [EnumMember]
        [Description("Annotations ACL")]
        MaintainDocumentAnnotation = 13,

        /// <summary>
        /// Reject Documents ACL
        /// </summary>
        [EnumMember]
        [Description("Reject Documents ACL")]
        RejectDocumentsPages = 14,

        /// <summary>
        /// Override Problems ACL
        /// </summary>
        [EnumMember]
        [Description("Override Problems ACL")]
        OverrideProblems = 15,

        /// <summary>
        /// Online Learning ACL
        /// </summary>
        [EnumMember]
        [Description("Online Learning ACL")]
        OnlineLearning = 16,

        /// <summary>
        /// Change Document Type ACL
        /// </summary>
        [EnumMember]
        [Description("Change Document Type ACL")]
        ChangeDocumentClass = 17,

        /// <summary>
        /// All Other batch-editing operations ACL
        /// </summary>
        [EnumMember]
        [Description("All Other Batch-Editing Operations ACL")]
        OtherBatchEditingOperations = 18,

        /// <summary>
        /// Add Folder ACL
        /// </summary>
        [EnumMember]
        [Description("Add Folder ACL")]
        AllowAddFolderCmd = 19,

        /// <summary>
        /// Persona ACL
        /// </summary>
        [EnumMember]
        [Description("Persona ACL")]
        ManagePersonas = 20,

        /// <summary>
        /// Delete Pages ACL
        /// </summary>
        [EnumMember]
        [Description("Delete Pages ACL")]
        DeletePages = 21,

        /// <summary>
        /// Delete Folders ACL
        /// </summary>
        [EnumMember]
        [Description("Delete Folders ACL")]
        DeleteFolders = 22,

        /// <summary>
        /// Split On Back Page ACL
        /// </summary>
        [EnumMember]
        [Description("Split On Back Page ACL")]
        AllowSplitOnBackPage = 23,

        /// <summary>
        /// Split Documents ACL
        /// </summary>
        [EnumMember]
        [Description("Split Documents ACL")]
        SplitDocument = 24,

        /// <summary>
        /// Reject Pages ACL
        /// </summary>
        [EnumMember]
        [Description("Reject Pages ACL")]
        RejectPages = 25,

        /// <summary>
        /// Designer ACL
        /// </summary>
        [EnumMember]
        [Description("Designer ACL")]
        IdeAccess = 26,

        /// <summary>
        /// Device ACL
        /// </summary>
        [EnumMember]
        [Description("Device ACL")]
        Device = 27,

        /// <summary>
        /// Capture design ACL
        /// </summary>
        [EnumMember]
        [Description("Capture design ACL")]
        CaptureDesign = 28,

        /// <summary>
        /// Rotate Pages ACL
        /// </summary>
        [EnumMember]
        [Description("Rotate Pages ACL")]
        RotatePages = 29,

        /// <summary>
        /// Create Documents and Pages ACL
        /// </summary>
        [EnumMember]
        [Description("Create Documents And Pages ACL")]
        CreateDocumentsAndPages = 30,

        /// <summary>
        /// Modify/Read Documents ACL
        /// </summary>
        [EnumMember]
        [Description("Modify/Read Documents ACL")]
        ModifyReadDocuments = 31,

        /// <summary>
        /// Confirm Fields ACL
        /// </summary>
        [EnumMember]
        [Description("Confirm Fields ACL")]
        ConfirmFields = 32,

        /// <summary>
        /// Merge Document ACL
        /// </summary>
        [EnumMember]
        [Description("Merge Documents ACL")]
        MergeDocuments = 33,

        /// <summary>
        /// Mask and redact images ACL
        /// </summary>
        [EnumMember]
        [Description("Mask And Redact Images ACL")]
        MaskAndRedactImages = 34,

        /// <summary>
        /// WebCapture Mask And Redact
        /// </summary>
        [EnumMember]
        [Description("WebCapture Mask And Redact ACL")]
        WebCaptureMaskAndRedact = 35,

        /// <summary>
        /// Custom serivce ACL
        /// </summary>
        [EnumMember]
        [Description("Custom Serivce ACL")]
        CustomService = 36,

        /// <summary>
        /// QuickApp Solutions ACL
        /// </summary>
        [EnumMember]
        [Description("Quick App solutions ACL")]
        QuickApps = 37,

        /// <summary>
        /// Access for Process-Skills ACL.
        /// </summary>
        [EnumMember]
        [Description("Process Skills ACL")]
        ProcessSkills = 38,

        /// <summary>
        /// Access for Custom Form ACL.
        /// </summary>
        [EnumMember]
        [Description("Custom Forms ACL")]
        CustomForms = 39,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Both = 44,
        /// <summary>
        /// ADMIN (57) and Admin (63) differ only in letter case but hold different values. Only a
        /// case-sensitive parse of the name is sure to give the intended one, and renaming either
        /// one changes its serialized form.
        /// </summary>
        [EnumMember]
        ADMIN = 57,
        /// <summary>
        /// ANY, AccessAll, All, Any and __AnyAclType all equal None, that is -1. Comparing with any
        /// of them is the same test as comparing with None, and turning -1 back into text may yield
        /// any of these six names.
        /// </summary>
        [EnumMember]
        ANY = None,
        [EnumMember]
        AccessAll = None,
        /// <summary>
        /// Numbers 58 to 60 belong to no member. A stored 59 still casts to AclType without error,
        /// but Enum.IsDefined reports false for it and no name matches it.
        /// </summary>
        [EnumMember]
        AddRemovePages = 61,
        [EnumMember]
        AddResource = 62,
        /// <summary>
        /// Admin is a separate value from ADMIN, Administration and Administrator. A check for one
        /// of them does not match the others.
        /// </summary>
        [EnumMember]
        Admin = 63,
        [EnumMember]
        AdminAIProviderManagement = 64,
        [EnumMember]
        AdminAIProviderSetting = 65,
        [EnumMember]
        AdminApi = 66,
        [EnumMember]
        Administration = 67,
        [EnumMember]
        Administration_SaveSettings = 68,
        /// <summary>
        /// Administrator is 6, the same value as WorkQueueDefinition, so an ACL stored as 6 is
        /// equal to both names. A switch cannot carry case labels for both, because two labels with
        /// the same constant do not compile.
        /// </summary>
        [EnumMember]
        Administrator = 6,
        /// <summary>
        /// All is -1, not a union of other members. The enum is not a flags type, so All &amp; x
        /// gives no meaningful "contains" test.
        /// </summary>
        [EnumMember]
        All = None,
        [EnumMember]
        AllPermissions = 71,
        [EnumMember]
        Alterable = 72,
        [EnumMember]
        Any = None,
        [EnumMember]
        ApplicationAdministration = 74,
        [EnumMember]
        Asset = 75,
        [EnumMember]
        AssetRead = 76,
        [EnumMember]
        AssignedBusinessProcesses = 77,
        /// <summary>
        /// Defined by reference to BusinessRule, so it stays equal to BusinessRule (8) even if that
        /// member is renumbered.
        /// </summary>
        [EnumMember]
        BUSINESS_RULE = BusinessRule,
        /// <summary>
        /// 80 is skipped between BackgroundTask (79) and BusinessProcesses (81), so no member has
        /// that number.
        /// </summary>
        [EnumMember]
        BackgroundTask = 79,
        [EnumMember]
        BusinessProcesses = 81,
        [EnumMember]
        BusinessRules = 82,
        [EnumMember]
        CASE_TYPE = 83,
        [EnumMember]
        CanManageAI = 84,
        [EnumMember]
        CanUploadAndOverwriteData = 85,
        /// <summary>
        /// Capture is 86, and the Capture-prefixed members that follow run from 87 to 102 in steps
        /// of one. Each is a distinct value, so a check for Capture does not match
        /// CaptureAddDocument or any of the others.
        /// </summary>
        [EnumMember]
        Capture = 86,
        [EnumMember]
        CaptureAddDocument = 87,
        [EnumMember]
        CaptureAddFolder = 88,
        [EnumMember]
        CaptureAdminCanUpdate = 89,
        [EnumMember]
        CaptureDeleteDocument = 90,
        [EnumMember]
        CaptureDocument = 91,
        [EnumMember]
        CaptureExportOnly = 92,
        [EnumMember]
        CaptureExported = 93,
        [EnumMember]
        CaptureManager = 94,
        [EnumMember]
        CaptureModel = 95,
        [EnumMember]
        CaptureModify = 96,
        [EnumMember]
        CaptureModifyFolder = 97,
        [EnumMember]
        CaptureMoveFolder = 98,
        [EnumMember]
        CaptureProject = 99,
        [EnumMember]
        CaptureScanOnly = 100,
        [EnumMember]
        Capture_LaunchPadNewBatch = 101,
        [EnumMember]
        Capture_ScanToRemoteServer = 102,
        [EnumMember]
        Category_Asset = 103,
        [EnumMember]
        Checklist = 105,
        [EnumMember]
        ClassType_SpaPackage = 106,
        /// <summary>
        /// From here the numbers are explicit with gaps (107 is unused). A member inserted between
        /// ControlAcl and Core without its own number would take 109, the previous value plus one,
        /// and so equal Core.
        /// </summary>
        [EnumMember]
        ControlAcl = 108,
        [EnumMember]
        Core = 109,
        [EnumMember]
        Count = 110,
        [EnumMember]
        Create = 111,
        [EnumMember]
        CustomServiceDelete = 113,
        [EnumMember]
        CustomServiceVersion = 114,
        [EnumMember]
        Data = 115,
        [EnumMember]
        DecisionTable = 116,
        [EnumMember]
        DefinitionAccess = 118,
        [EnumMember]
        Delete = 119,
        [EnumMember]
        DeleteCapture = 120,
        [EnumMember]
        DeleteData = 121,
        /// <summary>
        /// Design is 0, the same as Resource. Because 0 is also default(AclType) and the value of
        /// an unset field, such a value compares equal to Design and Resource rather than to None.
        /// </summary>
        [EnumMember]
        Design = 0,
        [EnumMember]
        Designer = 123,
        [EnumMember]
        DevelopProcess = 124,
        [EnumMember]
        DocumentClassification = 125,
        [EnumMember]
        DocumentCopy = 126,
        [EnumMember]
        DocumentExtensions = 127,
        [EnumMember]
        DocumentGetFieldValues = 128,
        [EnumMember]
        DocumentMerge = 129,
        [EnumMember]
        DocumentReject = 130,
        /// <summary>
        /// Tied to SplitDocument (24) and following it if that changes. The Document members around
        /// it use their own numbers, 125 to 132, with 131 unused.
        /// </summary>
        [EnumMember]
        DocumentSplit = SplitDocument,
        [EnumMember]
        DocumentUpdateType = 132,
        [EnumMember]
        EditAllResources = 133,
        [EnumMember]
        EditProcess = 135,
        [EnumMember]
        EditProcessTemplate = 136,
        [EnumMember]
        Entry = 138,
        [EnumMember]
        FlaggedBusinessProcesses = 139,
        [EnumMember]
        Forms = 140,
        [EnumMember]
        GetFilesForExport = 141,
        [EnumMember]
        Global = 142,
        [EnumMember]
        ImageProcessingServer = 143,
        [EnumMember]
        InitialAclType = 144,
        /// <summary>
        /// 145 is unused, and Job (146) is unrelated to JobDef (147) and JobManagement (148) apart
        /// from name.
        /// </summary>
        [EnumMember]
        Job = 146,
        [EnumMember]
        JobDef = 147,
        [EnumMember]
        JobManagement = 148,
        [EnumMember]
        KDSSecurity = 149,
        [EnumMember]
        LaunchPad = 150,
        [EnumMember]
        LinkedServerAdministration = 151,
        [EnumMember]
        LockedItemForceUnlock = 152,
        [EnumMember]
        Logging = 153,
        [EnumMember]
        ManageAIIntegration = 154,
        [EnumMember]
        ManagementConsoleAdministration = 155,
        [EnumMember]
        ManagementConsoleConnectionOptions = 156,
        [EnumMember]
        ManagementConsoleDefinitionOptions = 157,
        [EnumMember]
        ManagementConsoleMonitoring = 158,
        [EnumMember]
        ManagementConsoleMonitoringDetail = 159,
        [EnumMember]
        ManagementConsoleOptions = 160,
        [EnumMember]
        Modeling = 161,
        [EnumMember]
        ModifyAcl = 162,
        [EnumMember]
        ModifyCaptureProfile = 163,
        [EnumMember]
        ModifyDocumentFieldStatus = 165,
        [EnumMember]
        ModifyPages = 166,
        [EnumMember]
        ModifyResource = 167,
        [EnumMember]
        Module = 168,
        /// <summary>
        /// Numbers 169 to 176 belong to no member, so a stored value in that range matches no name.
        /// </summary>
        [EnumMember]
        Package = 177,
        [EnumMember]
        PackageContents = 178,
        [EnumMember]
        PackageLock = 179,
        [EnumMember]
        Packages = 180,
        [EnumMember]
        PageProcessing = 181,
        [EnumMember]
        Process = 182,
        [EnumMember]
        ProcessAdministration = 183,
        [EnumMember]
        ProcessLibraryAdmin = 184,
        [EnumMember]
        ProcessOverride = 185,
        [EnumMember]
        ProcessRead = 186,
        [EnumMember]
        ProcessSkillLevelReadOnly = 187,
        [EnumMember]
        QuickCapture = 188,
        [EnumMember]
        RPA_LaunchPad = 189,
        /// <summary>
        /// Read is 190 here. It is separate from AccessRead, which is 1 and so equals
        /// MaintainServer.
        /// </summary>
        [EnumMember]
        Read = 190,
        [EnumMember]
        Redaction = 191,
        [EnumMember]
        ResourceManager = 194,
        [EnumMember]
        Role = 195,
        [EnumMember]
        Root = 196,
        [EnumMember]
        SchemaTarget = 198,
        [EnumMember]
        Security = 199,
        [EnumMember]
        Server = 200,
        [EnumMember]
        ServerQuickApps = 201,
        [EnumMember]
        ServerSecuritySettings = 202,
        [EnumMember]
        ServerSetting = 203,
        [EnumMember]
        SetupSystemSettings = 204,
        [EnumMember]
        SkillLevel = 205,
        [EnumMember]
        Skills = 206,
        /// <summary>
        /// Numbers 207 and 208 are unused between Skills (206) and System (209).
        /// </summary>
        [EnumMember]
        System = 209,
        [EnumMember]
        SystemAdministrator = 210,
        [EnumMember]
        SystemCategory = 211,
        [EnumMember]
        Tag = 212,
        [EnumMember]
        TaldeRo = 213,
        [EnumMember]
        Tools = 214,
        [EnumMember]
        TopLevelDesignObject = 215,
        /// <summary>
        /// USER (216) and User (220) differ only in case, like ADMIN and Admin, and need a
        /// case-sensitive parse to be told apart. Values 217 and 218 are unused.
        /// </summary>
        [EnumMember]
        USER = 216,
        [EnumMember]
        UpdateEvents = 219,
        [EnumMember]
        User = 220,
        [EnumMember]
        UserProgress = 221,
        [EnumMember]
        VIEW_PROCESS_TEMPLATE = 222,
        [EnumMember]
        ViImageProcessingServer = 223,
        [EnumMember]
        View = 224,
        [EnumMember]
        ViewDocumentImages = 225,
        [EnumMember]
        WORKFLOWS = 226,
        [EnumMember]
        WORKQUEUEDEFINITIONS = 227,
        [EnumMember]
        WorkView = 229,
        [EnumMember]
        WorkerUser = 230,
        [EnumMember]
        Workflow = 231,
        [EnumMember]
        WorkflowActivityDeveloper = 232,
        [EnumMember]
        Write = 233,
        [EnumMember]
        WriteCaptureData = 234,
        /// <summary>
        /// Another name for -1. Code should compare AclType values rather than their text, because
        /// the name given for -1 is not fixed among the six that share it.
        /// </summary>
        [EnumMember]
        __AnyAclType = None,
        [EnumMember]
        startJob = 236,
        [EnumMember]
        templateDbo = 237,
        [EnumMember]
        AccessCapture = 238,
        /// <summary>
        /// AccessRead, AccessReadWrite and AccessReadWriteAdmin take 1, 2 and 3, the values of
        /// MaintainServer, Simulation and BusinessProcess. A stored 2, for example, equals both
        /// Simulation and AccessReadWrite.
        /// </summary>
        [EnumMember]
        AccessRead = 1,
        [EnumMember]
        AccessReadWrite = 2,
        [EnumMember]
        AccessReadWriteAdmin = 3,
        /// <summary>
        /// Numbering resumes at 242 after AccessCapture (238). Values 239 to 241 belong to no
        /// member.
        /// </summary>
        [EnumMember]
        Active = 242,
        [EnumMember]
        BusinessClasses = 243,
        [EnumMember]
        CaptureAdjustMemory = 244,
        [EnumMember]
        CaptureAliasManagement = 245,
        [EnumMember]
        CaptureAnnotate = 246,
        [EnumMember]
        CaptureChangeOrder = 247,
        [EnumMember]
        CaptureClearAnnotation = 248,
        [EnumMember]
        CaptureDelete = 249,
        [EnumMember]
        CaptureFixRejected = 250,
        [EnumMember]
        CaptureForceComplete = 251,
        [EnumMember]
        CaptureForceCompleteExtraction = 252,
        [EnumMember]
        CaptureImportBatches = 253,
        [EnumMember]
        CaptureManageDependencies = 254,
        [EnumMember]
        CaptureManualPull = 255,
        [EnumMember]
        CaptureReportConfig = 256,
        [EnumMember]
        CaptureRequeue = 257,
        [EnumMember]
        CaptureScriptAdmin = 258,
        [EnumMember]
        CaptureUndoCheckout = 259,
        [EnumMember]
        CaptureViewBatches = 260,
        [EnumMember]
        CaptureViewDocumentTypeContents = 261,
        [EnumMember]
        CaptureViewExport = 262,
        [EnumMember]
        CaptureViewReport = 263,
        [EnumMember]
        DeleteClassificationGroup = 264,
        /// <summary>
        /// Execute is 4, the value of LibraryItem, and Release below is 5, the value of
        /// ProcessVarTemplate. A field holding 4 is equal to both Execute and LibraryItem.
        /// </summary>
        [EnumMember]
        Execute = 4,
        /// <summary>
        /// 265 is unused between DeleteClassificationGroup (264) and PdfRedaction (266).
        /// </summary>
        [EnumMember]
        PdfRedaction = 266,
        [EnumMember]
        Persona = 267,
        [EnumMember]
        Portal = 268,
        [EnumMember]
        Queue = 269,
        [EnumMember]
        Release = 5,
        /// <summary>
        /// 270 and 271 are unused between Queue (269) and OAuthServers (272).
        /// </summary>
        [EnumMember]
        OAuthServers = 272,
        /// <summary>
        /// DocumentType is the largest value, 273. A member added after it without a number gets
        /// 274. Anywhere else in the list, an omitted number follows the previous member and may
        /// land on a value already taken.
        /// </summary>
        [EnumMember]
        DocumentType = 273,
    }
}
