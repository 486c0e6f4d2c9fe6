namespace Agility.Sdk.Model.Entities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Entities.EntityListItemAttribute"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EntityListItemAttribute", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityListItemAttribute : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.EntityListItemAttribute>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Entities.EntityListItemAttribute ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Entities.EntityListItemAttribute();
            coreModelObject.Id = this.Id;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.EntityListItemAttribute coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Value = coreModelObject.Value;
        }
    }
}
