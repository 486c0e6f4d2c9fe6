namespace Agility.Sdk.Model.Navigation
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Navigation.NavigationMenuIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "NavigationMenuIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NavigationMenuIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>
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
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Navigation.NavigationMenuIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.NavigationMenuIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }
    }
}
