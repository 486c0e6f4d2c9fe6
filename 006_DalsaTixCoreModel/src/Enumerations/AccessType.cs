namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Enumeration of <see cref="AccessType"/> types
    /// </summary>
    [DataContract]
    public enum AccessType
    {
        /// <summary>
        /// Maintenance access type
        /// </summary>
        [EnumMember]
        [Description("Maintenance Access")]
        MaintenanceAccess,
        /// <summary>
        /// Creation access type
        /// </summary>
        [EnumMember]
        [Description("Creation Access")]
        CreationAccess,
        /// <summary>
        /// Suspend access type
        /// </summary>
        [EnumMember]
        [Description("Suspend Access")]
        SuspendAccess,
        /// <summary>
        /// Activate access type
        /// </summary>
        [EnumMember]
        [Description("Activate Access")]
        ActivateAccess,
        /// <summary>
        /// Terminate access type
        /// </summary>
        [EnumMember]
        [Description("Terminate Access")]
        TerminateAccess,
        /// <summary>
        /// Restart access type
        /// </summary>
        [EnumMember]
        [Description("Restart Access")]
        RestartAccess,
        /// <summary>
        /// Hold access type
        /// </summary>
        [EnumMember]
        [Description("Hold Access")]
        HoldAccess,
        /// <summary>
        /// Reactivate access type
        /// </summary>
        [EnumMember]
        [Description("Reactivate Access")]
        ReactivateAccess,
        /// <summary>
        /// Customize access type
        /// </summary>
        [EnumMember]
        [Description("Customize Access")]
        CustomizeAccess,
        /// <summary>
        /// View access type
        /// </summary>
        [EnumMember]
        [Description("View Access")]
        ViewAccess,
        /// <summary>
        /// Scan vrs dialog access
        /// </summary>
        [EnumMember]
        [Description("Scan Vrs Profile Access")]
        ScanVrsProfileAccess,
        /// <summary>
        /// Separation dialog access
        /// </summary>
        [EnumMember]
        [Description("Separation Profile Access")]
        SeparationProfileAccess,
        /// <summary>
        /// Permission to edit document containers
        /// </summary>
        [EnumMember]
        [Description("Update Document Container Access")]
        UpdateDocumentContainerAccess,
        /// <summary>
        /// Edit business data
        /// </summary>
        [EnumMember]
        [Description("Edit business data")]
        EditBusinessData,
        /// <summary>
        /// AI Rag Search
        /// </summary>
        [EnumMember]
        [Description("AI Rag Search")]
        AIRagSearch,
        [EnumMember]
        Execute,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CaseProcessAccessOnly,
        [EnumMember]
        Deploy,
        [EnumMember]
        Email,
        [EnumMember]
        ExecuteOrRead = MaintenanceAccess,
        [EnumMember]
        Full = 20,
        [EnumMember]
        Parameter = Write,
        [EnumMember]
        Process = 22,
        [EnumMember]
        Project = Write,
        [EnumMember]
        Read = MaintenanceAccess,
        [EnumMember]
        ReadAcl = 25,
        [EnumMember]
        ReadWrite,
        [EnumMember]
        Resource,
        [EnumMember]
        Start,
        [EnumMember]
        ViewProcess,
        [EnumMember]
        AI,
        [EnumMember]
        Abort,
        [EnumMember]
        Activate = Resume,
        [EnumMember]
        All = 33,
        [EnumMember]
        Allow,
        [EnumMember]
        Capture,
        [EnumMember]
        ControlAcl,
        [EnumMember]
        General = Allow,
        [EnumMember]
        JobOperator = 38,
        [EnumMember]
        Map,
        [EnumMember]
        Modify = MaintenanceAccess,
        [EnumMember]
        Normal = 41,
        [EnumMember]
        Resume,
        [EnumMember]
        Role,
        [EnumMember]
        START,
        [EnumMember]
        Stop = Abort,
        [EnumMember]
        Update = 46,
        [EnumMember]
        Write,
        [EnumMember]
        EveryOne,
        [EnumMember]
        Participants,
        [EnumMember]
        Allowed,
        [EnumMember]
        DENY,
        [EnumMember]
        DirectAccess,
        [EnumMember]
        ExecuteRemote,
        [EnumMember]
        Export,
        [EnumMember]
        Functional,
        [EnumMember]
        Grant,
        [EnumMember]
        Import,
        [EnumMember]
        ObjectLinks,
        [EnumMember]
        Public,
        [EnumMember]
        Submit,
        [EnumMember]
        Test,
        [EnumMember]
        User,
        [EnumMember]
        Version,
        [EnumMember]
        Terminate = Abort,
    }
}
