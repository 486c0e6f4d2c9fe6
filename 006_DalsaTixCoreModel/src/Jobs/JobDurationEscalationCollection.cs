using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Triggers;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection of Job Duration Escalation objects
    /// </summary>
    [CollectionDataContract]
    public class JobDurationEscalationCollection : BaseCollection<JobDurationEscalation>
    {
        #region Methods

        /// <summary>
        /// For each duration escalation information in the given job, add a JobDurationEscalation to this collection
        /// </summary>
        /// <param name="job">Job object that contains the duration escalation information</param>
        public void AddJobDurationEscalations(Job job, TriggerCollection triggers)
        {
            // The job is required even when there are no triggers, so a null job always throws
            // here.
            ArgumentValidator.ValidateForNotNull("job", job);

            // A null or empty trigger set adds nothing and leaves the collection unchanged.
            if (triggers != null && triggers.Count > 0)
            {
                foreach (Trigger trigger in triggers)
                {
                    // One escalation per trigger; existing entries are kept, so calling twice adds
                    // duplicates.
                    this.Add(new JobDurationEscalation(job, trigger));
                }
            }
        }
        #endregion
    }
}
