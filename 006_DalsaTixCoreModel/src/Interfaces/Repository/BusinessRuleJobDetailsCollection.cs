/*
 * A data-contract collection of business rule job details, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    [CollectionDataContract]
    public class BusinessRuleJobDetailsCollection : BaseCollection<BusinessRuleJobDetails>
    {
    }
}
