/*
 * Declares a SOAP contract for relational synchronization built on Microsoft Sync Framework types.
 * It covers knowledge exchange, batched change retrieval and application, batch file transfer and
 * scope description. SessionMode.Required means calls on one channel share a session.
 */
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using System.ServiceModel;

namespace Galtarix.DORDALIX.Services.Contracts.Synchronization
{
    /// <summary>
    /// These known types let the listed classes be serialized where a parameter is typed more
    /// loosely, such as object changeData.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required),
    ServiceKnownType(typeof(GetChangesParameters)),
    ServiceKnownType(typeof(SyncIdFormatGroup)),
    ServiceKnownType(typeof(DbSyncContext)),
    ServiceKnownType(typeof(SyncSchema)),
    ServiceKnownType(typeof(WebSyncFaultException)),
   ServiceKnownType(typeof(SyncBatchParameters))]
    public interface IRelationalSyncContract
    {
        /// <summary>
        /// IsInitiating defaults to true, so any operation may open the session, not only
        /// Initialize.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        void Initialize(string scopeName, string userID);

        [OperationContract]
        void BeginSession(SyncProviderPosition position);

        [OperationContract]
        void EnsureScopeExists(string scopeName, string userID);

        [OperationContract]
        SyncBatchParameters GetKnowledge();

        [OperationContract]
        GetChangesParameters GetChanges(uint batchSize, SyncKnowledge destinationKnowledge);

        [OperationContract]
        SyncSessionStatistics ApplyChanges(ConflictResolutionPolicy resolutionPolicy, ChangeBatch sourceChanges, object changeData);

        [OperationContract]
        bool HasUploadedBatchFile(string batchFileid, string remotePeerId);

        [OperationContract]
        void UploadBatchFile(string batchFileid, byte[] batchFile, string remotePeerId);

        [OperationContract]
        byte[] DownloadBatchFile(string batchFileId);

        [OperationContract]
        void EndSession();

        /// <summary>
        /// IsTerminating closes the session once Cleanup returns, and any later call on that
        /// channel fails.
        /// </summary>
        [OperationContract(IsTerminating = true)]
        void Cleanup();

        /// <summary>
        /// Only this operation declares WebSyncFaultException as a typed fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(WebSyncFaultException))]
        DbSyncScopeDescription GetScopeDescription(string scopeName);
    }
}
