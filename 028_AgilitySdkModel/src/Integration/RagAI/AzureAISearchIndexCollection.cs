using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// SDK representation of <see cref="DalsaTix.Core.Model.Integration.RagAI.AzureAISearchIndex" />. Implements <see cref="BaseCollection{TModel, TCoreModel}"/>.
    /// </summary>
    [CollectionDataContract(Name = "AzureAISearchIndexCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureAISearchIndexCollection : BaseCollection<AzureAISearchIndex, DalsaTix.Core.Model.Integration.RagAI.AzureAISearchIndex>
    {
    }
}
