using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    /// <summary>
    ///     RetentionPolicyFailureTypeCollection
    /// </summary>
    [CollectionDataContract]
    public class RetentionPolicyFailureTypeCollection : BaseCollection<RetentionPolicyFailureType>
    {
    }
}
