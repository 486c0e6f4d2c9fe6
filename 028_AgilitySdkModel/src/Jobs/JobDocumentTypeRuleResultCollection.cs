using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize <see cref="JobDocumentTypeRuleResultCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobDocumentTypeRuleResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentTypeRuleResultCollection : BaseCollection<JobDocumentTypeRuleResult, DalsaTix.Core.Model.Jobs.JobDocumentTypeRuleResult>
    {
    }
}
