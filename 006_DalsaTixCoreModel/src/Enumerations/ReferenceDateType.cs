using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Represents the various types of reference date
    /// </summary>
    [DataContract]
    public enum ReferenceDateType
    {
        /// <summary>
        /// Dynamically reference time for every request
        /// </summary>
        [EnumMember]
        Today = 0,

        /// <summary>
        /// reference time fixed
        /// </summary>
        [EnumMember]
        FixedDate = 1
    }
}
