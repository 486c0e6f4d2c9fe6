namespace Galtarix.DORDALIX.DataModel.Common.Process
{
    public class JobHistory
    {
    }

    public class JobHistoryLogItem
    {
    }

    public class SourceType
    {
    }

    public class StatusType
    {
    }

    public class ExportPackage
    {
    }

    public class JobHistoryType
    {
    }

    public class DordalixOperationContext
    {
    }

    public class NotificationWorkItemProcessor
    {
    }

    public class Process
    {
    }

    public class ProcessOptionsXml
    {
    }

    public class ProcessStatus
    {
    }

    public class SyncHistory
    {
    }

    public class SyncHistoryKey
    {
    }
}
