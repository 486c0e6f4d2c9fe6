using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// The Model class to represent a collection of ProcessActvitiyInfo.
    /// </summary>
    [CollectionDataContractAttribute(Namespace=Constants.TaldeRoNamespace)]
    public class ProcessActivityIdentityCollection : BaseCollection<ProcessActivityIdentity>
    {
    }
}
