using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// A custom collection of <see cref="SkillLevelProcessRatio"/> objects. This enables the <see cref="SkillLevelProcessRatio"/> to be serializable.
    /// </summary>
    [CollectionDataContract]
    public class SkillLevelProcessRatioCollection : BaseCollection<SkillLevelProcessRatio>
    {
    }
}
