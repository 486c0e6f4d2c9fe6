using System.Runtime.Serialization;
#if NET_4_0_BUILD
#else
#endif

namespace DalsaTix.Core.Model.DeploymentSchedules
{
    /// <summary>
    /// DeploymentScheduleImportResultCollection to collect objects of type DeploymentScheduleImportResult.
    /// </summary>
    [CollectionDataContract]
    public class DeploymentScheduleImportResultCollection : BaseCollection<DeploymentScheduleImportResult>
    {
    }
}
