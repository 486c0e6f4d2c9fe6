/*
 * A serializable collection of authentication provider identities.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [CollectionDataContract]
    public class AuthenticationProviderIdentityCollection : BaseCollection<AuthenticationProviderIdentity>
    {
    }
}
