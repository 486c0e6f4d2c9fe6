namespace Galtarix.DORDALIX.DataModel.WCF.Synchronization
{
    public class FileIdentifierWrapper
    {
    }

    public class FileInformation
    {
    }

    public class GetChangesParameters
    {
    }

    public class RemoteFile
    {
    }

    public class RemoteJobRequest
    {
    }

    public class RemoteJobResponse
    {
    }

    public class ServerInformationRequest
    {
    }

    public class ServerInformationResponse
    {
    }

    public class SyncBatchParameters
    {
    }

    public class SyncFileResponse
    {
    }

    public class VerifyOrphanTransactionRequest
    {
    }

    public class VerifyOrphanTransactionResponse
    {
    }

    public class WebSyncFaultException
    {
    }
}
