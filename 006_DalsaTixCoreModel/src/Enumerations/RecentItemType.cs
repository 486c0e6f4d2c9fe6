using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the type of Recent File.
    /// </summary>
    [DataContract]
    public enum RecentItemType
    {
        /// <summary>
        /// To represent All Recent Items
        /// </summary>
        [EnumMember]
        All = -1,

        /// <summary>
        /// To represent Business Process Item
        /// </summary>
        [EnumMember]
        BusinessProcess = 0,

        /// <summary>
        /// To represent Case Definition Item
        /// </summary>
        [EnumMember]
        CaseDefinition = 1,

        /// <summary>
        /// To represent Case Fragment Item
        /// </summary>
        [EnumMember]
        CaseFragment = 2,

        /// <summary>
        /// To represent Skin Item
        /// </summary>
        [EnumMember]
        Skin = 3,

        /// <summary>
        /// To represent Rule Item
        /// </summary>
        [EnumMember]
        BusinessRule = 4,

        /// <summary>
        /// To represent a Form
        /// </summary>
        [EnumMember]
        Form = 5,

        /// <summary>
        /// To represent a ExtractionGroup
        /// </summary>
        [EnumMember]
        ExtractionGroup = 6,

        /// <summary>
        /// To represent a FolderType
        /// </summary>
        [EnumMember]
        FolderType = 7,

        /// <summary>
        /// To represent a Package
        /// </summary>
        [EnumMember]
        Package = 8,

        /// <summary>
        /// To represent a CustomService
        /// </summary>
        [EnumMember]
        CustomService = 9,

        /// <summary>
        /// To represent a DecisionTree
        /// </summary>
        [EnumMember]
        DecisionTree = 10,

        /// <summary>
        /// To represent a DecisionTable
        /// </summary>
        [EnumMember]
        DecisionTable = 11,

        /// <summary>
        /// To represent a Digital Assistant
        /// </summary>
        [EnumMember]
        DigitalAssistant = 12,

        /// <summary>
        /// To represent a QuickCaptureSolution
        /// </summary>
        [EnumMember]
        QuickCaptureSolution = 13,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Any = All,
        [EnumMember]
        CaptureSolution = QuickCaptureSolution,
        [EnumMember]
        Capture_DocumentGroup = ExtractionGroup,
        [EnumMember]
        Capture_FolderType = FolderType,
        [EnumMember]
        SpaPackage = Package,
        [EnumMember]
        Capture = Form,
    }
}
