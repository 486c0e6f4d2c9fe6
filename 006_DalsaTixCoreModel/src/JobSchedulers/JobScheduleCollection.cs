using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.JobSchedulers
{
	/// <summary>
	/// The JobSchedule data contract collection
	/// </summary>
	[CollectionDataContract]
	public class JobScheduleCollection : BaseCollection<JobSchedule>
	{
		/// <summary>
		/// Adds the unique job schedule.
		/// </summary>
		/// <param name="jobSchedule">The job schedule.</param>
		public void AddUniqueJobSchedule(JobSchedule jobSchedule)
		{
			// Duplicates are judged by ScheduleId alone, and reading it on either side can start a
			// server lookup; the first schedule with a given id wins.
			if (Find(tempJobSchedule => tempJobSchedule.Identity.ScheduleId == jobSchedule.Identity.ScheduleId) == null)
			{
				Add(jobSchedule);
			}
		}

		/// <summary>
		/// Adds the unique range.
		/// </summary>
		/// <param name="jobSchedules">The job schedules.</param>
		public void AddUniqueRange(JobScheduleCollection jobSchedules)
		{
			// A null or empty source adds nothing and raises no error.
			if (jobSchedules != null && jobSchedules.Count > 0)
			{
				foreach (JobSchedule jobSchedule in jobSchedules)
				{
					this.AddUniqueJobSchedule(jobSchedule);
				}
			}
		}
	}
}
