namespace Agility.Sdk.Model.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Events.EventAssociationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EventAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventAssociationCollection : BaseCollection<Agility.Sdk.Model.Events.EventAssociation, DalsaTix.Core.Model.Events.EventAssociation>
    {
    }
}
