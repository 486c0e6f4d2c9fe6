using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DocumentSet
{
    /// <summary>
    /// JobDocumentRuleCollection to collect objects of type JobDocumentRule.
    /// </summary>
    [CollectionDataContract]
    public class JobDocumentRuleCollection : BaseCollection<JobDocumentRule>
    {
    }
}
