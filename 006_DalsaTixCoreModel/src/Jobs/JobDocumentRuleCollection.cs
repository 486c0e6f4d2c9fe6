/*
 * Serializable list of JobDocumentRule items with nothing added to BaseCollection.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Jobs
{
    [CollectionDataContractAttribute]
    public class JobDocumentRuleCollection : BaseCollection<JobDocumentRule>
    {
    }
}
