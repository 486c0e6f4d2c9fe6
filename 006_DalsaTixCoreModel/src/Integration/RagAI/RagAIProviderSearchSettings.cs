/*
 * Data contract wrapping the Azure AI provider search settings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagAIProviderSearchSettings
    {
        #region Properties

        [DataMember]
        public AzureRagAIProviderSearchSettings AzureRagAIProviderSearchSettings { get; set; }

        #endregion
    }
}
