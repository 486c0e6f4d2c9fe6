namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMappingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EventDefinitionDataMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventDefinitionDataMappingCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionDataMapping, DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMapping>
    {
    }
}
