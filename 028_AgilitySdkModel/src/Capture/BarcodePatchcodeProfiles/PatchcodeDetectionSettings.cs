using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
    {
        /// <summary>
        /// Provides the PatchcodeDetection settings.
        /// </summary>
        [DataContract(Name = "PatchcodeDetectionSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
        public class PatchcodeDetectionSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.PatchcodeDetectionSettings>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PatchcodeDetectionSettings"/> class.
            /// </summary>
            public PatchcodeDetectionSettings()
            {
                // Both collections start empty so that the conversions below can append to them
                // without null checks; the serializer does not run this constructor, so a
                // deserialized instance may still carry nulls here.
                this.PatchcodeTypes = new BarcodeTypeCollection();
                this.DeletePatchcodeTypes = new BarcodeTypeCollection();
            }

            /// <summary>
            /// Gets or sets a value indicating whether the PatchcodeDetection is activated or not.
            /// </summary>
            [DataMember(Name = "PatchcodeDetection", Order = 0, IsRequired = false)]
            public bool PatchcodeDetection { get; set; }

            /// <summary>
            /// Gets or sets the PatchcodeTypes.
            /// </summary>
            [DataMember(Name = "PatchcodeTypes", Order = 1, IsRequired = false)]
            public BarcodeTypeCollection PatchcodeTypes { get; set; }

            /// <summary>
            /// Gets or sets the Patchcode found handling.
            /// </summary>
            [DataMember(Name = "WhenPatchcodeFound", Order = 2, IsRequired = false)]
            public Int16 WhenPatchcodeFound { get; set; }

            /// <summary>
            /// Gets or sets the PatchcodeTypes for deletion.
            /// </summary>
            [DataMember(Name = "DeletePatchcodeTypes", Order = 3, IsRequired = false)]
            public BarcodeTypeCollection DeletePatchcodeTypes { get; set; }

            /// <summary>
            /// Gets or sets the extension data.
            /// </summary>
            /// <value>
            /// The extension data.
            /// </value>
            public ExtensionDataObject ExtensionData { get; set; }

            /// <summary>
            /// Converts to core model.
            /// </summary>
            /// <returns>
            /// The <see cref="DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.PatchcodeDetectionSettings"/>.
            /// </returns>
            public DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.PatchcodeDetectionSettings ConvertToCoreModel()
            {
                var result = new DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.PatchcodeDetectionSettings();

                // A null collection on the wire is treated like an empty one, and the core model's
                // lists are used as they come from its constructor.
                if (this.PatchcodeTypes != null)
                {
                    result.PatchcodeTypes.AddRange(this.PatchcodeTypes);
                }

                if (this.DeletePatchcodeTypes != null)
                {
                    result.DeletePatchcodeTypes.AddRange(this.DeletePatchcodeTypes);
                }

                // The wire value is a plain Int16 so clients need not share the server
                // enumeration; the cast does not check the value, so an undefined number passes
                // through unchanged.
                result.WhenPatchcodeFound = (CapturePatchcodeWhenFound)this.WhenPatchcodeFound;
                result.PatchcodeDetection = this.PatchcodeDetection;

                return result;
            }

            /// <summary>
            /// Converts from core model.
            /// </summary>
            /// <param name="coreModelObject">The core model object.</param>
            public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.PatchcodeDetectionSettings coreModelObject)
            {
                ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

                // AddRange appends rather than replaces, so calling this twice on one instance
                // duplicates every patchcode type.
                if (coreModelObject.PatchcodeTypes != null)
                {
                    this.PatchcodeTypes.AddRange(
                        coreModelObject.PatchcodeTypes);
                }

                if (coreModelObject.DeletePatchcodeTypes != null)
                {
                    this.DeletePatchcodeTypes.AddRange(
                        coreModelObject.DeletePatchcodeTypes);
                }
                // Narrowing to Int16 keeps the enumeration's numeric value, so the two directions
                // round-trip as long as it fits in sixteen bits.
                this.WhenPatchcodeFound = (Int16)coreModelObject.WhenPatchcodeFound;
                this.PatchcodeDetection = coreModelObject.PatchcodeDetection;
            }
        }
    }
