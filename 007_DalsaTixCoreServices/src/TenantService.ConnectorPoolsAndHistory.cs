/*
 * Exposes data-center administration operations for tenants: message connector pools and their
 * connectivity tests, deployment details and service profiles, tenant history and activity
 * figures, client upgrade checks, telemetry keys, logged-on user counts and license expirations.
 * Almost every method follows the same order: check its arguments, validate the caller's session
 * as a data-center system session, and then hand the work to a new TenantReader, TenantWriter or
 * UserReader, or to a remote service reached through a channel factory. Each failure inside the
 * try block is turned into a fault by ExceptionHandler before it leaves the service. The methods
 * hold no shared fields. One method stores per-request values in HttpContext items.
 * GetPendingUpgradeConfiguration depends on IsProductVersionCompatible.
 */
#define CODE_ANALYSIS

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Management;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Model;
using Galtarix.SAL.Client;
using Galtarix.SAL.Inf;
using CustomExceptionDetail = DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class TenantService : DefaultServiceBehavior, ITenantService
    {
        #region ITenantService Members

        public void UpdateMessageConnectorPool(string sessionId, MessageConnectorPool messageConnectorPool)
        {
            // This null check runs outside the try block, so its exception reaches the caller
            // without passing through ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("messageConnectorPool", messageConnectorPool);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // A pool must hold at least one connector with Active set to true. A null
                // collection, or a pool whose three connectors are all inactive, is rejected
                // before anything is written. The resulting user exception is caught below and
                // converted like any other failure.
                if (messageConnectorPool.MessageConnectorCollection == null || messageConnectorPool.MessageConnectorCollection.FirstOrDefault(item => item.Active == true) == null)
                    throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorPool_NoActiveItems);

                //Update message connector pool
                TenantWriter tenantWriter = new TenantWriter();
                // The writer gets the whole pool object. Which rows change is decided inside
                // TenantWriter, not here.
                tenantWriter.UpdateMessageConnectorPool(messageConnectorPool);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void DeleteMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity)
        {
            // Both the identity and its Id are checked outside the try block, so a missing Id
            // fails before the session is validated.
            ArgumentValidator.ValidateForNotNull("poolIdentity", poolIdentity);
            ArgumentValidator.ValidateForNotNull("poolIdentity.ID", poolIdentity.Id);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantWriter tenantWriter = new TenantWriter();
                // Deletion is keyed only by the pool identity. No check here confirms that the
                // pool exists.
                tenantWriter.DeleteMessageConnectorPool(poolIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector)
        {
            ArgumentValidator.ValidateForNotNull("ImportMessageConnector", importMessageConnector);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // The using block disposes the channel factory once the single test call returns
                // or throws.
                using (var coreImportIntegrationServiceChannelFactory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    IImportIntegrationService importIntegrationService = coreImportIntegrationServiceChannelFactory.CreateChannel();
                    // The test is routed through the application service connection mode. The same
                    // mode is used by the pool-testing method below.
                    ImportConnectorConnectionMode importConnectorConnectionMode = ImportConnectorConnectionMode.ConnectViaApplicationService;
                    // Any failure of the remote test is not interpreted here. It goes straight to
                    // the catch and becomes a fault, so one bad connector fails the call.
                    importIntegrationService.TestMessageConnector(sessionId, importMessageConnector, importConnectorConnectionMode, shouldNotLogConnectivityIssues: false);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// The pools are tested in place and the same collection instance is returned with its
        /// Status fields filled in. A connector that passes is marked Running. Only three known
        /// connectivity errors are absorbed per connector; any other error aborts the whole call.
        /// </summary>
        public MessageConnectorPoolCollection TestMessageConnectorPools(string sessionId, MessageConnectorPoolCollection messageConnectorPools)
        {
            ArgumentValidator.ValidateForNotNull("messageConnectorPools", messageConnectorPools);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                using (var coreImportIntegrationServiceChannelFactory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    IImportIntegrationService importIntegrationService = coreImportIntegrationServiceChannelFactory.CreateChannel();
                    ImportConnectorConnectionMode importConnectorConnectionMode = ImportConnectorConnectionMode.ConnectViaApplicationService;

                    // One channel is reused for every connector in every pool, in collection
                    // order.
                    foreach (MessageConnectorPool messageConnectorPool in messageConnectorPools)
                    {
                        // This flag is reset for each pool, so one pool's failed connector never
                        // affects the status of the next pool.
                        var isPoolConnectionError = false;
                        foreach (var messageConnector in messageConnectorPool.MessageConnectorCollection)
                        {
                            try
                            {
                                importIntegrationService.TestMessageConnector(sessionId, messageConnector, importConnectorConnectionMode, shouldNotLogConnectivityIssues: false);
                                // A connector is marked Running only if the test call returns
                                // without throwing.
                                messageConnector.Status = ImportMessageConnectorStatus.Running;
                            }
                            catch (Exception e)
                            {
                                // The flag is set before the error is classified. If the error is
                                // then rethrown, the flag no longer matters because the whole call
                                // ends.
                                isPoolConnectionError = true;
                                // Only a fault carrying CustomExceptionDetail can be absorbed. The
                                // base exception's type is compared exactly, so derived fault
                                // types take the rethrow path.
                                if (e.GetBaseException().GetType() == typeof(FaultException<CustomExceptionDetail>))
                                {
                                    var fe = e as FaultException<CustomExceptionDetail>;
                                    // The remote exception type is compared by full type name,
                                    // because the detail carries it as a string.
                                    if (fe.Detail.ExceptionDetail.Type == typeof(DalsaTix.Common.ErrorHandling.UserException).FullName)
                                    {
                                        // The directory-not-found message embeds the connector's
                                        // name. It has to be formatted for this connector before
                                        // it can be compared with the fault message.
                                        string errorMessage = ErrorStrings.GetErrorString(ErrorCode.MessageConnector_ActiveDirectoryWasNotFound, new object[] { messageConnector.Identity.Name });

                                        // Matching is done by exact text equality against three
                                        // known messages. A fault whose text differs even slightly
                                        // is not absorbed and aborts the call.
                                        if (errorMessage == e.Message || ErrorStrings.GetErrorString(ErrorCode.MessageConnectorPool_MSMQPathnameInvalid) == e.Message || ErrorStrings.GetErrorString(ErrorCode.MessageConnector_MSMQConnectionNotAvailable) == e.Message)
                                        {
                                            // Both the pool and the connector are marked
                                            // NotRunning, and testing continues with the next
                                            // connector.
                                            messageConnectorPool.Status = MessageConnectorPoolStatus.NotRunning;
                                            messageConnector.Status = ImportMessageConnectorStatus.NotRunning;
                                        }
                                        else
                                            throw ExceptionHandler.SafeProcessExceptionAsFault(e);
                                    }
                                    else
                                    {
                                        throw ExceptionHandler.SafeProcessExceptionAsFault(e);
                                    }
                                }
                                else
                                {
                                    throw ExceptionHandler.SafeProcessExceptionAsFault(e);
                                }
                            }
                        }

                        // The pool status sums up its connectors. For example, if connector A
                        // passes and connector B reports that the MSMQ connection is not
                        // available, A is Running, B is NotRunning and the pool is NotRunning. A
                        // pool with no connectors is marked Running.
                        if (isPoolConnectionError)
                            messageConnectorPool.Status = MessageConnectorPoolStatus.NotRunning;
                        else
                            messageConnectorPool.Status = MessageConnectorPoolStatus.Running;
                    }
                }

                return messageConnectorPools;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public DeploymentSummary GetDeploymentSummary(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                DeploymentSummary deploymentSummary = tenantReader.GetDeploymentSummary();

                // The assembly version is trimmed to at most four dot-separated parts for display.
                string productVersion = GetAssemblyVersion();

                if (productVersion.Split(new char[] { '.' }).Length == 6)
                    productVersion = productVersion.Substring(0, productVersion.LastIndexOf('.'));

                if( productVersion.Split(new char[] { '.' }).Length == 5)
                    productVersion = productVersion.Substring(0, productVersion.LastIndexOf('.'));

                deploymentSummary.ProductVersion = productVersion;
                // Host and deployment names come from application settings, not from the reader's
                // result, and overwrite whatever the reader returned.
                deploymentSummary.HostName = ApplicationSettings.TaldeRoHostName;
                deploymentSummary.DeploymentName = ApplicationSettings.DeploymentName;

                return deploymentSummary;
            }
            catch (UserException ue)
            {
                // A failure to query the task manager is reported to the caller as a deployment
                // wait timeout instead.
                if (ue.ErrorCode == ErrorCode.TaskManagementUnableToQueryTaskManager)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataCenterService_WaitForDeploymentTimedOut);
                }
                else
                {
                    // Other user exceptions are rethrown unchanged. This catch comes first, so
                    // these exceptions never reach the generic fault conversion below.
                    throw;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public bool IsTenantOnline(string sessionId, TenantIdentity tenantIdentity, bool checkInaccessibleTenant)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                // The tenant is loaded fresh from the reader. The caller only supplies its
                // identity.
                Tenant tenant = tenantReader.GetTenant(tenantIdentity);

                // The flag is passed through unchanged, and the online decision is made entirely
                // by InternalIsTenantOnline.
                return InternalIsTenantOnline(tenant, checkInaccessibleTenant);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "resourceIdentity", Justification = "ok")]
        public LatestImportConnections GetLatestMessageConnectorPoolsInfo(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                // The result is returned directly from the reader without further filtering.
                return tenantReader.GetLatestMessageConnectorPoolsInfo();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public bool IsTelemetryOptOutSettingEnabled(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                // The opt-out setting is read at data-center level; no tenant identity is
                // involved.
                return tenantReader.IsTelemetryOptOutSettingEnabled();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public TenantActionCollection GetTenantActions(string sessionId, TenantIdentity tenantIdentity)
        {
            // This empty collection is replaced by the reader's result on success. On failure the
            // method throws, so the empty collection is never returned.
            TenantActionCollection tenantActionCollection = new TenantActionCollection();

            try
            {
                // Here the session is validated before the identity null check, and both sit
                // inside the try block, so either failure is converted to a fault.
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

                TenantActionReader tenantActionReader = new TenantActionReader();
                tenantActionCollection = tenantActionReader.GetTenantActions(tenantIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return tenantActionCollection;

        }

        public TenantEnvironmentCollection GetTenantEnvironmentsAdditionalData(string sessionId, Tenant tenant)
        {
            try
            {
                // Unlike most methods here, the argument check sits inside the try block, so a
                // null tenant produces a converted fault.
                ArgumentValidator.ValidateForNotNull("tenant", tenant);

                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                return InternalGetTenantEnvironmentsAdditionalData(tenant);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void SaveDeployment(string sessionId, DeploymentSummary deploymentSummary)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantWriter tenantWriter = new TenantWriter();
                // The summary is passed through without any null check. Any validation is left to
                // the writer.
                tenantWriter.SaveDeployment(deploymentSummary);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public MachineCoreWorkerServiceProfile GetDeploymentCoreWorkerServiceProfile(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();

                // This profile and the one in the next method are read for the deployment as a
                // whole, so no tenant context is needed.
                return tenantReader.GetDeploymentCoreWorkerServiceProfile();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public MachineTransServerServiceProfile GetDeploymentTransServerServiceProfile(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();

                return tenantReader.GetDeploymentTransServerServiceProfile();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void DeleteReportingStagingData(string sessionId, string tenantCode, string environmentName)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // The tenant code and environment name are placed in the current request's
                // HttpContext items before the remote call. This suggests the request context is
                // how they reach the server call, since the call itself carries neither.
                HttpContext.Current.Items["Tenant Code"] = tenantCode;
                using (CoreServiceChannelFactory<IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serverService = serverServiceChannelFactory.CreateChannel();
                    HttpContext.Current.Items["Environment Name"] = environmentName;

                    // The remote call uses the global system session id rather than the caller's
                    // session id, which was already validated above.
                    serverService.DeleteReportingStagingData(DalsaTix.Core.Model.GlobalSettings.SystemSessionId);
                }

                return;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
            finally
            {
                // The finally block clears both items whether the call succeeded or failed, so
                // later work in the same request does not see stale values.
                HttpContext.Current.Items["Tenant Code"] = null;
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        public TenantHistorySettings GetTenantHistorySettings(string sessionId)
        {
            // The default settings object is overwritten by the reader's result and is returned
            // only if that read succeeds.
            TenantHistorySettings tenantHistorySettings = new TenantHistorySettings();
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                tenantHistorySettings = tenantReader.GetTenantHistorySettings();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return tenantHistorySettings;
        }

        public TenantActivityStats GetTenantActivityStats(string sessionId, TenantActivityStatsFilter filter)
        {
            TenantActivityStats tenantActivityStats = null;
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                // The filter is passed to the reader unchecked, so a null filter is handled, or
                // rejected, there. The throughput method below works the same way.
                tenantActivityStats = tenantReader.GetTenantActivityStats(filter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return tenantActivityStats;
        }

        public TenantActivityThroughput GetTenantActivityThroughput(string sessionId, TenantActivityThroughputFilter filter)
        {
            TenantActivityThroughput tenantActivityThroughput = null;
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                tenantActivityThroughput = tenantReader.GetTenantActivityThroughput(filter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return tenantActivityThroughput;
        }

        public void SaveAutoUpgradeConfiguration(string sessionId, AutoUpgradeConfiguration autoUpgradeConfiguration)
        {
            // The configuration's user name, password and setup path must all be non-blank. These
            // checks run outside the try block, before the session is checked.
            ArgumentValidator.ValidateForNotNull("autoUpgradeConfiguration", autoUpgradeConfiguration);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("userName", autoUpgradeConfiguration.UserName);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("password", autoUpgradeConfiguration.Password);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("setupPath", autoUpgradeConfiguration.SetupPath);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantWriter tenantWriter = new TenantWriter();
                tenantWriter.SaveAutoUpgradeConfiguration(autoUpgradeConfiguration);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void UpdateTenantHistorySettings(string sessionId, TenantHistorySettings tenantHistorySettings)
        {
            ArgumentValidator.ValidateForNotNull("tenantHistorySettings", tenantHistorySettings);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantWriter tenantWriter = new TenantWriter();
                // Only null is rejected here. The individual history settings are not
                // range-checked in this method.
                tenantWriter.UpdateTenantHistorySettings(tenantHistorySettings);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Exception should be thrown")]
        public bool IsProductVersionCompatible(string sessionId, string currentClientProductVersion, short clientProductType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("currentClientProductVersion", currentClientProductVersion);
            #region isProductVersionCompatible
            var isProductVersionCompatible = true;
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                string productVersion = string.Empty;

                // The numeric product type is parsed through its invariant string form. Enum.Parse
                // accepts a numeric string and returns that value even if no named member matches
                // it.
                var clientProductTypeEnum = (ProductType)Enum.Parse(typeof(ProductType), Convert.ToString(clientProductType, CultureInfo.InvariantCulture));

                // The expected version is hard-coded per product type. Any other type leaves
                // productVersion empty before it is parsed.
                switch (clientProductTypeEnum)
                {
                    case ProductType.TaldeRo:
                        productVersion = "2026.1.0.0";
                        break;
                    case ProductType.TransformationDesigner:
                        productVersion = "2026.1.0.0";
                        break;
                    default:
                        break;
                }

                var clientProductVersion = Galtarix.TaldeRo.Install.Common.MultiTenancyDBInstaller.GetInstalledProductVersionInfo(currentClientProductVersion);
                // Revision and Build are zeroed, so only Major and Minor take part in the
                // comparison. For example, a client at x.y.7.9 is compared as x.y.0.0.
                clientProductVersion.Revision = 0;
                clientProductVersion.Build = 0;
                Logger.LogMessage("clientProductVersion.Major:: " + clientProductVersion.Major, LogCategory.Debug);
                Logger.LogMessage("clientProductVersion.Minor:: " + clientProductVersion.Minor, LogCategory.Debug);
                Logger.LogMessage("clientProductVersion.Revision:: " + clientProductVersion.Revision, LogCategory.Debug);
                Logger.LogMessage("clientProductVersion.Build:: " + clientProductVersion.Build, LogCategory.Debug);

                var dataCenterProductVersion = Galtarix.TaldeRo.Install.Common.MultiTenancyDBInstaller.GetInstalledProductVersionInfo(productVersion);

                // The comparison is repeated in each branch. If it returns none of the three
                // listed results, the flag keeps its initial value of true.
                if (clientProductVersion.Compare(new ProductVersionInfo(dataCenterProductVersion.Major, dataCenterProductVersion.Minor, dataCenterProductVersion.Build, dataCenterProductVersion.Revision)) == ProductVersionComparisonResult.Lesser)
                {
                    isProductVersionCompatible = false;
                    Logger.LogMessage("Entered Client version lesser :: isProductVersionCompatible :: " + isProductVersionCompatible, LogCategory.Debug);
                }
                else if (clientProductVersion.Compare(new ProductVersionInfo(dataCenterProductVersion.Major, dataCenterProductVersion.Minor, dataCenterProductVersion.Build, dataCenterProductVersion.Revision)) == ProductVersionComparisonResult.Equal)
                {
                    isProductVersionCompatible = true;
                    Logger.LogMessage("Entered client version equal:: isProductVersionCompatible :: " + isProductVersionCompatible, LogCategory.Debug);
                }
                else if (clientProductVersion.Compare(new ProductVersionInfo(dataCenterProductVersion.Major, dataCenterProductVersion.Minor, dataCenterProductVersion.Build, dataCenterProductVersion.Revision)) == ProductVersionComparisonResult.Greater)
                {
                    // The product description is looked up only to build the error message for a
                    // client that is newer than the data center.
                    string productText = Enums.GetEnumDescription((Enum)(ProductType)clientProductType);
                    Logger.LogMessage("Entered client version greater :: productText :: " + productText, LogCategory.Debug);
                    // A plain Exception is thrown so that the catch below wraps it into a fault
                    // whose message names the product.
                    throw new Exception(ErrorStrings.GetErrorString(ErrorCode.UnableToConnectToI4Datacenter, productText)); 
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return isProductVersionCompatible;
            #endregion
        }

        /// <summary>
        /// Builds the upgrade information a client needs: the stored auto-upgrade configuration,
        /// whether an upgrade is required, and the setup file name and target version for the
        /// client's product type.
        /// </summary>
        public PendingUpgradeConfiguration GetPendingUpgradeConfiguration(string sessionId, string currentClientProductVersion, short clientProductType)
        {
            PendingUpgradeConfiguration pendingUpgradeConfiguration = new PendingUpgradeConfiguration();
            var autoUpgradeConfiguration = new AutoUpgradeConfiguration();

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);


                TenantReader tenantReader = new TenantReader();
                autoUpgradeConfiguration = tenantReader.GetAutoUpgradeConfiguration();

                pendingUpgradeConfiguration.AutoUpgradeConfiguration = autoUpgradeConfiguration;
                // IsProductVersionCompatible validates the session again. If the client is newer
                // than the data center, it throws, and that fault ends this method as well.
                pendingUpgradeConfiguration.IsUpgradeRequired = !IsProductVersionCompatible(sessionId, currentClientProductVersion, clientProductType);

                var clientProductTypeEnum = (ProductType)Enum.Parse(typeof(ProductType), Convert.ToString(clientProductType, CultureInfo.InvariantCulture));

                // For a product type not listed, SetupFileName and ProductVersion keep the values
                // from the newly constructed configuration object.
                switch (clientProductTypeEnum)
                {
                    case ProductType.TaldeRo:
                        pendingUpgradeConfiguration.SetupFileName = "Setup.exe";
                        pendingUpgradeConfiguration.ProductVersion = "2026.1.0.0";
                        break;
                    case ProductType.TransformationDesigner:
                        pendingUpgradeConfiguration.SetupFileName = "TransformationDesigner Installer.exe";
                        pendingUpgradeConfiguration.ProductVersion = "2026.1.0.0";
                        break;
                    default:
                        break;
                }

                if (pendingUpgradeConfiguration.IsUpgradeRequired == true)
                {
                    // This runs only when the client is older than the expected version. The
                    // helper receives the configuration object along with the client's version
                    // string.
                    GetAvailableVersionForUpgrade(currentClientProductVersion, pendingUpgradeConfiguration);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }

            return pendingUpgradeConfiguration;
        }

        public void UpdateTelemetryKeyForAllTenants(string sessionId, string deploymentName)
        {
            // Blank or whitespace deployment names are rejected before any tenant is read.
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", deploymentName);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                var tenants = new TenantReader().GetTenants();
                // Every tenant from the reader is passed on. Which of them actually get a key is
                // decided inside InternalUpdateTelemetryKeyForValidTenants.
                InternalUpdateTelemetryKeyForValidTenants(tenants, deploymentName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void UpdateTelemetryKeyForAzureTenant(string sessionId, TenantIdentity tenantIdentity, string deploymentName, string environmentName)
        {
            // This overload accepts whitespace-only names, because it checks only for null or
            // empty. It also does not check the tenant code.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DeploymentName", deploymentName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("EnvironmentName", environmentName);
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                Tenant tenant = tenantReader.GetTenant(tenantIdentity);
                GenerateNewTelemetryAPIKey(tenant, deploymentName, environmentName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Same work as the overload above, with the parameter order swapped. It validates more
        /// strictly: it rejects whitespace-only names and requires a non-blank tenant code.
        /// </summary>
        public void UpdateTelemetryKeyForAzureTenant(string sessionId, string deploymentName, TenantIdentity tenantIdentity, string environmentName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", deploymentName);
            ArgumentValidator.ValidateForNotNull("TenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("Code", tenantIdentity.Code);
            ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("EnvironmentName", environmentName);

            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                TenantReader tenantReader = new TenantReader();
                Tenant tenant = tenantReader.GetTenant(tenantIdentity);
                // Both overloads load the full tenant and then call the same key generator with
                // the deployment and environment names.
                GenerateNewTelemetryAPIKey(tenant, deploymentName, environmentName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void AddTenantLoggedOnUserCount(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // Logged-on users are counted with agents promoted from the management login
                // excluded, and that single count is written in the next step.
                var loggedOnUserCount = new UserReader().GetLoggedOnUserCount(excludePromotedFromManagementLoginAgents: true);
                new TenantWriter().AddTenantLoggedOnUserCount(loggedOnUserCount);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        public void ProcessLicenseExpirations(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                // Licenses expiring within the configured warning window are fetched. Each one is
                // turned into one row.
                ExpiryInfo[] expiryInfoCollection = new ProductLicenseHelper().GetExpiryLicenses(GeneralConstants.LicenseExpirationWarningDays);
                var tenantsWithExpiringLicense = new TenantLicenseExpiringCollection();

                foreach (ExpiryInfo expiryInfo in expiryInfoCollection)
                {
                    var tenantWithExpiringLicense = new TenantLicenseExpiring();
                    // The license Id is cast to int. Name and expiry date are copied as they are.
                    tenantWithExpiringLicense.LicenseId = (int)expiryInfo.Id;
                    tenantWithExpiringLicense.LicenseName = expiryInfo.Name;
                    tenantWithExpiringLicense.ExpirationDate = expiryInfo.Expires;

                    // Get the tenant identity of the tenant running this constrained service
                    tenantWithExpiringLicense.TenantIdentity = new TenantIdentity { Code = ApplicationSettings.TenantCode };
                    // Every row is stamped with the tenant code and environment name from this
                    // service's own application settings, so all rows in one call belong to the
                    // same tenant.
                    tenantWithExpiringLicense.EnvironmentIdentity = new EnvironmentIdentity { Name = ApplicationSettings.EnvironmentName };

                    tenantsWithExpiringLicense.Add(tenantWithExpiringLicense);
                }

                // The collection is written even when it is empty, for example when no license
                // falls within the warning window.
                new TenantWriter().AddTenantsWithExpiringLicense(tenantsWithExpiringLicense);
            }
            catch (Exception e)
            {
                // Unlike the other methods, this one uses ProcessExceptionAsFault with an extra
                // true argument instead of the safe variant.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        public TenantLoggedOnUserCount GetTenantLoggedOnUserCount(string sessionId, TenantLoggedOnUserCountFilter tenantLoggedOnUserCountFilter)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);

                var tenantReader = new TenantReader();
                // The filter is handed to the reader as is. This method adds no range or null
                // checks of its own.
                return tenantReader.GetTenantLoggedOnUserCount(tenantLoggedOnUserCountFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(e);
            }
        }

        #endregion
    }
}
