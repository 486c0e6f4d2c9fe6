namespace DalsaTix.Core.Model.Entities
{
    using DalsaTix.Common;
    using System.Runtime.Serialization;

    /// <summary>
    /// Data contract collection so key field summaries serialize as a list.
    /// </summary>
    [CollectionDataContract]
    public class SPPEntityKeyFieldsSummaryCollection : BaseCollection<SPPEntityKeyFieldsSummary>
    {
    }
}
