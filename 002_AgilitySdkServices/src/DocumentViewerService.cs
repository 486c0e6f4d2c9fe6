using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents the SDK Document Viewer Service
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DocumentViewerService : DefaultSdkServiceBehavior, IDocumentViewerService
    {
        /// <summary>
        /// Burns the annotations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentPath">The document path.</param>
        /// <param name="annotationsPath">The annotations path.</param>
        /// <returns>The core service result.</returns>
        public string BurnAnnotations(string sessionId, string documentPath, string annotationsPath)
        {
            // No argument is checked here; the session id and both paths go to the core unchanged.
            try
            {
                // Creates the channel to Document Viewer service at the core 
                using (var channelFactory
                    = CoreServicesCommunicator.CreateCoreDocumentViewerServiceChannelFactory())
                {
                    // Get the proxy and call the core service
                    return channelFactory.CreateChannel().BurnAnnotations(
                            sessionId, documentPath, annotationsPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including channel creation, reaches the caller as a fault instead
                // of a result string.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Prints the document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentPath">The document path.</param>
        /// <param name="annotationsPath">The annotations path.</param>
        /// <returns>The core service result.</returns>
        public string PrintDocument(string sessionId, string documentPath, string annotationsPath)
        {
            // No argument is checked here; the session id and both paths go to the core unchanged.
            try
            {
                // Creates the channel to Document Viewer service at the core 
                using (var channelFactory
                    = CoreServicesCommunicator.CreateCoreDocumentViewerServiceChannelFactory())
                {
                    // Get the proxy and call the core service
                    return channelFactory.CreateChannel().PrintDocument(
                            sessionId, documentPath, annotationsPath);
                }
            }
            catch (Exception ex)
            {
                // Print failures are rethrown as faults through the shared handler.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentPath">The document path.</param>
        /// <returns>The core service result.</returns>
        public string CleanUp(string sessionId, string documentPath)
        {
            // The document path goes to the core unchecked, so a null or empty path is the core's
            // to reject.
            try
            {
                // Creates the channel to Document Viewer service at the core 
                using (var channelFactory
                    = CoreServicesCommunicator.CreateCoreDocumentViewerServiceChannelFactory())
                {
                    // Get the proxy and call the core service
                    return channelFactory.CreateChannel().CleanUp(
                        sessionId, documentPath);
                }
            }
            catch (Exception ex)
            {
                // Cleanup failures become faults; the string result is returned only on success.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
