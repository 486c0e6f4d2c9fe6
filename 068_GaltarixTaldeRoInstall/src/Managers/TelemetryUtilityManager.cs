/*
 * Asks the core server service to generate a new telemetry API key during installation, but only
 * for single-tenant installs that update databases. SetTelemetryAPIKey gathers the system session
 * id and the license serial number and product code. GenerateTelemetryAPIKey makes the service
 * call and turns any exception into a false result. A false result marks the install log as
 * failed, but an exception thrown while gathering the inputs is only written to the logger, so the
 * install continues without an error flag.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using Galtarix.TaldeRo.Install.Common;
using System;

namespace Galtarix.TaldeRo.Install.Managers
{
    public static class TelemetryUtilityManager
    {
        /// <summary>
        /// Generates the telemetry API key.
        /// </summary>
        /// <param name="installData">Installation data.</param>
        /// <param name="installLog">Installation log.</param>
        public static void SetTelemetryAPIKey(ConfigurationEntity installData, LoggingEntity installLog)
        {
            ArgumentValidator.ValidateForNotNull("installData", installData);
            // Multi-tenant installs and installs that do not update databases skip key generation
            // entirely.
            if (installData.UpdateDatabases && !installData.IsMultiTenancy)
            {
                try
                {
                    // The failure is recorded only when a log is supplied; with a null installLog,
                    // a false result is silently ignored.
                    if (!GenerateTelemetryAPIKey(DBInstaller.GetSystemSessionId(installData), installData.LicenseServer.SerialNumber, installData.LicenseServer.ProductCode) && installLog != null)
                    {
                        installLog.Messages.Add(GetMessage("GENERATE_TELEMETRY_API_KEY_FAIL"));
                        installLog.ErrorsOccurred = true;
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions here, such as from looking up the session id or reading
                    // LicenseServer, are logged but neither flagged in installLog nor rethrown.
                    Logger.LogMessage("Error generating Telemetry API Key: " + exc.ToString(), LogCategory.Error);
                }
            }
        }

        /// <summary>
        /// Generates New Telemetry API Key.
        /// </summary>
        /// <param name="sessionId">The Session ID.</param>
        /// <param name="serialNumber">The Serial Number.</param>
        /// <param name="productCode">The Product Code.</param>
        private static bool GenerateTelemetryAPIKey(string sessionId, string serialNumber, string productCode)
        {
            try
            {
                Logger.LogMessage("Generating Telemetry API Key", LogCategory.Information);
                // The channel factory is disposed by the using block once the call returns.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverService = channelFactory.CreateChannel();
                    serverService.GenerateNewTelemetryAPIKey(sessionId, serialNumber, productCode, false);
                }
                Logger.LogMessage("Telemetry API Key generated successfully", LogCategory.Information);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(ex.Message, LogCategory.Error);
                // Every exception becomes false so the caller decides how to report it; only the
                // message, not the stack trace, is logged.
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Looks up the text for a message code in the installer resource file.
        /// </summary>
        private static string GetMessage(string messageCode)
        {
            return ResourceHelper.GetText(Constants.ResourceFileName, messageCode);
        }
    }
}
