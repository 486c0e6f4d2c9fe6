/*
 * Carries the document preparation options for import as a data contract: PDF/A normalization, PDF
 * concatenation, XFA flattening, archive and Office extraction, thresholds for skipping PDF/A
 * preparation by size or extension, and text extraction settings. The constructor calls Initialize
 * to create the scan profile and both file lists, choose PdfA2b output and set the word
 * separators. There is no deserialization callback, so these values are set only when the
 * constructor builds the object.
 */
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class DocumentPreparationSettings
    {
        [DataMember]
        public bool NormalizePdfToPdfA { get; set; }

        [DataMember]
        public bool NormalizeDocumentsToPdfA { get; set; }

        [DataMember]
        public bool ConcatenatePdfs { get; set; }

        [DataMember]
        [SuppressMessage( "Microsoft.Naming", "CA1704:Correct the Spelling", Justification="XFA" )]
        public bool FlattenXfaForms { get; set; }

        [DataMember]
        public bool ApplyVrsProfileToDocuments { get; set; }

        [DataMember]
        public bool IsPortfolioPdfEnabled { get; set; }

        [DataMember]
        public bool ExtractMSOfficeDocuments { get; set; }

        [DataMember]
        public bool EnableZipExtraction { get; set; }

        [DataMember]
        public long SkipPdfaPreparationForFilesLessThanBytes { get; set; }

        [DataMember]
        public string SkipPdfaPreparationForExtensions { get; set; }

        [DataMember]
        public Scanning.ScanVrsProfile ScanProfile { get; set; }

        [DataMember]
        public short TextExtractionModeSelected { get; set; }

        [DataMember]
        public string TextWordSeparationChars { get; set; }

        [DataMember]
        public Enumerations.DocumentConversionOutputPdfAFormat OutputPdfAFormat { get; set; }

        [DataMember]
        public bool EmbedSourceFile { get; set; }

        /// <summary>
        /// This property and AllowConversionFiles carry no DataMember attribute, so the data
        /// contract serializer neither writes nor reads them.
        /// </summary>
        public SkipFileInfoCollection SkipConversionFiles { get; set; }

        public StringCollection AllowConversionFiles { get; set; }

        [DataMember]
        public bool SavePagePdfData { get; set; }

        private void Initialize()
        {
            ScanProfile = new Scanning.ScanVrsProfile();

            SkipConversionFiles = new SkipFileInfoCollection();
            AllowConversionFiles = new StringCollection();
            OutputPdfAFormat = Enumerations.DocumentConversionOutputPdfAFormat.PdfA2b;

            // The default separators are six characters: slash, colon, both parentheses, hyphen
            // and hash.
            TextWordSeparationChars = "/:()-#";
        }

        public DocumentPreparationSettings()
        {
            Initialize();
        }
    }
}
