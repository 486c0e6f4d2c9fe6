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
        [EnumMember]
        AllExports = 18,
        [EnumMember]
        DataModel = 19,
        [EnumMember]
        DefaultClassificationGroup = 20,
        [EnumMember]
        ExtractionProject = 21,
        [EnumMember]
        ExtractionScript = 22,
        [EnumMember]
        FolderType = Folder,
        [EnumMember]
        FormModule = 24,
        [EnumMember]
        SecurityDomain = 25,
        [EnumMember]
        SharedCaptureProject = 26,
        [EnumMember]
        SharedExtractionProject = 27,
        [EnumMember]
        SpaPackage = Package,
        [EnumMember]
        TransformationContainer = 29,
        [EnumMember]
        Activity = 30,
        [EnumMember]
        BusinessRuleFragment = 31,
        [EnumMember]
        Case = 32,
        [EnumMember]
        DocumentGroup = 33,
        [EnumMember]
        ExtractionLayout = 34,
        [EnumMember]
        FolderLayout = 35,
        [EnumMember]
        Process = BusinessProcess,
        [EnumMember]
        ProcessMap = 37,
        [EnumMember]
        SharedClassificationGroup = 38,
        [EnumMember]
        SharedExtractionGroup = 39,
        [EnumMember]
        Clf = 40,
        [EnumMember]
        Doctype = 41,
        [EnumMember]
        DocumentPlugin = 42,
        [EnumMember]
        Extraction = 43,
        [EnumMember]
        Map = 44,
        [EnumMember]
        PackageItem = Package,
        [EnumMember]
        PaperClassificationGroup = 46,
        [EnumMember]
        QuikScanClassificationGroup = 47,
        [EnumMember]
        QuikScanExType = 48,
        [EnumMember]
        RemovedItem = 49,
        [EnumMember]
        RemovedPackage = 50,
        [EnumMember]
        SharedChildDoctype = 51,
        [EnumMember]
        SharedChildExtraction = 52,
        [EnumMember]
        SubProcess = 53,
        [EnumMember]
        Transform = 54,
    }
}
