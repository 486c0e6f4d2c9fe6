namespace Agility.Sdk.Model.Tags
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.TagIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TagIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TagIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tags.TagIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tags.TagIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tags.TagIdentity();
            coreModelObject.Name = this.Name;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tags.TagIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
        }
    }
}
