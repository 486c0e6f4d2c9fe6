namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>One set of measurements taken while a task runs.</summary>
    public interface IMetrics
    {
    }
}
