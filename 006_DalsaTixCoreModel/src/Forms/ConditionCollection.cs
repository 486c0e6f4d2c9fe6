using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a collection of Conditions.
    /// </summary>
    [CollectionDataContract]
    public class ConditionCollection : BaseCollection<Condition>
    {
    }
}
