namespace Agility.Sdk.Model.VirtualFolders
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.VirtualFolders.VirtualFolder"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "VirtualFolder", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolder : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.VirtualFolders.VirtualFolder>
    {
        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.VirtualFolders.VirtualFolder ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.VirtualFolders.VirtualFolder();
            coreModelObject.FolderId = this.FolderId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.VirtualFolders.VirtualFolder coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FolderId = coreModelObject.FolderId;
        }
    }
}
