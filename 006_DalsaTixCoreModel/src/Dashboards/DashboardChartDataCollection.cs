/*
 * CollectionDataContract list of DashboardChartData points, recreated through the parameterless
 * constructor on deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class DashboardChartDataCollection : BaseCollection<DashboardChartData>
    {
        public DashboardChartDataCollection() : base() { }
    }
}
