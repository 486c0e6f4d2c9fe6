namespace Agility.Sdk.Model.Security
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.ProtectedItemSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProtectedItemSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProtectedItemSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.ProtectedItemSummary>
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
        /// Gets or sets the item type.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 3, IsRequired = false)]
        public Int16 ItemType { get; set; }

        /// <summary>
        /// Gets or sets the process type.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 4, IsRequired = false)]
        public Int16 ProcessType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Security.ProtectedItemSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.ProtectedItemSummary();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.ItemType = (DalsaTix.Core.Model.Enumerations.SpaPackageItemType)this.ItemType;
            coreModelObject.ProcessType = (DalsaTix.Core.Model.Enumerations.SpaPackageItemType)this.ProcessType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.ProtectedItemSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ItemType = (Int16)coreModelObject.ItemType;
            this.ProcessType = (Int16)coreModelObject.ProcessType;
        }
    }
}
