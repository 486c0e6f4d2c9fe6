namespace Agility.Sdk.Model.Security
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.ProtectedItemFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProtectedItemFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProtectedItemFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.ProtectedItemFilter>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the apply item type filter.
        /// </summary>
        [DataMember(Name = "ApplyItemTypeFilter", Order = 2, IsRequired = false)]
        public bool ApplyItemTypeFilter { get; set; }

        /// <summary>
        /// Gets or sets the item type.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 3, IsRequired = false)]
        public Int16 ItemType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Security.ProtectedItemFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.ProtectedItemFilter();
            coreModelObject.Name = this.Name;
            coreModelObject.ApplyItemTypeFilter = this.ApplyItemTypeFilter;
            coreModelObject.ItemType = (DalsaTix.Core.Model.Enumerations.SpaPackageItemType)this.ItemType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.ProtectedItemFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.ApplyItemTypeFilter = coreModelObject.ApplyItemTypeFilter;
            this.ItemType = (Int16)coreModelObject.ItemType;
        }
    }
}
