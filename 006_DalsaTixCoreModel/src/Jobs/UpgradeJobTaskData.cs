namespace DalsaTix.Core.Model.Jobs
{
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Data of an UpgradeJob worker task (kept as XML in the task's DataXML): the job to upgrade,
    /// or the filter choosing the jobs, and the resource that asked for the upgrade.
    /// </summary>
    public class UpgradeJobTaskData
    {
        public JobIdentity JobIdentity { get; set; }

        public UpgradeJobFilter UpgradeJobFilter { get; set; }

        public ResourceIdentity ResourceId { get; set; }
    }
}
