using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Telemetry
{
    /// <summary>
    /// Collection of metric fields
    /// </summary>
    [CollectionDataContract]
    public class MetricFieldCollection: BaseCollection<MetricField>
    {

    }
}
