namespace Agility.Sdk.Model.Upgrade
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This type contains information about the upgrade operation options.
    /// </summary>
    [DataContract(Name = "UpgradeOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpgradeOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Upgrade.UpgradeOptions>
    {
        /// <summary>
        /// Gets or sets a value indicating whether to upgrade only this item or its associated files as well.
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 0, IsRequired = false)]
        public bool AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the version of the artifact as stored in .cmai file.
        /// </summary>
        [DataMember(Name = "InstalledVersion", Order = 1, IsRequired = false)]
        public string InstalledVersion { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<UpgradeOptions> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model equivalent</returns>
        public DalsaTix.Core.Model.Upgrade.UpgradeOptions ConvertToCoreModel()
        {
            // Plain field copy. InstalledVersion passes through as a string, null included, with
            // no parsing or comparison.
            return new DalsaTix.Core.Model.Upgrade.UpgradeOptions()
            {
                AssociatedFile = this.AssociatedFile,
                InstalledVersion = this.InstalledVersion
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">A core model equivalent</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Upgrade.UpgradeOptions coreModelObject)
        {
            // Throws on a null source before either property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.InstalledVersion = coreModelObject.InstalledVersion;
        }

        #endregion
    }
}
