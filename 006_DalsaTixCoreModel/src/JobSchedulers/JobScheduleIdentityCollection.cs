using System.Runtime.Serialization;
using Agility.Common.Validation;


namespace DalsaTix.Core.Model.JobSchedulers
{
    /// <summary>
    /// The job schedule identity collection.
    /// </summary>
    [CollectionDataContract]
    public class JobScheduleIdentityCollection : BaseCollection<JobScheduleIdentity>
    {
        #region Public Methods

        /// <summary>
        /// This method is used to add job schedule identities to this collection if they do not already exist.
        /// </summary>
        /// <param name="jobScheduleIdentityCollection">jobScheduleIdentity Collection</param>
        public void AddUniqueData(JobScheduleIdentityCollection jobScheduleIdentityCollection)
        {
            // A null argument is rejected here, whereas AddUniqueSchedule silently ignores a null
            // item.
            ArgumentValidator.ValidateForNotNull("JobScheduleIdentityCollection", jobScheduleIdentityCollection);

            foreach (var item in jobScheduleIdentityCollection)
            {
                // Uniqueness is decided only by ScheduleId, so items with the same id but
                // different names are skipped, and duplicates that were already in this collection
                // are left in place.
                if (this.Find(ep => ep.ScheduleId == item.ScheduleId) == null)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// This method is used to add a job schedule identity to this collection if it does not already exist.
        /// </summary>
        /// <param name="jobScheduleIdentity">jobScheduleIdentity</param>
        public void AddUniqueSchedule(JobScheduleIdentity jobScheduleIdentity)
        {
            // A null item is ignored instead of raising an error.
            if (jobScheduleIdentity != null && this.Find(x => x.ScheduleId == jobScheduleIdentity.ScheduleId) == null)
            {
                this.Add(jobScheduleIdentity);
            }
        }
        #endregion
    }
}
