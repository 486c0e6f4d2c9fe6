using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Encapsulates a collection of dashboard chart data points.
    /// </summary>
    [CollectionDataContract(Name = ModelConstants.DashboardChartDataCollection, Namespace = ModelConstants.SdkNamespace)]
    public class DashboardChartDataCollection : BaseCollection<DashboardChartData, Server.Core.Model.Dashboards.DashboardChartData>
    {
    }
}
