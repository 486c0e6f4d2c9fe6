/*
 * Wraps deployment schedule settings in a data contract. Initialize creates a fresh
 * DeploymentScheduleSettings and runs on construction and before deserialization, so the inner
 * settings exist even when the payload omits them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class ScheduleSettings
    {
        #region Constructor

        public ScheduleSettings()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public DeploymentScheduleSettings DeploymentScheduleSettings { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            DeploymentScheduleSettings = new DeploymentScheduleSettings();
        }

        /// <summary>
        /// Needed because deserialization does not invoke the constructor that would otherwise
        /// create DeploymentScheduleSettings.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        
        #endregion
    }
}
