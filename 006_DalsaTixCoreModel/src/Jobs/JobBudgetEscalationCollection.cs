using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Triggers;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection of Job Budget Escalation objects
    /// </summary>
    [CollectionDataContract]
    public class JobBudgetEscalationCollection : BaseCollection<JobBudgetEscalation>
    {
        #region Methods
        /// <summary>
        /// For each budget escalation information in the given job, add a JobBudgetEscalation to this collection
        /// </summary>
        /// <param name="job">Job information contains the budget escalation information.</param>
        public void AddJobBudgetEscalations(Job job, TriggerCollection triggers)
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
                    this.Add(new JobBudgetEscalation(job, trigger));
                }
            }
        }
        #endregion
    }
}
