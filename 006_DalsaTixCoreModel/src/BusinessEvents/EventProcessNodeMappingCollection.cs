namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for EventProcessNodeMappingCollection.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract]
    public class EventProcessNodeMappingCollection : BaseCollection<EventProcessNodeMapping>
    {
    }
}
