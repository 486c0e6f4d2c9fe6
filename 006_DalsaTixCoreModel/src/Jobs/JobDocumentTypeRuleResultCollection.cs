/*
 * Serializable list of JobDocumentTypeRuleResult items, adding nothing beyond BaseCollection.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Jobs
{
    [CollectionDataContractAttribute]
    public class JobDocumentTypeRuleResultCollection : BaseCollection<JobDocumentTypeRuleResult>
    {
    }
}
