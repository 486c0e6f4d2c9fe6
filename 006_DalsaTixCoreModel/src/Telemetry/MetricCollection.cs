using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Telemetry
{
    /// <summary>
    /// Collection of metric
    /// </summary>
    [CollectionDataContract]
    public class MetricCollection: BaseCollection<Metric>
    {

    }
}
