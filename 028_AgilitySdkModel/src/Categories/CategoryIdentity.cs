namespace Agility.Sdk.Model.Categories
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Categories.CategoryIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CategoryIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CategoryIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Categories.CategoryIdentity>
    {
        public CategoryIdentity()
        {
        }

        /// <summary>
        /// Initializes a copy of the given identity; a null source gives an empty identity.
        /// </summary>
        public CategoryIdentity(CategoryIdentity source)
        {
            if (source != null)
            {
                this.Id = source.Id;
                this.Name = source.Name;
                this.Description = source.Description;
            }
        }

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
        public DalsaTix.Core.Model.Categories.CategoryIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Categories.CategoryIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Description = this.Description;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Categories.CategoryIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
        }
    }
}
