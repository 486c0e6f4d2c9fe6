using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Encapsulates a collection of dashboard chart data points.
    /// </summary>
    [CollectionDataContract(Name = "DashboardChartDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardChartDataCollection : BaseCollection<DashboardChartData, DalsaTix.Core.Model.Dashboards.DashboardChartData>
    {
    }
}
