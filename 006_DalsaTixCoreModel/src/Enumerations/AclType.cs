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
        Both = 44,
        ADMIN = 57,
        ANY = 58,
        AccessAll = 59,
        AddRemovePages = 61,
        AddResource = 62,
        Admin = 63,
        AdminAIProviderManagement = 64,
        AdminAIProviderSetting = 65,
        AdminApi = 66,
        Administration = 67,
        Administration_SaveSettings = 68,
        Administrator = 69,
        All = 70,
        AllPermissions = 71,
        Alterable = 72,
        Any = 73,
        ApplicationAdministration = 74,
        Asset = 75,
        AssetRead = 76,
        AssignedBusinessProcesses = 77,
        BUSINESS_RULE = BusinessRule,
        BackgroundTask = 79,
        BusinessProcesses = 81,
        BusinessRules = 82,
        CASE_TYPE = 83,
        CanManageAI = 84,
        CanUploadAndOverwriteData = 85,
        Capture = 86,
        CaptureAddDocument = 87,
        CaptureAddFolder = 88,
        CaptureAdminCanUpdate = 89,
        CaptureDeleteDocument = 90,
        CaptureDocument = 91,
        CaptureExportOnly = 92,
        CaptureExported = 93,
        CaptureManager = 94,
        CaptureModel = 95,
        CaptureModify = 96,
        CaptureModifyFolder = 97,
        CaptureMoveFolder = 98,
        CaptureProject = 99,
        CaptureScanOnly = 100,
        Capture_LaunchPadNewBatch = 101,
        Capture_ScanToRemoteServer = 102,
        Category_Asset = 103,
        Checklist = 105,
        ClassType_SpaPackage = 106,
        ControlAcl = 108,
        Core = 109,
        Count = 110,
        Create = 111,
        CustomServiceDelete = 113,
        CustomServiceVersion = 114,
        Data = 115,
        DecisionTable = 116,
        DefinitionAccess = 118,
        Delete = 119,
        DeleteCapture = 120,
        DeleteData = 121,
        Design = 122,
        Designer = 123,
        DevelopProcess = 124,
        DocumentClassification = 125,
        DocumentCopy = 126,
        DocumentExtensions = 127,
        DocumentGetFieldValues = 128,
        DocumentMerge = 129,
        DocumentReject = 130,
        DocumentSplit = SplitDocument,
        DocumentUpdateType = 132,
        EditAllResources = 133,
        EditProcess = 135,
        EditProcessTemplate = 136,
        Entry = 138,
        FlaggedBusinessProcesses = 139,
        Forms = 140,
        GetFilesForExport = 141,
        Global = 142,
        ImageProcessingServer = 143,
        InitialAclType = 144,
        Job = 146,
        JobDef = 147,
        JobManagement = 148,
        KDSSecurity = 149,
        LaunchPad = 150,
        LinkedServerAdministration = 151,
        LockedItemForceUnlock = 152,
        Logging = 153,
        ManageAIIntegration = 154,
        ManagementConsoleAdministration = 155,
        ManagementConsoleConnectionOptions = 156,
        ManagementConsoleDefinitionOptions = 157,
        ManagementConsoleMonitoring = 158,
        ManagementConsoleMonitoringDetail = 159,
        ManagementConsoleOptions = 160,
        Modeling = 161,
        ModifyAcl = 162,
        ModifyCaptureProfile = 163,
        ModifyDocumentFieldStatus = 165,
        ModifyPages = 166,
        ModifyResource = 167,
        Module = 168,
        Package = 177,
        PackageContents = 178,
        PackageLock = 179,
        Packages = 180,
        PageProcessing = 181,
        Process = 182,
        ProcessAdministration = 183,
        ProcessLibraryAdmin = 184,
        ProcessOverride = 185,
        ProcessRead = 186,
        ProcessSkillLevelReadOnly = 187,
        QuickCapture = 188,
        RPA_LaunchPad = 189,
        Read = 190,
        Redaction = 191,
        ResourceManager = 194,
        Role = 195,
        Root = 196,
        SchemaTarget = 198,
        Security = 199,
        Server = 200,
        ServerQuickApps = 201,
        ServerSecuritySettings = 202,
        ServerSetting = 203,
        SetupSystemSettings = 204,
        SkillLevel = 205,
        Skills = 206,
        System = 209,
        SystemAdministrator = 210,
        SystemCategory = 211,
        Tag = 212,
        TaldeRo = 213,
        Tools = 214,
        TopLevelDesignObject = 215,
        USER = 216,
        UpdateEvents = 219,
        User = 220,
        UserProgress = 221,
        VIEW_PROCESS_TEMPLATE = 222,
        ViImageProcessingServer = 223,
        View = 224,
        ViewDocumentImages = 225,
        WORKFLOWS = 226,
        WORKQUEUEDEFINITIONS = 227,
        WorkView = 229,
        WorkerUser = 230,
        Workflow = 231,
        WorkflowActivityDeveloper = 232,
        Write = 233,
        WriteCaptureData = 234,
        __AnyAclType = 235,
        startJob = 236,
        templateDbo = 237,
        [EnumMember]
        AccessCapture = 238,
        [EnumMember]
        AccessRead = 239,
        [EnumMember]
        AccessReadWrite = 240,
        [EnumMember]
        AccessReadWriteAdmin = 241,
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
        [EnumMember]
        Execute = 265,
        [EnumMember]
        PdfRedaction = 266,
        [EnumMember]
        Persona = 267,
        [EnumMember]
        Portal = 268,
        [EnumMember]
        Queue = 269,
        [EnumMember]
        Release = 270,
        [EnumMember]
        OAuthServers = 272,
        [EnumMember]
        DocumentType = 273,
    }
}
