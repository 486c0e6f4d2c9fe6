namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Black and White Picture Format (CCITTfax4 or JBIG2Lossy or JBIG2Lossless)
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [DataContract]
    public enum BwPictureFormat
    {
        /// <summary>
        /// CCITTfax4 - 1 bpp, TIFF
        /// </summary>
        [EnumMember]
        CCITT4,

        /// <summary>
        /// JBIG2 Embedded Lossy Format - 1 bpp, TIFF, position 0 with dl = LS100
        /// </summary>
        [EnumMember]
        JBIG2Lossy,

        /// <summary>
        /// JBIG2 Embedded Lossless Format - 1 bpp, TIFF, position 5 with lossless dl
        /// </summary>
        [EnumMember]
        JBIG2Lossless,
    }
}
