using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility Ldap Resource Collection
    /// </summary>
    [CollectionDataContract(Name="LdapResourceCollection", Namespace=Constants.SERVICES_NAMESPACE)]
    public class LdapResourceCollection : List<LdapResource>
    {
    }
}
