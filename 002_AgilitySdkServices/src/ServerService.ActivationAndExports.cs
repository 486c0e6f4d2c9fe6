/*
 * Forwards server administration requests from SDK callers to the core services: import
 * connections and sources, product licences, variable owner types, exports of work allocation
 * rules and localisation strings, package imports, retention policy failures, page renditions,
 * reporting tags, the settings summary and security key generation. Every method takes the same
 * path: check the required arguments, open a channel factory from the statically imported
 * communicator, convert SDK model objects into core model objects, call the core operation, and
 * convert any result back. No state is kept between calls, because each method creates its own
 * factory and disposes of it before returning. Every exception, validation failures included, is
 * rethrown as a fault built by ExceptionHandler.ProcessExceptionAsFault. The first line turns off
 * analyzer rule S1135 for the rest of the file.
 */
#pragma warning disable S1135

using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Interfaces.Services;
using static DalsaTix.Core.Model.CoreServicesCommunicator;

namespace Agility.Sdk.Services
{
    public partial class ServerService : DefaultSdkServiceBehavior, IServerService
    {
        #region Import Connection/Source

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public Model.Capture.Import.ImportConnectionCollection GetImportConnections2(string sessionId)
        {
            // Unlike the collection methods further down, the result starts as null and stays null
            // when the core service returns null, so callers of this method must handle a null
            // collection.
            Model.Capture.Import.ImportConnectionCollection result = null;

            try
            {
                // A using declaration is scoped to the enclosing try block, so the factory is
                // disposed when control leaves that block, before any catch body runs.
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();

                // The second argument is fixed at true for every caller. What it selects is left
                // to the core service.
                var coreResult = serverService.GetImportConnections2(sessionId, true);
                // An empty but non-null core collection still creates a result, so the caller gets
                // an empty collection rather than null.
                if (coreResult is not null)
                {
                    result = new Model.Capture.Import.ImportConnectionCollection();

                    // In integration server mode only connections whose connector type is email
                    // are kept. For example, if the core returns three connections and one of them
                    // is email, the caller gets one. If none are email, the caller gets an empty
                    // collection.
                    if (ApplicationSettings.IntegrationServerMode)
                    {
                        var connections = coreResult.FindAll(item => item.Settings.ConnectorType == DalsaTix.Core.Model.Enumerations.ImportMessageConnectorType.Email);
                        result.ConvertFromCoreModel(connections);
                    }
                    else
                    {
                        // Outside integration server mode the core collection is converted
                        // unfiltered.
                        result.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception e)
            {
                // This is the single exit for failures, whether they come from channel creation,
                // the core call or the conversion.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <inheritdoc/>
        public void UpdateImportConnection(string sessionId, Model.Capture.Import.ImportConnection importConnection, bool overwrite)
        {
            try
            {
                // Validation sits inside the try block, so a null connection reaches the caller as
                // a fault and not as a raw ArgumentException.
                ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

                // This method uses the import integration service channel rather than the server
                // service channel that most methods here use.
                using var proxyChannelFactory = CreateCoreImportIntegrationServiceChannelFactory();
                var importIntegrationService = proxyChannelFactory.CreateChannel();
                var coreImportConnection = importConnection.ConvertToCoreModel();
                // The overwrite flag is passed through unchanged. How an existing connection is
                // treated is decided by the core service.
                importIntegrationService.UpdateImportConnection(sessionId, coreImportConnection, overwrite);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <inheritdoc/>
        public void ActivateImportSource(string sessionId, Model.Capture.Import.ImportConnectionIdentity importConnectionIdentity, Model.Capture.Import.ImportSourceIdentity importSourceIdentity)
        {
            try
            {
                // The checks run in order, so when both identities are null only the connection
                // identity is named in the fault.
                ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);
                ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                // Both identities are converted after the channel is created, and if a conversion
                // throws, the factory is still disposed by the using declaration.
                var coreImportConnectionIdentity = importConnectionIdentity.ConvertToCoreModel();
                var coreImportSourceIdentity = importSourceIdentity.ConvertToCoreModel();
                serverService.ActivateImportSource(sessionId, coreImportConnectionIdentity, coreImportSourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <inheritdoc/>
        public void DeactivateImportSource(string sessionId, Model.Capture.Import.ImportConnectionIdentity importConnectionIdentity, Model.Capture.Import.ImportSourceIdentity importSourceIdentity)
        {
            try
            {
                // This mirrors activation with the same checks and conversions. Only the core
                // operation it calls differs.
                ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);
                ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                var coreImportConnectionIdentity = importConnectionIdentity.ConvertToCoreModel();
                var coreImportSourceIdentity = importSourceIdentity.ConvertToCoreModel();
                serverService.DeactivateImportSource(sessionId, coreImportConnectionIdentity, coreImportSourceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion Import Connection/Source

        #region Product Licenses

        /// <inheritdoc/>
        public void ActivateProductLicense(string sessionId, string activationCode, string serverName)
        {
            try
            {
                // Only the activation code is required here. The server name is forwarded as given
                // and may be null.
                ArgumentValidator.ValidateForNotNull("activationCode", activationCode);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                serverService.ActivateProductLicense(sessionId, activationCode, serverName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <inheritdoc/>
        public void ActivateProductLicenseAutomatically(string sessionId, string serialNumber, string productCode, string machineId, string serverName)
        {
            try
            {
                // Serial number, product code and server name are required. The machine id is not
                // checked and is forwarded even when null.
                ArgumentValidator.ValidateForNotNull("serialNumber", serialNumber);
                ArgumentValidator.ValidateForNotNull("productCode", productCode);
                ArgumentValidator.ValidateForNotNull("serverName", serverName);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                serverService.ActivateProductLicenseAutomatically(sessionId, serialNumber, productCode, machineId, serverName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <inheritdoc/>
        public void ActivateProductLicense2(string activationCode, string serverName)
        {
            try
            {
                // This variant takes no session id, so the core call is made without one. Only the
                // activation code is checked.
                ArgumentValidator.ValidateForNotNull("activationCode", activationCode);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                serverService.ActivateProductLicense2(activationCode, serverName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <inheritdoc/>
        public string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode, string machineId)
        {
            // The empty string is only a starting value. If the core service returns null, null is
            // returned, and on failure the catch throws, so this default is never seen.
            var returnVal = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("serialNumber", serialNumber);
                ArgumentValidator.ValidateForNotNull("productCode", productCode);
                // Unlike the automatic activation methods, this method requires the machine id as
                // well as the serial number and product code.
                ArgumentValidator.ValidateForNotNull("machineId", machineId);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                returnVal = serverService.GetProductLicenseActivationCode(sessionId, serialNumber, productCode, machineId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnVal;
        }

        /// <inheritdoc/>
        public string GetMachineId(string sessionId)
        {
            // No argument is validated. The session id goes to the core service unchecked, and the
            // core service decides whether it is valid.
            var returnval = string.Empty;
            try
            {
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                returnval = serverService.GetMachineId(sessionId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnval;
        }

        /// <inheritdoc/>
        public void ActivateProductLicenseAutomatically2(string serialNumber, string productCode, string machineId, string serverName)
        {
            try
            {
                // This is the sessionless form of automatic activation. It runs the same three
                // checks, and the machine id is again left unchecked.
                ArgumentValidator.ValidateForNotNull("serialNumber", serialNumber);
                ArgumentValidator.ValidateForNotNull("productCode", productCode);
                ArgumentValidator.ValidateForNotNull("serverName", serverName);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                serverService.ActivateProductLicenseAutomatically2(serialNumber, productCode, machineId, serverName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion Product Licenses

        #region Variables

        /// <inheritdoc/>
        public short GetVariableOwnerType(string sessionId, Model.Variables.VariableIdentity2 variableIdentity)
        {
            // The variable needs no initial value. The compiler accepts the return below because
            // every path through the catch throws.
            short returnVal;
            try
            {
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var proxy = proxyChannelFactory.CreateChannel();
                var coreVariableIdentity = variableIdentity.ConvertToCoreModel();
                // The core result is cast to short so that the SDK contract exposes a plain
                // number.
                returnVal = (short)proxy.GetVariableOwnerType(sessionId, coreVariableIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnVal;
        }

        #endregion Variables

        #region Work Allocation rules
        
        /// <inheritdoc/>
        public Model.WorkAllocation.ExportedWorkAllocationRuleCollection ExportWorkAllocationRules(string sessionId, Model.WorkAllocation.WorkAllocationRuleIdentityCollection workAllocationRuleIdentityCollection)
        {
            // The result starts empty, so a null or empty core answer still reaches the caller as
            // an empty collection.
            var result = new Model.WorkAllocation.ExportedWorkAllocationRuleCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentityCollection", workAllocationRuleIdentityCollection);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var service = proxyChannelFactory.CreateChannel();
                var collection = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentityCollection();
                // The identities are copied into a new core collection because the core service
                // accepts only its own model types. The caller's collection is not what gets sent.
                workAllocationRuleIdentityCollection.ConvertCollectionToCoreModel(collection);
                var coreResult = service.ExportWorkAllocationRules(sessionId, collection);

                // Conversion is skipped both when the core result is null and when its count is
                // zero. In either case the empty collection created above is returned.
                if (coreResult is not null && coreResult.Count > 0)
                {
                    result.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        #endregion

        #region Localisation

        /// <inheritdoc/>
        public Model.Server.ExportedLocalisationStringsCollection ExportLocalisationStrings(string sessionId, Model.Server.LocalisationIdentityCollection localisationIdentityCollection)
        {
            // As with the work allocation export, the result starts empty and is filled only when
            // the core service returns at least one entry.
            var result = new Model.Server.ExportedLocalisationStringsCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("localisationIdentityCollection", localisationIdentityCollection);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var service = proxyChannelFactory.CreateChannel();
                var collection = new DalsaTix.Core.Model.Server.LocalisationIdentityCollection();
                // The SDK identities are copied into a new core collection before the call, the
                // same way as for work allocation rules.
                localisationIdentityCollection.ConvertCollectionToCoreModel(collection);
                var coreResult = service.ExportLocalisationStrings(sessionId, collection);

                if (coreResult is not null && coreResult.Count > 0)
                {
                    result.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }
        #endregion

        #region Packages

        /// <inheritdoc/>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public Model.Package.ImportPackageResult ImportPackage3(string sessionId, byte[] packageData, Model.Package.PackageImportOptions3 importOptions, short packageImportType)
        {
            var result = new Model.Package.ImportPackageResult();
            try
            {
                // The package bytes, the options and a non-empty session id are all required. This
                // method checks the session id itself, where most methods here leave it to the
                // core service.
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                ArgumentValidator.ValidateForNotNull("ImportOptions", importOptions);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("SessionId)", sessionId);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var service = proxyChannelFactory.CreateChannel();

                // The options are converted to the core model type before the call, and that
                // converted object is what the core service receives.
                DalsaTix.Core.Model.Package.PackageImportOptions packageImportOption = importOptions.ConvertToCoreModel();
                // The short is cast straight to the core enum. A C# enum cast does not check the
                // range, so any short value is forwarded and the core service decides whether it
                // is valid.
                var coreResult = service.ImportPackage3(sessionId, packageData, packageImportOption, (DalsaTix.Core.Model.Enumerations.PackageImportType)packageImportType);
                // Unlike the export methods, there is no null check before conversion. The result
                // is filled from whatever the core service returns.
                result.ConvertFromCoreModel(coreResult);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <inheritdoc/>
        public Model.Package.ImportPackageInfo GetImportPackageData(string sessionId, byte[] packageData, short packageImportType)
        {
            var result = new Model.Package.ImportPackageInfo();
            try
            {
                // This uses the same checks as the package import, minus the options, because
                // reading package information needs no import options.
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("SessionId)", sessionId);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var service = proxyChannelFactory.CreateChannel();

                // The import type goes through the same unchecked cast to the core enum as in
                // ImportPackage3.
                var coreResult = service.GetImportPackageData(sessionId, packageData, (DalsaTix.Core.Model.Enumerations.PackageImportType)packageImportType);
                result.ConvertFromCoreModel(coreResult);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }
        #endregion

        #region Product
        /// <inheritdoc/>
        public bool IsIntegrationServer(string sessionId)
        {
            // As with the variable owner type, the compiler accepts this uninitialised local
            // because the catch always throws.
            bool returnval;
            try
            {
                // This method opens a user service channel, because the only core call it makes is
                // session validation.
                using var proxyChannelFactory = CreateCoreUserServiceChannelFactory();
                var proxy = proxyChannelFactory.CreateChannel();

                //This call is an integration mode specific call. Unless the session is valid this cannot be called.
                _ = proxy.ValidateSession(sessionId,
                    false,
                    DalsaTix.Core.Model.Enumerations.AclType.All,
                    DalsaTix.Core.Model.Enumerations.PermissionType.None,
                    DalsaTix.Core.Model.Enumerations.LogOnProtocol.Web,
                    false
                );
                // The validation result is discarded. The answer comes from this server's own
                // application settings and not from the core service.
                returnval = ApplicationSettings.IntegrationServerMode;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return returnval;
        }
        /// <inheritdoc/>
        public Model.RetentionPolicy.RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes(string sessionId)
        {
            // This method takes no filter and no arguments are validated. The session id is
            // forwarded as given.
            var result = new Model.RetentionPolicy.RetentionPolicyFailureTypeCollection();

            try
            {
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                var coreResult = serverService.GetRetentionPolicyFailureTypes(sessionId);
                result.ConvertFromCoreModel(coreResult);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }
        /// <inheritdoc/>
        public Model.RetentionPolicy.RetentionPolicyFailureCollection GetRetentionPolicyFailures(string sessionId, Model.RetentionPolicy.RetentionPolicyFailureFilterCriteria filter)
        {
            var result = new Model.RetentionPolicy.RetentionPolicyFailureCollection();

            try
            {
                // The filter is required, and the fault names it
                // "RetentionPolicyFailureFilterCriteria" rather than the parameter name.
                ArgumentValidator.ValidateForNotNull("RetentionPolicyFailureFilterCriteria", filter);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                // The filter is converted to the core model type before the call, so the SDK
                // criteria never reach the core service directly.
                var in_param = filter.ConvertToCoreModel();
                var coreResult = serverService.GetRetentionPolicyFailures(sessionId, in_param);
                result.ConvertFromCoreModel(coreResult);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <inheritdoc/>
        public void ForceAllUsersToChangePasswordOnNextLogon(string sessionId)
        {
            try {
                // There is no argument validation and nothing is returned. Whether the session may
                // force password changes for all users is decided by the core service.
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                serverService.ForceAllUsersToChangePasswordOnNextLogon(sessionId);
            }
            catch (Exception e) {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion Product

        #region PageRenditions

        /// <inheritdoc/>
        public Model.Capture.PageRenditionCollection GetPageRenditions(string sessionId)
        {
            Model.Capture.PageRenditionCollection pageRendition = new Model.Capture.PageRenditionCollection();
            try
            {
                // Load page rendition data from the core
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                var coreResult = serverService.GetPageRenditions(sessionId);
                // The core collection is converted without a null check into the empty collection
                // created above.
                pageRendition.ConvertFromCoreModel(coreResult);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return pageRendition;
        }
        #endregion PageRenditions

        #region  ReportingTags

        /// <inheritdoc/>
        public Model.Capture.ReportingTagCollection GetReportingTags(string sessionId)
        {
            Model.Capture.ReportingTagCollection reportingTags = new Model.Capture.ReportingTagCollection();
            try
            {
                // Load Reporting tag  Data from the core
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                var coreResult = serverService.GetReportingTags(sessionId);
                // The conversion uses the same pattern as page renditions, into a collection
                // created empty before the try block.
                reportingTags.ConvertFromCoreModel(coreResult);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return reportingTags;
        }

        /// <inheritdoc/>
        public void SavePageRenditions(string sessionId, Model.Capture.PageRenditionCollection pageRenditions)
        {
            try
            {
                // A null collection is rejected before any channel is opened, and the fault names
                // "PageRendition".
                ArgumentValidator.ValidateForNotNull("PageRendition", pageRenditions);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                DalsaTix.Core.Model.Capture.PageRenditionCollection pageRenditionData = new DalsaTix.Core.Model.Capture.PageRenditionCollection();
                // The renditions are copied into a new core collection. That copy, not the
                // caller's collection, is what gets saved.
                pageRenditions.ConvertCollectionToCoreModel(pageRenditionData);
                serverService.SavePageRenditions(sessionId, pageRenditionData);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <inheritdoc/>
        public void SaveReportingTags(string sessionId, Model.Capture.ReportingTagCollection reportingTags)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("reportingTagCollection", reportingTags);

                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                // The reporting tags are copied into a fresh core collection the same way as page
                // renditions before being passed to the save operation.
                DalsaTix.Core.Model.Capture.ReportingTagCollection reportingTagData = new DalsaTix.Core.Model.Capture.ReportingTagCollection();
                reportingTags.ConvertCollectionToCoreModel(reportingTagData);
                serverService.SaveReportingTags(sessionId, reportingTagData);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion ReportingTags

        #region ServerSettings
        /// <inheritdoc/>
        public Model.Server.ServerSettingsSummary GetServerSettingsSummary(string sessionId)
        {
            Model.Server.ServerSettingsSummary serverSummary = new Model.Server.ServerSettingsSummary();
            try
            {
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                var result = serverService.GetServerSettingsSummary(sessionId);
                // The core summary is mapped onto the SDK object created before the try block.
                serverSummary.ConvertFromCoreModel(result);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return serverSummary;
        }
        #endregion

        #region Security Key

        /// <inheritdoc/>
        public void GenerateNewSecurityKey(string sessionId)
        {
            try
            {
                using var proxyChannelFactory = CreateCoreServerServiceChannelFactory();
                var serverService = proxyChannelFactory.CreateChannel();
                // The second argument is fixed at true for every call. No value is returned, so
                // the caller sees either success or a fault.
                serverService.GenerateNewSecurityKey(sessionId, true);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        #endregion
    }
}
