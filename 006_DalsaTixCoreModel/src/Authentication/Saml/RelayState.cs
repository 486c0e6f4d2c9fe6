/*
 * Holds the relay data carried through an authentication round trip: an id, the provider id, a
 * callback protocol and an origin.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication.Saml
{
    [DataContract]
    public class RelayState
    {
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public string ProviderId
        {
            get;
            set;
        }

        [DataMember]
        public AuthProviderCallbackProtocol Protocol
        {
            get;
            set;
        }

        [DataMember]
        public string Origin
        {
            get;
            set;
        }
    }
}
