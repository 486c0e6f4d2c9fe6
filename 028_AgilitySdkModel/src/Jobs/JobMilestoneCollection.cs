using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    ///     Provides a collection
    ///     of SDK JobMilestone objects.
    /// </summary>
    [CollectionDataContract(Name = "JobMilestoneCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobMilestoneCollection : BaseCollection<JobMilestone, DalsaTix.Core.Model.Jobs.JobMilestone>
    {
    }
}
