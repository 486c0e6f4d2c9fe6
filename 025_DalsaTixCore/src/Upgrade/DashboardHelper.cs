using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Dashboards;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// Reads the dashboard, dashboard control and dashboard view data stored as XML (written
    /// with DataContractXmlSerializer.SaveToXml) back into their entities.
    /// </summary>
    public class DashboardHelper
    {
        /// <summary>
        /// Creates the dashboard entity from its stored XML; null when there is none.
        /// </summary>
        public DashboardEntity CreateDashboardEntityFromXml(string dashboardXml)
        {
            return string.IsNullOrWhiteSpace(dashboardXml) ? null : DataContractXmlSerializer.LoadFromXml<DashboardEntity>(dashboardXml);
        }

        /// <summary>
        /// Creates the dashboard control entity from its stored XML; null when there is none.
        /// </summary>
        public DashboardControlEntity CreateDashboardControlFromXml(string dashboardControlXml)
        {
            return string.IsNullOrWhiteSpace(dashboardControlXml) ? null : DataContractXmlSerializer.LoadFromXml<DashboardControlEntity>(dashboardControlXml);
        }

        /// <summary>
        /// Creates the dashboard view entity from its stored XML; null when there is none.
        /// </summary>
        public DashboardViewEntity CreateDashboardViewFromXml(string dashboardViewXml)
        {
            return string.IsNullOrWhiteSpace(dashboardViewXml) ? null : DataContractXmlSerializer.LoadFromXml<DashboardViewEntity>(dashboardViewXml);
        }
    }
}
