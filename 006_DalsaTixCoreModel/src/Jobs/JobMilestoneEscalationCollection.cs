using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection of JobMilestoneEscalatio objects
    /// </summary>
    [CollectionDataContract]
    public class JobMilestoneEscalationCollection : BaseCollection<JobMilestoneEscalation>
    {
    }
}
