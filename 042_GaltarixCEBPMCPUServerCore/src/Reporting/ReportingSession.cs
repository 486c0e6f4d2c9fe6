namespace Galtarix.CEBPM.CPUServer.Core.Reporting
{
    using System.Globalization;
    using System;

    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
    using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
    using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.Reporting.Integration;

    /// <summary>
    /// Class provides interface to back-end SQL reporting.
    /// </summary>
    public class ReportingSession
    {
        /// <summary>
        /// TaldeRo Server ID (always zero).
        /// </summary>
        private const int TaldeRoServerId = 0;

        /// <summary>
        /// Application ID value for Galtarix CPUServer.
        /// </summary>
        private const string GaltarixCPUServerAppId = "CEBPM_CPU_SERVER";
        
        /// <summary>
        /// User ID value for Galtarix CPUServer.
        /// </summary>
        private const string GaltarixCPUServerUserId = "CEBPM_CPU_SERVER";
        
        /// <summary>
        /// Separation/classification activity module name.
        /// </summary>
        private const string SeparationClassificationActivityModuleName = "Separation Classification";
        
        /// <summary>
        /// Extraction activity module name.
        /// </summary>
        private const string ExtractionActivityModuleName = "Extraction";

        /// <summary>
        /// Image processing activity module name.
        /// </summary>
        private const string ImageProcessingActivityModuleName = "Image Processing";

        /// <summary>
        /// Pdf generation activity module name.
        /// </summary>
        private const string PdfGenerationActivityModuleName = "PDF Generation";

        /// <summary>
        /// Online learning activity module name.
        /// </summary>
        private const string OnlineLearningActivityModuleName = "Online Learning";

        /// <summary>
        /// SQL reporting session object.
        /// </summary>
        private readonly ISession _reportingSession;
       
        /// <summary>
        /// Instance of the <see cref="Logger"/> class.
        /// </summary>
        private readonly Logger _logger = Logger.GetAssemblyLogger<ReportingSession>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingSession" /> class.
        /// </summary>
        /// <param name="moduleName">Name of module.</param>
        /// <param name="serverName">Name of server.</param>
        protected ReportingSession(string moduleName, string serverName)
        {
            // The activity scope wraps building and opening the session, so the log lines below
            // and any failure from Reporting.Open fall within this activity.
            using (var activity = _logger.StartNewActivity("Create reporting session for {0} module", moduleName))
            {
                ISessionInfo reportingSessionInfo = Reporting.CreateSessionInfo();
                reportingSessionInfo.AppId = GaltarixCPUServerAppId;
                _logger.LogInfo("Reporting session info AppId: {0}", reportingSessionInfo.AppId);

                reportingSessionInfo.ModuleName = moduleName;
                _logger.LogInfo("Reporting session info ModuleName: {0}", reportingSessionInfo.ModuleName);

                reportingSessionInfo.UserId = GaltarixCPUServerUserId;
                _logger.LogInfo("Reporting session info UserId: {0}", reportingSessionInfo.UserId);

                // The session is reported as an application user rather than a person, and AppId
                // and UserId share the same fixed value.
                reportingSessionInfo.UserType = ReportingUserType.REPORTING_USER_TYPE_APPLICATION;
                _logger.LogInfo("Reporting session info UserType: {0}", reportingSessionInfo.UserType);
                
                reportingSessionInfo.ProductId = ProductID.Capture;
                _logger.LogInfo("Reporting session info ProductId: {0}", reportingSessionInfo.ProductId);
                
                // Station and SiteName both receive the same server name, so a session is
                // identified by server rather than by workstation.
                reportingSessionInfo.Station = serverName; // this property supposed to contain only a server name
                _logger.LogInfo("Reporting session info Station: {0}", reportingSessionInfo.Station);

                reportingSessionInfo.SiteName = serverName;
                _logger.LogInfo("Reporting session info SiteName: {0}", reportingSessionInfo.SiteName);

                // SiteId is always TaldeRoServerId (zero), whatever server name is passed in.
                reportingSessionInfo.SiteId = TaldeRoServerId;
                _logger.LogInfo("Reporting session info SiteId: {0}", reportingSessionInfo.SiteId);

                // Opens the back-end session only after every field of the session info has been
                // set and logged, so the logged values are the ones the session is opened with. If
                // Open throws, the constructor fails and no ReportingSession instance exists.
                _reportingSession = Reporting.Open(reportingSessionInfo);
            }
        }

        /// <summary>
        /// Create session for various modules.
        /// </summary>
        /// <param name="moduleType">Type of module.</param>
        /// <param name="serverName">Name of server.</param>
        /// <returns>Reporting session.</returns>
        public static ReportingSession CreateReportingSession(
            ModuleType moduleType, 
            string serverName)
        {
            // Maps each module type to the module name the reporting back end records. Every
            // supported type gets its own new session, and nothing is cached or shared between
            // calls.
            switch (moduleType)
            {
                case ModuleType.SeparationClassification:
                    return new ReportingSession(SeparationClassificationActivityModuleName, serverName);
                case ModuleType.Extraction:
                    return new ReportingSession(ExtractionActivityModuleName, serverName);
                case ModuleType.ImageProcessing:
                    return new ReportingSession(ImageProcessingActivityModuleName, serverName);
                case ModuleType.PdfGeneration:
                    return new ReportingSession(PdfGenerationActivityModuleName, serverName);
                // OnlineLearning has a module name constant, yet this path always throws, so
                // callers must not request a session for that module type.
                case ModuleType.OnlineLearning:
                    throw new NotImplementedException("Reporting for OnlineLearning is not implemented");
                // Any value outside the listed cases, such as an undefined cast of the enum, is
                // rejected here rather than opening a session with no module name.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Incorrect reporting session module type: {0}", moduleType));
            }
        }

        /// <summary>
        /// Opens the batch session.
        /// </summary>
        /// <param name="captureProjectService">The capture project service.</param>
        /// <param name="captureConfigurationService">The capture configuration service.</param>
        /// <param name="activityExecution">The activity execution.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="classGroupName">Name of the class group.</param>
        /// <param name="classGroupVersion">The class group version.</param>
        /// <param name="classGroupId">The class group id.</param>
        /// <param name="classGroupCatId">The class group cat id.</param>
        /// <param name="classGroupCatName">The class group cat name.</param>
        /// <returns>Batch session.</returns>
        public BatchSession OpenClassificationBatchSession(
            ICaptureProjectServiceForTenant captureProjectService,
            ICaptureConfigurationServiceForTenant captureConfigurationService,
            IActivityExecution activityExecution,
            IFolder folder,
            string classGroupName,
            string classGroupVersion,
            string classGroupId,
            string classGroupCatId,
            string classGroupCatName)
        {
            // The two flags after folder distinguish the batch kinds. Classification passes (true,
            // false) and is the only variant that supplies real class group details.
            return new BatchSession(_reportingSession, captureProjectService, captureConfigurationService, activityExecution, folder, true, false, classGroupName, classGroupVersion, classGroupId, classGroupCatId, classGroupCatName);
        }

        /// <summary>
        /// Opens the batch session.
        /// </summary>
        /// <param name="captureProjectService">The capture project service.</param>
        /// <param name="captureConfigurationService">The capture configuration service.</param>
        /// <param name="activityExecution">The activity execution.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>Batch session.</returns>
        public BatchSession OpenRecognitionBatchSession(
            ICaptureProjectServiceForTenant captureProjectService, 
            ICaptureConfigurationServiceForTenant captureConfigurationService, 
            IActivityExecution activityExecution, 
            IFolder folder)
        {
            // Recognition passes (false, true). All five class group values are empty strings
            // because no class group applies to this kind of batch.
            return new BatchSession(_reportingSession, captureProjectService, captureConfigurationService, activityExecution, folder, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Opens the batch session.
        /// </summary>
        /// <param name="captureProjectService">The capture project service.</param>
        /// <param name="captureConfigurationService">The capture configuration service.</param>
        /// <param name="activityExecution">The activity execution.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>Batch session.</returns>
        public BatchSession OpenBatchSession(
            ICaptureProjectServiceForTenant captureProjectService, 
            ICaptureConfigurationServiceForTenant captureConfigurationService, 
            IActivityExecution activityExecution, 
            IFolder folder)
        {
            // General batch work passes (false, false) with empty class group values. All three
            // batch variants share the single session opened in the constructor.
            return new BatchSession(_reportingSession, captureProjectService, captureConfigurationService, activityExecution, folder, false, false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }
}
