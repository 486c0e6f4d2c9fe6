using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a collections of calculation rules.
    /// </summary>
    [CollectionDataContract]
    public class CalculationRuleCollection : BaseCollection<CalculationRule>
    {
    }
}
