using System.Runtime.Serialization;
using CoreConstants = DalsaTix.Core.Model.Enumerations;
using CoreModel = DalsaTix.Core.Model.RetentionPolicy;

namespace Agility.Sdk.Model.RetentionPolicy
{
    /// <summary>
    /// Represent retention policy failure type collection.
    /// </summary>
    [CollectionDataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RetentionPolicyFailureTypeCollection")]
    public class RetentionPolicyFailureTypeCollection : BaseCollection<RetentionPolicyFailureType, CoreModel.RetentionPolicyFailureType>
    {
    }
}
