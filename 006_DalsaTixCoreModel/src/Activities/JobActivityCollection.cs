/*
 * Gives JobActivity items a named list type that serializes as a data-contract collection.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Serialized under the same namespace constant as the other activity model types.
    /// </summary>
    [CollectionDataContractAttribute(Namespace=Constants.TaldeRoNamespace)]
    public class JobActivityCollection : BaseCollection<JobActivity>
    {
    }
}
