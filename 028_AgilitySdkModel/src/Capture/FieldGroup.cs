namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FieldGroup"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FieldGroup", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldGroup : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldGroup>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FieldGroupIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the resource ACL.
        /// </summary>
        [DataMember(Name = "ResourceACL", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection ResourceACL { get; set; }

        /// <summary>
        /// Gets or sets the image redaction zones.
        /// </summary>
        [DataMember(Name = "ImageRedactionZones", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ImageRedaction.ImageRedactionZoneCollection ImageRedactionZones { get; set; }

        /// <summary>
        /// Gets or sets the is inherited.
        /// </summary>
        [DataMember(Name = "IsInherited", Order = 5, IsRequired = false)]
        public bool IsInherited { get; set; }

        /// <summary>
        /// Gets or sets the mask image for hidden fields.
        /// </summary>
        [DataMember(Name = "MaskImageForHiddenFields", Order = 6, IsRequired = false)]
        public bool MaskImageForHiddenFields { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.FieldGroup ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.FieldGroup();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Name = this.Name;
            if (this.ResourceACL != null)
            {
                coreModelObject.ResourceACL = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.ResourceACL.ConvertCollectionToCoreModel(coreModelObject.ResourceACL);
            }
            if (this.ImageRedactionZones != null)
            {
                coreModelObject.ImageRedactionZones = new DalsaTix.Core.Model.Capture.ImageRedaction.ImageRedactionZoneCollection();
                this.ImageRedactionZones.ConvertCollectionToCoreModel(coreModelObject.ImageRedactionZones);
            }
            coreModelObject.IsInherited = this.IsInherited;
            coreModelObject.MaskImageForHiddenFields = this.MaskImageForHiddenFields;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldGroup coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.FieldGroupIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Name = coreModelObject.Name;
            if (coreModelObject.ResourceACL != null)
            {
                this.ResourceACL = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.ResourceACL.ConvertFromCoreModel(coreModelObject.ResourceACL);
            }
            if (coreModelObject.ImageRedactionZones != null)
            {
                this.ImageRedactionZones = new Agility.Sdk.Model.Capture.ImageRedaction.ImageRedactionZoneCollection();
                this.ImageRedactionZones.ConvertFromCoreModel(coreModelObject.ImageRedactionZones);
            }
            this.IsInherited = coreModelObject.IsInherited;
            this.MaskImageForHiddenFields = coreModelObject.MaskImageForHiddenFields;
        }
    }
}
