namespace Agility.Sdk.Model.Tags
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.TaggedItemFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TaggedItemFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TaggedItemFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tags.TaggedItemFilter>
    {
        /// <summary>
        /// Gets or sets the tag identities.
        /// </summary>
        [DataMember(Name = "TagIdentities", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Tags.TagIdentityCollection TagIdentities { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tags.TaggedItemFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tags.TaggedItemFilter();
            if (this.TagIdentities != null)
            {
                coreModelObject.TagIdentities = new DalsaTix.Core.Model.Tags.TagIdentityCollection();
                this.TagIdentities.ConvertCollectionToCoreModel(coreModelObject.TagIdentities);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tags.TaggedItemFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.TagIdentities != null)
            {
                this.TagIdentities = new Agility.Sdk.Model.Tags.TagIdentityCollection();
                this.TagIdentities.ConvertFromCoreModel(coreModelObject.TagIdentities);
            }
        }
    }
}
