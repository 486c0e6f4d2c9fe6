/*
 * Serializable list of event-to-process data mappings. It relies entirely on BaseCollection, and
 * the constructor adds nothing.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for EventProcessDataMappingCollection.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract]
    public class EventProcessDataMappingCollection : BaseCollection<EventProcessDataMapping>
    {
        public EventProcessDataMappingCollection()
        {
        }
    }
}
