namespace Agility.Sdk.Model.Interfaces.Services
{
    using Agility.Sdk.Model.CaseProcesses;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.LinkedServers;
    using Agility.Sdk.Model.Processes;
    using DalsaTix.Integration.Common.ErrorHandling;
    using System.ServiceModel;

    /// <summary>
    /// the service to use with linked server
    /// </summary>
    [ServiceContract(Name = "ILinkedServerService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public interface ILinkedServerService
    {
        /// <summary>
        /// Add a linked server
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="linkedServer">the linked server</param>
        /// <returns>the linked server identfiers</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServerIdentity AddLinkedServer(string sessionId, LinkedServer linkedServer);

        /// <summary>
        /// Gets the linked servers
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <returns>the linked servers</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServerIdentityCollection GetLinkedServers(string sessionId);

        /// <summary>
        /// updates the linked server
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="linkedServer">the linked server</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLinkedServer(string sessionId, LinkedServer linkedServer);

        /// <summary>
        /// Deletes the linked server
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="linkedServerIdentity">the linked server to delete</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity);

        /// <summary>
        /// Gets the linked server
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="linkedServerIdentity">the linked server to get</param>
        /// <returns>the linked server</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServer GetLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity);

        /// <summary>
        /// Gets the categories for this link server
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="linkedServerIdentity">the link server identity</param>
        /// <param name="categoryFilter">the category filter</param>
        /// <returns>the categories</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection GetCategoriesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, CategoryFilter categoryFilter);

        /// <summary>
        /// Gets the processes for this link server
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="linkedServerIdentity">the link server identity</param>
        /// <param name="filter">the process filter</param>
        /// <returns>the processes</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetProcessesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessFilter filter);

        /// <summary>
        /// GetProcessInitialization
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="linkedServerIdentity">the linked server</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>the process initialization</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitializationForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Executes the transfer activity locally or on a remote linked server
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="linkedServerIdentity">the remote linked server</param>
        /// <param name="folderId">the folder identifier</param>
        /// <param name="documentId">the document activity</param>
        /// <param name="documentsReceivedProcess">the documents received process</param>
        /// <param name="jobType">the job type</param>
        /// <param name="caseJobIdentity">the case job data if this is a case job</param>
        /// <param name="documentsReceivedProcessInputs">the document process inputs</param>
        /// <param name="failOnError">whether to fail on an error</param>
        /// <param name="transferBatchId">the transfer batch id</param>
        /// <returns>the job identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExecuteTransferActivity(string sessionId, LinkedServerIdentity linkedServerIdentity, string folderId, string documentId, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs, bool failOnError, string transferBatchId);

        /// <summary>
        /// Executes the transfer activity locally or on a remote linked server
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="linkedServerIdentity">the remote linked server</param>
        /// <param name="folderId">the folder identifier</param>
        /// <param name="documentId">the document activity</param>
        /// <param name="documentsReceivedProcess">the documents received process</param>
        /// <param name="jobType">the job type</param>
        /// <param name="caseJobIdentity">the case job data if this is a case job</param>
        /// <param name="documentsReceivedProcessInputs">the document process inputs</param>
        /// <param name="failOnError">whether to fail on an error</param>
        /// <param name="transferBatchId">the transfer batch id</param>
        /// <returns>the job identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TransferActivityOutput ExecuteTransferActivity2(string sessionId, LinkedServerIdentity linkedServerIdentity, string folderId, string documentId, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs, bool failOnError, string transferBatchId);

        /// <summary>
        /// Transfers the document remotely
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="transformationInfo">the document transformation info</param>
        /// <param name="documentsReceivedProcess">the process to execute</param>
        /// <param name="jobType">the job type</param>
        /// <param name="caseJobIdentity">the case job data if this is a case job</param>
        /// <param name="documentsReceivedProcessInputs">the parent input parameters</param>
        /// <param name="transferBatchId">the transfer batch indentity</param>
        /// <param name="linkedServerProductCode">the link server product code</param>
        /// <param name="linkedServerSerialNumber">the link server serial number</param>
        /// <param name="jobIdentity">the job identity passed in from other server</param>
        /// <param name="isWindowsAuthenticationRequired">whether this operation requires windows authentication</param>
        /// <param name="isFolder">transferring a folder true or a document false</param>
        /// <returns>the job identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobIdentity TransferDocumentOrFolder(UserCredentials userCredentials, TransformationInfo transformationInfo, ProcessIdentity documentsReceivedProcess, short jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs, string transferBatchId, string linkedServerProductCode, string linkedServerSerialNumber, string jobIdentity, bool isWindowsAuthenticationRequired, bool isFolder);

        /// <summary>
        /// Force deletes the transfeered document or folder.
        /// </summary>
        /// <param name="userCredentials">the user credentials.</param>
        /// <param name="captureObjectId">the capture object id.</param>
        /// <param name="isFolder">is it a folder.</param>
        /// <param name="transferBatchId">the transfer batch identity.</param>
        /// <param name="jobIdentity">the job identity passed in from other server.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceDeleteTransferredDocumentOrFolder(UserCredentials userCredentials, string captureObjectId, bool isFolder, string transferBatchId, string jobIdentity);

        /// <summary>
        /// Send Reporting Data
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="functionName">name of function</param>
        /// <param name="data">the data to be sent up to Agility</param>
        /// <param name="isCompressed">is the data compressed</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SendReportingData(string sessionId, string functionName, byte[] data, bool isCompressed);

        /// <summary>
        /// Add a remote linked server
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="linkedServer">the server to add</param>
        /// <param name="linkedServerProductCode">the link server product code</param>
        /// <param name="linkedServerSerialNumber">the display linked server serial number</param>
        /// <returns>the link server dentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LinkedServerIdentity AddRemoteLinkedServer(UserCredentials userCredentials, LinkedServer linkedServer, string linkedServerProductCode, string linkedServerSerialNumber);

        /// <summary>
        /// Update a remote linked server
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="linkedServer">the server to update</param>
        /// <param name="linkedServerProductCode">the link server product code</param>
        /// <param name="linkedServerSerialNumber">the display linked server serial number</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateRemoteLinkedServer(UserCredentials userCredentials, LinkedServer linkedServer, string linkedServerProductCode, string linkedServerSerialNumber);

        /// <summary>
        /// Deletes the remote linked server
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="linkedServerIdentity">the linked serve to delete</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRemoteLinkedServer(UserCredentials userCredentials, LinkedServerIdentity linkedServerIdentity);

        /// <summary>
        /// ValidateCredentials
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="validateAgainstKTA">to validate against the KTA</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "KTA", Justification = "required")]
        void ValidateCredentials(UserCredentials userCredentials, bool validateAgainstKTA);

        /// <summary>
        /// Gets the processes
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="filter">the filter</param>
        /// <returns>the process summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetProcesses(UserCredentials userCredentials, ProcessFilter filter);

        /// <summary>
        /// GetProcessInitialization
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>the process initialization</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitialization(UserCredentials userCredentials, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the categories
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="categoryFilter">the category filter</param>
        /// <returns>the categories</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CategorySummaryCollection GetCategories(UserCredentials userCredentials, CategoryFilter categoryFilter);

        /// <summary>
        /// SendRemoteReportingData
        /// </summary>
        /// <param name="userCredentials">Logged on user credentials</param>
        /// <param name="functionName">name of function</param>
        /// <param name="data">the data to be sent up to Agility</param>
        /// <param name="licenseProductCode">the license product code</param>
        /// <param name="licenseDisplaySerialNumber">the license display serial number</param>
        /// <param name="isCompressed">is the data compressed</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SendRemoteReportingData(UserCredentials userCredentials, string functionName, byte[] data, string licenseProductCode, string licenseDisplaySerialNumber, bool isCompressed);

        /// <summary>
        /// transfer binary.
        /// </summary>
        /// <param name="transferBinaryData">the transfer binary data.</param>
        /// <returns>the transfer binary info.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TransferBinaryInfo TransferBinary(TransferBinaryData transferBinaryData);

        /// <summary>
        /// Gets the process type
        /// </summary>
        /// <param name="userCredentials">the user credentials</param>
        /// <param name="processId">the process id</param>
        /// <returns>the process type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetProcessType(UserCredentials userCredentials, string processId);

        /// <summary>
        /// Gets the linked server process type
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="linkedServerIdentity">the link server</param>
        /// <param name="processId">the process identifier</param>
        /// <returns>the process type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessType GetLinkedServerProcessType(string sessionId, LinkedServerIdentity linkedServerIdentity, string processId);
    }
}
