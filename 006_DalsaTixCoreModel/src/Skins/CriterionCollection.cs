using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    /// <summary>
    /// Collection of Criterion.
    /// </summary>
    [CollectionDataContract]
    public class CriterionCollection : BaseCollection<criterion>
    {
    }
}
