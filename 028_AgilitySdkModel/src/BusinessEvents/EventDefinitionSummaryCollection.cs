namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.EventDefinitionSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "EventDefinitionSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventDefinitionSummaryCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.EventDefinitionSummary, DalsaTix.Core.Model.BusinessEvents.EventDefinitionSummary>
    {
    }
}
