/*
 * Describes a pending upgrade: its auto-upgrade configuration, setup file name, whether an upgrade
 * is required, and the available and current product versions.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    /// Pending upgrade configuration.
    /// </summary>
    [DataContract]
    public class PendingUpgradeConfiguration
    {
        public PendingUpgradeConfiguration()
        {
            Initialize();
        }

        [DataMember]
        public AutoUpgradeConfiguration AutoUpgradeConfiguration { get; set; }

        [DataMember]
        public string SetupFileName { get; set; }

        [DataMember]
        public bool IsUpgradeRequired { get; set; }

        [DataMember]
        public string AvailableVersion { get; set; }

        [DataMember]
        public string ProductVersion { get; set; }

        #region Private Methods

        /// <summary>
        /// Gives every member a non-null default: a new configuration, empty strings and false. It
        /// runs only on construction, not before data contract deserialization.
        /// </summary>
        private void Initialize()
        {
            this.AutoUpgradeConfiguration = new AutoUpgradeConfiguration();
            SetupFileName = string.Empty;
            IsUpgradeRequired = false;
            AvailableVersion = string.Empty;
            ProductVersion = string.Empty;
        }

        #endregion
    }
}
