namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EventDefinitionIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventDefinitionIdentityCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentity>
    {
    }
}
