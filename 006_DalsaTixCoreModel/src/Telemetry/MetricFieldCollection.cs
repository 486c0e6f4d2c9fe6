using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Telemetry
{
    /// <summary>
    /// Collection of metric fields
    /// </summary>
    [CollectionDataContract]
    public class MetricFieldCollection: BaseCollection<MetricField>
    {
        /// <summary>
        /// Adds a field with its name and value, so a collection can be written as { { name, value }, ... }.
        /// </summary>
        public void Add(string name, object value)
        {
            this.Add(new MetricField { Name = name, Value = value });
        }
    }
}
