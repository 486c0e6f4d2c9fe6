using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Authentication
{
    /// <summary>
    /// Serializable set of sign-in providers, together with a default sign-in URL and the binding
    /// to use for it.
    /// </summary>
    [DataContract]
    public class AuthenticationProvidersForSignIn2
    {
        #region Constructors

        /// <summary>
        /// Creates and initializes an instance of the <see cref="AuthenticationProvidersForSignIn2"/> class.
        /// </summary>
        public AuthenticationProvidersForSignIn2()
        {
            Initialize();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The collection of authentication providers.
        /// </summary>
        [DataMember]
        public AuthenticationProviderSummaryCollection AuthenticationProviderSummaryCollection { get; set; }

        /// <summary>
        /// The default sign-in URL for the application.
        /// </summary>
        [DataMember]
        public SignInUrl DefaultSignInUrl { get; set; }

        /// <summary>
        /// The default binding to use for Sign-In.
        /// Defaults to HttpRedirect.
        /// </summary>
        [DataMember]
        public SAMLBindingType DefaultSignInBindingType { get; set; }

        #endregion Properties

        #region Private methods.

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
            this.AuthenticationProviderSummaryCollection = new AuthenticationProviderSummaryCollection();

            // The binding is set explicitly because the enum's zero value need not be
            // HttpRedirect. DefaultSignInUrl is not set and stays null unless supplied.
            DefaultSignInBindingType = SAMLBindingType.HttpRedirect;
        }

        /// <summary>
        /// The on serializing method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// The readonly initializer method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so data without DefaultSignInBindingType still
            // yields HttpRedirect and a non-null provider collection. Values present in the data
            // replace both.
            Initialize();
        }

        #endregion
    }
}
