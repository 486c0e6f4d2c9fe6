using System.Runtime.Serialization;


using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Security
{
    /// <summary>
    /// This class represents a collection of implemented security tokens.
    /// </summary>
    [CollectionDataContract(
        Name = "SecurityTokenCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
    )]
    public class SecurityTokenCollection
        : BaseCollection<Agility.Sdk.Model.Security.SecurityToken, DalsaTix.Core.Model.Security.SecurityToken>
    {
    }
}
