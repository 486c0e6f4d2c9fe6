namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.CaptureRepositoryConfiguration"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureRepositoryConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureRepositoryConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CaptureRepositoryConfiguration>
    {
        /// <summary>
        /// Gets or sets the tenant code.
        /// </summary>
        [DataMember(Name = "TenantCode", Order = 1, IsRequired = false)]
        public string TenantCode { get; set; }

        /// <summary>
        /// Gets or sets the tenant id.
        /// </summary>
        [DataMember(Name = "TenantId", Order = 2, IsRequired = false)]
        public string TenantId { get; set; }

        /// <summary>
        /// Gets or sets the deployment type.
        /// </summary>
        [DataMember(Name = "DeploymentType", Order = 3, IsRequired = false)]
        public string DeploymentType { get; set; }

        /// <summary>
        /// Gets or sets the global capture configuration xml.
        /// </summary>
        [DataMember(Name = "GlobalCaptureConfigurationXml", Order = 4, IsRequired = false)]
        public string GlobalCaptureConfigurationXml { get; set; }

        /// <summary>
        /// Gets or sets the local capture configuration xml.
        /// </summary>
        [DataMember(Name = "LocalCaptureConfigurationXml", Order = 5, IsRequired = false)]
        public string LocalCaptureConfigurationXml { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.CaptureRepositoryConfiguration ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.CaptureRepositoryConfiguration();
            coreModelObject.TenantCode = this.TenantCode;
            coreModelObject.TenantId = this.TenantId;
            coreModelObject.DeploymentType = this.DeploymentType;
            coreModelObject.GlobalCaptureConfigurationXml = this.GlobalCaptureConfigurationXml;
            coreModelObject.LocalCaptureConfigurationXml = this.LocalCaptureConfigurationXml;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CaptureRepositoryConfiguration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.TenantCode = coreModelObject.TenantCode;
            this.TenantId = coreModelObject.TenantId;
            this.DeploymentType = coreModelObject.DeploymentType;
            this.GlobalCaptureConfigurationXml = coreModelObject.GlobalCaptureConfigurationXml;
            this.LocalCaptureConfigurationXml = coreModelObject.LocalCaptureConfigurationXml;
        }
    }
}
