namespace Agility.Sdk.Model.Assets
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Assets.AssetIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AssetIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssetIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Assets.AssetIdentity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the asset type.
        /// </summary>
        [DataMember(Name = "AssetType", Order = 3, IsRequired = false)]
        public Int16 AssetType { get; set; }

        /// <summary>
        /// Gets or sets the storage id.
        /// </summary>
        [DataMember(Name = "StorageId", Order = 4, IsRequired = false)]
        public short StorageId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Assets.AssetIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Assets.AssetIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.AssetType = (DalsaTix.Core.Model.Enumerations.AssetType)this.AssetType;
            coreModelObject.StorageId = this.StorageId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Assets.AssetIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.AssetType = (Int16)coreModelObject.AssetType;
            this.StorageId = coreModelObject.StorageId;
        }
    }
}
