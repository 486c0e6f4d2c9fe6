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
        [EnumMember]
        AnyResource,
        [EnumMember]
        Basic = ServerLevel,
        [EnumMember]
        ByCompetency = ServerLevel,
        [EnumMember]
        Enhanced = ProcessLevel,
        [EnumMember]
        ProcessWorkload = ProcessLevel,
        [EnumMember]
        Runtime = NotUsed,
        [EnumMember]
        SpecificResource = ProcessLevel,
        [EnumMember]
        WorkType = ProcessLevel,
    }
}
