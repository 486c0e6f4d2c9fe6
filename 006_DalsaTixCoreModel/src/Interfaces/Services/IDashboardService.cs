using System.ServiceModel;
using DalsaTix.Core.Model.Dashboards;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    ///  Service implementation to expose Dash board specific operations.
    /// </summary>
    [ServiceContract]
    public interface IDashboardService
    {
        /// <summary>
        ///  Gets the list of predefiend layout templates. 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <returns>LayoutTemplateCollection</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        LayoutTemplateCollection GetDashboardLayoutTemplates(string sessionId);

        /// <summary>
        ///  Gets the access permission for the given member name on the provdied resource type.
        ///  <note>Never used in 11.x release</note>
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardIdentity">The dashboard identity.</param>
        /// <param name="resourceId">The resource id for which the access is required (Role Id or Resource).</param>
        /// <param name="accessType">The access type.</param>
        /// <returns>Access permission value</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        short GetAccessPermissionForDashboard(string sessionId, DashboardRefEntity dashboardIdentity, string resourceId, short accessType);

        /// <summary>
        ///  Gets the dash board for the provided identity.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardIdentity">The dashboard identity</param>
        /// <returns>Dashboard entity.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardEntity GetDashboard(string sessionId, DashboardRefEntity dashboardIdentity);

        /// <summary>
        ///  Gets the list of dashboards available in the system in compact format.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardFilter">filter criteria</param>
        /// <returns>DashboardSummaryCollection</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardSummaryCollection GetDashboards(string sessionId, DashboardIdentityEntity dashboardFilter);

        /// <summary>
        ///  Adds the view and control to the dashboard identified. It is used to add all experts data to dashboard.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardControlView">The dashbaord control view.</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddDashboard(string sessionId, DashboardControlViewEntity dashboardControlView);

        /// <summary>
        ///  Deletes the dashboard with the provided identity.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardIdentity">The dashboard identity</param>
        /// <returns>true is delete is successful, false otherwise.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool DeleteDashboard(string sessionId, DashboardRefEntity dashboardIdentity);

        /// <summary>
        ///  Updates the view and control to the dashboard identified. It is used to add all experts data to dashboard.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardControlView">The dashbaord control view.</param>
        /// <param name="overwrite">if true, it overwrites the dashboard without any locks.</param>
        /// <returns>DashboardEntity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardEntity UpdateDashboard(string sessionId, DashboardControlViewEntity dashboardControlView, bool overwrite);

        /// <summary>
        ///  Gets the dashboard view with filter fields.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardViewIdentity">The dashboard view id.</param>
        /// <returns>DashboardViewEntity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardViewEntity GetDashboardView(string sessionId, DashboardViewRefEntity dashboardViewIdentity);

        /// <summary>
        ///  Gets the dash board control. (chart or table)
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardControlIdentity">The dash board control identity</param>
        /// <returns>DashboardControlEntity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardControlEntity GetDashboardControl(string sessionId, DashboardControlRefEntity dashboardControlIdentity);


        /// <summary>
        ///  Gets the dashbaord with controls and views.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardIdentity">The dashbaord identity</param>
        /// <returns>DashboardControlViewEntity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardControlViewEntity GetDashboardWithControlsAndViews(string sessionId, DashboardRefEntity dashboardIdentity);

        /// <summary>
        ///  Gets the chart properites for the provided chart control identity.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardControlIdentity">The dashbaord control identity</param>
        /// <returns>DashboardChartConfigEntity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardChartConfigEntity GetDashboardChartConfig(string sessionId, DashboardControlRefEntity dashboardControlIdentity);


        /// <summary>
        ///  Gets the table data of the table control using the provided dashboard view.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardControlIdentity">table control identity</param>
        /// <param name="dashboardView">dash board view</param>
        /// <returns>DashboardTableData</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardTableData GetDashboardControlTableDataUsingFilter(string sessionId, DashboardControlRefEntity dashboardControlIdentity, DashboardViewEntity dashboardView);

        /// <summary>
        ///  Gets the chart data based on configuration. It always returns the first dimension and first metrics 
        ///  in chart configuraiton as only one dimensional data is evaluated for now.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardControlIdentity">Chart control identity</param>
        /// <param name="dashboardView">dashboard view</param>
        /// <returns>DashboardChartDataCollection</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardChartDataCollection GetDashboardControlChartDataUsingFilter(string sessionId, DashboardControlRefEntity dashboardControlIdentity, DashboardViewEntity dashboardView);

        /// <summary>
        ///  Exports a set of dash boards.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="entityIds">collection of dashboard ids to export</param>
        /// <param name="entityExportOptions">dashboard exportation settings</param>
        /// <returns>StringCollection</returns>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        StringCollection ExportDashboards(string sessionId,
            DashboardRefEntityCollection entityIds,
            DashboardExportImportOptions entityExportOptions
            );

        /// <summary>
        ///  Imports a set of dashboards.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="entityXmlStrings">list of dashboards to be imported</param>
        /// <param name="entityImportOptions">dashboard importation settings</param>
        /// <returns>StringCollection</returns>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        StringCollection ImportDashboards(string sessionId,
            StringCollection entityXmlStrings,
            DashboardExportImportOptions entityImportOptions
            );

        /// <summary>
        /// Gets dashboard basic details
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dashboardIdentity">dashboard identity</param>
        /// <returns>dash board identity</returns>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DashboardRefEntity GetDashboardIdentity(string sessionId, DashboardRefEntity dashboardIdentity);
    }
}
