namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.DeploymentServer"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DeploymentServer", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentServer : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.DeploymentServer>
    {
        /// <summary>
        /// Gets or sets the server identity.
        /// </summary>
        [DataMember(Name = "ServerIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity ServerIdentity { get; set; }

        /// <summary>
        /// Gets or sets the uRL.
        /// </summary>
        [DataMember(Name = "URL", Order = 2, IsRequired = false)]
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets the server's settings (user name, password, ...), which the core reads by position and name.
        /// </summary>
        [DataMember(Name = "DeployServerSettings", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.DeployServerSettingCollection DeployServerSettings { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.DeploymentServer ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.DeploymentServer();
            if (this.ServerIdentity != null)
            {
                coreModelObject.ServerIdentity = this.ServerIdentity.ConvertToCoreModel();
            }
            coreModelObject.URL = this.URL;
            this.DeployServerSettings?.ConvertCollectionToCoreModel(coreModelObject.DeployServerSettings);
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.DeploymentServer coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ServerIdentity != null)
            {
                this.ServerIdentity = new Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity();
                this.ServerIdentity.ConvertFromCoreModel(coreModelObject.ServerIdentity);
            }
            this.URL = coreModelObject.URL;
            this.DeployServerSettings = new Agility.Sdk.Model.SpaPackages.DeployServerSettingCollection();
            this.DeployServerSettings.ConvertFromCoreModel(coreModelObject.DeployServerSettings);
        }
    }
}
