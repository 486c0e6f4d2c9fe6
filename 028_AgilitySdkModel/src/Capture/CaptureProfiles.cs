/*
 * Moves five optional profile collections between the SDK data contract and the core capture
 * model, in both directions. ConvertToCoreModel builds a new core object. For each SDK collection
 * that is set, it creates an empty core collection and has the SDK collection fill it.
 * ConvertFromCoreModel works the other way on this instance, creating a fresh SDK collection for
 * each core collection that is not null. A null collection is never turned into an empty one, so a
 * missing collection stays missing across the conversion.
 */
namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.CaptureProfiles"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureProfiles", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProfiles : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureProfiles>
    {
        /// <summary>
        /// Gets or sets the scan vrs profiles.
        /// </summary>
        [DataMember(Name = "ScanVrsProfiles", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection ScanVrsProfiles { get; set; }

        /// <summary>
        /// Gets or sets the separation profiles.
        /// </summary>
        [DataMember(Name = "SeparationProfiles", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfileCollection SeparationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the barcode patchcode profiles.
        /// </summary>
        [DataMember(Name = "BarcodePatchcodeProfiles", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileCollection BarcodePatchcodeProfiles { get; set; }

        /// <summary>
        /// Gets or sets the pdf generation profiles.
        /// </summary>
        [DataMember(Name = "PdfGenerationProfiles", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileCollection PdfGenerationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the document conversion profiles.
        /// </summary>
        [DataMember(Name = "DocConversionProfiles", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.DocConversionProfileCollection DocConversionProfiles { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CaptureProfiles ConvertToCoreModel()
        {
            // Core members whose SDK collection is null are not assigned here, so they keep
            // whatever the core constructor gives them.
            var coreModelObject = new DalsaTix.Core.Model.Capture.CaptureProfiles();
            if (this.ScanVrsProfiles != null)
            {
                // The target collection is created first because ConvertCollectionToCoreModel is
                // handed the target to fill, and its return value is not used.
                coreModelObject.ScanVrsProfiles = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileCollection();
                this.ScanVrsProfiles.ConvertCollectionToCoreModel(coreModelObject.ScanVrsProfiles);
            }
            // Each of the five blocks is independent, so a null ScanVrsProfiles does not stop
            // SeparationProfiles or the later collections from converting.
            if (this.SeparationProfiles != null)
            {
                coreModelObject.SeparationProfiles = new DalsaTix.Core.Model.Capture.Separation.SeparationProfileCollection();
                this.SeparationProfiles.ConvertCollectionToCoreModel(coreModelObject.SeparationProfiles);
            }
            if (this.BarcodePatchcodeProfiles != null)
            {
                coreModelObject.BarcodePatchcodeProfiles = new DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileCollection();
                this.BarcodePatchcodeProfiles.ConvertCollectionToCoreModel(coreModelObject.BarcodePatchcodeProfiles);
            }
            if (this.PdfGenerationProfiles != null)
            {
                coreModelObject.PdfGenerationProfiles = new DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileCollection();
                this.PdfGenerationProfiles.ConvertCollectionToCoreModel(coreModelObject.PdfGenerationProfiles);
            }
            if (this.DocConversionProfiles != null)
            {
                coreModelObject.DocConversionProfiles = new DalsaTix.Core.Model.Capture.Import.DocConversionProfileCollection();
                this.DocConversionProfiles.ConvertCollectionToCoreModel(coreModelObject.DocConversionProfiles);
            }
            // The returned object shares no collection instances with this one, because every core
            // collection was newly created above.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureProfiles coreModelObject)
        {
            // The argument is checked before any member is read, so a null argument fails before
            // this object is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a core collection is null, the matching SDK property is not assigned at all. On
            // a reused instance the earlier value therefore survives. For example, an existing
            // ScanVrsProfiles stays in place when the core ScanVrsProfiles is null, so this method
            // merges rather than resets.
            if (coreModelObject.ScanVrsProfiles != null)
            {
                // A new collection is made on each call, so entries from an earlier call are
                // replaced, not appended to.
                this.ScanVrsProfiles = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection();
                this.ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
            }
            if (coreModelObject.SeparationProfiles != null)
            {
                this.SeparationProfiles = new Agility.Sdk.Model.Capture.Separation.SeparationProfileCollection();
                this.SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
            }
            // The namespace here is BarcodePatchcodeProfiles on both the SDK and the core side,
            // matching the property name.
            if (coreModelObject.BarcodePatchcodeProfiles != null)
            {
                this.BarcodePatchcodeProfiles = new Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileCollection();
                this.BarcodePatchcodeProfiles.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfiles);
            }
            if (coreModelObject.PdfGenerationProfiles != null)
            {
                this.PdfGenerationProfiles = new Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileCollection();
                this.PdfGenerationProfiles.ConvertFromCoreModel(coreModelObject.PdfGenerationProfiles);
            }
            // This is the last collection handled; ExtensionData is not set here and keeps
            // whatever serialization put there.
            if (coreModelObject.DocConversionProfiles != null)
            {
                this.DocConversionProfiles = new Agility.Sdk.Model.Capture.Import.DocConversionProfileCollection();
                // After this step every SDK collection whose core counterpart was set holds newly
                // converted content.
                this.DocConversionProfiles.ConvertFromCoreModel(coreModelObject.DocConversionProfiles);
            }
        }
    }
}
