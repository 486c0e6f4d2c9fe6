/*
 * A serializable collection of alert definition summaries with no added members.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class AlertDefinitionSummaryCollection : BaseCollection<AlertDefinitionSummary>
    {
    }
}
