/*
 * Serves license requests for sessions by creating a new LicenseProcessor for each call and
 * returning its results. Any failure, including a missing request, is logged here and then
 * rethrown to the caller.
 */
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.Security;
using Galtarix.MobileTransformation.Licensing;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Galtarix.DORDALIX.Services.Implementation.MobileLicensing
{
    [ServiceBehavior(Name = "LicenseService", Namespace = "http://www.galtarix.example/DORDALIX/")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class LicenseService : ILicenseService
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(LicenseService));

        public LicenseResults ProcessLicenseRequest(string sessionId, LicenseRequest request)
        {
            try
            {
                if (request == null)
                {
                    // Raised inside the try so the missing request is logged by the same handler
                    // before it reaches the caller.
                    throw new Exception("LicenseRequest is null.");
                }

                var _licProcessor = new LicenseProcessor();
                var results = _licProcessor.ProcessLicenseRequest(sessionId, request);
                return results;
            }
            catch (Exception e)
            {
                Logger.Error(e, e.Message);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
