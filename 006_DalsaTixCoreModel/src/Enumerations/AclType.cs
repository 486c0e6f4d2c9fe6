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
        AcknowledgeJobProblems = 40,
        AddFolder = 41,
        AuthorDeleteFolder = 42,
        AuthorDeleteJob = 43,
        Both = 44,
        CreateDocPage = 45,
        DeletePage = 46,
        MaskImageAndRedact = 47,
        MergeDocument = 48,
        ModifyDocument = 49,
        ModifyDocumentType = 50,
        OtherEditOperations = 51,
        RejectDocument = 52,
        RejectPage = 53,
        SplitOnBackPage = 54,
        WebCaptureMaskImageAndRedact = 55,
    }
}
