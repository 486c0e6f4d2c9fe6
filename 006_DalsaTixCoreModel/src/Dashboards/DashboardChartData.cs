/*
 * Represents one chart data point as a group-by value and its aggregate; both are object-typed, so
 * their runtime types must be known to DataContractSerializer.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardChartData
    {
        public DashboardChartData()
        {
        }

        [DataMember]
        public object GroupByValue
        {
            get;
            set;
        }

        [DataMember]
        public object AggregateValue
        {
            get;
            set;
        }
    }
}
