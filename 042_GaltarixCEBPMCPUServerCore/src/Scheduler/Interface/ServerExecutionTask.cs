namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>The kinds of work the server hands to the extraction process.</summary>
    public enum ServerExecutionTask
    {
        Separation,
        Classification,
        Extraction,
        OnlineLearning,
        PdfGeneration
    }
}
