using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    ///     Provides a collection
    ///     of SDK JobMilestone objects.
    /// </summary>
    [CollectionDataContract(Name = "JobMilestoneCollection", Namespace = Constants.Namespace)]
    public class JobMilestoneCollection : BaseCollection<JobMilestone, DalsaTix.Core.Model.Jobs.JobMilestone>
    {
    }
}
