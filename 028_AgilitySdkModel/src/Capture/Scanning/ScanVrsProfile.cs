namespace Agility.Sdk.Model.Capture.Scanning
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ScanVrsProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScanVrsProfile : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the paper size.
        /// </summary>
        [DataMember(Name = "PaperSize", Order = 3, IsRequired = false)]
        public Int16 PaperSize { get; set; }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        [DataMember(Name = "Orientation", Order = 4, IsRequired = false)]
        public Int16 Orientation { get; set; }

        /// <summary>
        /// Gets or sets the duplex.
        /// </summary>
        [DataMember(Name = "Duplex", Order = 5, IsRequired = false)]
        public Int16 Duplex { get; set; }

        /// <summary>
        /// Gets or sets the paper source.
        /// </summary>
        [DataMember(Name = "PaperSource", Order = 6, IsRequired = false)]
        public Int16 PaperSource { get; set; }

        /// <summary>
        /// Gets or sets the resolution.
        /// </summary>
        [DataMember(Name = "Resolution", Order = 7, IsRequired = false)]
        public int Resolution { get; set; }

        /// <summary>
        /// Gets or sets the result pixel type.
        /// </summary>
        [DataMember(Name = "ResultPixelType", Order = 8, IsRequired = false)]
        public Int16 ResultPixelType { get; set; }

        /// <summary>
        /// Gets or sets the deskew.
        /// </summary>
        [DataMember(Name = "Deskew", Order = 9, IsRequired = false)]
        public bool Deskew { get; set; }

        /// <summary>
        /// Gets or sets the auto crop.
        /// </summary>
        [DataMember(Name = "AutoCrop", Order = 10, IsRequired = false)]
        public bool AutoCrop { get; set; }

        /// <summary>
        /// Gets or sets the discard blank pages.
        /// </summary>
        [DataMember(Name = "DiscardBlankPages", Order = 11, IsRequired = false)]
        public bool DiscardBlankPages { get; set; }

        /// <summary>
        /// Gets or sets the auto rotate.
        /// </summary>
        [DataMember(Name = "AutoRotate", Order = 12, IsRequired = false)]
        public bool AutoRotate { get; set; }

        /// <summary>
        /// Gets or sets the image enhancement settings.
        /// </summary>
        [DataMember(Name = "ImageEnhancementSettings", Order = 13, IsRequired = false)]
        public bool ImageEnhancementSettings { get; set; }

        /// <summary>
        /// Gets or sets the tiff compression.
        /// </summary>
        [DataMember(Name = "TiffCompression", Order = 14, IsRequired = false)]
        public bool TiffCompression { get; set; }

        /// <summary>
        /// Gets or sets the compression quality.
        /// </summary>
        [DataMember(Name = "CompressionQuality", Order = 15, IsRequired = false)]
        public int CompressionQuality { get; set; }

        /// <summary>
        /// Gets or sets the evrs settings.
        /// </summary>
        [DataMember(Name = "EvrsSettings", Order = 16, IsRequired = false)]
        public string EvrsSettings { get; set; }

        /// <summary>
        /// Gets or sets the resource ACL.
        /// </summary>
        [DataMember(Name = "ResourceACL", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection ResourceACL { get; set; }

        /// <summary>
        /// Gets or sets the long edge length.
        /// </summary>
        [DataMember(Name = "LongEdgeLength", Order = 18, IsRequired = false)]
        public float LongEdgeLength { get; set; }

        /// <summary>
        /// Gets or sets the short edge length.
        /// </summary>
        [DataMember(Name = "ShortEdgeLength", Order = 19, IsRequired = false)]
        public float ShortEdgeLength { get; set; }

        /// <summary>
        /// Gets or sets the paper size user changeable.
        /// </summary>
        [DataMember(Name = "PaperSizeUserChangeable", Order = 20, IsRequired = false)]
        public bool PaperSizeUserChangeable { get; set; }

        /// <summary>
        /// Gets or sets the resolution user changeable.
        /// </summary>
        [DataMember(Name = "ResolutionUserChangeable", Order = 21, IsRequired = false)]
        public bool ResolutionUserChangeable { get; set; }

        /// <summary>
        /// Gets or sets the duplex user changeable.
        /// </summary>
        [DataMember(Name = "DuplexUserChangeable", Order = 22, IsRequired = false)]
        public bool DuplexUserChangeable { get; set; }

        /// <summary>
        /// Gets or sets the result pixel type user changeable.
        /// </summary>
        [DataMember(Name = "ResultPixelTypeUserChangeable", Order = 23, IsRequired = false)]
        public bool ResultPixelTypeUserChangeable { get; set; }

        /// <summary>
        /// Gets or sets the evrs settings only.
        /// </summary>
        [DataMember(Name = "EvrsSettingsOnly", Order = 24, IsRequired = false)]
        public bool EvrsSettingsOnly { get; set; }

        /// <summary>
        /// Gets or sets the treat low res as camera image.
        /// </summary>
        [DataMember(Name = "TreatLowResAsCameraImage", Order = 25, IsRequired = false)]
        public bool TreatLowResAsCameraImage { get; set; }

        /// <summary>
        /// Gets or sets the each side as separate page.
        /// </summary>
        [DataMember(Name = "EachSideAsSeparatePage", Order = 26, IsRequired = false)]
        public bool EachSideAsSeparatePage { get; set; }

        /// <summary>
        /// Gets or sets the enable file import.
        /// </summary>
        [DataMember(Name = "EnableFileImport", Order = 27, IsRequired = false)]
        public bool EnableFileImport { get; set; }

        /// <summary>
        /// Gets or sets the save image source files.
        /// </summary>
        [DataMember(Name = "SaveImageSourceFiles", Order = 28, IsRequired = false)]
        public bool SaveImageSourceFiles { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            coreModelObject.PaperSize = (DalsaTix.Core.Model.Enumerations.CapturePaperSize)this.PaperSize;
            coreModelObject.Orientation = (DalsaTix.Core.Model.Enumerations.CaptureOrientation)this.Orientation;
            coreModelObject.Duplex = (DalsaTix.Core.Model.Enumerations.CaptureDuplex)this.Duplex;
            coreModelObject.PaperSource = (DalsaTix.Core.Model.Enumerations.CapturePaperSource)this.PaperSource;
            coreModelObject.Resolution = this.Resolution;
            coreModelObject.ResultPixelType = (DalsaTix.Core.Model.Enumerations.CaptureResultPixelType)this.ResultPixelType;
            coreModelObject.Deskew = this.Deskew;
            coreModelObject.AutoCrop = this.AutoCrop;
            coreModelObject.DiscardBlankPages = this.DiscardBlankPages;
            coreModelObject.AutoRotate = this.AutoRotate;
            coreModelObject.ImageEnhancementSettings = this.ImageEnhancementSettings;
            coreModelObject.TiffCompression = this.TiffCompression;
            coreModelObject.CompressionQuality = this.CompressionQuality;
            coreModelObject.EvrsSettings = this.EvrsSettings;
            if (this.ResourceACL != null)
            {
                coreModelObject.ResourceACL = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.ResourceACL.ConvertCollectionToCoreModel(coreModelObject.ResourceACL);
            }
            coreModelObject.LongEdgeLength = this.LongEdgeLength;
            coreModelObject.ShortEdgeLength = this.ShortEdgeLength;
            coreModelObject.PaperSizeUserChangeable = this.PaperSizeUserChangeable;
            coreModelObject.ResolutionUserChangeable = this.ResolutionUserChangeable;
            coreModelObject.DuplexUserChangeable = this.DuplexUserChangeable;
            coreModelObject.ResultPixelTypeUserChangeable = this.ResultPixelTypeUserChangeable;
            coreModelObject.EvrsSettingsOnly = this.EvrsSettingsOnly;
            coreModelObject.TreatLowResAsCameraImage = this.TreatLowResAsCameraImage;
            coreModelObject.EachSideAsSeparatePage = this.EachSideAsSeparatePage;
            coreModelObject.EnableFileImport = this.EnableFileImport;
            coreModelObject.SaveImageSourceFiles = this.SaveImageSourceFiles;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            this.PaperSize = (Int16)coreModelObject.PaperSize;
            this.Orientation = (Int16)coreModelObject.Orientation;
            this.Duplex = (Int16)coreModelObject.Duplex;
            this.PaperSource = (Int16)coreModelObject.PaperSource;
            this.Resolution = coreModelObject.Resolution;
            this.ResultPixelType = (Int16)coreModelObject.ResultPixelType;
            this.Deskew = coreModelObject.Deskew;
            this.AutoCrop = coreModelObject.AutoCrop;
            this.DiscardBlankPages = coreModelObject.DiscardBlankPages;
            this.AutoRotate = coreModelObject.AutoRotate;
            this.ImageEnhancementSettings = coreModelObject.ImageEnhancementSettings;
            this.TiffCompression = coreModelObject.TiffCompression;
            this.CompressionQuality = coreModelObject.CompressionQuality;
            this.EvrsSettings = coreModelObject.EvrsSettings;
            if (coreModelObject.ResourceACL != null)
            {
                this.ResourceACL = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.ResourceACL.ConvertFromCoreModel(coreModelObject.ResourceACL);
            }
            this.LongEdgeLength = coreModelObject.LongEdgeLength;
            this.ShortEdgeLength = coreModelObject.ShortEdgeLength;
            this.PaperSizeUserChangeable = coreModelObject.PaperSizeUserChangeable;
            this.ResolutionUserChangeable = coreModelObject.ResolutionUserChangeable;
            this.DuplexUserChangeable = coreModelObject.DuplexUserChangeable;
            this.ResultPixelTypeUserChangeable = coreModelObject.ResultPixelTypeUserChangeable;
            this.EvrsSettingsOnly = coreModelObject.EvrsSettingsOnly;
            this.TreatLowResAsCameraImage = coreModelObject.TreatLowResAsCameraImage;
            this.EachSideAsSeparatePage = coreModelObject.EachSideAsSeparatePage;
            this.EnableFileImport = coreModelObject.EnableFileImport;
            this.SaveImageSourceFiles = coreModelObject.SaveImageSourceFiles;
        }
    }
}
