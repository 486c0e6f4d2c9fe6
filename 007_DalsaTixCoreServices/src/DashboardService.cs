/*
 * Exposes the dashboard operations of IDashboardService as thin wrappers. Each method checks the
 * session, creates a new DashboardReader, DashboardWriter or DashboardImportExport, and returns
 * its result unchanged; no state is kept between calls. Every exception is caught and replaced by
 * whatever ExceptionHandler.ProcessExceptionAsFault returns, which is then thrown. That includes
 * an exception from a rejected session. The data, chart-data and import calls also pass on the
 * resource identity that the session check returns, so the caller is known to the layer below.
 */
#region Using Directives

using System.ServiceModel.Activation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Dashboard;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Users;

#endregion Using Directives

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// Dashboard Service class: dashboards, their controls, views and data, and their export and import.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DashboardService : DefaultServiceBehavior, IDashboardService
    {
        /// <summary>
        /// Every method below has the same shape: validate, then delegate. The check sits inside
        /// the try, so a failed session check is converted to a fault like any other error.
        /// </summary>
        public LayoutTemplateCollection GetDashboardLayoutTemplates(string sessionId)
        {
            try
            {
                // Validate takes the session id by ref, so it may replace the value. Its returned
                // resource identity is not used here.
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardLayoutTemplates();
            }
            catch (Exception ex)
            {
                // Each catch in this class passes true as the second argument and throws the
                // object the handler returns.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Both accessType and the returned permission are shorts that go through untouched; this
        /// layer gives no meaning to their values.
        /// </summary>
        public short GetAccessPermissionForDashboard(string sessionId, DashboardRefEntity dashboardIdentity, string resourceId, short accessType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetAccessPermissionForDashboard(dashboardIdentity, resourceId, accessType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns only the dashboard entity. GetDashboardWithControlsAndViews returns a
        /// DashboardControlViewEntity, the type that AddDashboard and UpdateDashboard accept.
        /// </summary>
        public DashboardEntity GetDashboard(string sessionId, DashboardRefEntity dashboardIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboard(dashboardIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Identity in, identity out: the reference is handed to the reader and the reader's
        /// identity is returned.
        /// </summary>
        public DashboardRefEntity GetDashboardIdentity(string sessionId, DashboardRefEntity dashboardIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardIdentity(dashboardIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The filter is passed to the reader as given, including null. No caller identity is
        /// written into it, unlike the form and site filters in FormService.
        /// </summary>
        public DashboardSummaryCollection GetDashboards(string sessionId, DashboardIdentityEntity dashboardFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboards(dashboardFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The writer takes the dashboard together with its controls and views in one entity.
        /// Nothing is returned to the client.
        /// </summary>
        public void AddDashboard(string sessionId, DashboardControlViewEntity dashboardControlView)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new DashboardWriter().AddDashboard(dashboardControlView);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's bool as is. No existence check is made at this layer.
        /// </summary>
        public bool DeleteDashboard(string sessionId, DashboardRefEntity dashboardIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().DeleteDashboard(dashboardIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The overwrite flag is passed through unchanged. The entity returned is whatever the
        /// reader hands back after the call.
        /// </summary>
        public DashboardEntity UpdateDashboard(string sessionId, DashboardControlViewEntity dashboardControlView, bool overwrite)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().UpdateDashboard(dashboardControlView, overwrite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Views, controls and chart configurations are each read by their own reference type
        /// rather than by the dashboard reference.
        /// </summary>
        public DashboardViewEntity GetDashboardView(string sessionId, DashboardViewRefEntity dashboardViewIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardView(dashboardViewIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public DashboardControlEntity GetDashboardControl(string sessionId, DashboardControlRefEntity dashboardControlIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardControl(dashboardControlIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the combined entity used for add and update, so a client can edit it and send it
        /// back.
        /// </summary>
        public DashboardControlViewEntity GetDashboardWithControlsAndViews(string sessionId, DashboardRefEntity dashboardIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardWithControlsAndViews(dashboardIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The chart configuration is read by control reference, not by dashboard.
        /// </summary>
        public DashboardChartConfigEntity GetDashboardChartConfig(string sessionId, DashboardControlRefEntity dashboardControlIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardChartConfig(dashboardControlIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public DashboardTableData GetDashboardControlTableDataUsingFilter(string sessionId, DashboardControlRefEntity dashboardControlIdentity, DashboardViewEntity dashboardView)
        {
            try
            {
                // The identity returned by the session check is passed with the control and the
                // view, so the reader knows who asks. The chart variant below does the same.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardControlTableDataUsingFilter(resourceIdentity, dashboardControlIdentity, dashboardView);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Chart data comes back as a collection, whereas table data comes back as a single
        /// DashboardTableData.
        /// </summary>
        public DashboardChartDataCollection GetDashboardControlChartDataUsingFilter(string sessionId, DashboardControlRefEntity dashboardControlIdentity, DashboardViewEntity dashboardView)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new DashboardReader().GetDashboardControlChartDataUsingFilter(resourceIdentity, dashboardControlIdentity, dashboardView);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the StringCollection that DashboardImportExport produces for the given ids and
        /// options. ImportDashboards accepts a StringCollection with the same options type.
        /// </summary>
        public StringCollection ExportDashboards(string sessionId, DashboardRefEntityCollection entityIds, DashboardExportImportOptions entityExportOptions)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DashboardImportExport().ExportDashboards(entityIds, entityExportOptions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// entityXmlStrings go to the importer exactly as sent. The returned strings come straight
        /// from it.
        /// </summary>
        public StringCollection ImportDashboards(string sessionId, StringCollection entityXmlStrings, DashboardExportImportOptions entityImportOptions)
        {
            try
            {
                // Unlike export, import passes the caller's resource identity. It also passes a
                // fixed true, whose meaning is set by ImportDashboards.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new DashboardImportExport().ImportDashboards(entityXmlStrings, entityImportOptions, resourceIdentity, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
