#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.QuickRPA
{
    /// <summary>
    /// Collection of summary of Quick RPA robots.
    /// </summary>
    [CollectionDataContract]
    public class RPARobotSummaryCollection : BaseCollection<RPARobotSummary>
    {
    }
}
