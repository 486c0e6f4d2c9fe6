namespace Galtarix.TA.Logging
{
    /// <summary>
    /// Tells the trace sources and listeners which tenant and environment the current work
    /// belongs to; the host hands one in through TraceLogSources and
    /// CustomTextWriterTraceListener.
    /// </summary>
    public interface ITenantDetailsRetriever
    {
        string GetTenantCode();

        string GetEnvironmentName();
    }
}
