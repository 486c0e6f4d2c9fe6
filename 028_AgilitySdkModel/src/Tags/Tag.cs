namespace Agility.Sdk.Model.Tags
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.Tag"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Tag", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Tag : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tags.Tag>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Tags.TagIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified resource.
        /// </summary>
        [DataMember(Name = "LastModifiedResource", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tags.Tag ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tags.Tag();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedResource != null)
            {
                coreModelObject.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tags.Tag coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Tags.TagIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedResource != null)
            {
                this.LastModifiedResource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }
        }
    }
}
