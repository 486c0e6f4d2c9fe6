namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Bounds of the ratio type of a process skill level ratio.
    /// </summary>
    [DataContract]
    public enum SkillLevelProcessRatioType
    {
        [EnumMember]
        MinimumRatio = 1,

        [EnumMember]
        MaximumRatio = 2,
        [EnumMember]
        Sampling = 3,
    }
}
