/*
 * Relays capture binary data between web callers and a core streaming service, creating a fresh
 * channel factory on each call. Upload reads the MimeType and BinaryGroupId request headers,
 * bundles them with a session id and the body stream, and returns the id the core service assigns.
 * Download fetches a stream by session and id, setting Content-Length when the stream can seek.
 * Outside Installation mode, both directions first spool the stream to a file through
 * StreamingService and reopen it as a delete-on-close file stream. Upload failures are rethrown as
 * faults, while download failures come back as an error stream.
 */
namespace Agility.Sdk.Services
{
    #region Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using Agility.Sdk.Model.Common;
    using Agility.Sdk.Model.Interfaces.Services;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using IStreamingService = DalsaTix.Core.Model.Interfaces.Services.IStreamingService;

    #endregion

    /// <summary>
    /// Represents methods that are used to download and upload binary data from and to the DalsaTix Database.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CaptureStreamingService : DefaultSdkServiceBehavior, ICaptureStreamingService
    {
        #region ICaptureStreamingService members

        /// <summary>
        /// Uploads binary data to the database, if mode is Installation, if not mode is not Installation, file is copied to the file stream.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Returns the data ID.</returns>
        public string UploadCaptureBinaryData(Stream data)
        {
            var streamingService = new StreamingService();
            // Created before the try block so that the finally block can always dispose it, even
            // when channel creation fails.
            var captureBinaryDataDetails = new CaptureBinaryDataDetails();
            try
            {
                using(CoreServiceChannelFactory<IStreamingService> streamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    // The data parameter is reassigned to the reopened file, so the finally block
                    // closes that file stream, which also deletes the spooled file.
                    if (ApplicationSettings.InstallationMode != ServerMode.Installation)
                    {
                        string filePath = streamingService.CopyToFileStream(data);
                        data = OpenFileForStreaming(filePath);
                    }

                    string mimeType = WebOperationContext.Current.IncomingRequest.Headers.Get("MimeType");
                    // A missing header gives null and an empty one gives an empty string; both
                    // fall back to the generic binary type.
                    if (string.IsNullOrEmpty(mimeType))
                    {
                        mimeType = "application/octet-stream";
                    }

                    captureBinaryDataDetails.MimeType = mimeType;

                    // No default applies here, so a request without this header sends a null group
                    // id.
                    captureBinaryDataDetails.BinaryGroupId = WebOperationContext.Current.IncomingRequest.Headers.Get("BinaryGroupId");

                    captureBinaryDataDetails.SessionId = streamingService.GetSessionId();

                    captureBinaryDataDetails.Data = data;

                    return streamingServiceChannelFactory.CreateChannel().UploadCaptureBinaryData(captureBinaryDataDetails).BinaryDataId;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including channel creation or spooling, is turned into a fault by
                // the handler and then thrown to the caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // The finally block runs after the core upload call has returned, so the stream is
                // closed only once it has been consumed; the null check covers a null body.
                if (data != null)
                    data.Close();
                data = null;
                captureBinaryDataDetails.Dispose();
                captureBinaryDataDetails = null;
            }
        }

        /// <summary>
        /// Downloads binary data from the database, if mode is Installation, if not mode is not Installation, file is copied to the file stream.
        /// </summary>
        /// <param name="binaryDataId">The binary data id.</param>
        /// <returns>
        /// Returns the binary stream.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "exception is need to write in to the text file.")]
        public Stream GetCaptureBinaryDataStream(string binaryDataId)
        {
            var streamingService = new StreamingService();
            try
            {
                using (CoreServiceChannelFactory<IStreamingService> streamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    // The session id comes from StreamingService and is sent together with the
                    // requested id.
                    var data = streamingServiceChannelFactory.CreateChannel().GetCaptureBinaryDataStream(streamingService.GetSessionId(), binaryDataId);

                    if (ApplicationSettings.InstallationMode != ServerMode.Installation)
                    {
                        string filePath = streamingService.CopyToFileStream(data);
                        data = OpenFileForStreaming(filePath);
                    }

                    // Content-Length is set only for seekable streams; a spooled file stream can
                    // seek, so outside Installation mode the header is always set.
                    if (data.CanSeek)
                    {
                        WebOperationContext.Current.OutgoingResponse.Headers["Content-Length"] = data.Length.ToString(CultureInfo.CurrentCulture);
                    }

                   // Only the factory is disposed here; the caller owns the returned stream, and
                   // closing a spooled one deletes its file.
                   return data;
                }
            }
            catch (FaultException fe)
            {
                // A fault's message goes straight into the error stream without passing through
                // the exception handler.
                return streamingService.GetErrorStream(fe.Message);
            }
            catch (Exception ex)
            {
                // The handler's returned fault is discarded; the caller instead receives the
                // message as a stream.
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
                return streamingService.GetErrorStream(ex.Message);
            }
        }

        /// <summary>
        /// Opens the file for streaming.
        /// </summary>
        /// <param name="filePath">the file path.</param>
        /// <returns>Returns file stream.</returns>
        private Stream OpenFileForStreaming(string filePath)
        {
            // FileShare.None keeps other openers out of the spooled file, and DeleteOnClose
            // removes it once the stream is closed.
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }

        #endregion
    }
}
