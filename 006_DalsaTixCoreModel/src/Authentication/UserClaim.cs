/*
 * Represents one claim as a type plus its values. Construction and deserialization both run
 * Initialize, so ClaimType starts as an empty string and ClaimValues as an empty collection. A
 * payload that omits either member keeps those values instead of null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class UserClaim
    {
        #region === [ Constructors/Destructors ] =========================================

        public UserClaim()
        {
            Initialize();
        }

        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public string ClaimType { get; set; }

        [DataMember]
        public StringCollection ClaimValues { get; set; }

        private void Initialize()
        {
            ClaimType = string.Empty;
            ClaimValues = new StringCollection();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
