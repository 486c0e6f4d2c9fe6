/*
 * Holds the settings of one document conversion profile as a data contract, covering size and
 * extension filters, PDF/A output, page layout and e-mail extraction options. A private Initialize
 * method supplies the defaults, and both the constructor and the OnDeserializing callback run it,
 * so a new profile and a deserialized one start from the same values before any stored members are
 * applied. Reference-typed members start non-null: an empty identity, empty strings and two empty
 * collections.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Capture.Import
{    
    [DataContract]
    public class DocumentConversionProfile
    {
        /// <summary>
        /// Applies the same defaults the deserializer gets, so a profile created in code matches
        /// one read from data in which every member is absent.
        /// </summary>
        public DocumentConversionProfile()
        {
            Initialize();
        }

        [DataMember]
        public DocumentConversionProfileIdentity Identity { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        [SuppressMessage( "Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId="Flags", Justification="This is the preffered name for this property" )]
        public int SmoothFlags { get; set; }

        [DataMember]
        [SuppressMessage( "Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId="Flags", Justification="This is the preffered name for this property" )]
        public int RenderFlags { get; set; }

        [DataMember]
        public bool EnableZipExtraction { get; set; }

        [DataMember]
        public bool EnablePortfolioPdf { get; set; }

        [DataMember]
        public bool ExtractMSOfficeDocuments { get; set; }

        [DataMember]
        public short CompressionQuality { get; set; }

        [DataMember]
        public short ConversionTimeout { get; set; }

        [DataMember]
        public short ConvertTo { get; set; }

        [DataMember]
        public DocConversionScaleTo ScaleTo { get; set; }

        [DataMember]
        public short ImageResolution { get; set; }

        [DataMember]
        public short ImageCoding { get; set; }

        [DataMember]
        public bool UseAdobeLifecycle { get; set; }

        [DataMember]
        public bool ConcatenatePdfs { get; set; }

        [DataMember]
        public bool NormalizeToPdfa { get; set; }

        [DataMember]
        public PageSize PageSize { get; set; }

        [DataMember]
        public PageOrientation PageOrientation { get; set; }

        [DataMember]
        public string XmlRenderingXSLT { get; set; }

        [DataMember]
        public string AllowedFileExtensions { get; set; }

        [DataMember]
        public int AllowedFileSize { get; set; }

        [DataMember]
        public DocumentConversionOperatorType AllowedOperatorType { get; set; }

        [DataMember]
        public string SkippedFileExtensions { get; set; }

        [DataMember]
        public int SkippedFileSize { get; set; }

        [DataMember]
        public DocumentConversionOperatorType SkippedOperatorType { get; set; }

        [DataMember]
        public DocumentConversionOutputPdfAFormat OutputPdfAFormat { get; set; }

        [DataMember]
        public bool EmbedSourceFile { get; set; }

        [DataMember]
        public string DORVOLINConverterSettings { get; set; }

        [DataMember]
        public bool ExtractEmlAndMsg { get; set; }

        [DataMember]
        public bool OutputPdfForCapture { get; set; }

        [DataMember]
        public bool PreserveOriginalSource { get; set; }

        /// <summary>
        /// The skip list and the allow list below share the SkipFileInfoCollection type, and
        /// Initialize gives each its own empty instance.
        /// </summary>
        [DataMember]
        public SkipFileInfoCollection SkipConversionFiles { get; set; }

        [DataMember]
        public SkipFileInfoCollection AllowConversionFiles { get; set; }

        [DataMember]
        public DocumentConversionEmailBodyExtractionType EmailBodyExtractionType { get; set; }


        /// <summary>
        /// Assigns a starting value to every property except OutputPdfAFormat and EmbedSourceFile,
        /// which keep their type defaults: the zero enum value and false. Booleans start false,
        /// while flags, sizes, timeout and resolution start at zero.
        /// </summary>
        private void Initialize()
        {
            Identity = new DocumentConversionProfileIdentity();
            Description = string.Empty;
            ScaleTo = DocConversionScaleTo.NoScaling;
            ImageResolution = 0;
            ImageCoding = 0;
            // CompressionQuality is the only numeric property given a non-zero default.
            CompressionQuality = 75;
            SmoothFlags = 0;

            RenderFlags = 0;

            ConversionTimeout = 0;
            ConvertTo = 0;
            ConcatenatePdfs = false;
            UseAdobeLifecycle = false;
            NormalizeToPdfa = false;
            EnableZipExtraction = false;
            EnablePortfolioPdf = false;
            ExtractMSOfficeDocuments = false;
            PageSize = PageSize.Disabled;
            PageOrientation = PageOrientation.Default;
            XmlRenderingXSLT = string.Empty;
            AllowedFileExtensions = string.Empty;
            AllowedFileSize = 0;
            // The allowed and skipped filters start alike: a GreaterThan comparison, a size of 0
            // and no extensions.
            AllowedOperatorType = DocumentConversionOperatorType.GreaterThan;
            SkippedFileExtensions = string.Empty;
            SkippedFileSize = 0;
            SkippedOperatorType = DocumentConversionOperatorType.GreaterThan;
            this.DORVOLINConverterSettings = string.Empty;
            this.ExtractEmlAndMsg = false;
            this.OutputPdfForCapture = false;
            PreserveOriginalSource = false;
            // Each profile gets separate instances, so adding an entry to one profile's list never
            // changes another profile's list.
            SkipConversionFiles = new SkipFileInfoCollection();
            AllowConversionFiles = new SkipFileInfoCollection();
            EmailBodyExtractionType = DocumentConversionEmailBodyExtractionType.ExcludeMessageHeader;
        }

        /// <summary>
        /// DataContractSerializer does not call the constructor, so this callback runs Initialize
        /// before any member is read. Members absent from the stored data therefore keep the
        /// Initialize defaults instead of null or zero, and Identity and both collections exist
        /// even when the data omits them.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing( StreamingContext context )
        {
            Initialize();
        }
    }
}
