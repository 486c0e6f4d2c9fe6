namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.AlertDefinitionSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AlertDefinitionSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AlertDefinitionSummaryCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.AlertDefinitionSummary, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionSummary>
    {
    }
}
