using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// The DataXML of an upgrade jobs (filter) or upgrade job (one job) worker task: what to upgrade
    /// and the resource the upgrade runs for. Written and read with XmlConverter.
    /// </summary>
    public class UpgradeJobTaskData
    {
        public UpgradeJobFilter UpgradeJobFilter { get; set; }

        public JobIdentity JobIdentity { get; set; }

        public ResourceIdentity ResourceId { get; set; }
    }
}
