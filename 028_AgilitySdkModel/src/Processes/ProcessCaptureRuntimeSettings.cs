/*
 * Converts eight nested members, each a profile object, an identity or a collection, between this
 * serializable SDK shape and its core model counterpart, in both directions. Each member is
 * handled on its own. A null member is skipped. A single object goes through its own
 * ConvertToCoreModel or ConvertFromCoreModel. A collection goes through the collection conversion
 * methods. No step reads a value that another step wrote, so the steps can be reordered without
 * changing the result. Neither method touches ExtensionData, so unknown contract members survive a
 * serializer round trip but not a trip through the core model.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessCaptureRuntimeSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessCaptureRuntimeSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessCaptureRuntimeSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessCaptureRuntimeSettings>
    {
        /// <summary>
        /// Gets or sets the classification group.
        /// </summary>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>
        /// Gets or sets the scan vrs profiles.
        /// </summary>
        [DataMember(Name = "ScanVrsProfiles", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the separation profile.
        /// </summary>
        [DataMember(Name = "SeparationProfile", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfile SeparationProfile { get; set; }

        /// <summary>
        /// Gets or sets the barcode patchcode profile.
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfile", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile BarcodePatchcodeProfile { get; set; }

        /// <summary>
        /// Gets or sets the default scan vrs profile.
        /// </summary>
        [DataMember(Name = "DefaultScanVrsProfile", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile DefaultScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets the document types.
        /// </summary>
        [DataMember(Name = "DocumentTypes", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentityCollection DocumentTypes { get; set; }

        /// <summary>
        /// Gets or sets the device scan vrs profile.
        /// </summary>
        [DataMember(Name = "DeviceScanVrsProfile", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile DeviceScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets the device separation profile.
        /// </summary>
        [DataMember(Name = "DeviceSeparationProfile", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfile DeviceSeparationProfile { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessCaptureRuntimeSettings ConvertToCoreModel()
        {
            // A new core object is built on every call, so any member skipped below keeps whatever
            // the core constructor gives it, not a value from an earlier conversion.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessCaptureRuntimeSettings();
            // Each null check keeps an absent SDK member from being dereferenced; that member is
            // then simply not assigned on the core object.
            if (this.ClassificationGroup != null)
            {
                coreModelObject.ClassificationGroup = this.ClassificationGroup.ConvertToCoreModel();
            }
            if (this.ScanVrsProfiles != null)
            {
                // Collections differ from single objects: the core collection is created and
                // attached first, then handed to ConvertCollectionToCoreModel as its argument, and
                // that call's return value is not used.
                coreModelObject.ScanVrsProfiles = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileCollection();
                this.ScanVrsProfiles.ConvertCollectionToCoreModel(coreModelObject.ScanVrsProfiles);
            }
            if (this.SeparationProfile != null)
            {
                coreModelObject.SeparationProfile = this.SeparationProfile.ConvertToCoreModel();
            }
            if (this.BarcodePatchcodeProfile != null)
            {
                coreModelObject.BarcodePatchcodeProfile = this.BarcodePatchcodeProfile.ConvertToCoreModel();
            }
            // DefaultScanVrsProfile and DeviceScanVrsProfile have the same type but are converted
            // separately, each from its own SDK member.
            if (this.DefaultScanVrsProfile != null)
            {
                coreModelObject.DefaultScanVrsProfile = this.DefaultScanVrsProfile.ConvertToCoreModel();
            }
            if (this.DocumentTypes != null)
            {
                coreModelObject.DocumentTypes = new DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection();
                this.DocumentTypes.ConvertCollectionToCoreModel(coreModelObject.DocumentTypes);
            }
            if (this.DeviceScanVrsProfile != null)
            {
                coreModelObject.DeviceScanVrsProfile = this.DeviceScanVrsProfile.ConvertToCoreModel();
            }
            if (this.DeviceSeparationProfile != null)
            {
                coreModelObject.DeviceSeparationProfile = this.DeviceSeparationProfile.ConvertToCoreModel();
            }
            // Worked case: with only SeparationProfile set on the SDK object, the returned core
            // object gets just that one member assigned here, and the other seven are left as the
            // constructor made them.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessCaptureRuntimeSettings coreModelObject)
        {
            // The argument is passed to ArgumentValidator.ValidateForNotNull before any of its
            // members is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member leaves the matching member of this object untouched rather than
            // clearing it. On a freshly constructed object such a member stays null, but on a
            // reused object it keeps its earlier value.
            if (coreModelObject.ClassificationGroup != null)
            {
                // Each non-null member gets a new SDK instance, which then converts from the core
                // member. No SDK object built here is shared between two members.
                this.ClassificationGroup = new Agility.Sdk.Model.Capture.ClassificationGroupIdentity();
                this.ClassificationGroup.ConvertFromCoreModel(coreModelObject.ClassificationGroup);
            }
            if (coreModelObject.ScanVrsProfiles != null)
            {
                // On this side a collection follows the same pattern as a single object: a new SDK
                // collection is created and given the core collection through
                // ConvertFromCoreModel.
                this.ScanVrsProfiles = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection();
                this.ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            }
            if (coreModelObject.SeparationProfile != null)
            {
                this.SeparationProfile = new Agility.Sdk.Model.Capture.Separation.SeparationProfile();
                this.SeparationProfile.ConvertFromCoreModel(coreModelObject.SeparationProfile);
            }
            if (coreModelObject.BarcodePatchcodeProfile != null)
            {
                this.BarcodePatchcodeProfile = new Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile();
                this.BarcodePatchcodeProfile.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfile);
            }
            if (coreModelObject.DefaultScanVrsProfile != null)
            {
                this.DefaultScanVrsProfile = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile();
                this.DefaultScanVrsProfile.ConvertFromCoreModel(coreModelObject.DefaultScanVrsProfile);
            }
            if (coreModelObject.DocumentTypes != null)
            {
                this.DocumentTypes = new Agility.Sdk.Model.Capture.DocumentTypeIdentityCollection();
                this.DocumentTypes.ConvertFromCoreModel(coreModelObject.DocumentTypes);
            }
            if (coreModelObject.DeviceScanVrsProfile != null)
            {
                // Even if the core object holds one ScanVrsProfile in both DefaultScanVrsProfile
                // and DeviceScanVrsProfile, the SDK side ends up with two separate instances, so
                // editing one does not change the other.
                this.DeviceScanVrsProfile = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile();
                this.DeviceScanVrsProfile.ConvertFromCoreModel(coreModelObject.DeviceScanVrsProfile);
            }
            if (coreModelObject.DeviceSeparationProfile != null)
            {
                this.DeviceSeparationProfile = new Agility.Sdk.Model.Capture.Separation.SeparationProfile();
                this.DeviceSeparationProfile.ConvertFromCoreModel(coreModelObject.DeviceSeparationProfile);
            }
        }
    }
}
