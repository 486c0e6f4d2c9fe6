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
        AI_PROVIDER = 51,
        ASSET = 52,
        BARCODE_PROFILE = 53,
        BOUNDARY_ALERT = 54,
        BOUNDARY_EVENT = 55,
        BOUNDARY_TARGET = 56,
        BUSINESS_RULE = 57,
        CAPTURE_CONTROL_LAYOUT = 58,
        CASE_ENTITY = 59,
        CHECKLIST_ITEM = 60,
        CHECKLIST_TEMPLATE = 61,
        CLASSIFICATION_GROUP = 62,
        CLASSIFICATION_MODEL = 63,
        CURRENCY_CODE = 64,
        CUSTOM_FUNCTION = 65,
        CUSTOM_FUNCTION_GROUP = 66,
        DATA_MODEL = 67,
        DOCUMENT_CONVERSION_PROFILE = 68,
        DOCUMENT_TYPE_CATEGORY = 69,
        DOT_NET_REFERENCE = 70,
        EXTRACTION_GROUP = 71,
        FORM = 72,
        FORMATTER = 73,
        FORMTEMPLATE = 74,
        GLOBAL_PROCESS_VARIABLE = 75,
        IMPORT_CONNECTION = 76,
        IMPORT_SOURCE = 77,
        JOB_SCHEDULE = 78,
        LOOKUP_DATA = 79,
        NAVIGATION = 80,
        PACKAGE = 81,
        PDF_GENERATION_PROFILE = 82,
        PERSONA = 83,
        PROCESS = 84,
        QUERY = 85,
        REGULAR_EXPRESSION = 86,
        RESOURCE = 87,
        SCAN_VRS_PROFILE = 88,
        SERVER_VARIABLE = 89,
        SITE = 90,
        SKIN = 91,
        THEME = 92,
        VALIDATOR = 93,
        WORK_ALLOCATION_RULE = 94,
        WORK_TYPE = 95,
    }
}
