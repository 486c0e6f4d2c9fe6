namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of <see cref="AllocationAlgorithm"/>
    /// </summary>
    [DataContract]
    public enum AllocationAlgorithm
    {
        /// <summary>
        /// <see cref="AllocationAlgorithm"/>
        /// </summary>
        [EnumMember]
        FirstFound = 0,

        /// <summary>
        /// <see cref="AllocationAlgorithm"/>
        /// </summary>
        [EnumMember]
        Cost = 1,

        /// <summary>
        /// <see cref="AllocationAlgorithm"/>
        /// </summary>
        [EnumMember]
        Skill = 2,

        /// <summary>
        /// <see cref="AllocationAlgorithm"/>
        /// </summary>
        [EnumMember]
        Speed = 3,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        WaitingOnly = 4,
    }
}
