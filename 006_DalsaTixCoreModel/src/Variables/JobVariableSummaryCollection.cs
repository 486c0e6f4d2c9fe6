/*
 * Typed list of JobVariableSummary items, serialized under the model namespace with each element
 * named JobVariableSummary.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [XmlInclude(typeof(JobVariableSummary))]
    [CollectionDataContract(Namespace = Constants.Namespace, ItemName = "JobVariableSummary")]
    [KnownType(typeof(JobVariableSummary))]
    public class JobVariableSummaryCollection : BaseCollection<JobVariableSummary>
    {
        public JobVariableSummaryCollection()
        {

        }

    }
}
