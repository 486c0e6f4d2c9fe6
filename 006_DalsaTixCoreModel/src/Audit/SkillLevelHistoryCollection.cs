using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Audit
{
    /// <summary>
    /// Represents a collection of SkillLevelHistory objects.
    /// </summary>
    [CollectionDataContract]
    public class SkillLevelHistoryCollection : BaseCollection<SkillLevelHistory>
    {
    }
}
