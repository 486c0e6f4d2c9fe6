/*
 * Maps a record of seventeen members between this serializable SDK shape and its core model
 * counterpart, in both directions. Nine members are references: identity objects or identity
 * collections. These are converted only when non-null, each by its own ConvertToCoreModel or
 * ConvertFromCoreModel, or through the collection methods. The other eight are strings, booleans,
 * shorts and a long. Both methods copy these unconditionally with no cast, so null strings and
 * zero values pass through too. Both methods walk the members in contract order, and no step
 * depends on another. Neither method copies ExtensionData.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessCaptureSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessCaptureSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessCaptureSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessCaptureSettings>
    {
        /// <summary>
        /// Gets or sets the classification group.
        /// </summary>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ClassificationGroupIdentity ClassificationGroup { get; set; }

        /// <summary>
        /// Gets or sets the classification group var id.
        /// </summary>
        [DataMember(Name = "ClassificationGroupVarId", Order = 2, IsRequired = false)]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Gets or sets the scan vrs profiles.
        /// </summary>
        [DataMember(Name = "ScanVrsProfiles", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentityCollection ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the separation profile.
        /// </summary>
        [DataMember(Name = "SeparationProfile", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity SeparationProfile { get; set; }

        /// <summary>
        /// Gets or sets the barcode patchcode profile.
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfile", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile { get; set; }

        /// <summary>
        /// Gets or sets the default scan vrs profile.
        /// </summary>
        [DataMember(Name = "DefaultScanVrsProfile", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity DefaultScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets the doc conversion profiles.
        /// </summary>
        [DataMember(Name = "DocConversionProfiles", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.DocConversionProfileIdentityCollection DocConversionProfiles { get; set; }

        /// <summary>
        /// Gets or sets the default doc conversion profile.
        /// </summary>
        [DataMember(Name = "DefaultDocConversionProfile", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity DefaultDocConversionProfile { get; set; }

        /// <summary>
        /// Gets or sets the save scanned image as page rendition.
        /// </summary>
        [DataMember(Name = "SaveScannedImageAsPageRendition", Order = 9, IsRequired = false)]
        public bool SaveScannedImageAsPageRendition { get; set; }

        /// <summary>
        /// Gets or sets the page rendition.
        /// </summary>
        [DataMember(Name = "PageRendition", Order = 10, IsRequired = false)]
        public short PageRendition { get; set; }

        /// <summary>
        /// Gets or sets the device scan vrs profile.
        /// </summary>
        [DataMember(Name = "DeviceScanVrsProfile", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity DeviceScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets the device separation profile.
        /// </summary>
        [DataMember(Name = "DeviceSeparationProfile", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity DeviceSeparationProfile { get; set; }

        /// <summary>
        /// Gets or sets the pdf text extraction mode.
        /// </summary>
        [DataMember(Name = "PdfTextExtractionMode", Order = 13, IsRequired = false)]
        public short PdfTextExtractionMode { get; set; }

        /// <summary>
        /// Gets or sets the allow rotate reorder imported images.
        /// </summary>
        [DataMember(Name = "AllowRotateReorderImportedImages", Order = 14, IsRequired = false)]
        public bool AllowRotateReorderImportedImages { get; set; }

        /// <summary>
        /// Gets or sets the allow split merge delete imported document.
        /// </summary>
        [DataMember(Name = "AllowSplitMergeDeleteImportedDocument", Order = 15, IsRequired = false)]
        public bool AllowSplitMergeDeleteImportedDocument { get; set; }

        /// <summary>
        /// Gets or sets the pdf text word separation chars.
        /// </summary>
        [DataMember(Name = "PdfTextWordSeparationChars", Order = 16, IsRequired = false)]
        public string PdfTextWordSeparationChars { get; set; }

        /// <summary>
        /// Gets or sets the pdf text extraction max number of pages.
        /// </summary>
        [DataMember(Name = "PdfTextExtractionMaxNumberOfPages", Order = 17, IsRequired = false)]
        public long PdfTextExtractionMaxNumberOfPages { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessCaptureSettings ConvertToCoreModel()
        {
            // A new core object is built per call, and any reference member skipped for being null
            // keeps what the core constructor sets.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessCaptureSettings();
            // ClassificationGroup is converted only when present, while ClassificationGroupVarId
            // on the next line is copied even when null. The two can therefore be set together,
            // singly or not at all, and nothing here checks that they agree.
            if (this.ClassificationGroup != null)
            {
                coreModelObject.ClassificationGroup = this.ClassificationGroup.ConvertToCoreModel();
            }
            coreModelObject.ClassificationGroupVarId = this.ClassificationGroupVarId;
            if (this.ScanVrsProfiles != null)
            {
                // The core collection is created and attached before being passed to
                // ConvertCollectionToCoreModel as its argument; that call's return value is not
                // used.
                coreModelObject.ScanVrsProfiles = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentityCollection();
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
            // DefaultScanVrsProfile is converted separately from the ScanVrsProfiles collection
            // above, and nothing here checks that the default also appears in the collection.
            if (this.DefaultScanVrsProfile != null)
            {
                coreModelObject.DefaultScanVrsProfile = this.DefaultScanVrsProfile.ConvertToCoreModel();
            }
            // The same split applies to DocConversionProfiles and DefaultDocConversionProfile:
            // each is converted on its own, with no cross-check between them.
            if (this.DocConversionProfiles != null)
            {
                coreModelObject.DocConversionProfiles = new DalsaTix.Core.Model.Capture.Import.DocConversionProfileIdentityCollection();
                this.DocConversionProfiles.ConvertCollectionToCoreModel(coreModelObject.DocConversionProfiles);
            }
            if (this.DefaultDocConversionProfile != null)
            {
                coreModelObject.DefaultDocConversionProfile = this.DefaultDocConversionProfile.ConvertToCoreModel();
            }
            // From here the value members are copied without any test. A bool, short or long
            // cannot be null. An SDK object deserialized without these optional elements therefore
            // sends false or 0 to the core object, the same as if those values had been set
            // explicitly.
            coreModelObject.SaveScannedImageAsPageRendition = this.SaveScannedImageAsPageRendition;
            // No cast or range check is applied here, so whatever short is held, for example 3 or
            // -1, is assigned to the core property unchanged.
            coreModelObject.PageRendition = this.PageRendition;
            if (this.DeviceScanVrsProfile != null)
            {
                coreModelObject.DeviceScanVrsProfile = this.DeviceScanVrsProfile.ConvertToCoreModel();
            }
            if (this.DeviceSeparationProfile != null)
            {
                coreModelObject.DeviceSeparationProfile = this.DeviceSeparationProfile.ConvertToCoreModel();
            }
            // Like PageRendition, this short goes across as a raw number, not through an
            // enumeration cast.
            coreModelObject.PdfTextExtractionMode = this.PdfTextExtractionMode;
            coreModelObject.AllowRotateReorderImportedImages = this.AllowRotateReorderImportedImages;
            coreModelObject.AllowSplitMergeDeleteImportedDocument = this.AllowSplitMergeDeleteImportedDocument;
            // Strings are copied by reference; null and empty strings pass through exactly as
            // held.
            coreModelObject.PdfTextWordSeparationChars = this.PdfTextWordSeparationChars;
            // The long is copied whole, so a page count such as 5000000000, above the int range,
            // is kept intact in both directions.
            coreModelObject.PdfTextExtractionMaxNumberOfPages = this.PdfTextExtractionMaxNumberOfPages;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessCaptureSettings coreModelObject)
        {
            // The argument goes through ArgumentValidator.ValidateForNotNull before any of its
            // members is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core reference member leaves the matching member of this object as it was. A
            // fresh object keeps null there, but a reused object keeps its earlier value, whereas
            // the value members below are always overwritten.
            if (coreModelObject.ClassificationGroup != null)
            {
                this.ClassificationGroup = new Agility.Sdk.Model.Capture.ClassificationGroupIdentity();
                this.ClassificationGroup.ConvertFromCoreModel(coreModelObject.ClassificationGroup);
            }
            // This member is copied even when null, so unlike ClassificationGroup above it is
            // cleared when the core value is null.
            this.ClassificationGroupVarId = coreModelObject.ClassificationGroupVarId;
            if (coreModelObject.ScanVrsProfiles != null)
            {
                // A new SDK collection is created for each non-null core collection and converts
                // from it through ConvertFromCoreModel.
                this.ScanVrsProfiles = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentityCollection();
                this.ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            }
            if (coreModelObject.SeparationProfile != null)
            {
                this.SeparationProfile = new Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity();
                this.SeparationProfile.ConvertFromCoreModel(coreModelObject.SeparationProfile);
            }
            if (coreModelObject.BarcodePatchcodeProfile != null)
            {
                this.BarcodePatchcodeProfile = new Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity();
                this.BarcodePatchcodeProfile.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfile);
            }
            if (coreModelObject.DefaultScanVrsProfile != null)
            {
                // Each non-null identity gets its own new SDK instance. If the core object holds
                // one object in both DefaultScanVrsProfile and DeviceScanVrsProfile, the SDK side
                // still ends up with two separate instances.
                this.DefaultScanVrsProfile = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity();
                this.DefaultScanVrsProfile.ConvertFromCoreModel(coreModelObject.DefaultScanVrsProfile);
            }
            if (coreModelObject.DocConversionProfiles != null)
            {
                this.DocConversionProfiles = new Agility.Sdk.Model.Capture.Import.DocConversionProfileIdentityCollection();
                this.DocConversionProfiles.ConvertFromCoreModel(coreModelObject.DocConversionProfiles);
            }
            if (coreModelObject.DefaultDocConversionProfile != null)
            {
                // The default conversion profile is a DocumentConversionProfileIdentity, a
                // different class from the DocConversionProfileIdentityCollection filled above,
                // and each is created from its own type.
                this.DefaultDocConversionProfile = new Agility.Sdk.Model.Capture.Import.DocumentConversionProfileIdentity();
                this.DefaultDocConversionProfile.ConvertFromCoreModel(coreModelObject.DefaultDocConversionProfile);
            }
            // The value members are assigned on every call, so a core object carrying false and 0
            // resets any earlier values held on this object.
            this.SaveScannedImageAsPageRendition = coreModelObject.SaveScannedImageAsPageRendition;
            this.PageRendition = coreModelObject.PageRendition;
            if (coreModelObject.DeviceScanVrsProfile != null)
            {
                this.DeviceScanVrsProfile = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity();
                this.DeviceScanVrsProfile.ConvertFromCoreModel(coreModelObject.DeviceScanVrsProfile);
            }
            if (coreModelObject.DeviceSeparationProfile != null)
            {
                this.DeviceSeparationProfile = new Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity();
                this.DeviceSeparationProfile.ConvertFromCoreModel(coreModelObject.DeviceSeparationProfile);
            }
            // As with PageRendition, this short is taken from the core object with no cast, so the
            // number held there arrives unchanged.
            this.PdfTextExtractionMode = coreModelObject.PdfTextExtractionMode;
            this.AllowRotateReorderImportedImages = coreModelObject.AllowRotateReorderImportedImages;
            this.AllowSplitMergeDeleteImportedDocument = coreModelObject.AllowSplitMergeDeleteImportedDocument;
            this.PdfTextWordSeparationChars = coreModelObject.PdfTextWordSeparationChars;
            // The long page limit is copied as is; a core value of 0 arrives as 0, just as it
            // would if the member had never been set.
            this.PdfTextExtractionMaxNumberOfPages = coreModelObject.PdfTextExtractionMaxNumberOfPages;
        }
    }
}
