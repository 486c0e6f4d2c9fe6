using Agility.Sdk.Model.DocumentContainer;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the <see cref="JobDocumentRuleCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobDocumentRuleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentRuleCollection : BaseCollection<JobDocumentRule, DalsaTix.Core.Model.Jobs.JobDocumentRule>
    {
    }
}
