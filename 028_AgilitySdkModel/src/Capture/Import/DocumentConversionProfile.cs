namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentConversionProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentConversionProfile : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the smooth flags.
        /// </summary>
        [DataMember(Name = "SmoothFlags", Order = 3, IsRequired = false)]
        public int SmoothFlags { get; set; }

        /// <summary>
        /// Gets or sets the render flags.
        /// </summary>
        [DataMember(Name = "RenderFlags", Order = 4, IsRequired = false)]
        public int RenderFlags { get; set; }

        /// <summary>
        /// Gets or sets the enable zip extraction.
        /// </summary>
        [DataMember(Name = "EnableZipExtraction", Order = 5, IsRequired = false)]
        public bool EnableZipExtraction { get; set; }

        /// <summary>
        /// Gets or sets the enable portfolio pdf.
        /// </summary>
        [DataMember(Name = "EnablePortfolioPdf", Order = 6, IsRequired = false)]
        public bool EnablePortfolioPdf { get; set; }

        /// <summary>
        /// Gets or sets the extract MSoffice documents.
        /// </summary>
        [DataMember(Name = "ExtractMSOfficeDocuments", Order = 7, IsRequired = false)]
        public bool ExtractMSOfficeDocuments { get; set; }

        /// <summary>
        /// Gets or sets the compression quality.
        /// </summary>
        [DataMember(Name = "CompressionQuality", Order = 8, IsRequired = false)]
        public short CompressionQuality { get; set; }

        /// <summary>
        /// Gets or sets the conversion timeout.
        /// </summary>
        [DataMember(Name = "ConversionTimeout", Order = 9, IsRequired = false)]
        public short ConversionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the convert to.
        /// </summary>
        [DataMember(Name = "ConvertTo", Order = 10, IsRequired = false)]
        public short ConvertTo { get; set; }

        /// <summary>
        /// Gets or sets the scale to.
        /// </summary>
        [DataMember(Name = "ScaleTo", Order = 11, IsRequired = false)]
        public Int16 ScaleTo { get; set; }

        /// <summary>
        /// Gets or sets the image resolution.
        /// </summary>
        [DataMember(Name = "ImageResolution", Order = 12, IsRequired = false)]
        public short ImageResolution { get; set; }

        /// <summary>
        /// Gets or sets the image coding.
        /// </summary>
        [DataMember(Name = "ImageCoding", Order = 13, IsRequired = false)]
        public short ImageCoding { get; set; }

        /// <summary>
        /// Gets or sets the use adobe lifecycle.
        /// </summary>
        [DataMember(Name = "UseAdobeLifecycle", Order = 14, IsRequired = false)]
        public bool UseAdobeLifecycle { get; set; }

        /// <summary>
        /// Gets or sets the concatenate pdfs.
        /// </summary>
        [DataMember(Name = "ConcatenatePdfs", Order = 15, IsRequired = false)]
        public bool ConcatenatePdfs { get; set; }

        /// <summary>
        /// Gets or sets the normalize to pdfa.
        /// </summary>
        [DataMember(Name = "NormalizeToPdfa", Order = 16, IsRequired = false)]
        public bool NormalizeToPdfa { get; set; }

        /// <summary>
        /// Gets or sets the page size.
        /// </summary>
        [DataMember(Name = "PageSize", Order = 17, IsRequired = false)]
        public Int16 PageSize { get; set; }

        /// <summary>
        /// Gets or sets the page orientation.
        /// </summary>
        [DataMember(Name = "PageOrientation", Order = 18, IsRequired = false)]
        public Int16 PageOrientation { get; set; }

        /// <summary>
        /// Gets or sets the xml rendering XSLT.
        /// </summary>
        [DataMember(Name = "XmlRenderingXSLT", Order = 19, IsRequired = false)]
        public string XmlRenderingXSLT { get; set; }

        /// <summary>
        /// Gets or sets the allowed file extensions.
        /// </summary>
        [DataMember(Name = "AllowedFileExtensions", Order = 20, IsRequired = false)]
        public string AllowedFileExtensions { get; set; }

        /// <summary>
        /// Gets or sets the allowed file size.
        /// </summary>
        [DataMember(Name = "AllowedFileSize", Order = 21, IsRequired = false)]
        public int AllowedFileSize { get; set; }

        /// <summary>
        /// Gets or sets the allowed operator type.
        /// </summary>
        [DataMember(Name = "AllowedOperatorType", Order = 22, IsRequired = false)]
        public Int16 AllowedOperatorType { get; set; }

        /// <summary>
        /// Gets or sets the skipped file extensions.
        /// </summary>
        [DataMember(Name = "SkippedFileExtensions", Order = 23, IsRequired = false)]
        public string SkippedFileExtensions { get; set; }

        /// <summary>
        /// Gets or sets the skipped file size.
        /// </summary>
        [DataMember(Name = "SkippedFileSize", Order = 24, IsRequired = false)]
        public int SkippedFileSize { get; set; }

        /// <summary>
        /// Gets or sets the skipped operator type.
        /// </summary>
        [DataMember(Name = "SkippedOperatorType", Order = 25, IsRequired = false)]
        public Int16 SkippedOperatorType { get; set; }

        /// <summary>
        /// Gets or sets the output pdf Aformat.
        /// </summary>
        [DataMember(Name = "OutputPdfAFormat", Order = 26, IsRequired = false)]
        public Int16 OutputPdfAFormat { get; set; }

        /// <summary>
        /// Gets or sets the embed source file.
        /// </summary>
        [DataMember(Name = "EmbedSourceFile", Order = 27, IsRequired = false)]
        public bool EmbedSourceFile { get; set; }

        /// <summary>
        /// Gets or sets the dORVOLINconverter settings.
        /// </summary>
        [DataMember(Name = "DORVOLINConverterSettings", Order = 28, IsRequired = false)]
        public string DORVOLINConverterSettings { get; set; }

        /// <summary>
        /// Gets or sets the extract eml and msg.
        /// </summary>
        [DataMember(Name = "ExtractEmlAndMsg", Order = 29, IsRequired = false)]
        public bool ExtractEmlAndMsg { get; set; }

        /// <summary>
        /// Gets or sets the output pdf for capture.
        /// </summary>
        [DataMember(Name = "OutputPdfForCapture", Order = 30, IsRequired = false)]
        public bool OutputPdfForCapture { get; set; }

        /// <summary>
        /// Gets or sets the preserve original source.
        /// </summary>
        [DataMember(Name = "PreserveOriginalSource", Order = 31, IsRequired = false)]
        public bool PreserveOriginalSource { get; set; }

        /// <summary>
        /// Gets or sets the skip conversion files.
        /// </summary>
        [DataMember(Name = "SkipConversionFiles", Order = 32, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.SkipFileInfoCollection SkipConversionFiles { get; set; }

        /// <summary>
        /// Gets or sets the allow conversion files.
        /// </summary>
        [DataMember(Name = "AllowConversionFiles", Order = 33, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.SkipFileInfoCollection AllowConversionFiles { get; set; }

        /// <summary>
        /// Gets or sets the email body extraction type.
        /// </summary>
        [DataMember(Name = "EmailBodyExtractionType", Order = 34, IsRequired = false)]
        public Int16 EmailBodyExtractionType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            coreModelObject.SmoothFlags = this.SmoothFlags;
            coreModelObject.RenderFlags = this.RenderFlags;
            coreModelObject.EnableZipExtraction = this.EnableZipExtraction;
            coreModelObject.EnablePortfolioPdf = this.EnablePortfolioPdf;
            coreModelObject.ExtractMSOfficeDocuments = this.ExtractMSOfficeDocuments;
            coreModelObject.CompressionQuality = this.CompressionQuality;
            coreModelObject.ConversionTimeout = this.ConversionTimeout;
            coreModelObject.ConvertTo = this.ConvertTo;
            coreModelObject.ScaleTo = (DalsaTix.Core.Model.Enumerations.DocConversionScaleTo)this.ScaleTo;
            coreModelObject.ImageResolution = this.ImageResolution;
            coreModelObject.ImageCoding = this.ImageCoding;
            coreModelObject.UseAdobeLifecycle = this.UseAdobeLifecycle;
            coreModelObject.ConcatenatePdfs = this.ConcatenatePdfs;
            coreModelObject.NormalizeToPdfa = this.NormalizeToPdfa;
            coreModelObject.PageSize = (DalsaTix.Core.Model.Enumerations.PageSize)this.PageSize;
            coreModelObject.PageOrientation = (DalsaTix.Core.Model.Enumerations.PageOrientation)this.PageOrientation;
            coreModelObject.XmlRenderingXSLT = this.XmlRenderingXSLT;
            coreModelObject.AllowedFileExtensions = this.AllowedFileExtensions;
            coreModelObject.AllowedFileSize = this.AllowedFileSize;
            coreModelObject.AllowedOperatorType = (DalsaTix.Core.Model.Enumerations.DocumentConversionOperatorType)this.AllowedOperatorType;
            coreModelObject.SkippedFileExtensions = this.SkippedFileExtensions;
            coreModelObject.SkippedFileSize = this.SkippedFileSize;
            coreModelObject.SkippedOperatorType = (DalsaTix.Core.Model.Enumerations.DocumentConversionOperatorType)this.SkippedOperatorType;
            coreModelObject.OutputPdfAFormat = (DalsaTix.Core.Model.Enumerations.DocumentConversionOutputPdfAFormat)this.OutputPdfAFormat;
            coreModelObject.EmbedSourceFile = this.EmbedSourceFile;
            coreModelObject.DORVOLINConverterSettings = this.DORVOLINConverterSettings;
            coreModelObject.ExtractEmlAndMsg = this.ExtractEmlAndMsg;
            coreModelObject.OutputPdfForCapture = this.OutputPdfForCapture;
            coreModelObject.PreserveOriginalSource = this.PreserveOriginalSource;
            if (this.SkipConversionFiles != null)
            {
                coreModelObject.SkipConversionFiles = new DalsaTix.Core.Model.Capture.Import.SkipFileInfoCollection();
                this.SkipConversionFiles.ConvertCollectionToCoreModel(coreModelObject.SkipConversionFiles);
            }
            if (this.AllowConversionFiles != null)
            {
                coreModelObject.AllowConversionFiles = new DalsaTix.Core.Model.Capture.Import.SkipFileInfoCollection();
                this.AllowConversionFiles.ConvertCollectionToCoreModel(coreModelObject.AllowConversionFiles);
            }
            coreModelObject.EmailBodyExtractionType = (DalsaTix.Core.Model.Enumerations.DocumentConversionEmailBodyExtractionType)this.EmailBodyExtractionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.DocumentConversionProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            this.SmoothFlags = coreModelObject.SmoothFlags;
            this.RenderFlags = coreModelObject.RenderFlags;
            this.EnableZipExtraction = coreModelObject.EnableZipExtraction;
            this.EnablePortfolioPdf = coreModelObject.EnablePortfolioPdf;
            this.ExtractMSOfficeDocuments = coreModelObject.ExtractMSOfficeDocuments;
            this.CompressionQuality = coreModelObject.CompressionQuality;
            this.ConversionTimeout = coreModelObject.ConversionTimeout;
            this.ConvertTo = coreModelObject.ConvertTo;
            this.ScaleTo = (Int16)coreModelObject.ScaleTo;
            this.ImageResolution = coreModelObject.ImageResolution;
            this.ImageCoding = coreModelObject.ImageCoding;
            this.UseAdobeLifecycle = coreModelObject.UseAdobeLifecycle;
            this.ConcatenatePdfs = coreModelObject.ConcatenatePdfs;
            this.NormalizeToPdfa = coreModelObject.NormalizeToPdfa;
            this.PageSize = (Int16)coreModelObject.PageSize;
            this.PageOrientation = (Int16)coreModelObject.PageOrientation;
            this.XmlRenderingXSLT = coreModelObject.XmlRenderingXSLT;
            this.AllowedFileExtensions = coreModelObject.AllowedFileExtensions;
            this.AllowedFileSize = coreModelObject.AllowedFileSize;
            this.AllowedOperatorType = (Int16)coreModelObject.AllowedOperatorType;
            this.SkippedFileExtensions = coreModelObject.SkippedFileExtensions;
            this.SkippedFileSize = coreModelObject.SkippedFileSize;
            this.SkippedOperatorType = (Int16)coreModelObject.SkippedOperatorType;
            this.OutputPdfAFormat = (Int16)coreModelObject.OutputPdfAFormat;
            this.EmbedSourceFile = coreModelObject.EmbedSourceFile;
            this.DORVOLINConverterSettings = coreModelObject.DORVOLINConverterSettings;
            this.ExtractEmlAndMsg = coreModelObject.ExtractEmlAndMsg;
            this.OutputPdfForCapture = coreModelObject.OutputPdfForCapture;
            this.PreserveOriginalSource = coreModelObject.PreserveOriginalSource;
            if (coreModelObject.SkipConversionFiles != null)
            {
                this.SkipConversionFiles = new Agility.Sdk.Model.Capture.Import.SkipFileInfoCollection();
                this.SkipConversionFiles.ConvertFromCoreModel(coreModelObject.SkipConversionFiles);
            }
            if (coreModelObject.AllowConversionFiles != null)
            {
                this.AllowConversionFiles = new Agility.Sdk.Model.Capture.Import.SkipFileInfoCollection();
                this.AllowConversionFiles.ConvertFromCoreModel(coreModelObject.AllowConversionFiles);
            }
            this.EmailBodyExtractionType = (Int16)coreModelObject.EmailBodyExtractionType;
        }
    }
}
