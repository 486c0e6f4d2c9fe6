using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility Ldap Resource Collection
    /// </summary>
    [CollectionDataContract(Name="LdapResourceCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class LdapResourceCollection : List<LdapResource>
    {
    }
}
