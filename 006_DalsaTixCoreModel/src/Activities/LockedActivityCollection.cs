using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common;

namespace DalsaTix.Core.Model.Activities
{
      /// <summary>
    /// Holds collection of activities.
    /// </summary>
    [CollectionDataContractAttribute(Namespace=Constants.TaldeRoNamespace)]
    public class LockedActivityCollection : BaseCollection<LockedActivity>
    {
    }
}
