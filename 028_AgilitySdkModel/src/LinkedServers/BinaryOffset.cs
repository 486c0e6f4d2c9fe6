namespace Agility.Sdk.Model.LinkedServers
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.BinaryOffset"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "BinaryOffset", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BinaryOffset : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.BinaryOffset>
    {
        /// <summary>
        /// Gets or sets the binary id.
        /// </summary>
        [DataMember(Name = "BinaryId", Order = 1, IsRequired = false)]
        public string BinaryId { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        [DataMember(Name = "Offset", Order = 2, IsRequired = false)]
        public int Offset { get; set; }

        /// <summary>
        /// Gets or sets the mime type.
        /// </summary>
        [DataMember(Name = "MimeType", Order = 3, IsRequired = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.LinkedServers.BinaryOffset ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.LinkedServers.BinaryOffset();
            coreModelObject.BinaryId = this.BinaryId;
            coreModelObject.Offset = this.Offset;
            coreModelObject.MimeType = this.MimeType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.BinaryOffset coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.BinaryId = coreModelObject.BinaryId;
            this.Offset = coreModelObject.Offset;
            this.MimeType = coreModelObject.MimeType;
        }
    }
}
