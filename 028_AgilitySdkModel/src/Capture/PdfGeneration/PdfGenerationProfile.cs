namespace Agility.Sdk.Model.Capture.PdfGeneration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PdfGenerationProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PdfGenerationProfile : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the text export mode.
        /// </summary>
        [DataMember(Name = "TextExportMode", Order = 3, IsRequired = false)]
        public Int16 TextExportMode { get; set; }

        /// <summary>
        /// Gets or sets the pdf compliance.
        /// </summary>
        [DataMember(Name = "PdfCompliance", Order = 4, IsRequired = false)]
        public bool PdfCompliance { get; set; }

        /// <summary>
        /// Gets or sets the pdf Acompliance mode.
        /// </summary>
        [DataMember(Name = "PdfAComplianceMode", Order = 5, IsRequired = false)]
        public Int16 PdfAComplianceMode { get; set; }

        /// <summary>
        /// Gets or sets the pdf version.
        /// </summary>
        [DataMember(Name = "PdfVersion", Order = 6, IsRequired = false)]
        public Int16 PdfVersion { get; set; }

        /// <summary>
        /// Gets or sets the add tags.
        /// </summary>
        [DataMember(Name = "AddTags", Order = 7, IsRequired = false)]
        public bool AddTags { get; set; }

        /// <summary>
        /// Gets or sets the picture resolution.
        /// </summary>
        [DataMember(Name = "PictureResolution", Order = 8, IsRequired = false)]
        public int PictureResolution { get; set; }

        /// <summary>
        /// Gets or sets the jpeg quality.
        /// </summary>
        [DataMember(Name = "JpegQuality", Order = 9, IsRequired = false)]
        public int JpegQuality { get; set; }

        /// <summary>
        /// Gets or sets the use compression.
        /// </summary>
        [DataMember(Name = "UseCompression", Order = 10, IsRequired = false)]
        public bool UseCompression { get; set; }

        /// <summary>
        /// Gets or sets the compression sensitivity.
        /// </summary>
        [DataMember(Name = "CompressionSensitivity", Order = 11, IsRequired = false)]
        public int CompressionSensitivity { get; set; }

        /// <summary>
        /// Gets or sets the compression background quality.
        /// </summary>
        [DataMember(Name = "CompressionBackgroundQuality", Order = 12, IsRequired = false)]
        public int CompressionBackgroundQuality { get; set; }

        /// <summary>
        /// Gets or sets the compression use picture detection.
        /// </summary>
        [DataMember(Name = "CompressionUsePictureDetection", Order = 13, IsRequired = false)]
        public bool CompressionUsePictureDetection { get; set; }

        /// <summary>
        /// Gets or sets the compression picture detection quality.
        /// </summary>
        [DataMember(Name = "CompressionPictureDetectionQuality", Order = 14, IsRequired = false)]
        public int CompressionPictureDetectionQuality { get; set; }

        /// <summary>
        /// Gets or sets the bw picture format.
        /// </summary>
        [DataMember(Name = "BwPictureFormat", Order = 15, IsRequired = false)]
        public Int16 BwPictureFormat { get; set; }

        /// <summary>
        /// Gets or sets the gray picture format.
        /// </summary>
        [DataMember(Name = "GrayPictureFormat", Order = 16, IsRequired = false)]
        public Int16 GrayPictureFormat { get; set; }

        /// <summary>
        /// Gets or sets the color picture format.
        /// </summary>
        [DataMember(Name = "ColorPictureFormat", Order = 17, IsRequired = false)]
        public Int16 ColorPictureFormat { get; set; }

        /// <summary>
        /// Gets or sets the image encoding.
        /// </summary>
        [DataMember(Name = "ImageEncoding", Order = 18, IsRequired = false)]
        public Int16 ImageEncoding { get; set; }

        /// <summary>
        /// Gets or sets the resource access tokens.
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 19, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets the pdf compression mode.
        /// </summary>
        [DataMember(Name = "PdfCompressionMode", Order = 20, IsRequired = false)]
        public Int16 PdfCompressionMode { get; set; }

        /// <summary>
        /// Gets or sets the enhanced compression quality.
        /// </summary>
        [DataMember(Name = "EnhancedCompressionQuality", Order = 21, IsRequired = false)]
        public Int16 EnhancedCompressionQuality { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            coreModelObject.TextExportMode = (DalsaTix.Core.Model.Enumerations.CaptureTextExportMode)this.TextExportMode;
            coreModelObject.PdfCompliance = this.PdfCompliance;
            coreModelObject.PdfAComplianceMode = (DalsaTix.Core.Model.Enumerations.PdfAComplianceMode)this.PdfAComplianceMode;
            coreModelObject.PdfVersion = (DalsaTix.Core.Model.Enumerations.CapturePdfVersion)this.PdfVersion;
            coreModelObject.AddTags = this.AddTags;
            coreModelObject.PictureResolution = this.PictureResolution;
            coreModelObject.JpegQuality = this.JpegQuality;
            coreModelObject.UseCompression = this.UseCompression;
            coreModelObject.CompressionSensitivity = this.CompressionSensitivity;
            coreModelObject.CompressionBackgroundQuality = this.CompressionBackgroundQuality;
            coreModelObject.CompressionUsePictureDetection = this.CompressionUsePictureDetection;
            coreModelObject.CompressionPictureDetectionQuality = this.CompressionPictureDetectionQuality;
            coreModelObject.BwPictureFormat = (DalsaTix.Core.Model.Enumerations.BwPictureFormat)this.BwPictureFormat;
            coreModelObject.GrayPictureFormat = (DalsaTix.Core.Model.Enumerations.GrayPictureFormat)this.GrayPictureFormat;
            coreModelObject.ColorPictureFormat = (DalsaTix.Core.Model.Enumerations.ColorPictureFormat)this.ColorPictureFormat;
            coreModelObject.ImageEncoding = (DalsaTix.Core.Model.Enumerations.PdfImageEncoding)this.ImageEncoding;
            if (this.ResourceAccessTokens != null)
            {
                coreModelObject.ResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertCollectionToCoreModel(coreModelObject.ResourceAccessTokens);
            }
            coreModelObject.PdfCompressionMode = (DalsaTix.Core.Model.Enumerations.PdfCompressionMode)this.PdfCompressionMode;
            coreModelObject.EnhancedCompressionQuality = (DalsaTix.Core.Model.Enumerations.EnhancedCompressionQuality)this.EnhancedCompressionQuality;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            this.TextExportMode = (Int16)coreModelObject.TextExportMode;
            this.PdfCompliance = coreModelObject.PdfCompliance;
            this.PdfAComplianceMode = (Int16)coreModelObject.PdfAComplianceMode;
            this.PdfVersion = (Int16)coreModelObject.PdfVersion;
            this.AddTags = coreModelObject.AddTags;
            this.PictureResolution = coreModelObject.PictureResolution;
            this.JpegQuality = coreModelObject.JpegQuality;
            this.UseCompression = coreModelObject.UseCompression;
            this.CompressionSensitivity = coreModelObject.CompressionSensitivity;
            this.CompressionBackgroundQuality = coreModelObject.CompressionBackgroundQuality;
            this.CompressionUsePictureDetection = coreModelObject.CompressionUsePictureDetection;
            this.CompressionPictureDetectionQuality = coreModelObject.CompressionPictureDetectionQuality;
            this.BwPictureFormat = (Int16)coreModelObject.BwPictureFormat;
            this.GrayPictureFormat = (Int16)coreModelObject.GrayPictureFormat;
            this.ColorPictureFormat = (Int16)coreModelObject.ColorPictureFormat;
            this.ImageEncoding = (Int16)coreModelObject.ImageEncoding;
            if (coreModelObject.ResourceAccessTokens != null)
            {
                this.ResourceAccessTokens = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            }
            this.PdfCompressionMode = (Int16)coreModelObject.PdfCompressionMode;
            this.EnhancedCompressionQuality = (Int16)coreModelObject.EnhancedCompressionQuality;
        }
    }
}
