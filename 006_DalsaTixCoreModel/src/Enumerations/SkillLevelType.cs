namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Bounds of a resource's skill level.
    /// </summary>
    [DataContract]
    public enum SkillLevelType
    {
        [EnumMember]
        Minimum = 1,

        [EnumMember]
        Maximum = 10,
    }
}
