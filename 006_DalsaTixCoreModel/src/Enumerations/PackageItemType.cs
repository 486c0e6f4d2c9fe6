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
        All = -1,

        /// <summary>
        /// Process is 0 and each later item is one higher by position, so the numbers match the
        /// item_type column only while the order stays fixed; append new types at the end.
        /// </summary>
        Process = 0,

        BusinessRule,

        Skin,

        Asset,

        Dll,

        MiscellaneousFile,

        Form,

        Navigation,

        Site,

        Theme,

        FormTemplate,

        Resource,

        WorkAllocationRule,

        Persona,

        ChecklistTemplate,

        ChecklistItem,

        ClassificationGroup,

        Entity,

        ExtractionGroup,

        FolderType,

        FieldFormatter,

        Lookup,

        RegularExpression,

        WorkType,

        Query,

        Alert,

        Event,

        Target,

        Category,

        JobSchedule,

        PdfProfile,

        ScanVrsProfile,
        
        SeparationProfile,

        Package,

        DocumentConversionProfile,

        ServerVariables,

        GlobalVariables,

        ThreadPools,

        CaptureControlLayout,

        CustomService,

        CustomServiceGroup,

        GlobalFieldValidator,

        ImportConnection,

        ImportSource,

        DataModel,

        DocumentTypeVariant,

        BenchmarkSet,

        /// <summary>
        /// DotnetReference keeps its place in the sequence.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        DotnetReference,

        CurrencyCode,

        BarcodePatchcodeProfile,

        /// <summary>
        /// AIProvider is the last value; new item types go after it.
        /// </summary>
        AIProvider,
        CLASSIFICATION_MODEL = 63,
    }
}
