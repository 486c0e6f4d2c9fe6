namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ServerIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ServerIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ServerIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ServerIdentity>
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
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.ServerIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.ServerIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ServerIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
        }
    }
}
