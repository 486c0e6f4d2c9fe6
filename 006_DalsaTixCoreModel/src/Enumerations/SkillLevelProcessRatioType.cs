namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Bounds of the ratio type of a process skill level ratio (the RatioType codes 0 to 2 that the
    /// ratio reads accept), and the sampling ratio type (RatioType.SamplingRatio).
    /// </summary>
    [DataContract]
    public enum SkillLevelProcessRatioType
    {
        [EnumMember]
        MinimumRatio = 0,

        [EnumMember]
        MaximumRatio = 2,
        [EnumMember]
        Sampling = 0,
    }
}
