namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.LockedActivityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "LockedActivityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LockedActivityCollection : BaseCollection<Agility.Sdk.Model.Activities.LockedActivity, DalsaTix.Core.Model.Activities.LockedActivity>
    {
    }
}
