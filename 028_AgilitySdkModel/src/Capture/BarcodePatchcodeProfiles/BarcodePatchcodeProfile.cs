using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Model object to represent a complete Barcode and Patchcode profile.
    /// </summary>
    [DataContract(Name = "BarcodePatchcodeProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodePatchcodeProfile: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile>
    {
        /// <summary>
        /// Gets or sets the Identity of the Barcode and Patchcode Profile.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public BarcodePatchcodeProfileIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description of the BarcodePatchcodeProfile.
        /// </summary>
        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the BarcodeDetectionSettings of the BarcodePatchcodeProfile.
        /// </summary>
        [DataMember(Name = "BarcodeDetectionSettings", Order = 2, IsRequired = false)]
        public BarcodeDetectionSettings BarcodeDetectionSettings { get; set; }

        /// <summary>
        /// Gets or sets the PatchcodeDetectionSettings of the BarcodePatchcodeProfile.
        /// </summary>
        [DataMember(Name = "PatchcodeDetectionSettings", Order = 3, IsRequired = false)]
        public PatchcodeDetectionSettings PatchcodeDetectionSettings { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the serialized data from an older object.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Creates new Barcode and Patchcode Profile objects.
        /// </summary>
        public BarcodePatchcodeProfile()
        {
            // Identity must be non-null here because both conversion methods dereference it
            // without a check.
            this.Identity = new BarcodePatchcodeProfileIdentity();
            this.Description = string.Empty;
            this.BarcodeDetectionSettings = new BarcodeDetectionSettings();
            this.PatchcodeDetectionSettings = new PatchcodeDetectionSettings();
        }

        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile();
            // Unlike the settings objects below, Identity has no null guard, so a deserialized
            // profile whose Identity element was explicit nil throws here.
            coreModel.Identity = this.Identity.ConvertToCoreModel();
            coreModel.Description = this.Description;
            if (this.BarcodeDetectionSettings != null)
            {
                // A null settings object on the SDK side leaves the core property at whatever the
                // core constructor set.
                coreModel.BarcodeDetectionSettings = this.BarcodeDetectionSettings.ConvertToCoreModel();
            }
            if (this.PatchcodeDetectionSettings != null)
            {
                coreModel.PatchcodeDetectionSettings = this.PatchcodeDetectionSettings.ConvertToCoreModel();
            }
            coreModel.LastModifiedDate = this.LastModifiedDate;
            return coreModel;
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Conversion is delegated into the existing Identity instance; a null core Identity
            // fails inside that call's own argument check.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Description = coreModelObject.Description;
            if (coreModelObject.BarcodeDetectionSettings != null)
            {
                // A fresh instance replaces any existing settings, because
                // BarcodeDetectionSettings.ConvertFromCoreModel appends to its collections and
                // reusing the old one would mix old and new barcode types.
                this.BarcodeDetectionSettings = new BarcodeDetectionSettings();
                this.BarcodeDetectionSettings.ConvertFromCoreModel(coreModelObject.BarcodeDetectionSettings);
            }
            // When the core settings are null, the SDK side keeps its previous value (the
            // constructor default on a new object) instead of becoming null.
            if (coreModelObject.PatchcodeDetectionSettings != null)
            {
                this.PatchcodeDetectionSettings = new PatchcodeDetectionSettings();
                this.PatchcodeDetectionSettings.ConvertFromCoreModel(coreModelObject.PatchcodeDetectionSettings);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }
        #endregion
    }
}
