namespace Agility.Sdk.Model.DocumentSet
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentSetDocTypeIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSetDocTypeIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeIdentity>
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
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeIdentity { Id = this.Id, Name = this.Name, DisplayName = this.DisplayName };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
        }
    }
}
