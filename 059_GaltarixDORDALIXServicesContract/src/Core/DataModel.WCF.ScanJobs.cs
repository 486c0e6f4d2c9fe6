namespace Galtarix.DORDALIX.DataModel.WCF.ScanJobs
{
    public class GetJobHistoryLogsRequest
    {
    }

    public class ScanPageRequest
    {
    }

    public class ScanPageResponse
    {
    }

    public class StartTransactionRequest
    {
    }

    public class StartTransactionResponse
    {
    }

    public class EndTransactionRequest
    {
    }

    public class EndTransactionResponse
    {
    }
}
