// Stand-in for Microsoft Sync Framework (not served by any registry): the members the DORDALIX contracts use.
namespace Microsoft.Synchronization
{
    public class ChangeBatch
    {
    }

    public class ConflictResolutionPolicy
    {
    }

    public class SyncIdFormatGroup
    {
    }

    public class SyncKnowledge
    {
    }

    public class SyncProviderPosition
    {
    }

    public class SyncSessionStatistics
    {
    }
}
