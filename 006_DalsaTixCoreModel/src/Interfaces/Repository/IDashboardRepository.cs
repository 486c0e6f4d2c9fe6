using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Dashboards;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods necessary for performing Dashboard operations
    /// </summary>
    public interface IDashboardRepository
    {
        /// <summary>
        /// Gets the dashboard identity(used for import)
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard identity</param>
        /// <returns>Dashboard Ref Entity</returns>
        DashboardRefEntity GetDashboardIdentity(DashboardRefEntity dashboardIdentity);

        /// <summary>
        /// Gets the available dashboard layout templates
        /// </summary>        
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        LayoutTemplateCollection GetDashboardLayoutTemplates();

        /// <summary>
        /// Gets access permission for the specified dashboard and resource
        /// </summary>
        /// <param name="dashboardIdentity">Identity of the dashboard</param>
        /// <param name="resourceId">Identity of the resource</param>
        /// <param name="accessType">Requested access type</param>
        /// <returns>Access permission result</returns>
        short GetAccessPermissionForDashboard(DashboardRefEntity dashboardIdentity, string resourceId, short accessType);

        /// <summary>
        /// Gets the specified dashboard details
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard identity</param>
        /// <returns>Dashboard</returns>
        DashboardEntity GetDashboard(DashboardRefEntity dashboardIdentity);

        /// <summary>
        /// Gets the dashboard list
        /// </summary>        
        /// <param name="dashboardFilter">Filter object to query data</param>
        /// <returns>Dashboard summary collection</returns>
        DashboardSummaryCollection GetDashboards(DashboardIdentityEntity dashboardFilter);

        /// <summary>
        /// Gets the specified dashboard view details
        /// </summary>
        /// <param name="dashboardViewIdentity">Dashboard view identity</param>
        /// <returns>Dashboard View</returns>
        DashboardViewEntity GetDashboardView(DashboardViewRefEntity dashboardViewIdentity);

        /// <summary>
        /// Gets the specified dashboard control details
        /// </summary>
        /// <param name="dashboardControlIdentity">Dashboard control identity</param>
        /// <returns>Dashboard Control</returns>
        DashboardControlEntity GetDashboardControl(DashboardControlRefEntity dashboardControlIdentity);

        /// <summary>
        /// Adds the specified dashboard
        /// </summary>
        /// <param name="dashboardControlView">Dashboard details to save</param>
        void AddDashboard(DashboardControlViewEntity dashboardControlView);

        /// <summary>
        /// Deletes the specified dashboard
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard identity</param>
        /// <returns>Indicates whether the dashboard deleted successfully</returns>
        bool DeleteDashboard(DashboardRefEntity dashboardIdentity);

        /// <summary>
        /// Updates the dashboard details
        /// </summary>
        /// <param name="dashboardControlView">Dashboard details</param>
        /// <param name="overwrite">Indicates whether to overwrite the dashboard</param>
        /// <returns>Updated dashboard details</returns>
        DashboardEntity UpdateDashboard(DashboardControlViewEntity dashboardControlView, bool overwrite);

        /// <summary>
        /// Gets the dashboard with details of controls and views
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard identity</param>
        /// <returns>Dashboard details</returns>
        DashboardControlViewEntity GetDashboardWithControlsAndViews(DashboardRefEntity dashboardIdentity);
    }
}
