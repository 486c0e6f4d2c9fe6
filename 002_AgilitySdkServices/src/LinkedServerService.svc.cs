/*
 * Exposes linked-server operations to SDK clients by passing each call to a core linked-server
 * service and converting data between the SDK model and the core model. Each operation checks its
 * required arguments, opens a core channel factory from CoreServicesCommunicator, converts inputs
 * with ConvertToCoreModel, calls the matching core operation, and copies any result into a new SDK
 * object with ConvertFromCoreModel. The class has no fields, so calls share no state and can come
 * in any order. One group of operations takes a session id and the other takes user credentials.
 */
using System;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.LinkedServers;
using Agility.Sdk.Model.Processes;
using CoreSDKModel = DalsaTix.Core.Model;
using SDKModel = Agility.Sdk.Model;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Allowed lets this WCF service run whether or not ASP.NET compatibility mode is turned on in
    /// the hosting configuration, so the same class works in either kind of host.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class LinkedServerService : DefaultSdkServiceBehavior, SDKModel.Interfaces.Services.ILinkedServerService
    {
        /// <summary>
        /// Add a Linked Server
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServer"></param>
        /// <returns>AddLinkedServerId</returns>
        public Sdk.Model.LinkedServers.LinkedServerIdentity AddLinkedServer(string sessionId, Sdk.Model.LinkedServers.LinkedServer linkedServer)
        {
            // The SDK identity is created before the call and filled in from the core result, so
            // the caller gets a different object type from the one the core service returns.
            Sdk.Model.LinkedServers.LinkedServerIdentity retVal = new Sdk.Model.LinkedServers.LinkedServerIdentity();
            CoreSDKModel.LinkedServers.LinkedServerIdentity linkedServerIdentity = null;

            try
            {
                // Validation sits inside the try, so a null linkedServer is reported to the client
                // through the same fault handling as a failure in the core service.
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);

                // A new factory is built for each call and disposed when the using block ends, so
                // no channel stays open between requests.
                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The SDK linked server is converted to the core model and sent with the
                    // caller's session id, which is passed through unchecked and left for the core
                    // service to handle.
                    linkedServerIdentity = factory.CreateChannel().AddLinkedServer(sessionId, linkedServer.ConvertToCoreModel());
                    // The conversion runs inside the using block, while the factory is still open,
                    // and it copies the core identity into retVal rather than returning the core
                    // object itself.
                    retVal.ConvertFromCoreModel(linkedServerIdentity);
                }
            }
            catch (Exception ex)
            {
                // ExceptionHandler.ProcessExceptionAsFault builds the exception that is thrown to
                // the client, so no core or validation exception leaves this method unchanged.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // This is reached only when the core call and the conversion both succeed; any failure
            // leaves by the throw above, so a half-filled identity is never returned.
            return retVal;
        }

        /// <summary>
        /// Get the Linked servers
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns>LinkedServerCollection</returns>
        public Sdk.Model.LinkedServers.LinkedServerIdentityCollection GetLinkedServers(string sessionId)
        {
            // GetLinkedServers takes no other argument, so nothing is validated; the returned
            // collection is built locally and filled from the core collection.
            Sdk.Model.LinkedServers.LinkedServerIdentityCollection linkedServersDataRetVal = new Sdk.Model.LinkedServers.LinkedServerIdentityCollection();
            CoreSDKModel.LinkedServers.LinkedServerIdentityCollection linkedServerCollection = null;

            try
            {
                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    linkedServerCollection = factory.CreateChannel().GetLinkedServers(sessionId);
                    // Each core identity in the collection is converted into the SDK collection
                    // created above; if the core service returns an empty collection, the SDK
                    // collection stays empty.
                    linkedServersDataRetVal.ConvertFromCoreModel(linkedServerCollection);
                }
            }
            catch (Exception ex)
            {
                // Errors from listing linked servers go through the same fault processing as the
                // other operations, so clients see one error shape across the service.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return linkedServersDataRetVal;
        }

        /// <summary>
        /// Update a Linked Server
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServer"></param>
        public void UpdateLinkedServer(string sessionId, Sdk.Model.LinkedServers.LinkedServer linkedServer)
        {
            try
            {
                // The core service receives only what ConvertToCoreModel produces from
                // linkedServer, and the update returns nothing, so success shows only as the
                // absence of a fault.
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The channel is used for this one call only; the update runs as a single core
                    // operation with no read-before-write in this layer.
                    factory.CreateChannel().UpdateLinkedServer(sessionId, linkedServer.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete a Linked Server
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServerIdentity"></param>
        public void DeleteLinkedServer(string sessionId, Sdk.Model.LinkedServers.LinkedServerIdentity linkedServerIdentity)
        {
            try
            {
                // Only the identity is needed to delete a linked server; it is validated first so
                // that a null value fails before a factory is created.
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The SDK identity is converted to the core model before it is sent, matching
                    // the conversion used when AddLinkedServer returned it.
                    factory.CreateChannel().DeleteLinkedServer(sessionId, linkedServerIdentity.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets Linked Server
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServerIdentity"></param>
        /// <returns>LinkedServer</returns>
        public Sdk.Model.LinkedServers.LinkedServer GetLinkedServer(string sessionId, Sdk.Model.LinkedServers.LinkedServerIdentity linkedServerIdentity)
        {
            // retVal is the SDK linked server the client receives; the core object fetched below
            // is converted into it field by field through ConvertFromCoreModel.
            Sdk.Model.LinkedServers.LinkedServer retVal = new Sdk.Model.LinkedServers.LinkedServer();
            CoreSDKModel.LinkedServers.LinkedServer linkedServer = null;

            try
            {
                // The identity picks which linked server to fetch, and checking it before the
                // factory is built means a null identity never reaches the core service.
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    linkedServer = factory.CreateChannel().GetLinkedServer(sessionId, linkedServerIdentity.ConvertToCoreModel());
                    // The core linked server is copied into retVal while the factory is still
                    // open; what ConvertFromCoreModel does with a null core result depends on that
                    // method.
                    retVal.ConvertFromCoreModel(linkedServer);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Retrieve the categories for a Linked Server
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServerIdentity"></param>
        /// <param name="categoryFilter"></param>
        /// <returns>SDKModel.Categories.CategorySummaryCollection</returns>
        public CategorySummaryCollection GetCategoriesForLinkedServer(string sessionId,
                                                         Sdk.Model.LinkedServers.LinkedServerIdentity linkedServerIdentity,
                                                         CategoryFilter categoryFilter)
        {
            // The returned SDK category collection is filled from the core collection, so the
            // client never receives core model types.
            CategorySummaryCollection retVal = new CategorySummaryCollection();
            CoreSDKModel.Categories.CategorySummaryCollection returnedCategories = null;

            try
            {
                // Both the identity and the filter are required; the identity is checked first, so
                // if both are null the fault names linkedServerIdentity.
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);
                ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The identity and filter are converted separately and passed together, so the
                    // filtering is done by the core service and not in this layer.
                    returnedCategories = factory.CreateChannel().GetCategoriesForLinkedServer(sessionId, linkedServerIdentity.ConvertToCoreModel(), categoryFilter.ConvertToCoreModel());
                    retVal.ConvertFromCoreModel(returnedCategories);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Get the processes from a linked server based on the passed Categories Filter
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServerIdentity"></param>
        /// <param name="filter"></param>
        /// <returns>ProcessSummaryCollection</returns>
        public ProcessSummaryCollection GetProcessesForLinkedServer(string sessionId,
                                                                            SDKModel.LinkedServers.LinkedServerIdentity linkedServerIdentity,
                                                                            ProcessFilter filter)
        {
            // Works like GetCategoriesForLinkedServer: the SDK process collection is made first,
            // then filled from the core result after the call.
            ProcessSummaryCollection retVal = new ProcessSummaryCollection();
            CoreSDKModel.Processes.ProcessSummaryCollection returnedProcesses = null;

            try
            { 
                // A null filter is rejected, not treated as meaning no filter, so callers must
                // always supply a ProcessFilter even to get every process.
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);
                ArgumentValidator.ValidateForNotNull("filter", filter);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The filter is converted to the core model and applied by the core service on
                    // the chosen linked server; this method adds no filtering of its own.
                    returnedProcesses = factory.CreateChannel().GetProcessesForLinkedServer(sessionId, linkedServerIdentity.ConvertToCoreModel(), filter.ConvertToCoreModel());
                    retVal.ConvertFromCoreModel(returnedProcesses);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Get the process initializaton from a linked server
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServerIdentity"></param>
        /// <param name="processIdentity"></param>
        /// <returns>ProcessInitialization</returns>
        public ProcessInitialization GetProcessInitializationForLinkedServer(string sessionId, Sdk.Model.LinkedServers.LinkedServerIdentity linkedServerIdentity, ProcessIdentity processIdentity)
        {
            // The initialization object returned to the client is created first and later filled
            // from the core ProcessInitialization for the given process.
            ProcessInitialization retVal = new ProcessInitialization();
            CoreSDKModel.Processes.ProcessInitialization returnedProcessInitialization = null;

            try {
                // Both the linked server identity and the process identity must be present; the
                // first null found decides which argument the fault names.
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // Both identities are converted to the core model in the call's argument list,
                    // so a failure in either conversion is caught and turned into a fault like a
                    // core error.
                    returnedProcessInitialization = factory.CreateChannel().GetProcessInitializationForLinkedServer(sessionId, linkedServerIdentity.ConvertToCoreModel(), processIdentity.ConvertToCoreModel());
                    retVal.ConvertFromCoreModel(returnedProcessInitialization);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Execute the transfer activity
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServerIdentity"></param>
        /// <param name="folderId"></param>
        /// <param name="documentId"></param>
        /// <param name="documentsReceivedProcess"></param>
        /// <param name="jobType"></param>
        /// <param name="caseJobIdentity"></param>
        /// <param name="documentsReceivedProcessInputs"></param>
        /// <param name="failOnError"></param>
        /// <param name="transferBatchId"></param>
        /// <returns>TransferErrorCode</returns>
        public string ExecuteTransferActivity(string sessionId, 
                                            SDKModel.LinkedServers.LinkedServerIdentity linkedServerIdentity,
                                            string folderId, 
                                            string documentId, 
                                            SDKModel.Processes.ProcessIdentity documentsReceivedProcess,
                                            short jobType, 
                                            SDKModel.CaseProcesses.CaseIdentity caseJobIdentity,
                                            SDKModel.Processes.ProcessInitialization documentsReceivedProcessInputs,
                                            bool failOnError,
                                            string transferBatchId)
        {
            // Only linkedServerIdentity is required here; the process, its inputs and the case
            // identity are optional and may be null.
            try {
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);
                
                // These core values stay null unless the matching SDK argument is given, so a
                // missing optional argument reaches the core service as null and not as an empty
                // object.
                CoreSDKModel.Processes.ProcessIdentity processIdentity = null;
                CoreSDKModel.Processes.ProcessInitialization processInitialization = null;
                CoreSDKModel.CaseProcesses.CaseIdentity caseIdentity = null;

                // Each optional argument is converted only when present, because calling
                // ConvertToCoreModel on a null reference would throw a NullReferenceException.
                if (documentsReceivedProcess != null) { processIdentity = documentsReceivedProcess.ConvertToCoreModel(); }
                if (documentsReceivedProcessInputs != null) { processInitialization = documentsReceivedProcessInputs.ConvertToCoreModel(); }
                if (caseJobIdentity != null) { caseIdentity = caseJobIdentity.ConvertToCoreModel(); }

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // folderId, documentId, jobType, failOnError and transferBatchId are passed
                    // through unchanged; only the model objects are converted.
                    var transferActivityOutput = factory.CreateChannel().ExecuteTransferActivity(sessionId, 
                                                                linkedServerIdentity.ConvertToCoreModel(), 
                                                                folderId, 
                                                                documentId, 
                                                                processIdentity,
                                                                jobType,
                                                                caseIdentity, 
                                                                processInitialization, 
                                                                failOnError,
                                                                transferBatchId);

                    // Only the ErrorCode of the core output is returned; any other output fields
                    // are dropped here, and ExecuteTransferActivity2 returns the full output.
                    return transferActivityOutput.ErrorCode;
                }
            }
            catch (Exception ex)
            {
                // Because the return is inside the using block, the factory is disposed before the
                // error code reaches the caller, and any exception before then is turned into a
                // fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Execute the transfer activity
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="linkedServerIdentity"></param>
        /// <param name="folderId"></param>
        /// <param name="documentId"></param>
        /// <param name="documentsReceivedProcess"></param>
        /// <param name="jobType"></param>
        /// <param name="caseJobIdentity"></param>
        /// <param name="documentsReceivedProcessInputs"></param>
        /// <param name="failOnError"></param>
        /// <param name="transferBatchId"></param>
        /// <returns>TransferErrorCode and TransferErrorMessage</returns>
        public TransferActivityOutput ExecuteTransferActivity2(string sessionId, 
                                                            SDKModel.LinkedServers.LinkedServerIdentity linkedServerIdentity,
                                                            string folderId, 
                                                            string documentId, 
                                                            SDKModel.Processes.ProcessIdentity documentsReceivedProcess,
                                                            short jobType, 
                                                            SDKModel.CaseProcesses.CaseIdentity caseJobIdentity,
                                                            SDKModel.Processes.ProcessInitialization documentsReceivedProcessInputs,
                                                            bool failOnError,
                                                            string transferBatchId)
        {
            // Same call as ExecuteTransferActivity, but the whole core transfer output is
            // converted into this SDK object so the client also gets the error message alongside
            // the code.
            SDKModel.LinkedServers.TransferActivityOutput retVal = new SDKModel.LinkedServers.TransferActivityOutput();

            try {
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);
                
                CoreSDKModel.Processes.ProcessIdentity processIdentity = null;
                CoreSDKModel.Processes.ProcessInitialization processInitialization = null;
                CoreSDKModel.CaseProcesses.CaseIdentity caseIdentity = null;

                // Optional inputs are handled as in ExecuteTransferActivity: converted when
                // supplied, otherwise sent to the core service as null.
                if (documentsReceivedProcess != null) { processIdentity = documentsReceivedProcess.ConvertToCoreModel(); }
                if (documentsReceivedProcessInputs != null) { processInitialization = documentsReceivedProcessInputs.ConvertToCoreModel(); }
                if (caseJobIdentity != null) { caseIdentity = caseJobIdentity.ConvertToCoreModel(); }

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // Both transfer methods call the same core ExecuteTransferActivity with the
                    // same arguments; they differ only in how much of the output they return.
                    CoreSDKModel.LinkedServers.TransferActivityOutput transferActivityOutput = factory.CreateChannel().ExecuteTransferActivity(sessionId, 
                                                                linkedServerIdentity.ConvertToCoreModel(), 
                                                                folderId, 
                                                                documentId,
                                                                processIdentity,
                                                                jobType,
                                                                caseIdentity,
                                                                processInitialization, 
                                                                failOnError,
                                                                transferBatchId);

                    // The full core output is copied into retVal, which is returned after the
                    // using block has disposed the factory.
                    retVal.ConvertFromCoreModel(transferActivityOutput);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Starts a transfer of a document or folder using user credentials instead of a session
        /// and returns the identity of the resulting job; isFolder is passed through unchanged to
        /// the core service to choose between the two.
        /// </summary>
        public SDKModel.Jobs.JobIdentity TransferDocumentOrFolder(SDKModel.LinkedServers.UserCredentials userCredentials,
                                                                SDKModel.LinkedServers.TransformationInfo transformationInfo,
                                                                SDKModel.Processes.ProcessIdentity documentsReceivedProcess,
                                                                short jobType,
                                                                SDKModel.CaseProcesses.CaseIdentity caseJobIdentity,
                                                                SDKModel.Processes.ProcessInitialization documentsReceivedProcessInputs,
                                                                string transferBatchId,
                                                                string linkedServerProductCode,
                                                                string linkedServerSerialNumber,
                                                                string jobIdentity,
                                                                bool isWindowsAuthenticationRequired,
                                                                bool isFolder)
        {
            // The job identity sent back to the client is filled from whatever the core
            // TransferDocumentOrFolder call returns.
            Sdk.Model.Jobs.JobIdentity retVal = new Sdk.Model.Jobs.JobIdentity();

            try {
                // Unlike ExecuteTransferActivity, this method requires the process, its inputs and
                // the case identity as well as the credentials and transformation info, so all
                // five must be non-null.
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateForNotNull("transformationInfo", transformationInfo);
                ArgumentValidator.ValidateForNotNull("documentsReceivedProcess", documentsReceivedProcess);
                ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
                ArgumentValidator.ValidateForNotNull("documentsReceivedProcessInputs", documentsReceivedProcessInputs);

                CoreSDKModel.Processes.ProcessIdentity processIdentity = null;
                CoreSDKModel.Processes.ProcessInitialization processInitialization = null;
                CoreSDKModel.CaseProcesses.CaseIdentity caseIdentity = null;
                // credentials and transformation start as empty core objects and are then replaced
                // by the converted inputs a few lines below.
                CoreSDKModel.LinkedServers.UserCredentials credentials = new CoreSDKModel.LinkedServers.UserCredentials();
                CoreSDKModel.LinkedServers.TransformationInfo transformation = new CoreSDKModel.LinkedServers.TransformationInfo();

                // Once the validation above passes, each of these conversions runs, so every model
                // argument reaches the core service converted and none as null.
                if (documentsReceivedProcess != null) { processIdentity = documentsReceivedProcess.ConvertToCoreModel(); }
                if (documentsReceivedProcessInputs != null) { processInitialization = documentsReceivedProcessInputs.ConvertToCoreModel(); }
                if (caseJobIdentity != null) { caseIdentity = caseJobIdentity.ConvertToCoreModel(); }
                if (credentials != null) { credentials = userCredentials.ConvertToCoreModel(); }
                if (transformation != null) { transformation = transformationInfo.ConvertToCoreModel(); }

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // No session id is sent; the core service gets the converted credentials plus
                    // the linked server's product code, serial number and the caller's job
                    // identity string, all passed through unchanged.
                    var transferActivityOutput = factory.CreateChannel().TransferDocumentOrFolder(credentials,
                                                                transformation,
                                                                processIdentity,
                                                                jobType,
                                                                caseIdentity,
                                                                processInitialization, 
                                                                transferBatchId,
                                                                linkedServerProductCode,
                                                                linkedServerSerialNumber,
                                                                jobIdentity,
                                                                isWindowsAuthenticationRequired,
                                                                isFolder);

                    // The core transfer result is converted into the SDK JobIdentity, and that job
                    // identity is what the client gets back.
                    retVal.ConvertFromCoreModel(transferActivityOutput);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Asks the core service to delete a transferred document or folder, chosen by
        /// captureObjectId and isFolder, using user credentials; there is no try/catch here, so
        /// exceptions reach the caller without going through ExceptionHandler.
        /// </summary>
        public void ForceDeleteTransferredDocumentOrFolder(SDKModel.LinkedServers.UserCredentials userCredentials,
                                                            string captureObjectId,
                                                            bool isFolder,
                                                            string transferBatchId,
                                                            string jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

            // The credentials are converted to the core model; the empty core credentials object
            // is used only if userCredentials is null.
            CoreSDKModel.LinkedServers.UserCredentials credentials = (userCredentials != null) ? userCredentials.ConvertToCoreModel() : new CoreSDKModel.LinkedServers.UserCredentials();

            // captureObjectId, transferBatchId and jobIdentity are not validated here and go to
            // the core service exactly as received.
            using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
            {
                factory.CreateChannel().ForceDeleteTransferredDocumentOrFolder(credentials, captureObjectId, isFolder, transferBatchId, jobIdentity);
            }
        }
        
        /// <summary>
        /// SendReportingData
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="functionName"></param>
        /// <param name="data"></param>
        public void SendReportingData(string sessionId, string functionName, byte[] data, bool isCompressed)
        {
            try
            {
                // functionName must be non-null and non-empty, so an empty string is rejected here
                // rather than sent to the core service.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("functionName", functionName);
                // data is checked only for null, so a zero-length array passes and is sent as is.
                ArgumentValidator.ValidateForNotNull("data", data);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // isCompressed is passed along with the bytes and not acted on here; this
                    // layer neither compresses nor decompresses data.
                    factory.CreateChannel().SendReportingData(sessionId, functionName, data, isCompressed);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Create Remote Link Server
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="linkedServer"></param>
        /// <returns>AddRemoteLinkedServerId</returns>
        public Sdk.Model.LinkedServers.LinkedServerIdentity AddRemoteLinkedServer(SDKModel.LinkedServers.UserCredentials userCredentials, SDKModel.LinkedServers.LinkedServer linkedServer,
            string linkedServerProductCode, string linkedServerSerialNumber)
        {
            // The SDK identity of the new remote linked server is built from the core identity
            // that AddRemoteLinkedServer returns.
            SDKModel.LinkedServers.LinkedServerIdentity retVal = new SDKModel.LinkedServers.LinkedServerIdentity();
            CoreSDKModel.LinkedServers.LinkedServerIdentity linkedServerIdentity = null;

            try
            {
                // Credentials take the place of a session id for remote operations, so they are
                // required along with the linked server definition.
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The product code and serial number are sent unchecked alongside the
                    // converted credentials and linked server.
                    linkedServerIdentity = factory.CreateChannel().AddRemoteLinkedServer(userCredentials.ConvertToCoreModel(), linkedServer.ConvertToCoreModel(), linkedServerProductCode, linkedServerSerialNumber);
                    retVal.ConvertFromCoreModel(linkedServerIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Update a Remote Linked Server
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="linkedServer"></param>
        public void UpdateRemoteLinkedServer(SDKModel.LinkedServers.UserCredentials userCredentials, SDKModel.LinkedServers.LinkedServer linkedServer, string linkedServerProductCode, string linkedServerSerialNumber)
        {
            try
            {
                // linkedServer is checked before userCredentials here, the reverse of
                // AddRemoteLinkedServer, so when both are null the fault names linkedServer.
                ArgumentValidator.ValidateForNotNull("linkedServer", linkedServer);
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    factory.CreateChannel().UpdateRemoteLinkedServer(userCredentials.ConvertToCoreModel(), linkedServer.ConvertToCoreModel(), linkedServerProductCode, linkedServerSerialNumber);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete a Remote Linked Server
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="linkedServerIdentity"></param>
        public void DeleteRemoteLinkedServer(SDKModel.LinkedServers.UserCredentials userCredentials, SDKModel.LinkedServers.LinkedServerIdentity linkedServerIdentity)
        {
            try
            {
                // Both the credentials and the identity of the remote linked server to delete are
                // required.
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The delete returns nothing, so a successful call shows only as the absence
                    // of a fault.
                    factory.CreateChannel().DeleteRemoteLinkedServer(userCredentials.ConvertToCoreModel(), linkedServerIdentity.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Remote Server Processing - SendReportingData
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="functionName"></param>
        /// <param name="data"></param>
        /// <param name="licenseProductCode"></param>
        /// <param name="licenseDisplaySerialNumber"></param>
        public void SendRemoteReportingData(SDKModel.LinkedServers.UserCredentials userCredentials, string functionName, byte[] data, string licenseProductCode, string licenseDisplaySerialNumber, bool isCompressed)
        {
            try
            {
                // The credentials, functionName and data are checked as in SendReportingData, with
                // the credentials standing in for the session id; an empty functionName is
                // rejected but an empty data array passes.
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("functionName", functionName);
                ArgumentValidator.ValidateForNotNull("data", data);
                
                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The license product code and display serial number are not validated and go
                    // to the core service unchanged, together with isCompressed.
                    factory.CreateChannel().SendRemoteReportingData(userCredentials.ConvertToCoreModel(), functionName, data, licenseProductCode, licenseDisplaySerialNumber, isCompressed);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Check if user has TA or Server Admin privilege
        /// </summary>
        /// <param name="userCredentials"></param>
        public void ValidateCredentials(SDKModel.LinkedServers.UserCredentials userCredentials, bool validateAgainstKTA)
        {
            try
            {
                // Validation is done by the core service; this method returns nothing, so a failed
                // check reaches the caller only as a fault thrown from the catch below.
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // validateAgainstKTA is passed through unchanged to the core
                    // ValidateCredentials call.
                    factory.CreateChannel().ValidateCredentials(userCredentials.ConvertToCoreModel(), validateAgainstKTA);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        
        /// <summary>
        /// Get the processes using user credentials
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="filter"></param>
        /// <returns>ProcessSummaryCollection</returns>
        public ProcessSummaryCollection GetProcesses(SDKModel.LinkedServers.UserCredentials userCredentials,
                                                                            Sdk.Model.Processes.ProcessFilter filter)
        {
            // The credential-based versions create their core result holders up front, but each
            // one is replaced by the value the core call returns.
            ProcessSummaryCollection retVal = new ProcessSummaryCollection();
            CoreSDKModel.Processes.ProcessSummaryCollection returnedProcesses = new CoreSDKModel.Processes.ProcessSummaryCollection();

            try
            { 
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateForNotNull("filter", filter);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The credentials and filter are converted and sent together; the resulting
                    // core collection is converted into retVal before the factory is disposed.
                    returnedProcesses = factory.CreateChannel().GetProcesses(userCredentials.ConvertToCoreModel(), filter.ConvertToCoreModel());
                    retVal.ConvertFromCoreModel(returnedProcesses);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }
        
        /// <summary>
        /// Get the process initializaton from a linked server
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="processIdentity"></param>
        /// <returns>ProcessInitialization</returns>
        public ProcessInitialization GetProcessInitialization(SDKModel.LinkedServers.UserCredentials userCredentials,
                                                            ProcessIdentity processIdentity)
        {
            // Credential-based version of GetProcessInitializationForLinkedServer: there is no
            // linked server identity, only the credentials and the process identity.
            ProcessInitialization retVal = new ProcessInitialization();
            CoreSDKModel.Processes.ProcessInitialization returnedProcessInitialization = new CoreSDKModel.Processes.ProcessInitialization();

            try {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // Both arguments are converted in the call's argument list, and the core
                    // initialization is copied into retVal inside the using block.
                    returnedProcessInitialization = factory.CreateChannel().GetProcessInitialization(userCredentials.ConvertToCoreModel(), processIdentity.ConvertToCoreModel());
                    retVal.ConvertFromCoreModel(returnedProcessInitialization);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Retrieve the categories for a Linked Server using user credemtuals
        /// </summary>
        /// <param name="userCredentials"></param>
        /// <param name="categoryFilter"></param>
        /// <returns>SDKModel.Categories.CategorySummaryCollection</returns>
        public CategorySummaryCollection GetCategories(SDKModel.LinkedServers.UserCredentials userCredentials,
                                                                CategoryFilter categoryFilter)
        {
            // Credential-based version of GetCategoriesForLinkedServer; the core collection
            // created here is replaced by the one the call returns.
            CategorySummaryCollection retVal = new CategorySummaryCollection();
            CoreSDKModel.Categories.CategorySummaryCollection returnedCategories = new CoreSDKModel.Categories.CategorySummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // Filtering happens in the core service; this method only converts the filter
                    // and the credentials on the way in and the categories on the way out.
                    returnedCategories = factory.CreateChannel().GetCategories(userCredentials.ConvertToCoreModel(), categoryFilter.ConvertToCoreModel());
                    retVal.ConvertFromCoreModel(returnedCategories);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Sends one block of binary data to the core service and returns the SDK form of the
        /// TransferBinaryInfo it gives back; no session id or credentials are passed except what
        /// transferBinaryData itself carries.
        /// </summary>
        public TransferBinaryInfo TransferBinary(TransferBinaryData transferBinaryData)
        {
            // The SDK info object is created before the call so it can be filled from the core
            // TransferBinaryInfo once the call returns.
            TransferBinaryInfo retVal = new TransferBinaryInfo();
            CoreSDKModel.LinkedServers.TransferBinaryInfo transferBinaryInfoData = new CoreSDKModel.LinkedServers.TransferBinaryInfo();

            try
            {
                ArgumentValidator.ValidateForNotNull("transferBinaryData", transferBinaryData);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The whole TransferBinaryData is converted to the core model in one step, and
                    // the reply is converted back while the factory is still open.
                    transferBinaryInfoData = factory.CreateChannel().TransferBinary(transferBinaryData.ConvertToCoreModel());
                    retVal.ConvertFromCoreModel(transferBinaryInfoData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Looks up the type of a process on a linked server by processId and returns it wrapped in
        /// an SDK ProcessType object, not as a bare number.
        /// </summary>
        public SDKModel.Processes.ProcessType GetLinkedServerProcessType(string sessionId, SDKModel.LinkedServers.LinkedServerIdentity linkedServerIdentity, string processId)
        {
            // retVal is an SDK object filled from the core enumeration value, so the value
            // returned by the channel is mapped before the client sees it.
            SDKModel.Processes.ProcessType retVal = new SDKModel.Processes.ProcessType();

            try
            {
                ArgumentValidator.ValidateForNotNull("linkedServerIdentity", linkedServerIdentity);

                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // The channel's return value is cast to the core ProcessType enumeration; a
                    // value outside the defined members still casts without error and is passed on
                    // to the conversion.
                    CoreSDKModel.Enumerations.ProcessType processType = (CoreSDKModel.Enumerations.ProcessType)factory.CreateChannel().GetLinkedServerProcessType(sessionId, linkedServerIdentity.ConvertToCoreModel(), processId);
                    // ConvertFromCoreModel maps the core enumeration value into retVal, and this
                    // mapping decides what the client receives.
                    retVal.ConvertFromCoreModel(processType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }


        /// <summary>
        /// Credential-based process type lookup that returns the core service's short value as is,
        /// with no enumeration cast or SDK conversion, unlike GetLinkedServerProcessType.
        /// </summary>
        public short GetProcessType(SDKModel.LinkedServers.UserCredentials userCredentials, string processId)
        {
            // The initial 0 is always replaced by the core result when the call succeeds; on
            // failure the method throws, so 0 is not returned as an error value.
            short retVal = 0;

            try
            {
                ArgumentValidator.ValidateForNotNull("userCredentials", userCredentials);
                
                using (CoreServiceChannelFactory<ILinkedServerService> factory = CoreServicesCommunicator.CreateCoreLinkedServiceChannelFactory())
                {
                    // processId is not validated here and is passed unchanged with the converted
                    // credentials.
                    retVal = factory.CreateChannel().GetProcessType(userCredentials.ConvertToCoreModel(), processId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // The short is returned exactly as the core service sent it; callers must interpret it
            // the same way as the core ProcessType values.
            return retVal;
        }
    }
}
