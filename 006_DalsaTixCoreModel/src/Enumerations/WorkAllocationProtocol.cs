using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The process server work allocation protocol types.
    /// </summary>
    [DataContract]
    public enum WorkAllocationProtocol
    {
        /// <summary>
        /// Job
        /// </summary>
        [EnumMember]
        Job,

        /// <summary>
        /// Activity
        /// </summary>
        [EnumMember]
        Activity,

        /// <summary>
        /// Not Set
        /// </summary>
        [EnumMember]
        NotSet,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Standard,
    }
}
