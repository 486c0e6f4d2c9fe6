/*
 * Holds deployment schedule options for data contract serialization; a deserializing hook creates
 * the nested deployment and import option objects first, so they exist even when the payload omits
 * them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class DeploymentScheduleSettings
    {
        [DataMember]
        public DesignerDeployment DeploymentSettings { get; set; }

        [DataMember]
        public bool RollbackOnFailure { get; set; }

        [DataMember]
        public bool NotifyOnSuccess { get; set; }

        [DataMember]
        public DeploymentImportOptions DeploymentImportOptions { get; set; }

        [DataMember]
        public long TimeoutPeriodInMinutes { get; set; }

        private void Initialize()
        {
            this.DeploymentSettings = new DesignerDeployment();
            this.DeploymentImportOptions = new DeploymentImportOptions();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so without this hook both nested
        /// properties would stay null whenever the incoming data lacks them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
