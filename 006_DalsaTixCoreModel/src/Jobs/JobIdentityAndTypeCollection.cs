/*
 * Serializable list of JobIdentityAndType items with no added members.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;

namespace DalsaTix.Core.Model.Jobs
{
    [CollectionDataContract]
    public class JobIdentityAndTypeCollection : BaseCollection<JobIdentityAndType>
    {
    }
}
