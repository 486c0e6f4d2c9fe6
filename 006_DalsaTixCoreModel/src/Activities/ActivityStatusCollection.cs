using System.Runtime.Serialization;
using System.Security.Permissions;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    ///     A collection of LiveActivityStatus
    /// </summary>
    [CollectionDataContractAttribute(Namespace=Constants.TaldeRoNamespace)]
    public class ActivityStatusCollection : BaseCollection<LiveActivityStatus>
    {
    }
}
