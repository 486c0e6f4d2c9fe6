using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DeploymentSchedules;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface IJobSchedulerRepository
    {
        /// <summary>
        /// Get Max schedule ID.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        int GetMaxScheduleId();
        /// <summary>
        /// Retrieves all the Schedules.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        JobScheduleCollection GetAllScheduleEntries();
        /// <summary>
        /// Update Number of Occurs So Far And Next Due date.
        /// </summary>
        /// <param name="jobScheduler"></param>
        void UpdateNumberOfOccursSoFarAndNextDueDate(JobSchedule jobScheduler);
        /// <summary>
        /// Stores a new next due date for the schedule without changing its count of occurrences so
        /// far.
        /// </summary>
        void UpdateNextDueDate(JobSchedule jobScheduler);
        /// <summary>
        /// Delete job scheduler
        /// </summary>
        /// <param name="jobSchedulerIdentity"></param>
        void DeleteJobScheduler(JobScheduleIdentity jobSchedulerIdentity);
        /// <summary>
        /// Increment Number Of Occurs So Far andNext Due Date
        /// </summary>
        /// <param name="jobScheduler"></param>
        void IncrementNumberOfOccursSoFarAndNextDueDate(JobSchedule jobScheduler);
        /// <summary>
        /// Update Job Schedule
        /// </summary>
        /// <param name="jobScheduler"></param>
        /// <param name="getRollbackLogData"></param>
        /// <returns></returns>
        JobSchedule UpdateJobSchedule(JobSchedule jobScheduler, bool getRollbackLogData);
        /// <summary>
        /// Add Job Schedule
        /// </summary>
        /// <param name="jobScheduler"></param>
        /// <returns></returns>
        JobScheduleIdentity AddJobSchedule(JobSchedule jobScheduler);
        /// <summary>
        /// Returns one page of at most pageSize schedules, positioned by the given identity; the
        /// suppressed out-parameter rule has no out parameter here to match.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Methed should return two primitive types")]
        JobSchedules RetrievePage(JobScheduleIdentity jobSchedulerIdentity, int pageSize);
        /// <summary>
        /// Returns the full stored settings of the one schedule named by the identity.
        /// </summary>
        JobSchedule GetScheduleDetails(JobScheduleIdentity jobScheduleIdentity);

        /// <summary>
        /// Looks up a schedule's display name from its identifier passed as a string.
        /// </summary>
        string GetScheduleNameByScheduleId(string scheduleId);

        /// <summary>
        /// Get the list of schedules.
        /// </summary>
        /// <param name="jobScheduleFilter"></param>
        /// <returns></returns>
        JobScheduleSummaryCollection GetJobSchedules(JobScheduleFilter jobScheduleFilter);

        /// <summary>
        /// Get schedule identity using schedule name.
        /// </summary>
        /// <param name="jobScheduleIdentity"></param>
        /// <returns></returns>
        JobScheduleIdentity GetJobScheduleIdentity(JobScheduleIdentity jobScheduleIdentity);

        /// <summary>
        /// Checks whether schedule is locked and returns the resource details.
        /// </summary>
        /// <param name="scheduleIdentity"></param>
        /// <returns></returns>
        ResourceIdentity IsJobScheduleLocked(JobScheduleIdentity scheduleIdentity);
        /// <summary>
        /// The flag says whether the strings in the collection are schedule identifiers or schedule
        /// names, so the same collection is read in two ways.
        /// </summary>
        JobScheduleCollection GetScheduleDetailsByIdentities(StringCollection identityCollection, bool areScheduleIdsPassed);
        /// <summary>
        /// Gets identity of a job schedule having same name and category as mentioned in arguments.
        /// </summary>
        /// <param name="jobScheduleIdentity"></param>
        /// <param name="categoryIdentity"></param>
        /// <returns></returns>
        JobScheduleIdentity GetJobScheduleIdentityUsingNameAndCategory(JobScheduleIdentity jobScheduleIdentity, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Get job schedules associated with selected categories.
        /// </summary>
        /// <param name="packageArtifactFilter"></param>
        /// <returns></returns>
        JobScheduleIdentityCollection GetJobSchedulesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// The category identifier is passed separately, so a schedule is matched within that
        /// category rather than across all of them.
        /// </summary>
        bool DoesJobScheduleExist(JobScheduleIdentity jobScheduleIdentity, string categoryId);

        /// <summary>
        /// Returns past deployment runs recorded against the schedule.
        /// </summary>
        DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(JobScheduleIdentity jobScheduleIdentity);
    }
}
