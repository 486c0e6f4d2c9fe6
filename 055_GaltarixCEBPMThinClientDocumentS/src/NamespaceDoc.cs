namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    // namespace documentation for intellisense
    // ReSharper disable once ClassNeverInstantiated.Global
    /// <summary>
    /// Provides complete document automation capabilities that enables mass client configurations and deployments.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
