namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A collection of AI providers
    /// </summary>
    [CollectionDataContract]
    public class AIProviderSummaryCollection : BaseCollection<AIProviderSummary>
    {
    }
}
