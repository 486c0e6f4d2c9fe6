/*
 * Serializable list of event data fields. It inherits all of its behaviour from BaseCollection and
 * has only an empty constructor.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for EventDefinitionDataCollection.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract]
    public class EventDefinitionDataCollection : BaseCollection<EventDefinitionData>
    {
        public EventDefinitionDataCollection()
        {
        }
    }
}
