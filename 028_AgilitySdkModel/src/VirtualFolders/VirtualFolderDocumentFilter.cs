namespace Agility.Sdk.Model.VirtualFolders
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocumentFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "VirtualFolderDocumentFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolderDocumentFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocumentFilter>
    {
        /// <summary>
        /// Gets or sets the reference.
        /// </summary>
        [DataMember(Name = "Reference", Order = 1, IsRequired = false)]
        public string Reference { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the content to return.
        /// </summary>
        [DataMember(Name = "ContentToReturn", Order = 4, IsRequired = false)]
        public short ContentToReturn { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocumentFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocumentFilter();
            coreModelObject.Reference = this.Reference;
            coreModelObject.Name = this.Name;
            coreModelObject.Description = this.Description;
            coreModelObject.ContentToReturn = this.ContentToReturn;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.VirtualFolders.VirtualFolderDocumentFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Reference = coreModelObject.Reference;
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            this.ContentToReturn = coreModelObject.ContentToReturn;
        }
    }
}
