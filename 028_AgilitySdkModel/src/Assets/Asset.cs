namespace Agility.Sdk.Model.Assets
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Assets.Asset"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Asset", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Asset : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Assets.Asset>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Assets.AssetIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the asset data.
        /// </summary>
        [DataMember(Name = "AssetData", Order = 4, IsRequired = false)]
        public byte[] AssetData { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the asset data stream.
        /// </summary>
        [DataMember(Name = "AssetDataStream", Order = 6, IsRequired = false)]
        public System.IO.Stream AssetDataStream { get; set; }

        /// <summary>
        /// Gets or sets the assembly dot net version.
        /// </summary>
        [DataMember(Name = "AssemblyDotNetVersion", Order = 7, IsRequired = false)]
        public decimal? AssemblyDotNetVersion { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Assets.Asset ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Assets.Asset();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.AssetData = this.AssetData;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.AssetDataStream = this.AssetDataStream;
            coreModelObject.AssemblyDotNetVersion = this.AssemblyDotNetVersion;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Assets.Asset coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Assets.AssetIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.AssetData = coreModelObject.AssetData;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.AssetDataStream = coreModelObject.AssetDataStream;
            this.AssemblyDotNetVersion = coreModelObject.AssemblyDotNetVersion;
        }
    }
}
