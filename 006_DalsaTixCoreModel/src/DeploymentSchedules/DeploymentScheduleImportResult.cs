/*
 * One deployment server's outcome in a schedule run: the result of each imported item, or the text
 * of a deployment error.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Model.DeploymentSchedules
{
    [DataContract]
    public class DeploymentScheduleImportResult
    {
        [DataMember]
        public DeploymentServerIdentity DeploymentServerIdentity { get; set; }

        [DataMember]
        public ImportItemResultCollection ImportItemResults { get; set; }

        [DataMember]
        public string DeploymentError { get; set; }
    }
}
