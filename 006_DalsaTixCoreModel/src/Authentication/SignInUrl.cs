using System.Runtime.Serialization;

using DalsaTix.Core.Model.Authentication.Saml;

namespace DalsaTix.Core.Model.Authentication
{
    /// <summary>
    /// Serializable pairing of a sign-in URL with the SAML relay state that goes with it.
    /// </summary>
    [DataContract]
    public class SignInUrl
    {
        #region Constructors

        /// <summary>
        /// Creates and initializes an instance of the <see cref="SignInUrl"/> class.
        /// </summary>
        public SignInUrl()
        {
            // Initialize sets nothing, so Url and RelayState are null until they are assigned or
            // read from the data.
            Initialize();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The URL to retrieve the sign-in data required to perform an authentication in our application.
        /// </summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// The relay state information that is needed by the administration application during a SAML authentication. 
        /// </summary>
        [DataMember]
        public RelayState RelayState { get; set; }

        #endregion

        #region Private methods.

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// The readonly initializer method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Defaults added to Initialize also reach instances that DataContractSerializer
            // creates without calling the constructor.
            Initialize();
        }

        #endregion
    }
}
