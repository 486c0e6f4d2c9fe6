namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourcePermission"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ResourcePermission", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourcePermission : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourcePermission>
    {
        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the permission type.
        /// </summary>
        [DataMember(Name = "PermissionType", Order = 2, IsRequired = false)]
        public Int16 PermissionType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.ResourcePermission ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.ResourcePermission();
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.PermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.PermissionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourcePermission coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            this.PermissionType = (Int16)coreModelObject.PermissionType;
        }
    }
}
