namespace Agility.Sdk.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tenants.AdditionalEnvironmentStatus"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AdditionalEnvironmentStatus", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AdditionalEnvironmentStatus : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.AdditionalEnvironmentStatus>
    {
        /// <summary>
        /// Gets or sets the environment identity.
        /// </summary>
        [DataMember(Name = "EnvironmentIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Tenants.EnvironmentIdentity EnvironmentIdentity { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the upgrade status.
        /// </summary>
        [DataMember(Name = "UpgradeStatus", Order = 3, IsRequired = false)]
        public Int16 UpgradeStatus { get; set; }

        /// <summary>
        /// Gets or sets the associated deployment name.
        /// </summary>
        [DataMember(Name = "AssociatedDeploymentName", Order = 4, IsRequired = false)]
        public string AssociatedDeploymentName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.AdditionalEnvironmentStatus ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.AdditionalEnvironmentStatus();
            if (this.EnvironmentIdentity != null)
            {
                coreModelObject.EnvironmentIdentity = this.EnvironmentIdentity.ConvertToCoreModel();
            }
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.TenantStatus)this.Status;
            coreModelObject.UpgradeStatus = (DalsaTix.Core.Model.Enumerations.UpgradeScriptOption)this.UpgradeStatus;
            coreModelObject.AssociatedDeploymentName = this.AssociatedDeploymentName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.AdditionalEnvironmentStatus coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.EnvironmentIdentity != null)
            {
                this.EnvironmentIdentity = new Agility.Sdk.Model.Tenants.EnvironmentIdentity();
                this.EnvironmentIdentity.ConvertFromCoreModel(coreModelObject.EnvironmentIdentity);
            }
            this.Status = (Int16)coreModelObject.Status;
            this.UpgradeStatus = (Int16)coreModelObject.UpgradeStatus;
            this.AssociatedDeploymentName = coreModelObject.AssociatedDeploymentName;
        }
    }
}
