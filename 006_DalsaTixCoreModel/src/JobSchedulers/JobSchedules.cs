/*
 * Pairs a collection of job schedules with the identity of the last job schedule in a data
 * contract. Initialize gives both members new instances, and runs from both the constructor and
 * the deserializing hook, so a payload that omits either member still leaves a usable object.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class JobSchedules
    {
        #region Constructors

        public JobSchedules()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public JobScheduleCollection JobScheduleCollection { get; set; }
        
        [DataMember]
        public JobScheduleIdentity LastJobSchedule { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            JobScheduleCollection = new JobScheduleCollection();
            LastJobSchedule = new JobScheduleIdentity();
        }

        /// <summary>
        /// Without this, members missing from the payload would stay null, because deserialization
        /// bypasses the constructor.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
