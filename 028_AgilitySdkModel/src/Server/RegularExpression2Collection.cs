/*
 * Service-contract list of RegularExpression2 entries, tied by BaseCollection's type arguments to
 * the core-model RegularExpression.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RegularExpression2Collection")]
    public class RegularExpression2Collection : BaseCollection<RegularExpression2, DalsaTix.Core.Model.Server.RegularExpression>
    {
    }
}
