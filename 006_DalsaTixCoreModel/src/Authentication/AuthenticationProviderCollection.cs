/*
 * Holds authentication providers and finds one by its identity Id.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    /// <summary>
    /// The lookup scans the providers in order and returns the first one whose Identity.Id equals
    /// the given id exactly, with case counted. It returns null when nothing matches.
    /// </summary>
    [CollectionDataContract]
    public class AuthenticationProviderCollection : BaseCollection<AuthenticationProvider>
    {
        /// <summary>
        /// Gets the authentication provider.
        /// </summary>
        /// <param name="authenticationProviderId">The authentication provider id.</param>
        /// <returns>Authentication provider</returns>
        public AuthenticationProvider GetAuthenticationProvider(string authenticationProviderId)
        {
            foreach (AuthenticationProvider provider in this)
            {
                if (provider.Identity.Id == authenticationProviderId)
                {
                    return provider;
                }
            }

            return null;
        }
    }
}
