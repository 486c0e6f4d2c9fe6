namespace Agility.Sdk.Services
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.CaseProcesses;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Server;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// SDK Service for performing Process specific functionality
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IProcessService
    {
        /// <summary>
        /// Method to Generate a Json Payload based on the Process Identity provided
        /// </summary>
        /// <param name="sessionId">The Session Id of the current user, intiated with the Logon Service Method</param>
        /// <param name="serviceUrl">The Base Url of the Galtarix TaldeRo Validation Services</param>
        /// <param name="processIdentity">The Folder Process Identity required for processing the capture Images</param>
        /// <returns>A Server Json Payload containing the folder process Ids and the Json Payload</returns>
        public JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, Model.Processes.ProcessIdentity processIdentity)
        {
            // The response is created before validation, but a fault replaces it whenever any step
            // inside the try fails.
            JsonPayload response = new JsonPayload();

            try
            {
                // Validate Data
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                // The core channel is only created after validation passes, so a null identity
                // never reaches the core service.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Server.JsonPayload coreResponse = factory.CreateChannel().GenerateRestSdkJsonPayload(sessionId, serviceUrl, processIdentity.ConvertToCoreModel());
                    // The core payload is mapped onto the SDK JsonPayload created before the try
                    // block, so the method never returns null when the call succeeds.
                    response.ConvertFromCoreModel(coreResponse);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the null checks above, leaves as a fault built by
                // ExceptionHandler rather than as a raw exception. This keeps WCF clients
                // receiving a fault contract.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return response;
        }

        /// <summary>
        /// Method to Generate the Json Payload for capture file import processing
        /// </summary>
        /// <param name="sessionId">The Session Id of the current user</param>
        /// <param name="serviceUrl">Service Url of the Galtarix TaldeRo services layer.</param>
        /// <param name="processIdentity">Process Identity of the process being processed for the capture file import</param>
        /// <param name="processingMode">The processing mode.</param>
        /// <returns>
        /// JsonPayload containing data for the capture file import process
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1054:UriParametersShouldNotBeStrings",
            MessageId = "1#",
            Justification = "Relative URL, fine as per SDK request")]
        public JsonPayload GenerateRestSdkJsonPayloadForCaptureImport(string sessionId, string serviceUrl, Model.Processes.ProcessIdentity processIdentity, short processingMode)
        {
            JsonPayload response = new JsonPayload();

            try
            {
                // Validate Data
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    // The processing mode is passed through unchecked. Any short value is
                    // forwarded, and it is the core service that decides which values are
                    // accepted.
                    DalsaTix.Core.Model.Server.JsonPayload coreResponse = factory.CreateChannel().GenerateRestSdkJsonPayloadForCaptureImport(sessionId, serviceUrl, processIdentity.ConvertToCoreModel(), processingMode);
                    response.ConvertFromCoreModel(coreResponse);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return response;
        }

        /// <summary>
        /// Method to Get the Folder Process Unused Server Items that rules
        /// cannot be fired for
        /// </summary>
        /// <param name="sessionId">The Session Id of the current user, intiated with the Logon Service Method</param>
        /// <param name="processIdentity">The Folder Process Identity to get the unused rules for</param>
        /// <param name="processItems">The Folder Process Item Collection to check against for unused rules</param>
        /// <returns>A Collection of unused Folder Process Items</returns>
        public ProcessItemCollection GetProcessUnusedItems(string sessionId, Model.Processes.ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            ProcessItemCollection response = new ProcessItemCollection();

            try
            {
                // Validate Data
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // The name passed to the validator is "items" and not the parameter name, so a
                // fault for a null collection names "items".
                ArgumentValidator.ValidateForNotNull("items", processItems);

                // Each call opens its own channel factory to the core process service, and the
                // using block disposes it before the method returns, so no channel is kept between
                // requests.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = factory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessItemCollection coreProcessItems = new DalsaTix.Core.Model.Processes.ProcessItemCollection();
                    // The SDK items are copied into a fresh core collection because the core
                    // service takes only its own model types. The converted collection is what
                    // goes over the wire, not the caller's instance.
                    processItems.ConvertCollectionToCoreModel(coreProcessItems);

                    // The core call returns a new collection, and the local is reassigned to it,
                    // so the input built above is dropped. Only the returned items, those the core
                    // service reports as unused for rules, reach the response.
                    coreProcessItems = processService.GetProcessUnusedItems(sessionId, processIdentity.ConvertToCoreModel(), coreProcessItems);
                    // The response starts empty. If the core service finds nothing unused, the
                    // caller gets an empty collection rather than null.
                    response.ConvertFromCoreModel(coreProcessItems);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return response;
        }

        /// <summary>
        /// Method to Get the Folder Process Unused Server Items that client screens
        /// cannot be fired for
        /// </summary>
        /// <param name="sessionId">The Session Id of the current user, intiated with the Logon Service Method</param>
        /// <param name="processIdentity">The Folder Process Identity to get the unused rules for</param>
        /// <param name="processItems">The Folder Process Item Collection to check against for unused rules</param>
        /// <returns>A Collection of unused Folder Process Items</returns>
        public ProcessItemCollection GetSkinUnusedItems(string sessionId, Model.Processes.ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            ProcessItemCollection response = new ProcessItemCollection();

            try
            {
                // Validate Data
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("items", processItems);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = factory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessItemCollection coreProcessItems = new DalsaTix.Core.Model.Processes.ProcessItemCollection();
                    // This is the same conversion as in the rule check. The difference between the
                    // two methods is only which core operation receives the items, here the one
                    // for client screens.
                    processItems.ConvertCollectionToCoreModel(coreProcessItems);

                    coreProcessItems = processService.GetSkinUnusedItems(sessionId, processIdentity.ConvertToCoreModel(), coreProcessItems);
                    response.ConvertFromCoreModel(coreProcessItems);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return response;
        }

        /// <summary>
        /// Checks whether an event is in use in the Case or its fragments.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="caseIdentity">Identity of the case.</param>
        /// <param name="eventName">Name of the event.</param>
        /// <returns>Returns true if event is in use otherwise false.</returns>
        public bool IsEventInUseInCaseOrFragments(string sessionId, CaseIdentity caseIdentity, string eventName)
        {
            // This default is never returned on failure, because every exception is rethrown as a
            // fault.
            bool response = false;

            try
            {
                // Validate Data
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // An empty event name is rejected here, while the session id and case contents are
                // left for the core service to check.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    // The boolean comes straight from the core service. The false set at the start
                    // is only seen if an exception occurs, and in that case it is never returned
                    // because the catch throws.
                    response = factory.CreateChannel().IsEventInUseInCaseOrFragments(sessionId, caseIdentity.ConvertToCoreModel(), eventName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return response;
        }
    }
}
