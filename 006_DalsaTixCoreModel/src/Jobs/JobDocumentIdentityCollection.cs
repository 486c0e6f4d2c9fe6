/*
 * Serializable list of JobDocumentIdentity items, adding nothing beyond what BaseCollection
 * provides.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Common;

namespace DalsaTix.Core.Model.Jobs
{
    [CollectionDataContractAttribute]
    public class JobDocumentIdentityCollection : BaseCollection<JobDocumentIdentity>
    {
    }
}
