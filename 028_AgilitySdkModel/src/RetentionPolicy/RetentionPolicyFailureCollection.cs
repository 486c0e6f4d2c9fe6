using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.RetentionPolicy;

namespace Agility.Sdk.Model.RetentionPolicy
{
    /// <summary>
    /// Represent retention policy failure collection.
    /// </summary>
    [CollectionDataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RetentionPolicyFailureCollection")]
    public class RetentionPolicyFailureCollection : BaseCollection<RetentionPolicyFailure, CoreModel.RetentionPolicyFailure>
    {
    }
}
