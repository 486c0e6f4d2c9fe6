namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.WccInitializationData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WccInitializationData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WccInitializationData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.WccInitializationData>
    {
        /// <summary>
        /// Gets or sets the web capture service download url.
        /// </summary>
        [DataMember(Name = "WebCaptureServiceDownloadUrl", Order = 1, IsRequired = false)]
        public string WebCaptureServiceDownloadUrl { get; set; }

        /// <summary>
        /// Gets or sets the web capture service compatibility mode.
        /// </summary>
        [DataMember(Name = "WebCaptureServiceCompatibilityMode", Order = 2, IsRequired = false)]
        public bool WebCaptureServiceCompatibilityMode { get; set; }

        /// <summary>
        /// Gets or sets the web capture service skip compatibility mode alert.
        /// </summary>
        [DataMember(Name = "WebCaptureServiceSkipCompatibilityModeAlert", Order = 3, IsRequired = false)]
        public bool WebCaptureServiceSkipCompatibilityModeAlert { get; set; }

        /// <summary>
        /// Gets or sets the scan vrs profile.
        /// </summary>
        [DataMember(Name = "ScanVrsProfile", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile ScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets the allow mask and redact images.
        /// </summary>
        [DataMember(Name = "AllowMaskAndRedactImages", Order = 5, IsRequired = false)]
        public bool AllowMaskAndRedactImages { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.WccInitializationData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.WccInitializationData();
            coreModelObject.WebCaptureServiceDownloadUrl = this.WebCaptureServiceDownloadUrl;
            coreModelObject.WebCaptureServiceCompatibilityMode = this.WebCaptureServiceCompatibilityMode;
            coreModelObject.WebCaptureServiceSkipCompatibilityModeAlert = this.WebCaptureServiceSkipCompatibilityModeAlert;
            if (this.ScanVrsProfile != null)
            {
                coreModelObject.ScanVrsProfile = this.ScanVrsProfile.ConvertToCoreModel();
            }
            coreModelObject.AllowMaskAndRedactImages = this.AllowMaskAndRedactImages;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.WccInitializationData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.WebCaptureServiceDownloadUrl = coreModelObject.WebCaptureServiceDownloadUrl;
            this.WebCaptureServiceCompatibilityMode = coreModelObject.WebCaptureServiceCompatibilityMode;
            this.WebCaptureServiceSkipCompatibilityModeAlert = coreModelObject.WebCaptureServiceSkipCompatibilityModeAlert;
            if (coreModelObject.ScanVrsProfile != null)
            {
                this.ScanVrsProfile = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile();
                this.ScanVrsProfile.ConvertFromCoreModel(coreModelObject.ScanVrsProfile);
            }
            this.AllowMaskAndRedactImages = coreModelObject.AllowMaskAndRedactImages;
        }
    }
}
