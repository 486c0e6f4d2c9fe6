namespace Agility.Sdk.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AutoUpgradeConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AutoUpgradeConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration>
    {
        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        [DataMember(Name = "UserName", Order = 1, IsRequired = false)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [DataMember(Name = "Password", Order = 2, IsRequired = false)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the setup path.
        /// </summary>
        [DataMember(Name = "SetupPath", Order = 3, IsRequired = false)]
        public string SetupPath { get; set; }

        /// <summary>
        /// Gets or sets the is secured connection.
        /// </summary>
        [DataMember(Name = "IsSecuredConnection", Order = 4, IsRequired = false)]
        public bool IsSecuredConnection { get; set; }

        /// <summary>
        /// Gets or sets the is silent upgrade.
        /// </summary>
        [DataMember(Name = "IsSilentUpgrade", Order = 5, IsRequired = false)]
        public bool IsSilentUpgrade { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration();
            coreModelObject.UserName = this.UserName;
            coreModelObject.Password = this.Password;
            coreModelObject.SetupPath = this.SetupPath;
            coreModelObject.IsSecuredConnection = this.IsSecuredConnection;
            coreModelObject.IsSilentUpgrade = this.IsSilentUpgrade;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.AutoUpgradeConfiguration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
            this.SetupPath = coreModelObject.SetupPath;
            this.IsSecuredConnection = coreModelObject.IsSecuredConnection;
            this.IsSilentUpgrade = coreModelObject.IsSilentUpgrade;
        }
    }
}
