using System;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Service class for product licensing 
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class LicenseClientService : DefaultServiceBehavior, ILicenseClientService
    {
        /// <summary>
        /// Gets the license statistics for REST call.
        /// </summary>
        /// <param name="apiKeyValue">Valid license API Key</param>
        /// <returns>LicenseStatistics</returns>
        public LicenseStatistics GetLicenseStatisticsForREST(string apiKeyValue)
        {
            try
            {
                // This throws when the key is not found, which stops the licence call before the
                // helper runs.
                IsValidApiKey(apiKeyValue);
                return new ProductLicenseHelper().GetLicenseStatisticsForREST();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// This method can be used to check server system license
        /// </summary>
        /// <param name="apiKeyValue">License API key value.</param>
        /// <param name="licenseId">System License id.</param>
        /// <param name="challenge">challenge number as defined into the service.</param>
        /// <returns>LicenseResult</returns>
        public LicenseResult CheckSystemLicense(string apiKeyValue, Int32 licenseId, int challenge)
        {
            LicenseResult result = new LicenseResult();
            try
            {
                // An invalid key throws here, so the default LicenseResult created above is never
                // returned.
                IsValidApiKey(apiKeyValue);
                // The challenge value is passed straight through to the helper, and this service
                // never checks it.
                result = new ProductLicenseHelper().CheckSystemLicenseForRESTService(licenseId, challenge);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return result;
        }

        /// <summary>
        /// This method requests station licenses for the given license.
        /// </summary>
        /// <param name="licenseAPIKey">license API Key Value.</param>
        /// <param name="licenseId">System License id.</param>
        /// <param name="numberOfLicenseRequested">number Of License Requested.</param>
        /// <param name="challenge">challenge number as defined into the service.</param>
        /// <returns>StationLicenseInfo</returns>
        public StationLicenseInfo RequestStationLicense(string licenseAPIKey, Int32 licenseId, long numberOfLicenseRequested, int challenge)
        {
            StationLicenseInfo stationLicenseInfo = null;
            try
            {
                // This is the only method that also passes the API key to the helper, which links
                // the station request to the key.
                IsValidApiKey(licenseAPIKey);
                stationLicenseInfo = new ProductLicenseHelper().RequestStationLicense(licenseAPIKey, licenseId, numberOfLicenseRequested, challenge);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return stationLicenseInfo;
        }

        /// <summary>
        /// This method returns volume license details for given license.
        /// </summary>
        /// <param name="apiKeyValue">License API key value.</param>
        /// <param name="licenseId">System License Id.</param>
        /// <param name="numberOfLicenseRequested">Total number of license asked for.</param>
        /// <param name="challenge">challenge number as defined into the service.</param>
        /// <returns>VolumeLicenseInfo</returns>
        public VolumeLicenseInfo RequestVolumeLicense(string apiKeyValue, Int32 licenseId, long numberOfLicenseRequested, int challenge)
        {
            VolumeLicenseInfo volumeLicenseInfo = null;
            try
            {
                IsValidApiKey(apiKeyValue);
                // numberOfLicenseRequested is not checked here, so zero or negative counts are
                // left to the helper.
                volumeLicenseInfo = new ProductLicenseHelper().RequestVolumeLicense(licenseId, numberOfLicenseRequested, challenge);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return volumeLicenseInfo;
        }

        /// <summary>
        /// This method sets the user defined License Name for the license Id 
        /// </summary>
        /// <param name="apiKeyValue">License API key value.</param>
        /// <param name="licenseId">Unique Id of the license.</param>
        /// <param name="name">Name to be set for the license.</param>
        public void SetLicenseName(string apiKeyValue, Int32 licenseId, string name)
        {
            try
            {
                IsValidApiKey(apiKeyValue);
                // A null or empty name is passed to the helper unchanged.
                new ProductLicenseHelper().SetLicenseName(licenseId, name);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

        }

        /// <summary>
        /// Validate API key
        /// </summary>
        /// <param name="apiKeyValue">License API key value</param>        
        private void IsValidApiKey(string apiKeyValue)
        {
            // The key must exactly match one configured LicenseAPIKeys value. The comparison is
            // ordinal and case-sensitive, and a null key is rejected unless a configured entry has
            // a null Value.
            if (GlobalSettings.ServerSettings.ServerEntity.LicenseAPIKeys.Find(x => x.Value == apiKeyValue) == null)
            {                
                // This is thrown as a UserException, and each public method's catch turns it into
                // a fault.
                throw ExceptionHandler.CreateUserException(ErrorCode.CommunicationInspectorApiKeyInValid, null);
            }
        }
    }
}
