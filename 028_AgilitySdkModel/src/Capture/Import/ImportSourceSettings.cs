namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportSourceSettings"/>, converted to and from it member by member.
    /// </summary>
    [KnownType(typeof(PassiveImportSourceSettings))]
    [KnownType(typeof(ActiveImportSourceSettings))]
    [DataContract(Name = "ImportSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportSourceSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportSourceSettings>
    {
        /// <summary>
        /// Gets or sets the normalize images.
        /// </summary>
        [DataMember(Name = "NormalizeImages", Order = 1, IsRequired = false)]
        public bool NormalizeImages { get; set; }

        /// <summary>
        /// Gets or sets the max concurrent poll size.
        /// </summary>
        [DataMember(Name = "MaxConcurrentPollSize", Order = 2, IsRequired = false)]
        public short MaxConcurrentPollSize { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public virtual DalsaTix.Core.Model.Capture.Import.ImportSourceSettings ConvertToCoreModel()
        {
            // The core settings class is abstract, so, as with ActiveImportSourceSettings, this
            // returns null: only a settings subtype that overrides it yields a core object.
            return null;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSourceSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.NormalizeImages = coreModelObject.NormalizeImages;
            this.MaxConcurrentPollSize = coreModelObject.MaxConcurrentPollSize;
        }
    }
}
