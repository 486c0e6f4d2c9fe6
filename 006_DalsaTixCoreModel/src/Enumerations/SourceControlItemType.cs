namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Source Control item type
    /// </summary>
    [DataContract]
    public enum SourceControlItemType
    {
        /// <summary>
        /// Value to represent all source control item type
        /// </summary>
        [EnumMember]
        All = -1,

        /// <summary>
        /// Value representing business processes
        /// </summary>
        [EnumMember]
        BusinessProcess,

        /// <summary>
        /// Value representing business rules
        /// </summary>
        [EnumMember]
        BusinessRule,

        /// <summary>
        /// Value representing classification group
        /// </summary>
        [EnumMember]
        ClassificationGroup,

        /// <summary>
        /// Value representing custom services
        /// </summary>
        [EnumMember]
        CustomService,

        /// <summary>
        /// Value representing data objects
        /// </summary>
        [EnumMember]
        DataObject,

        /// <summary>
        /// Value representing extraction groups
        /// </summary>
        [EnumMember]
        ExtractionGroup,

        /// <summary>
        /// Value representing folders
        /// </summary>
        [EnumMember]
        Folder,

        /// <summary>
        /// Value representing forms
        /// </summary>
        [EnumMember]
        Form,

        /// <summary>
        /// Value representing form templates
        /// </summary>
        [EnumMember]
        FormTemplate,

        /// <summary>
        /// Value representing packages
        /// </summary>
        [EnumMember]
        Package,

        /// <summary>
        /// Value representing skins
        /// </summary>
        [EnumMember]
        Skin,

        /// <summary>
        /// Value representing case definition item type
        /// </summary>
        [EnumMember]
        CaseDefinition,

        /// <summary>
        /// Value representing case fragment
        /// </summary>
        [EnumMember]
        CaseFragment,

        /// <summary>
        /// Value representing capture shared project
        /// </summary>
        [EnumMember]
        CaptureSharedProject,

        /// <summary>
        /// Value representing capture project
        /// </summary>
        [EnumMember]
        CaptureProject,

        /// <summary>
        /// Value representing capture project extraction group
        /// </summary>
        [EnumMember]
        CaptureProjectExtractionGroup,

        /// <summary>
        /// Value representing capture project classification group
        /// </summary>
        [EnumMember]
        CaptureProjectClassificationGroup,

        /// <summary>
        /// Value representing capture project shared group
        /// </summary>
        [EnumMember]
        CaptureProjectSharedGroup,
        // Members the repositories (017, 037, 054) name.
        AllExports = 18,
        DataModel = 19,
        DefaultClassificationGroup = 20,
        ExtractionProject = 21,
        ExtractionScript = 22,
        FolderType = 23,
        FormModule = 24,
        SecurityDomain = 25,
        SharedCaptureProject = 26,
        SharedExtractionProject = 27,
        SpaPackage = 28,
        TransformationContainer = 29,
    }
}
