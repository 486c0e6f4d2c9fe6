namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the export formats of document.
    /// </summary>
    [System.Flags]
    [System.Runtime.Serialization.DataContract]
    public enum DocumentExportFormats
    {
        /// <summary>
        /// Not exporting
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None = 0,

        /// <summary>
        /// Exporting the page image.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PageImages = 1,

        /// <summary>
        /// Exporting the source document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SourceDocument = 2,

        /// <summary>
        /// Generate Pdf
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        GeneratedPdf = 4,

        /// <summary>The generated PDF under the name export callers use; serialized as GeneratedPdf.</summary>
        [System.Runtime.Serialization.EnumMember]
        Pdf = GeneratedPdf
    }
}
