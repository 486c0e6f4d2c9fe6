namespace DalsaTix.Core.Model.Monitor
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Activity overrun summary collection.
    /// </summary>
    [CollectionDataContract]
    public class ActivityOverrunSummaryCollection : BaseCollection<ActivityOverrunSummary>
    {
    }
}
