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
        Basic = ServerLevel,
        ByCompetency = ServerLevel,
        Enhanced = ProcessLevel,
        ProcessWorkload = ProcessLevel,
        Runtime = NotUsed,
        SpecificResource = ProcessLevel,
        WorkType = ProcessLevel,
    }
}
