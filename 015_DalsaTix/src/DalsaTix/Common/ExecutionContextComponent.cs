namespace DalsaTix.Common
{
    /// <summary>
    /// The component a thread's validation runs for (kept in
    /// TenantWorkerSettings.ValidationExecutionContextComponent).
    /// </summary>
    public enum ExecutionContextComponent : short
    {
        CPUServer,
    }
}
