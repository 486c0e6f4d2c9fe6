namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.ThemeIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ThemeIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ThemeIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ThemeIdentity>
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
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.ThemeIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.ThemeIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Description = this.Description;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ThemeIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
        }
    }
}
