/*
 * Names the kinds of artifact in a SPA package as a data contract enumeration. Every member
 * carries EnumMember, so a DataContractSerializer writes it by name, and the members up to
 * AIProvider also carry a Description attribute with display text. Values up to Connector come
 * from position, counting from Alert at 0. Later members either continue from an explicit value or
 * alias an earlier member, so several share a number and a new member's place in the list decides
 * its value.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SpaPackageArtifactType
    {
        /// <summary>
        /// Alert is 0 and so the default value of this type; each following member without an
        /// initializer is one more than the member above it.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Alert")]
        Alert,
        [EnumMember]
        [System.ComponentModel.Description("Asset")]
        Asset,
        [EnumMember]
        [System.ComponentModel.Description("BusinessRule")]
        BusinessRule,
        [EnumMember]
        [System.ComponentModel.Description("Category")]
        Category,
        [EnumMember]
        [System.ComponentModel.Description("Checklist Item")]
        ChecklistItem,
        [EnumMember]
        [System.ComponentModel.Description("Checklist Template")]
        ChecklistTemplate,
        [EnumMember]
        [System.ComponentModel.Description("Classification Group")]
        ClassificationGroup,
        [EnumMember]
        [System.ComponentModel.Description("Entity")]
        Entity,
        [EnumMember]
        [System.ComponentModel.Description("Event")]
        Event,
        [EnumMember]
        [System.ComponentModel.Description("Extraction Group")]
        ExtractionGroup,
        [EnumMember]
        [System.ComponentModel.Description("Folder")]
        Folder,
        [EnumMember]
        [System.ComponentModel.Description("Formatter")]
        Formatter,
        [EnumMember]
        [System.ComponentModel.Description("Form")]
        Form,
        [EnumMember]
        [System.ComponentModel.Description("Global Variable")]
        GlobalVariable,
        [EnumMember]
        [System.ComponentModel.Description("Job Schedule")]
        JobSchedule,
        [EnumMember]
        [System.ComponentModel.Description("Localisation String")]
        LocalisationString,
        [EnumMember]
        [System.ComponentModel.Description("Lookup")]
        Lookup,
        [EnumMember]
        [System.ComponentModel.Description("Navigation")]
        Navigation,
        [EnumMember]
        [System.ComponentModel.Description("NoteType")]
        NoteType,
        [EnumMember]
        [System.ComponentModel.Description("Package")]
        Package,
        [EnumMember]
        [System.ComponentModel.Description("PdfGeneration Profile")]
        PdfGenerationProfile,
        [EnumMember]
        [System.ComponentModel.Description("Persona")]
        Persona,
        [EnumMember]
        [System.ComponentModel.Description("Process")]
        Process,
        [EnumMember]
        [System.ComponentModel.Description("Query")]
        Query,
        [EnumMember]
        [System.ComponentModel.Description("Regular Expression")]
        RegularExpression,
        [EnumMember]
        [System.ComponentModel.Description("Resource")]
        Resource,
        [EnumMember]
        [System.ComponentModel.Description("ScanVrs Profile")]
        ScanVrsProfile,
        [EnumMember]
        [System.ComponentModel.Description("Separation Profile")]
        SeparationProfile,
        [EnumMember]
        [System.ComponentModel.Description("Server Variable")]
        ServerVariable,
        [EnumMember]
        [System.ComponentModel.Description("Site")]
        Site,
        [EnumMember]
        [System.ComponentModel.Description("Skin")]
        Skin,
        [EnumMember]
        [System.ComponentModel.Description("Target")]
        Target,
        [EnumMember]
        [System.ComponentModel.Description("Theme")]
        Theme,
        [EnumMember]
        [System.ComponentModel.Description("ThreadPool")]
        ThreadPool,
        [EnumMember]
        [System.ComponentModel.Description("Variant")]
        Variant,
        [EnumMember]
        [System.ComponentModel.Description("Web Service")]
        WebService,
        [EnumMember]
        [System.ComponentModel.Description("Work Allocation Rule")]
        WorkAllocationRule,
        [EnumMember]
        [System.ComponentModel.Description("WorkType")]
        WorkType,
        /// <summary>
        /// The Description text is 'Hotkey' while the member is HotKey (38); the SuppressMessage
        /// attribute only affects code analysis, not the value or its serialized name.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Hotkey")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKey", Justification = "Required")]
        HotKey,
        [EnumMember]
        [System.ComponentModel.Description("Devices")]
        Devices,
        [EnumMember]
        [System.ComponentModel.Description("ReportingGroups")]
        ReportingGroups,
        [EnumMember]
        [System.ComponentModel.Description("Export Connectors")]
        ExportConnectors,
        /// <summary>
        /// The Description 'Validators' does not match the member name FieldValidators, so the text
        /// looked up by description and the name differ for this value (42).
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Validators")]
        FieldValidators,
        [EnumMember]
        [System.ComponentModel.Description("DocumentConversionProfile")]
        DocumentConversionProfile,
        [EnumMember]
        [System.ComponentModel.Description("FormTemplates")]
        FormTemplates,
        [EnumMember]
        [System.ComponentModel.Description("Capture Control Layout")]
        CaptureControlLayout,
        [EnumMember]
        [System.ComponentModel.Description("Tag")]
        Tag,
        [EnumMember]
        [System.ComponentModel.Description("CustomServices")]
        CustomServices,
        [EnumMember]
        [System.ComponentModel.Description("CustomServiceGroups")]
        CustomServiceGroups,
        [EnumMember]
        [System.ComponentModel.Description("CaptureSolution")]
        CaptureSolution,
        [EnumMember]
        [System.ComponentModel.Description("ImportConnection")]
        ImportConnection,
        [EnumMember]
        [System.ComponentModel.Description("ImportSource")]
        ImportSource,
        [EnumMember]
        [System.ComponentModel.Description("OAuthServer")]
        OAuthServer,
        [EnumMember]
        [System.ComponentModel.Description("DataModel")]
        DataModel,
        [EnumMember]
        [System.ComponentModel.Description("QuickApp")]
        QuickApp,
        [EnumMember]
        [System.ComponentModel.Description("BarcodePatchcodeProfile")]
        BarcodePatchcodeProfile,
        [EnumMember]
        [System.ComponentModel.Description("AIProvider")]
        AIProvider,
        /// <summary>
        /// Connector is 57 by position and, like every member below it, has no Description
        /// attribute. Inserting three members anywhere above would push it to 60, the value
        /// DataModelExtension claims.
        /// </summary>
        [EnumMember]
        Connector,
        /// <summary>
        /// The explicit 60 leaves 58 and 59 unnamed; DeviceSetting through FieldFormatter continue
        /// from here as 61 to 65.
        /// </summary>
        [EnumMember]
        DataModelExtension = 60,
        [EnumMember]
        DeviceSetting,
        [EnumMember]
        DocConversionProfile,
        [EnumMember]
        DocumentGroup,
        [EnumMember]
        DotNetReferences,
        [EnumMember]
        FieldFormatter,
        /// <summary>
        /// FolderType is another name for Folder (10): the two compare equal, and parsing either
        /// name gives 10.
        /// </summary>
        [EnumMember]
        FolderType = Folder,
        /// <summary>
        /// The explicit 67 is needed after the alias: without it this member would follow
        /// FolderType and become 11, equal to Formatter. 66 stays unnamed.
        /// </summary>
        [EnumMember]
        GlobalFieldValidation = 67,
        [EnumMember]
        HotKeyMapping,
        [EnumMember]
        Localisation,
        [EnumMember]
        PdfProfiles,
        [EnumMember]
        SeparationBarcodePatchcodeProfile,
        /// <summary>
        /// Unknown is 72 by position (HotKeyMapping 68, Localisation 69, PdfProfiles 70,
        /// SeparationBarcodePatchcodeProfile 71), not 0, so a default value of this type reads as
        /// Alert rather than Unknown.
        /// </summary>
        [EnumMember]
        Unknown,
        [EnumMember]
        Variable,
        /// <summary>
        /// The explicit 76 leaves 74 and 75 unnamed; EntityDefinition follows as 77.
        /// </summary>
        [EnumMember]
        DocumentTypeVariant = 76,
        [EnumMember]
        EntityDefinition,
        /// <summary>
        /// ProcessDefinition aliases Process, value 22.
        /// </summary>
        [EnumMember]
        ProcessDefinition = Process,
        /// <summary>
        /// Without the explicit 82 this member would follow the alias above as 23 and equal Query;
        /// 78 to 81 stay unnamed, and WorkQueue and WorkerResource follow as 83 and 84.
        /// </summary>
        [EnumMember]
        WebServiceReference = 82,
        [EnumMember]
        WorkQueue,
        [EnumMember]
        WorkerResource,
    }
}
