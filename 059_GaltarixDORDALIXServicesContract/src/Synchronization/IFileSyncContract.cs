/*
 * Declares SOAP file synchronization: the client sends its FileInformation list and gets a
 * SyncFileResponse, then moves single files as RemoteFile messages.
 */
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using System.Collections.Generic;
using System.ServiceModel;

namespace Galtarix.DORDALIX.Services.Contracts.Synchronization
{
    [ServiceContract]
    public interface IFileSyncContract
    {
        [OperationContract]
        SyncFileResponse GetFileChanges(List<FileInformation> clientFiles);

        [OperationContract]
        void UploadFile(RemoteFile file);

        [OperationContract]
        RemoteFile DownloadFile(FileIdentifierWrapper fileIndentifier);
    }
}
