namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessItem"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessItem>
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
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessItem();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.ItemType = (DalsaTix.Core.Model.Enumerations.ProcessItemType)this.ItemType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ItemType = (Int16)coreModelObject.ItemType;
        }
    }
}
