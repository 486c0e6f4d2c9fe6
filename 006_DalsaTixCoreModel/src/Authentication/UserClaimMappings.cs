/*
 * Configures how incoming claims map to user fields: which field matches an existing user, and a
 * claim-type mapping for each of user name, name and email address. Initialize gives each mapping
 * a fresh object on construction and before deserialization. MatchExistingUserTo is not touched
 * there, so it keeps the enum's zero value when it is absent.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class UserClaimMappings
    {
        #region === [ Constructors/Destructors ] =========================================

        public UserClaimMappings()
        {
            Initialize();
        }

        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public ClaimMatchType MatchExistingUserTo { get; set; }


        [DataMember]
        public ClaimTypeMapping UserNameMapping { get; set; }


        [DataMember]
        public ClaimTypeMapping NameMapping { get; set; }


        [DataMember]
        public ClaimTypeMapping EmailAddressMapping { get; set; }

        private void Initialize()
        {
            UserNameMapping = new ClaimTypeMapping();
            NameMapping = new ClaimTypeMapping();
            EmailAddressMapping = new ClaimTypeMapping();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Without this hook, mappings missing from a payload would be null, because
            // DataContractSerializer skips the constructor.
            Initialize();
        }

        #endregion
    }
}
