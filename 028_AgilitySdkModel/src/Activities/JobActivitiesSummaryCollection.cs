using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// A container for a collection of JobActivitiesSummary objects
    /// </summary>
    [CollectionDataContract(Name = "JobActivitiesSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivitiesSummaryCollection : BaseCollection<JobActivitiesSummary, DalsaTix.Core.Model.Activities.JobActivitiesSummary> { }
}
