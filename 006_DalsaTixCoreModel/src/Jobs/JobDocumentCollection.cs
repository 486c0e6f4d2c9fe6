/*
 * Serializable list of JobDocument items with nothing added to BaseCollection.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Jobs
{
    [CollectionDataContractAttribute]
    public class JobDocumentCollection : BaseCollection<JobDocument>
    {
    }
}
