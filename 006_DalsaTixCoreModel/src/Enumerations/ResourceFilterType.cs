using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// To indicate the availability of available & unavailable job items.
    /// </summary>
    [DataContract]
    public enum ResourceFilterType
    {
        /// <summary>
        /// To indicate all resources should be available.
        /// </summary>
        [EnumMember]
        AllResource = 0,

        /// <summary>
        /// To indicate only include resources should be available.
        /// </summary>
        [EnumMember]
        IncludeResource = 1,

        /// <summary>
        /// To indicate only exclude resources should be available.
        /// </summary>
        [EnumMember]
        ExcludeResource = 2,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Anyone = 4,
        [EnumMember]
        NoFilter = 6,
        [EnumMember]
        AnyUsers = AllResource,
        [EnumMember]
        HumanUsers = IncludeResource,
        [EnumMember]
        SystemUsers = ExcludeResource,
        [EnumMember]
        AllUsers = 11,
        [EnumMember]
        None = 12,
    }
}
