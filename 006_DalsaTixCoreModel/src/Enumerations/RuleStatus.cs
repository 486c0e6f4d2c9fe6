using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Rule status.
    /// </summary>
    [DataContract]
    public enum RuleStatus
    {
        /// <summary>
        /// The rule is released.
        /// </summary>
        [EnumMember]
        Released = 0,

        /// <summary>
        /// The rule is work in progress.
        /// </summary>
        [EnumMember]
        WorkInProgress = 1,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CheckedIn = Released,
    }
}
