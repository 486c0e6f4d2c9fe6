namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.BatchSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "BatchSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BatchSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BatchSettings>
    {
        /// <summary>
        /// Gets or sets the document variant.
        /// </summary>
        [DataMember(Name = "DocumentVariant", Order = 1, IsRequired = false)]
        public string DocumentVariant { get; set; }

        /// <summary>
        /// Gets or sets the activity variant.
        /// </summary>
        [DataMember(Name = "ActivityVariant", Order = 2, IsRequired = false)]
        public string ActivityVariant { get; set; }

        /// <summary>
        /// Gets or sets the available volume.
        /// </summary>
        [DataMember(Name = "AvailableVolume", Order = 3, IsRequired = false)]
        public string AvailableVolume { get; set; }

        /// <summary>
        /// Gets or sets the batch id.
        /// </summary>
        [DataMember(Name = "BatchId", Order = 4, IsRequired = false)]
        public string BatchId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.BatchSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.BatchSettings();
            coreModelObject.DocumentVariant = this.DocumentVariant;
            coreModelObject.ActivityVariant = this.ActivityVariant;
            coreModelObject.AvailableVolume = this.AvailableVolume;
            coreModelObject.BatchId = this.BatchId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BatchSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DocumentVariant = coreModelObject.DocumentVariant;
            this.ActivityVariant = coreModelObject.ActivityVariant;
            this.AvailableVolume = coreModelObject.AvailableVolume;
            this.BatchId = coreModelObject.BatchId;
        }
    }
}
