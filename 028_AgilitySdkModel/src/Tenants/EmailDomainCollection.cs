using System.Runtime.Serialization;
using DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Adds no members of its own. All behaviour is inherited from BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "EmailDomainCollection", Namespace = Constants.NAMESPACE)]
    public class EmailDomainCollection :
        BaseCollection<Sdk.Model.Tenants.EmailDomain, Server.Core.Model.Tenants.EmailDomain>
    {
    }
}
