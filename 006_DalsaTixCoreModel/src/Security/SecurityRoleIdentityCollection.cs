/*
 * Serializable collection data contract holding security role identities, built on the base
 * collection.
 */
namespace DalsaTix.Core.Model.Security
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class SecurityRoleIdentityCollection : BaseCollection<SecurityRoleIdentity>
    {
    }
}
