using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// This component is used to handle <see cref="ImportConnection"/> objects.
    /// </summary>
    [ServiceContract]
    public interface IImportIntegrationService
    {
        /// <summary>
        /// This operation add a new <see cref="ImportConnection"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importConnection">The <see cref="ImportConnection"/>.</param>
        /// <returns>The <see cref="ImportConnectionIdentity"/> of the added <see cref="ImportConnection"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportConnectionIdentity AddImportConnection(string sessionId, ImportConnection importConnection);

        /// <summary>
        /// This operation updates an existing <see cref="ImportConnection"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importConnection">The <see cref="ImportConnection"/>.</param>
        /// <param name="overwrite">If set to <c>true</c> the password for LDAP can be overwritten.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateImportConnection(string sessionId, ImportConnection importConnection, bool overwrite);

        /// <summary>
        /// This operation tests the information given in an <see cref="ImportConnection"/>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importConnection">The <see cref="ImportConnection"/>.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestImportConnection(string sessionId, ImportConnection importConnection);

        /// <summary>
        /// This operation retrieves an <see cref="ImportConnection"/>.
        /// May contain Utf8 characters in the importConnectionIdentityName parameter.
        /// In JSON Strings must to Utf8 encoded.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="identity">The <see cref="ImportConnectionIdentity"/>.</param>
        /// <param name="maskPassword">if set to <c>true</c> the password related to the import connection will be masked.</param>
        /// <returns>The <see cref="ImportConnection"/>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportConnection GetImportConnection(string sessionId, ImportConnectionIdentity identity, bool maskPassword = true);

        /// <summary>
        /// This operation retrieves the Fax users from an Import Fax Server.
        /// May contain Utf8 characters in the importSourceIdentityName parameter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importFaxServer">The <see cref="ImportFaxServer"/>.</param>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <param name="importSourceIdentity">The <see cref="ImportSourceIdentity"/>.</param>
        /// <returns>
        /// The <see cref="FaxUserCollection"/>.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FaxUserCollection GetFaxUsers(string sessionId, ImportFaxServer importFaxServer, ImportSourceIdentity importSourceIdentity, ImportConnectionIdentity importConnectionIdentity);

        /// <summary>
        /// This operation tests the mailbox access according the specified parameters in the <c>ImportSource</c>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importSource">The import source.</param>
        /// <param name="importConnectionSummary">The import connection summary information.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestMailbox(string sessionId, ImportSource importSource, ImportConnectionSummary importConnectionSummary);

        /// <summary>
        /// This operation tests the archive path access according the specified parameters in the <c>ImportSource</c>.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="archivePath">The archive path.</param>
        /// <param name="importConnectionSummary">The import connection summary information.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestArchivePath(string sessionId, string archivePath, ImportConnectionSummary importConnectionSummary);

        /// <summary>
        /// This operation tests the <see cref="ImportMessageConnector"/>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importMessageConnector">The import message connector.</param>
        /// <param name="connectionMode">The mode of the connection that is being tested</param>
        /// <param name="validateSessionId">if set to <c>true</c> then SessionId will be validated.</param>
        /// <param name="shouldNotLogConnectivityIssues">if set to <c>true</c> a failed test is not logged.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector, ImportConnectorConnectionMode connectionMode, bool validateSessionId = true, bool shouldNotLogConnectivityIssues = false);
    }
}
