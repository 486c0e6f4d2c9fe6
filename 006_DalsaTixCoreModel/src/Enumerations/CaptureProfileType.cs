using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Defines the profile types
    /// </summary>
    [DataContract]
    public enum CaptureProfileType
    {
        /// <summary>
        /// Scan vrs profile
        /// </summary>
        [EnumMember]
        ScanVrsProfile,
        /// <summary>
        /// Separation profile
        /// </summary>
        [EnumMember]
        SeparationProfile,
        /// <summary>
        /// Pdf generation profile
        /// </summary>
        [EnumMember]
        PdfGenerationProfile,
        /// <summary>
        /// Document conversion profile
        /// </summary>
        [EnumMember]
        DocumentConversionProfile,
        /// <summary>
        /// Barcode/Patchcode Profile
        /// </summary>
        [EnumMember]
        BarcodePatchcodeProfile,
        [EnumMember]
        ScanVrs,
        [EnumMember]
        Separation,
        [EnumMember]
        PdfGeneration,
        [EnumMember]
        DocConversion,
        [EnumMember]
        BarcodePatchcodeProfiles,
        // Names 007's ServerService uses for the profile types (same values as the short names above).
        [EnumMember]
        Scan = ScanVrs,
        [EnumMember]
        Scanning = ScanVrs,
        [EnumMember]
        DocumentConversion = DocConversion,
        [EnumMember]
        BarcodePatchcode = BarcodePatchcodeProfiles,
    }
}
