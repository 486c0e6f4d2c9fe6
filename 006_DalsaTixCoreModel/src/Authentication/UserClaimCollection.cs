using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [CollectionDataContract]
    public class UserClaimCollection : BaseCollection<UserClaim>
    {
        /// <summary>
        /// Hash of the user claims.
        /// </summary>
        public string ClaimsHash
        {
            // Not a data member, so it is not carried across serialization.
            get;
            set;
        }
    }
}
