using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    /// <summary>
    ///     RetentionPolicyFailureCollection
    /// </summary>
    [CollectionDataContract]
    public class RetentionPolicyFailureCollection : BaseCollection<RetentionPolicyFailure>
    {
    }
}
