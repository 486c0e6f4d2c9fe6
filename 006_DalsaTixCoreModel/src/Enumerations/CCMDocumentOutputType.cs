namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// CCM Document Output Alternatives.
    /// </summary>
    [DataContract]
    public enum CCMDocumentOutputType
    {
        /// <summary>
        /// DocX format alternative.
        /// </summary>
        [EnumMember]
        [Description("DocX")]
        DocX = 0,

        /// <summary>
        /// Pdf format Alternatives.
        /// </summary>
        [EnumMember]
        [Description("Pdf")]
        StandardPdf = 1,

        /// <summary>
        /// Pdf format alternative.
        /// </summary>
        [EnumMember]
        [Description("PdfSecured")]
        StandardPdfSecured = 2,

        /// <summary>
        /// Pdfa format alternative.
        /// </summary>
        [EnumMember]
        [Description("Pdfa")]
        Pdfa = 3,

        /// <summary>
        /// Secured Pdfa Format alternative.
        /// </summary>
        [EnumMember]
        [Description("PdfaSecured")]
        PdfaSecured = 4,
        [EnumMember]
        Word = DocX,
        [EnumMember]
        Docx = DocX,
        [EnumMember]
        PdfA_1_a = Pdfa,
        [EnumMember]
        Pdf_1_4 = StandardPdf,
        [EnumMember]
        SecurePdfA_1_a = PdfaSecured,
        [EnumMember]
        SecurePdf_1_4 = StandardPdfSecured,
    }
}
