using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The process server work allocation algorithm types.
    /// </summary>
    [DataContract]
    public enum WorkAllocationAlgorithm
    {
        /// <summary>
        /// First Found
        /// </summary>
        [EnumMember]
        FirstFound,

        /// <summary>
        /// Cost
        /// </summary>
        [EnumMember]
        Cost,

        /// <summary>
        /// Skill
        /// </summary>
        [EnumMember]
        Skill,

        /// <summary>
        /// Speed
        /// </summary>
        [EnumMember]
        Speed,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Heuristic,
    }
}
