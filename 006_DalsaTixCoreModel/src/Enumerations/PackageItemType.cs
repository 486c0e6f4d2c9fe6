/*
 * Package item kinds for data contracts, numbered from All = -1, then Process = 0 up to AIProvider
 * at 50, with CLASSIFICATION_MODEL pinned to 63. Apart from Process and the last member, every
 * value comes from declaration order, so the position of a member in the list fixes the number it
 * is stored under.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Types of Item in a package.  Must match the item_type values 
    /// in tables I_PackageDescItem and I_PackageXmlSource
    /// </summary>
    [DataContract]
    public enum PackageItemType
    {
        /// <summary>
        /// For the GetPackageItems.
        /// </summary>
        [EnumMember]
        All = -1,

        /// <summary>
        /// All takes -1, so Process would be 0 anyway, but the explicit value anchors every
        /// implicit number that follows it.
        /// </summary>
        [EnumMember]
        Process = 0,

        [EnumMember]
        BusinessRule,

        [EnumMember]
        Skin,

        [EnumMember]
        Asset,

        [EnumMember]
        Dll,

        [EnumMember]
        MiscellaneousFile,

        [EnumMember]
        Form,

        [EnumMember]
        Navigation,

        [EnumMember]
        Site,

        [EnumMember]
        Theme,

        [EnumMember]
        FormTemplate,

        [EnumMember]
        Resource,

        /// <summary>
        /// WorkAllocationRule is 12, and each later member up to AIProvider is implicit, so
        /// inserting one above shifts every later number away from the stored item_type values.
        /// </summary>
        [EnumMember]
        WorkAllocationRule,

        [EnumMember]
        Persona,

        [EnumMember]
        ChecklistTemplate,

        [EnumMember]
        ChecklistItem,

        [EnumMember]
        ClassificationGroup,

        [EnumMember]
        Entity,

        [EnumMember]
        ExtractionGroup,

        [EnumMember]
        FolderType,

        [EnumMember]
        FieldFormatter,

        [EnumMember]
        Lookup,

        [EnumMember]
        RegularExpression,

        [EnumMember]
        WorkType,

        [EnumMember]
        Query,

        [EnumMember]
        Alert,

        [EnumMember]
        Event,

        [EnumMember]
        Target,

        [EnumMember]
        Category,

        [EnumMember]
        JobSchedule,

        [EnumMember]
        PdfProfile,

        [EnumMember]
        ScanVrsProfile,
        
        [EnumMember]
        SeparationProfile,

        [EnumMember]
        Package,

        [EnumMember]
        DocumentConversionProfile,

        [EnumMember]
        ServerVariables,

        [EnumMember]
        GlobalVariables,

        [EnumMember]
        ThreadPools,

        [EnumMember]
        CaptureControlLayout,

        [EnumMember]
        CustomService,

        [EnumMember]
        CustomServiceGroup,

        [EnumMember]
        GlobalFieldValidator,

        [EnumMember]
        ImportConnection,

        [EnumMember]
        ImportSource,

        [EnumMember]
        DataModel,

        [EnumMember]
        DocumentTypeVariant,

        [EnumMember]
        BenchmarkSet,

        /// <summary>
        /// The suppression only silences an analyzer spelling rule and changes neither the name nor
        /// the value, which is 47.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        [EnumMember]
        DotnetReference,

        [EnumMember]
        CurrencyCode,

        [EnumMember]
        BarcodePatchcodeProfile,

        /// <summary>
        /// AIProvider is 50, the last implicitly numbered member.
        /// </summary>
        [EnumMember]
        AIProvider,
        /// <summary>
        /// Pinned to 63, leaving 51 to 62 without a member, and its all-caps name is serialized as
        /// written.
        /// </summary>
        [EnumMember]
        CLASSIFICATION_MODEL = 63,
    }
}
