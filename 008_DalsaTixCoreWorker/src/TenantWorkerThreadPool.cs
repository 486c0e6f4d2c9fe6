namespace DalsaTix.Core.Worker
{
    /// <summary>
    /// What the tenant management worker threads are handed beside their task (the data2 of
    /// ProcessTenantWorkerTaskThread.SetData).
    /// </summary>
    public class TenantWorkerThreadPool
    {
    }
}
