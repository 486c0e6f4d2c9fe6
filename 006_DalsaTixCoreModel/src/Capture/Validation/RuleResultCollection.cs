using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// Serialized collection of rule results.
    /// </summary>
    [CollectionDataContract]
    public class RuleResultCollection : BaseCollection<RuleResult>
    {
    }
}
