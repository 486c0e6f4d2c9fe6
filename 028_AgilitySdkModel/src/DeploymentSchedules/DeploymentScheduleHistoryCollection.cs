namespace Agility.Sdk.Model.DeploymentSchedules
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistoryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentScheduleHistoryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentScheduleHistoryCollection : BaseCollection<Agility.Sdk.Model.DeploymentSchedules.DeploymentScheduleHistory, DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory>
    {
    }
}
