/*
 * Serializable list of event definitions. All list behaviour comes from BaseCollection, and the
 * empty constructor adds nothing.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for EventDefinitionCollection.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract]
    public class EventDefinitionCollection : BaseCollection<EventDefinition>
    {
        public EventDefinitionCollection()
        {
        }
    }
}
