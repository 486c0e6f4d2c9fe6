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
        // Other names of the members above, which callers use.
        AI_PROVIDER = AIProvider,
        ASSET = Asset,
        BARCODE_PROFILE = BarcodePatchcodeProfile,
        BOUNDARY_ALERT = Alert,
        BOUNDARY_EVENT = Event,
        BOUNDARY_TARGET = Target,
        BUSINESS_RULE = BusinessRule,
        CAPTURE_CONTROL_LAYOUT = CaptureControlLayout,
        CASE_ENTITY = Entity,
        CHECKLIST_ITEM = ChecklistItem,
        CHECKLIST_TEMPLATE = ChecklistTemplate,
        CLASSIFICATION_GROUP = ClassificationGroup,
        CURRENCY_CODE = CurrencyCode,
        CUSTOM_FUNCTION = CustomService,
        CUSTOM_FUNCTION_GROUP = CustomServiceGroup,
        DATA_MODEL = DataModel,
        DOCUMENT_CONVERSION_PROFILE = DocumentConversionProfile,
        DOCUMENT_TYPE_CATEGORY = Category,
        DOT_NET_REFERENCE = DotnetReference,
        EXTRACTION_GROUP = ExtractionGroup,
        FORM = Form,
        FORMATTER = FieldFormatter,
        FORMTEMPLATE = FormTemplate,
        GLOBAL_PROCESS_VARIABLE = GlobalVariables,
        IMPORT_CONNECTION = ImportConnection,
        IMPORT_SOURCE = ImportSource,
        JOB_SCHEDULE = JobSchedule,
        LOOKUP_DATA = Lookup,
        NAVIGATION = Navigation,
        PACKAGE = Package,
        PDF_GENERATION_PROFILE = PdfProfile,
        PERSONA = Persona,
        PROCESS = Process,
        QUERY = Query,
        REGULAR_EXPRESSION = RegularExpression,
        RESOURCE = Resource,
        SCAN_VRS_PROFILE = ScanVrsProfile,
        SERVER_VARIABLE = ServerVariables,
        SITE = Site,
        SKIN = Skin,
        THEME = Theme,
        VALIDATOR = GlobalFieldValidator,
        WORK_ALLOCATION_RULE = WorkAllocationRule,
        WORK_TYPE = WorkType
    }
}
