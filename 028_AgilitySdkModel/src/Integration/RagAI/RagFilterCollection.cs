using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// SDK representation of <see cref="DalsaTix.Core.Model.Integration.RagAI.RagFilter" />. Implements <see cref="BaseCollection{TModel, TCoreModel}"/>.
    /// </summary>
    [CollectionDataContract(Name = "RagFilterCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagFilterCollection : BaseCollection<RagFilter, DalsaTix.Core.Model.Integration.RagAI.RagFilter>
    {
    }
}
