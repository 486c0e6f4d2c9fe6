namespace Agility.Sdk.Model.Security
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.ProtectedItemsData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProtectedItemsData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProtectedItemsData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.ProtectedItemsData>
    {
        /// <summary>
        /// Gets or sets the protect all items.
        /// </summary>
        [DataMember(Name = "ProtectAllItems", Order = 1, IsRequired = false)]
        public bool ProtectAllItems { get; set; }

        /// <summary>
        /// Gets or sets the protected items.
        /// </summary>
        [DataMember(Name = "ProtectedItems", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Security.ProtectedItemCollection ProtectedItems { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Security.ProtectedItemsData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.ProtectedItemsData();
            coreModelObject.ProtectAllItems = this.ProtectAllItems;
            if (this.ProtectedItems != null)
            {
                coreModelObject.ProtectedItems = new DalsaTix.Core.Model.Security.ProtectedItemCollection();
                this.ProtectedItems.ConvertCollectionToCoreModel(coreModelObject.ProtectedItems);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.ProtectedItemsData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ProtectAllItems = coreModelObject.ProtectAllItems;
            if (coreModelObject.ProtectedItems != null)
            {
                this.ProtectedItems = new Agility.Sdk.Model.Security.ProtectedItemCollection();
                this.ProtectedItems.ConvertFromCoreModel(coreModelObject.ProtectedItems);
            }
        }
    }
}
