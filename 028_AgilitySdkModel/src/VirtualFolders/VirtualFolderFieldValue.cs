namespace Agility.Sdk.Model.VirtualFolders
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.VirtualFolders.VirtualFolderFieldValue"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "VirtualFolderFieldValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolderFieldValue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.VirtualFolders.VirtualFolderFieldValue>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.VirtualFolders.VirtualFolderFieldValue ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.VirtualFolders.VirtualFolderFieldValue();
            coreModelObject.Name = this.Name;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.VirtualFolders.VirtualFolderFieldValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Value = coreModelObject.Value;
        }
    }
}
