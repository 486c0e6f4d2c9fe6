/*
 * Carries an email address with its logon protocol and authentication provider. Initialize sets
 * the protocol to Push both on construction and before deserialization, so a payload lacking that
 * member still yields Push.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Users
{
    [DataContract]
    public class UserEmailIdentity
    {
        public UserEmailIdentity()
        {
            Initialize();
        }
        [DataMember]
        public string EmailAddress { get; set; }
        [DataMember]
        public LogOnProtocol LogOnProtocol { get; set; }
        [DataMember]
        public AuthenticationProvider AuthenticationProvider { get; set; }

        private void Initialize()
        {
            this.LogOnProtocol = LogOnProtocol.Push;
        }
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
