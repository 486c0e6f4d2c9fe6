// Stand-in for Microsoft Sync Framework (not served by any registry): the members the DORDALIX contracts use.
namespace Microsoft.Synchronization.Data
{
    public class DbSyncContext
    {
    }

    public class DbSyncScopeDescription
    {
    }

    public class SyncSchema
    {
    }
}
