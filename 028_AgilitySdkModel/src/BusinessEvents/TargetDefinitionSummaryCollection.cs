namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.TargetDefinitionSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TargetDefinitionSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TargetDefinitionSummaryCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionSummary, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionSummary>
    {
    }
}
