namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Skill usage
    /// </summary>
    [DataContract]
    public enum SkillUsage
    {
        /// <summary>
        ///     Server level skill usage type
        /// </summary>
        [EnumMember]
        ServerLevel,

        /// <summary>
        ///     Process level skill usage type
        /// </summary>
        [EnumMember]
        ProcessLevel,

        /// <summary>
        ///     Not used skill usage type
        /// </summary>
        [EnumMember]
        NotUsed,
        // Members the repositories (017, 037, 054) name.
        AnyResource,
        Basic,
        ByCompetency,
        Enhanced = 7,
        ProcessWorkload = 10,
        Runtime,
        SpecificResource,
        WorkType = 14,
    }
}
