using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates the capture object type
    /// </summary>
    [DataContract]
    public enum CaptureObjectType
    {
        /// <summary>
        /// Shared project
        /// </summary>
        [EnumMember]
        [Description("Project")]
        SharedProject,

        /// <summary>
        /// Classification group project
        /// </summary>
        [EnumMember]
        [Description("Classification Group")]
        ClassificationGroupProject,

        /// <summary>
        /// Document group project
        /// </summary>
        [EnumMember]
        [Description("Document Group")]
        DocumentGroupProject,

        /// <summary>
        /// Folder
        /// </summary>
        [EnumMember]
        [Description("Folder")]
        Folder,

        /// <summary>
        /// Separation profile
        /// </summary>
        [EnumMember]
        [Description("Separation Profile")]
        SeparationProfile,

        /// <summary>
        /// Scan Vrs profile
        /// </summary>
        [EnumMember]
        [Description("Scan Vrs Profile")]
        ScanVrsProfile,

        /// <summary>
        /// Pdf generation profile
        /// </summary>
        [EnumMember]
        [Description("Pdf Generation Profile")]
        PdfGenerationProfile,

        /// <summary>
        /// Document conversion profile
        /// </summary>
        [EnumMember]
        [Description("Document Conversion Profile")]
        DocumentConversionProfile,

        /// <summary>
        /// Barcode/Patchcode Profile
        /// </summary>
        [EnumMember]
        [Description("Barcode Patchcode Profile")]
        BarcodePatchcodeProfile,

        /// <summary>
        /// The names the capture repositories give the project and folder types.
        /// </summary>
        [EnumMember]
        Shared = SharedProject,
        [EnumMember]
        ClassificationGroup = ClassificationGroupProject,
        [EnumMember]
        DocumentGroup = DocumentGroupProject,
        [EnumMember]
        FolderType = Folder,
        [EnumMember]
        All = 11,
        [EnumMember]
        ExtractionGroup = DocumentGroupProject,
    }
}
