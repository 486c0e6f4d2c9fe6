using System.ServiceModel;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;

namespace DalsaTix.Core.Model.Interfaces.Services {
    /// <summary>
    /// Linked Server Service Interface
    /// </summary>
    [ServiceContract]
    public interface ILinkedServerService {
        #region Linked server record operations
        /// <summary>
        /// Add a linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServer">The linked server.</param>
        /// <returns>The linked server identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServerIdentity AddLinkedServer(string sessionId, LinkedServer linkedServer);

        /// <summary>
        /// Adds a Linked Server on the remote server
        /// </summary>
        /// <param name="userCredentials">Remote server user credentials</param>
        /// <param name="linkedServer">Linked server</param>
        /// <param name="linkedServerProductCode">Remote linked server product code</param>
        /// <param name="linkedServerSerialNumber">Remote linked server serial number</param>
        /// <returns>Linked server identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServerIdentity AddRemoteLinkedServer(UserCredentials userCredentials, LinkedServer linkedServer, string linkedServerProductCode, string linkedServerSerialNumber);

        /// <summary>
        /// Get the linked server collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Collection of linked server identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServerIdentityCollection GetLinkedServers(string sessionId);

        /// <summary>
        /// Update a linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServer">The linked server.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLinkedServer(string sessionId, LinkedServer linkedServer);

        /// <summary>
        /// Updates the Linked Server on the remote server
        /// </summary>
        /// <param name="userCredentials">Remote server user credentials</param>
        /// <param name="linkedServer">Linked server</param>
        /// <param name="linkedServerProductCode">Remote linked server product code</param>
        /// <param name="linkedServerSerialNumber">Remote linked server serial number</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateRemoteLinkedServer(UserCredentials userCredentials, LinkedServer linkedServer, string linkedServerProductCode, string linkedServerSerialNumber);

        /// <summary>
        /// Delete a linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity);

        /// <summary>
        /// Delete a remote linked server on the remote server.
        /// </summary>
        /// <param name="userCredentials">Remote server user credentials</param>
        /// <param name="linkedServerIdentity">Remote linked server identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRemoteLinkedServer(UserCredentials userCredentials, LinkedServerIdentity linkedServerIdentity);

        /// <summary>
        /// Get a linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <returns>The linked server.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServer GetLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity);

        #endregion

        #region Categories
        /// <summary>
        /// Retrieve a collection of categories.
        /// </summary>
        /// <param name="userCredentials">User credentials for authorization and tenant identity.</param>
        /// <param name="categoryFilter">The category filter.</param>
        /// <returns>Category summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection GetCategories(UserCredentials userCredentials, CategoryFilter categoryFilter);

        /// <summary>
        /// Retrieve a collection of categories for a linked server.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="categoryFilter">The category filter.</param>
        /// <returns>Category summary collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection GetCategoriesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, CategoryFilter categoryFilter);
        #endregion

        #region Processes

        /// <summary>
        /// Gets the processes for linked server.
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="filter">The process filter.</param>
        /// <returns>Process collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetProcessesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessFilter filter);

        /// <summary>
        /// Gets the processes.
        /// </summary>
        /// <param name="userCredentials">User credentials for authorization and tenant identity.</param>
        /// <param name="filter">The process filter.</param>
        /// <returns>Process collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetProcesses(UserCredentials userCredentials, ProcessFilter filter);

        /// <summary>
        /// Interrogate a process.
        /// </summary>
        /// <param name="sessionId">The user session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Process.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitializationForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Interrogate a process on the remote server.
        /// </summary>
        /// <param name="userCredentials">User credentials for authorization and tenant identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Process initialization.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitialization(UserCredentials userCredentials, ProcessIdentity processIdentity);

        #endregion

        #region Document transfer

        /// <summary>
        /// Interrogate the remote server for the document and transfer the object and binaries to another TaldeRo system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="documentsReceivedProcess">The process to send it to.</param>
        /// <param name="jobType">The type of job that is being run.</param>
        /// <param name="caseJobIdentity">The identity of the case that the job is to run against.</param>
        /// <param name="documentsReceivedProcessInputs">The inputs to the process being transferred.</param>
        /// <param name="failOnError">Whether the transfer should fail if any errors detected.</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <returns>The transfer activity output.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TransferActivityOutput ExecuteTransferActivity(string sessionId, LinkedServerIdentity linkedServerIdentity, string folderId, string documentId, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity,
            ProcessInitialization documentsReceivedProcessInputs, bool failOnError, string transferBatchId);

        /// <summary>
        /// Transfer Document or Folder
        /// </summary>
        /// <param name="userCredentials">User credentials for authorization and tenant identity.</param>
        /// <param name="transformationInfo">Transformation Information</param>
        /// <param name="documentsReceivedProcess">The process to send it to.</param>
        /// <param name="jobType">The type of job that is being run.</param>
        /// <param name="caseJobIdentity">The identity of the case that the job is to run against.</param>
        /// <param name="documentsReceivedProcessInputs">The inputs to the process being transferred.</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <param name="linkedServerProductCode">The product code for the linked server when transferring a document.</param>
        /// <param name="linkedServerSerialNumber">The serial number for the linked server when transferring a document.</param>
        /// <param name="jobIdentity">If the job identity is null, we will create a new Job Identity, otherwise, we will use this.</param>
        /// <param name="isWindowsAuthenticationRequired">Whether windows authentication is required to transfer to the remote.</param>
        /// <param name="isFolder">Whether the transfer is a folder.</param>
        /// <returns>Job identity, else an exception thrown.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity TransferDocumentOrFolder(UserCredentials userCredentials, TransformationInfo transformationInfo, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs,
                string transferBatchId, string linkedServerProductCode, string linkedServerSerialNumber, string jobIdentity, bool isWindowsAuthenticationRequired, bool isFolder);

        /// <summary>
        /// Delete captured object from the remote server.
        /// </summary>
        /// <param name="userCredentials">The linked server identity.</param>
        /// <param name="captureObjectId">The document or folder id.</param>
        /// <param name="isFolder">Is this a folder that is being deleted.</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceDeleteTransferredDocumentOrFolder(UserCredentials userCredentials, string captureObjectId, bool isFolder, string transferBatchId, string jobIdentity);

        /// <summary>
        /// Transfers the binary data.
        /// </summary>
        /// <param name="transferBinaryData">The transfer binary data.</param>
        /// <returns>Transfer binary information.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TransferBinaryInfo TransferBinary(TransferBinaryData transferBinaryData);

        /// <summary>
        /// Transfer Document
        /// </summary>
        /// <param name="userCredentials">User credentials for authorization and tenant identity.</param>
        /// <param name="docInfo">Document transformation information.</param>
        /// <param name="documentsReceivedProcess">The process to send it to.</param>
        /// <param name="jobType">The type of job that is being run.</param>
        /// <param name="caseJobIdentity">The identity of the case that the job is to run against.</param>
        /// <param name="documentsReceivedProcessInputs">The inputs to the process being transferred.</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <param name="linkedServerProductCode">The product code for the linked server when transferring a document.</param>
        /// <param name="linkedServerSerialNumber">The serial number for the linked server when transferring a document.</param>
        /// <param name="jobId">If the job identity is null, we will create a new Job Identity, otherwise, we will use this.</param>
        /// <param name="isWindowsAuthenticationRequired">Whether windows authentication is required to transfer to the remote.</param>
        /// <returns>The job identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity TransferDocument(UserCredentials userCredentials, TransformationInformation docInfo, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs,
            string transferBatchId, string linkedServerProductCode, string linkedServerSerialNumber, string jobId, bool isWindowsAuthenticationRequired);

        /// <summary>
        /// Transfer Folder
        /// </summary>
        /// <param name="userCredentials">User credentials for authorization and tenant identity.</param>
        /// <param name="folderInfo">Folder transformation information.</param>
        /// <param name="documentsReceivedProcess">The process to send it to.</param>
        /// <param name="jobType">The type of job that is being run.</param>
        /// <param name="caseJobIdentity">The identity of the case that the job is to run against.</param>
        /// <param name="documentsReceivedProcessInputs">The inputs to the process being transferred.</param>
        /// <param name="transferBatchId">The transfer batch id.</param>
        /// <param name="linkedServerProductCode">The product code for the linked server when transferring a document.</param>
        /// <param name="linkedServerSerialNumber">The serial number for the linked server when transferring a document.</param>
        /// <param name="jobId">If the job identity is null, we will create a new Job Identity, otherwise, we will use this.</param>
        /// <param name="isWindowsAuthenticationRequired">Whether windows authentication is required to transfer to the remote.</param>
        /// <returns>The job identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity TransferFolder(UserCredentials userCredentials, TransformationInformation folderInfo, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs,
            string transferBatchId, string linkedServerProductCode, string linkedServerSerialNumber, string jobId, bool isWindowsAuthenticationRequired);
        #endregion

        #region Product license retrieval
        /// <summary>
        /// Retrieve the product license settings from a remote system, including the user/site constraints
        /// </summary>
        /// <param name="userCredentials">Remote server user credentials</param>
        /// <returns>Remote system's product license settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseSettings GetRemoteProductLicense(UserCredentials userCredentials);
        #endregion Product license retrieval

        #region Send Data to Reporting Database

        /// <summary>
        /// Sends the reporting data.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="data">The data to send.</param>
        /// <param name="isCompressed">Is the data compressed.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SendReportingData(string sessionId, string functionName, byte[] data, bool isCompressed);

        /// <summary>
        /// Sends reporting data to a remote server.
        /// </summary>
        /// <param name="userCredentials">The remote server user credentials.</param>
        /// <param name="functionName">The function name.</param>
        /// <param name="data">The data is to be sent to the remote server.</param>
        /// <param name="licenseProductCode">The remote server license product code.</param>
        /// <param name="licenseDisplaySerialNumber">The remote server license display serial number.</param>
        /// <param name="isCompressed">Whether the data is compressed or not.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SendRemoteReportingData(UserCredentials userCredentials, string functionName, byte[] data, string licenseProductCode, string licenseDisplaySerialNumber, bool isCompressed);

        /// <summary>
        /// Gets the linked server for sending report data.
        /// </summary>
        /// <returns>Linked Server.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        LinkedServer GetLinkedServerForSendingReportData();
        #endregion

        #region Validate Credentials

        /// <summary>
        /// Validates the credentials.
        /// </summary>
        /// <param name="userCredentials">The remote user credentials.</param>
        /// <param name="validateAgainstKTA">Whether the KTA credentials need to be validated against.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ValidateCredentials(UserCredentials userCredentials, bool validateAgainstKTA);

        #endregion

        #region Type Retrieval
        /// <summary>
        /// Get Process Type
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="linkedServerIdentity">The linked server identity.</param>
        /// <param name="processId">The process id.</param>
        /// <returns>The linked server process type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetLinkedServerProcessType(string sessionId, LinkedServerIdentity linkedServerIdentity, string processId);

        /// <summary>
        /// Get Process Type
        /// </summary>
        /// <param name="userCredentials">The user credentials</param>
        /// <param name="processId">The process id.</param>
        /// <returns>The process type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetProcessType(UserCredentials userCredentials, string processId);
        #endregion
    }
}
