namespace Agility.Sdk.Model.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Events.EventCountCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EventCountCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventCountCollection : BaseCollection<Agility.Sdk.Model.Events.EventCount, DalsaTix.Core.Model.Events.EventCount>
    {
    }
}
