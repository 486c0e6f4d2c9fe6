/*
 * A data-contract collection of user summaries, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    [CollectionDataContract]
    public class UserSummaryCollection : BaseCollection<DalsaTix.Core.Model.Users.UserSummary>
    {
    }
}
