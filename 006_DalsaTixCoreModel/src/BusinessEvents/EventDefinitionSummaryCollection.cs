/*
 * Serializable collection of EventDefinitionSummary items that adds no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [CollectionDataContract]
    public class EventDefinitionSummaryCollection : BaseCollection<EventDefinitionSummary>
    {
        #region Constructors
        #endregion
    }
}
