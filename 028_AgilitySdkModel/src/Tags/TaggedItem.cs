namespace Agility.Sdk.Model.Tags
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.TaggedItem"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TaggedItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TaggedItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tags.TaggedItem>
    {
        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        [DataMember(Name = "Tags", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Tags.TagIdentityCollection Tags { get; set; }

        /// <summary>
        /// Gets or sets the item identity.
        /// </summary>
        [DataMember(Name = "ItemIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Tags.TagItemIdentity ItemIdentity { get; set; }

        /// <summary>
        /// Gets or sets the ignore source control item check out warning.
        /// </summary>
        [DataMember(Name = "IgnoreSourceControlItemCheckOutWarning", Order = 3, IsRequired = false)]
        public bool IgnoreSourceControlItemCheckOutWarning { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tags.TaggedItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tags.TaggedItem();
            if (this.Tags != null)
            {
                coreModelObject.Tags = new DalsaTix.Core.Model.Tags.TagIdentityCollection();
                this.Tags.ConvertCollectionToCoreModel(coreModelObject.Tags);
            }
            if (this.ItemIdentity != null)
            {
                coreModelObject.ItemIdentity = this.ItemIdentity.ConvertToCoreModel();
            }
            coreModelObject.IgnoreSourceControlItemCheckOutWarning = this.IgnoreSourceControlItemCheckOutWarning;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tags.TaggedItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Tags != null)
            {
                this.Tags = new Agility.Sdk.Model.Tags.TagIdentityCollection();
                this.Tags.ConvertFromCoreModel(coreModelObject.Tags);
            }
            if (coreModelObject.ItemIdentity != null)
            {
                this.ItemIdentity = new Agility.Sdk.Model.Tags.TagItemIdentity();
                this.ItemIdentity.ConvertFromCoreModel(coreModelObject.ItemIdentity);
            }
            this.IgnoreSourceControlItemCheckOutWarning = coreModelObject.IgnoreSourceControlItemCheckOutWarning;
        }
    }
}
