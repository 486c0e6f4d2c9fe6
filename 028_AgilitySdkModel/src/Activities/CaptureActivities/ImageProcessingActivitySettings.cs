namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;

    /// <summary>Represents the image processing activity settings in the Agility Servers.</summary>
    [DataContract(Name = "ImageProcessingActivitySettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ImageProcessingActivitySettings : ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="ImageProcessingActivitySettings"/> class.</summary>
        public ImageProcessingActivitySettings()
        {
            // The profile and its variable start non-null because ConvertFromCoreModel fills these
            // existing instances in place.
            this.ScanVrsProfile = new ScanVrsProfileIdentity();
            this.ScanVrsProfileVariable = new VariableIdentity2();
            // Both options start on, so a new step converts pages and makes thumbnails unless they
            // are turned off. A serialized object that omits them may not keep these values,
            // because the data contract serializer does not run constructors.
            this.ConvertPageImagesToTiff = true;
            this.GenerateImageThumbnails = true;
            this.PageRenditionLevel = 1;
        }
        #endregion

        #region Public Properties

        /// <summary>Gets or sets the scan vrs profile.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "ScanVrsProfiles", Order = 1, IsRequired = false)]
        public ScanVrsProfileIdentity ScanVrsProfile { get; set; }

        /// <summary>Gets or sets the scan vrs profile variable.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "ScanVrsProfileVariable", Order = 2, IsRequired = false)]
        public VariableIdentity2 ScanVrsProfileVariable { get; set; }

        /// <summary> Gets or sets the toggle for the 'Convert to Graphic File(s)' option.</summary>
        [DataMember(Name = "ConvertPageImagesToTiff", Order = 3, IsRequired = false)]
        public bool ConvertPageImagesToTiff { get; set; }

        /// <summary> Gets or sets the toggle for the 'Generate Image Thumbnails' option.</summary>
        [DataMember(Name = "GenerateImageThumbnails", Order = 4, IsRequired = false)]
        public bool GenerateImageThumbnails { get; set; }

        /// <summary> Gets or sets the toggle for the 'Rendition Level' option.</summary>
        [DataMember(Name = "PageRenditionLevel", Order = 5, IsRequired = false)]
        public short PageRenditionLevel { get; set; }

        /// <summary> Gets or sets the toggle for the 'Save Input Image(s) As New Rendition(s)' option.</summary>
        [DataMember(Name = "BackupInputImageAsPageRendition", Order = 6, IsRequired = false)]
        public bool BackupInputImageAsPageRendition { get; set; }

        /// <summary> Gets or sets the unmodified input image rendition.</summary>
        /// <remarks> This value is stored as an integer since the Rendition Types are userdefinable.</remarks>
        [DataMember(Name = "InputImagePageRendition", Order = 7, IsRequired = false)]
        public short InputImagePageRendition { get; set; } 

        /// <summary> Gets or sets the toggle for saving Page PDF Data.</summary>
        [DataMember(Name = "SavePagePdfData", Order = 8, IsRequired = false)]
        public bool SavePagePdfData { get; set; }

        /// <summary>Gets or sets the RejectDocumentsOnExceptions value.</summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 9, IsRequired = false)]
        public short RejectDocumentsOnExceptions { get; set; }
        #endregion

        #region Override methods

        /// <summary>Converts the object of class <see cref="ImageProcessingActivitySettings"/> to core model.</summary>
        /// <returns>Activity settings with core model conversion.</returns>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivitySettings coreObject = new DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivitySettings();
            // The base call copies the shared settings fields before the image-specific fields are
            // set on the result.
            coreObject = (DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivitySettings)base.ConvertToCoreModel(coreObject);

            if (this.ScanVrsProfile != null)
            {
                coreObject.ScanVrsProfile = this.ScanVrsProfile.ConvertToCoreModel();
            }

            if (this.ScanVrsProfileVariable != null)
            {
                coreObject.ScanVrsProfileVariable = this.ScanVrsProfileVariable.ConvertToCoreModel();
            }

            coreObject.ConvertPageImagesToTiff = this.ConvertPageImagesToTiff;
            coreObject.GenerateImageThumbnails = this.GenerateImageThumbnails;
            // PageRenditionLevel is stored as a short and cast to the server RenditionLevel
            // enumeration; values outside it are not rejected.
            coreObject.RenditionLevel = (DalsaTix.Core.Model.Enumerations.RenditionLevel)this.PageRenditionLevel;

            coreObject.BackupInputImageAsPageRendition = this.BackupInputImageAsPageRendition;
            // InputImagePageRendition maps to a core property named PageRendition, not to one with
            // a matching name.
            coreObject.PageRendition = this.InputImagePageRendition;

            coreObject.SavePagePdfData = this.SavePagePdfData;

            coreObject.RejectDocumentsOnExceptions = (DalsaTix.Core.Model.Enumerations.RejectDocumentsOnExceptionsType)this.RejectDocumentsOnExceptions;

            return coreObject;
        }

        /// <summary>Converts from core to publish model.</summary>
        /// <param name="coreModelObject">The core model object to convert.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A settings object of another type gives null here, and the reads below then throw
            // NullReferenceException.
            DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivitySettings coreActivitySettings =
                    coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivitySettings;

            base.ConvertFromCoreModel(coreActivitySettings);

            if (coreActivitySettings.ScanVrsProfile != null)
            {
                // This writes into the existing instance, so ScanVrsProfile must not have been set
                // to null after construction. When the core value is null, the current value is
                // kept.
                this.ScanVrsProfile.ConvertFromCoreModel(coreActivitySettings.ScanVrsProfile);
            }

            if (coreActivitySettings.ScanVrsProfileVariable != null)
            {
                this.ScanVrsProfileVariable.ConvertFromCoreModel(coreActivitySettings.ScanVrsProfileVariable);
            }

            this.ConvertPageImagesToTiff = coreActivitySettings.ConvertPageImagesToTiff;
            this.GenerateImageThumbnails = coreActivitySettings.GenerateImageThumbnails;
            // The enumeration is cast back to a short, so any member outside the short range would
            // be truncated.
            this.PageRenditionLevel = (short)coreActivitySettings.RenditionLevel;

            this.BackupInputImageAsPageRendition = coreActivitySettings.BackupInputImageAsPageRendition;
            this.SavePagePdfData = coreActivitySettings.SavePagePdfData;

            this.InputImagePageRendition = coreActivitySettings.PageRendition;
            this.RejectDocumentsOnExceptions = (short)coreActivitySettings.RejectDocumentsOnExceptions;
        }
        #endregion
    }
}
