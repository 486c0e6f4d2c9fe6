namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Named skill and security levels of a resource, within the bounds of <see cref="SkillLevelType"/>.
    /// </summary>
    [DataContract]
    public enum ResourceSkillLevel
    {
        [EnumMember]
        Novice = (int)SkillLevelType.Minimum,

        [EnumMember]
        Expert = (int)SkillLevelType.Maximum,
    }
}
