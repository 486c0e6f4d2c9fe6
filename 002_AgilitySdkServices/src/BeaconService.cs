/*
 * Exposes two endpoints that each take a raw JSON stream, turn it into a BeaconData envelope, and
 * forward the request to a Core service over a channel. CancelActivity and UnloadBatch follow the
 * same order: read the body with GetResponse, check the request token with
 * ValidateBeaconServiceRequestForReplayToken, validate the payload, open the Core channel factory,
 * add the DisallowDesignerSession header, then make the Core call. No state is kept between calls.
 * Any exception is rethrown through ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using Agility.Sdk.Model.Server;
using Newtonsoft.Json;
using DalsaTix.Common.Configuration;
using System.ServiceModel.Web;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Security;
using IActivityService = DalsaTix.Core.Model.Interfaces.Services.IActivityService;
using ICaptureRuntimeService = DalsaTix.Core.Model.Interfaces.Services.ICaptureRuntimeService;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// This service provides the endpoints used by the Business Process Server
    /// internal web services.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling",
        Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public class BeaconService : DefaultSdkServiceBehavior, IBeaconService
    {
        /// <summary>
        /// Cancels an activity.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <exception cref="ArgumentNullException">data cannot be null.</exception>
        /// <exception cref="InvalidObjectException">data is not a BeaconActivitySummary.</exception>
        public void CancelActivity(Stream data)
        {
            JobActivityIdentity jobActivityIdentity = null;

            try
            {
                // This null check must come first, because GetResponse reads from the stream
                // straight away.
                ArgumentValidator.ValidateForNotNull("data", data);
                BeaconData<BeaconActivitySummary> beaconActivitySummaryBeaconData =
                    GetResponse<BeaconData<BeaconActivitySummary>>(data);
                BeaconActivitySummary beaconActivitySummary = beaconActivitySummaryBeaconData.Data;
                // The token is checked before the payload is validated. With replay protection on,
                // a request whose summary is invalid still uses up its token.
                ValidateBeaconServiceRequestForReplayToken(beaconActivitySummaryBeaconData.RequestToken);

                ArgumentValidator.ValidateForNotNull("beaconActivitySummary", beaconActivitySummary);
                // The identity is required here because it is converted to the Core model just
                // below.
                ArgumentValidator.ValidateForNotNull("beaconActivitySummary.JobActivityIdentity", beaconActivitySummary.JobActivityIdentity);

                // The channel factory is disposed when this block ends, so the Core call has to
                // finish inside it.
                using (
                    var activityService =
                        CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService activityServiceChannel = activityService.CreateChannel();
                    jobActivityIdentity = beaconActivitySummary.JobActivityIdentity.ConvertToCoreModel();

                    // Add a special header that will be picked up by the Core
                    // service and can be used to disallow the creation of 
                    // designer sessions.
                    WebOperationContext.Current.IncomingRequest.Headers.Add("DisallowDesignerSession", beaconActivitySummaryBeaconData.DisallowDesignerSession.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

                    activityServiceChannel.CancelActivity(beaconActivitySummary.SessionId,
                                                          jobActivityIdentity);
                }
            }
            catch(Exception ex)
            {
                // Every failure goes through the same conversion, including the argument checks
                // and the request-token fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Unloads a batch.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <exception cref="ArgumentNullException">data cannot be null</exception>
        /// <exception cref="InvalidObjectException">data is not a BeaconBatchSummary.</exception>
        public void UnloadBatch(Stream data)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("data", data);
                BeaconData<BeaconBatchSummary> beaconBatchSummaryBeaconData =
                    GetResponse<BeaconData<BeaconBatchSummary>>(data);
                ValidateBeaconServiceRequestForReplayToken(beaconBatchSummaryBeaconData.RequestToken);

                BeaconBatchSummary beaconSummary = beaconBatchSummaryBeaconData.Data;

                ArgumentValidator.ValidateForNotNull("beaconSummary", beaconSummary);
                // The session ID is passed on unchecked. Only the summary and its BatchId are
                // required here.
                ArgumentValidator.ValidateForNotNull("batchId", beaconSummary.BatchId);

                using (
                    var activityService =
                        CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
                {
                    ICaptureRuntimeService captureRuntimeService = activityService.CreateChannel();


                    // Add a special header that will be picked up by the Core
                    // service and can be used to disallow the creation of 
                    // designer sessions.
                    WebOperationContext.Current.IncomingRequest.Headers.Add("DisallowDesignerSession", beaconBatchSummaryBeaconData.DisallowDesignerSession.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

                    // JsonData and SessionState are passed through from the request as they are,
                    // with no checks.
                    captureRuntimeService.UnloadBatch(beaconSummary.SessionId,
                                                      beaconSummary.BatchId,
                                                      beaconSummary.JsonData,
                                                      beaconSummary.SessionState);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Reads the whole request body into memory as UTF-8 text and deserializes it as JSON into
        /// T.
        /// </summary>
        private T GetResponse<T>(Stream requestInput)
        {
            var requestString = string.Empty;

            using (var stream = new MemoryStream())
            {
                // Copying into a MemoryStream reads the incoming stream once, in full, before any
                // decoding starts.
                requestInput.CopyTo(stream);
                // The position must be reset to 0 after the copy, or the reader would begin at the
                // end and read an empty string.
                stream.Position = 0;

                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    requestString = reader.ReadToEnd();
                }
            }

            return JsonConvert.DeserializeObject<T>(requestString);
        }

        /// <summary>
        /// Does nothing unless replay protection is enabled in the application settings. When it is
        /// enabled, the request succeeds only if the Core server service reports that it deleted
        /// the token.
        /// </summary>
        private void ValidateBeaconServiceRequestForReplayToken(string requestToken)
        {
            if (ApplicationSettings.EnableReplayProtection)
            {
                var deleteSuccessful = false;

                // A null or empty token never reaches the Core server service, so deleteSuccessful
                // stays false and the request is refused.
                if (string.IsNullOrEmpty(requestToken) == false)
                {
                    using (var serverService = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        var coreServerService = serverService.CreateChannel();
                        // Deleting the token on use makes a second request with the same token
                        // depend on this delete, and it fails if the call returns false.
                        deleteSuccessful = coreServerService.DeleteRequestToken(requestToken);
                    }
                }

                // Both a missing token and a failed delete end here with the RequestTokenNotFound
                // user error.
                if (deleteSuccessful == false)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(
                        ExceptionHandler.CreateUserException(ErrorCode.RequestTokenNotFound));
                }
            }
        }
    }
}
