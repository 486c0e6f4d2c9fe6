/*
 * Defines the serializable list type for CollaborationNodeIdentity items; the second
 * BaseCollection type argument pairs each item with its core-model identity counterpart.
 */
namespace Agility.Sdk.Model.CollaborationNodes
{
    using System.Runtime.Serialization;


    using CoreModel = DalsaTix.Core.Model.CollaborationNodes;

    [CollectionDataContract(Name = "CollaborationNodeIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CollaborationNodeIdentityCollection : BaseCollection<CollaborationNodeIdentity, CoreModel.CollaborationNodeIdentity>
    {
    }
}
