/*
 * A serializable collection of user claim rules.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication
{
    [CollectionDataContract]
    public class UserClaimRuleCollection : BaseCollection<UserClaimRule>
    {
    }
}
