/*
 * Declares four void SOAP operations: three take a user identity string to add, remove or
 * sync-and-wait, and Sync takes no argument.
 */
using System.ServiceModel;

namespace Galtarix.DORDALIX.Services.Contracts.Synchronization
{
    [ServiceContract]
    public interface ILocalSyncService
    {
        [OperationContract]
        void AddUser(string userIdentity);

        [OperationContract]
        void RemoveUser(string userIdentity);

        [OperationContract]
        void SyncAndWait(string userIdentity);

        [OperationContract]
        void Sync();
    }
}
