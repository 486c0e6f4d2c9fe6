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
        ACL_NONE = 40,
        ADMIN = 41,
        ANY = 42,
        AccessAll = 43,
        AddFolderAccess = 44,
        AddRemovePages = 45,
        AddResource = 46,
        Admin = 47,
        AdminAIProviderManagement = 48,
        AdminAIProviderSetting = 49,
        AdminApi = 50,
        Administration = 51,
        Administration_SaveSettings = 52,
        Administrator = 53,
        All = 54,
        AllPermissions = 55,
        Alterable = 56,
        Any = 57,
        ApplicationAdministration = 58,
        Asset = 59,
        AssetRead = 60,
        AssignedBusinessProcesses = 61,
        BUSINESS_RULE = 62,
        BackgroundTask = 63,
        BatchEditingOperationsAccess = 64,
        BusinessProcesses = 65,
        BusinessRules = 66,
        CASE_TYPE = 67,
        CanManageAI = 68,
        CanUploadAndOverwriteData = 69,
        Capture = 70,
        CaptureAddDocument = 71,
        CaptureAddFolder = 72,
        CaptureAdminCanUpdate = 73,
        CaptureDeleteDocument = 74,
        CaptureDocument = 75,
        CaptureExportOnly = 76,
        CaptureExported = 77,
        CaptureManager = 78,
        CaptureModel = 79,
        CaptureModify = 80,
        CaptureModifyFolder = 81,
        CaptureMoveFolder = 82,
        CaptureProject = 83,
        CaptureScanOnly = 84,
        Capture_LaunchPadNewBatch = 85,
        Capture_ScanToRemoteServer = 86,
        Category_Asset = 87,
        ChangeDocumentsAccess = 88,
        Checklist = 89,
        ClassType_SpaPackage = 90,
        ConfirmFieldsAccess = 91,
        ControlAcl = 92,
        Core = 93,
        Count = 94,
        Create = 95,
        CreateDocumentsAndPagesAccess = 96,
        CustomServiceDelete = 97,
        CustomServiceVersion = 98,
        Data = 99,
        DecisionTable = 100,
        Default = 101,
        DefinitionAccess = 102,
        Delete = 103,
        DeleteCapture = 104,
        DeleteData = 105,
        Design = 106,
        Designer = 107,
        DevelopProcess = 108,
        DocumentClassification = 109,
        DocumentCopy = 110,
        DocumentExtensions = 111,
        DocumentGetFieldValues = 112,
        DocumentMerge = 113,
        DocumentReject = 114,
        DocumentSplit = 115,
        DocumentUpdateType = 116,
        EditAllResources = 117,
        EditAnnotations = 118,
        EditProcess = 119,
        EditProcessTemplate = 120,
        Empty = 121,
        Entry = 122,
        FlaggedBusinessProcesses = 123,
        Forms = 124,
        GetFilesForExport = 125,
        Global = 126,
        ImageProcessingServer = 127,
        InitialAclType = 128,
        Invalid = 129,
        Job = 130,
        JobDef = 131,
        JobManagement = 132,
        KDSSecurity = 133,
        LaunchPad = 134,
        LinkedServerAdministration = 135,
        LockedItemForceUnlock = 136,
        Logging = 137,
        ManageAIIntegration = 138,
        ManagementConsoleAdministration = 139,
        ManagementConsoleConnectionOptions = 140,
        ManagementConsoleDefinitionOptions = 141,
        ManagementConsoleMonitoring = 142,
        ManagementConsoleMonitoringDetail = 143,
        ManagementConsoleOptions = 144,
        Modeling = 145,
        ModifyAcl = 146,
        ModifyCaptureProfile = 147,
        ModifyDocumentAccess = 148,
        ModifyDocumentFieldStatus = 149,
        ModifyPages = 150,
        ModifyResource = 151,
        Module = 152,
        NONE = 153,
        NoAccessControl = 154,
        NoAccessRights = 155,
        NoneSpecified = 156,
        NotAssigned = 157,
        NotSet = 158,
        Nothing = 159,
        OnlineCorrectionLearning = 160,
        Package = 161,
        PackageContents = 162,
        PackageLock = 163,
        Packages = 164,
        PageProcessing = 165,
        Process = 166,
        ProcessAdministration = 167,
        ProcessLibraryAdmin = 168,
        ProcessOverride = 169,
        ProcessRead = 170,
        ProcessSkillLevelReadOnly = 171,
        QuickCapture = 172,
        RPA_LaunchPad = 173,
        Read = 174,
        Redaction = 175,
        RejectDocuments = 176,
        RejectPagesAccess = 177,
        ResourceManager = 178,
        Role = 179,
        Root = 180,
        RotatePagesAccess = 181,
        SchemaTarget = 182,
        Security = 183,
        Server = 184,
        ServerQuickApps = 185,
        ServerSecuritySettings = 186,
        ServerSetting = 187,
        SetupSystemSettings = 188,
        SkillLevel = 189,
        Skills = 190,
        SplitDocumentAccess = 191,
        SplitDocuments = 192,
        SplitOnBackPage = 193,
        System = 194,
        SystemAdministrator = 195,
        SystemCategory = 196,
        Tag = 197,
        TaldeRo = 198,
        Tools = 199,
        TopLevelDesignObject = 200,
        USER = 201,
        Undefined = 202,
        Unknown = 203,
        UpdateEvents = 204,
        User = 205,
        UserProgress = 206,
        VIEW_PROCESS_TEMPLATE = 207,
        ViImageProcessingServer = 208,
        View = 209,
        ViewDocumentImages = 210,
        WORKFLOWS = 211,
        WORKQUEUEDEFINITIONS = 212,
        WebCaptureMaskAndRedactImages = 213,
        WorkView = 214,
        WorkerUser = 215,
        Workflow = 216,
        WorkflowActivityDeveloper = 217,
        Write = 218,
        WriteCaptureData = 219,
        __AnyAclType = 220,
        startJob = 221,
        templateDbo = 222,
    }
}
