/*
 * Packages the available provider identities together with a default sign-in URL. Initialize runs
 * from the constructor and before deserialization, so the collection is empty instead of null,
 * while DefaultSignInUrl stays null until it is set or supplied.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class AuthenticationProvidersForSignIn
    {
        #region === [ Constructors/Destructors ] =========================================

        public AuthenticationProvidersForSignIn()
        {
            Initialize();
        }

        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public AuthenticationProviderIdentityCollection AuthenticationProviderIdentityCollection { get; set; }

        [DataMember]
        public SignInUrl DefaultSignInUrl { get; set; }

        private void Initialize()
        {
            AuthenticationProviderIdentityCollection = new AuthenticationProviderIdentityCollection();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This hook is needed because DataContractSerializer does not call the constructor.
            Initialize();
        }

        #endregion
    }
}
