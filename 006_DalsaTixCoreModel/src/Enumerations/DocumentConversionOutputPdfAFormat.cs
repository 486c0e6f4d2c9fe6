namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the pdf formats
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentConversionOutputPdfAFormat
    {
        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-1 Standard for the output PDF as PdfA1b
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA1b,

        /// <summary>
        /// Denotes the format of the output PDF as Pdf
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Pdf,

        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-1 Standard for the output PDF as PdfA1a
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA1a,

        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-2 Standard for the output PDF as PdfA2a
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA2a,

        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-2 Standard for the output PDF as PdfA2b
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA2b,

        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-2 Standard for the output PDF as PdfA2u
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA2u,

        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-3 Standard for the output PDF as PdfA3a
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA3a,

        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-3 Standard for the output PDF as PdfA3b
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA3b,

        /// <summary>
        /// Denotes the level of conformance to the ISO 19005-3 Standard for the output PDF as PdfA3u
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PdfA3u,
        [System.Runtime.Serialization.EnumMember]
        Pdfa1a = PdfA1a,
        [System.Runtime.Serialization.EnumMember]
        Pdfa1b = PdfA1b,
        [System.Runtime.Serialization.EnumMember]
        Pdfa2a = PdfA2a,
        [System.Runtime.Serialization.EnumMember]
        Pdfa2b = PdfA2b,
        [System.Runtime.Serialization.EnumMember]
        Pdfa2u = PdfA2u,
        [System.Runtime.Serialization.EnumMember]
        Pdfa3a = PdfA3a,
        [System.Runtime.Serialization.EnumMember]
        Pdfa3b = PdfA3b,
        [System.Runtime.Serialization.EnumMember]
        Pdfa3u = PdfA3u,
    }
}
