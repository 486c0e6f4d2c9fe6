namespace Agility.Sdk.Model.LinkedServers
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.BinaryMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "BinaryMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BinaryMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.BinaryMapping>
    {
        /// <summary>
        /// Gets or sets the source binary id.
        /// </summary>
        [DataMember(Name = "SourceBinaryId", Order = 1, IsRequired = false)]
        public string SourceBinaryId { get; set; }

        /// <summary>
        /// Gets or sets the target binary id.
        /// </summary>
        [DataMember(Name = "TargetBinaryId", Order = 2, IsRequired = false)]
        public string TargetBinaryId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.LinkedServers.BinaryMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.LinkedServers.BinaryMapping();
            coreModelObject.SourceBinaryId = this.SourceBinaryId;
            coreModelObject.TargetBinaryId = this.TargetBinaryId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.BinaryMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SourceBinaryId = coreModelObject.SourceBinaryId;
            this.TargetBinaryId = coreModelObject.TargetBinaryId;
        }
    }
}
