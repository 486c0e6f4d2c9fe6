/*
 * Service-contract list of RegularExpressionIdentity entries, tied by BaseCollection's type
 * arguments to the core-model RegularExpressionIdentity.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RegularExpressionIdentityCollection")]
    public class RegularExpressionIdentityCollection : BaseCollection<RegularExpressionIdentity, DalsaTix.Core.Model.Server.RegularExpressionIdentity>
    {
    }
}
