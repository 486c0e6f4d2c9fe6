using System.Runtime.Serialization;
#if NET_4_0_BUILD
#else
#endif

namespace DalsaTix.Core.Model.DeploymentSchedules
{
    /// <summary>
    /// DeploymentScheduleHistoryCollection to collect objects of type DeploymentScheduleHistory.
    /// </summary>
    [CollectionDataContract]
    public class DeploymentScheduleHistoryCollection : BaseCollection<DeploymentScheduleHistory>
    {
    }
}
