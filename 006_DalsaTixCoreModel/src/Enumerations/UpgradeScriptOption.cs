using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Pending upgrade script execution option
    /// </summary>
    [DataContract]
    public enum UpgradeScriptOption
    {
        /// <summary>
        /// Execute Pre-Upgrade SQL Scripts(0).
        /// </summary>
        [EnumMember]
        PendingExecPreUpgradeScripts,

        /// <summary>
        /// Execute Post-Upgrade SQL Scripts (1).
        /// </summary>
        [EnumMember]
        PendingExecPostUpgradeScripts,
        [EnumMember]
        CompleteScript,
        [EnumMember]
        Default,
        [EnumMember]
        PostScripts,
        [EnumMember]
        PreScripts,
        [EnumMember]
        RollingUpgrades,
        [EnumMember]
        PreUpgrade,
        [EnumMember]
        PostUpgrade
    }
}
