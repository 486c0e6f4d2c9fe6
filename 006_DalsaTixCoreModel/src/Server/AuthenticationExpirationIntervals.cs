/*
 * Carries the authentication timing settings as a data contract: a passcode interval in minutes
 * and a nested cookie expiry, both reset to defaults by Initialize.
 */
using DalsaTix.Core.Model.Enumerations;

using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Server
{
    
    [DataContract]
    public class AuthenticationExpirationIntervals
    {
        public AuthenticationExpirationIntervals()
        {
            Initialize();
        }

        [DataMember]
        public short PasscodeActiveIntervalInMinutes { get; set; }

        [DataMember(IsRequired = false)]
        public CookieExpiry CookieExpiry { get; set; }

        private void Initialize()
        {
            PasscodeActiveIntervalInMinutes = 30;
            CookieExpiry = new CookieExpiry();
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this hook supplies the 30-minute default
        /// and a fresh CookieExpiry before members are read; when the optional CookieExpiry is
        /// omitted, it stays non-null.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
