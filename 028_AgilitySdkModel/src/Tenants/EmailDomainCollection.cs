/*
 * A collection contract of SDK EmailDomain items that adds no members. BaseCollection supplies its
 * behavior, including conversion to core EmailDomain items.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [CollectionDataContract(Name = "EmailDomainCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EmailDomainCollection :
        BaseCollection<Sdk.Model.Tenants.EmailDomain, DalsaTix.Core.Model.Tenants.EmailDomain>
    {
    }
}
