namespace Agility.Sdk.Model.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Events.EventIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EventIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventIdentityCollection : BaseCollection<Agility.Sdk.Model.Events.EventIdentity, DalsaTix.Core.Model.Events.EventIdentity>
    {
    }
}
