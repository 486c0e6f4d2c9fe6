/*
 * Describes one rule that ties a claim type and value to a worker group, a category, a working
 * category and a set of groups. Initialize fills the four identity members with empty objects on
 * construction and before deserialization. RuleName, ClaimType and ClaimValue are not initialized,
 * so they stay null unless set or supplied, unlike UserClaim.ClaimType, which starts empty.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class UserClaimRule
    {
        #region === [ Constructors/Destructors ] =========================================
        public UserClaimRule()
        {
            Initialize();
        }
        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public string RuleName { get; set; }

        [DataMember]
        public string ClaimType { get; set; }

        [DataMember]
        public string ClaimValue { get; set; }

        [DataMember]
        public ResourceIdentity WorkerGroup { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public CategoryIdentity WorkingCategory { get; set; }

        [DataMember]
        public ResourceIdentityCollection Groups { get; set; }


        private void Initialize()
        {
            WorkerGroup = new ResourceIdentity();
            Category = new CategoryIdentity();
            WorkingCategory = new CategoryIdentity();
            // Groups starts as an empty collection, so code can add to it without a null check
            // after either path.
            Groups = new ResourceIdentityCollection();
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
