using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Resources;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface IMonitorRepository
    {        
        /// <summary>
        /// Returns resource idenity collection for periodic performace evaluation.
        /// </summary>
        /// <param name="lastActiveTime">Last time when the service was activated.</param>
        /// <returns></returns>
        ResourceIdentityCollection RetrieveResourcesForEvaluation(DateTime lastActiveTime);

        /// <summary>
        /// Returns all the Over budget jobs info.
        /// </summary>
        /// <returns></returns>
        JobOverrunSummaryCollection RetrieveOverBudgetJobs();

        /// <summary>
        /// Update resource performance evaluation escalation info
        /// </summary>
        /// <param name="resource"></param>
        void UpdateResourcePerformanceEscalationInfo(ResourceIdentity resource);
        
        /// <summary>
        /// Updates the job budget escalation info.
        /// </summary>
        /// <param name="escalationRaisedTime">The escalation raised time.</param>
        /// <param name="jobBudgetOverrunSummary">The job budget overrun summary.</param>
        void UpdateJobBudgetEscalationInfo(DateTime escalationRaisedTime, JobOverrunSummary jobBudgetOverrunSummary);

        /// <summary>
        /// Updates the job overrun escalation info.
        /// </summary>
        /// <param name="jobs">The jobs.</param>
        void UpdateJobOverrunEscalationInfo(JobOverrunSummaryCollection jobs);

        /// <summary>
        /// Updates the job duration overrun escalation info.
        /// </summary>
        /// <param name="jobOverrunSummaryCollection">The job overrun summary collection.</param>
        void UpdateJobDurationOverrunEscalationInfo(JobOverrunSummaryCollection jobOverrunSummaryCollection);

        /// <summary>
        /// Updates the activities overrun escalation info.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <param name="activitySummary">The activity summary.</param>
        /// <param name="overrunExceptionMapIndicator">The overrun exception map indicator.</param>
        void UpdateActivitiesOverrunEscalationInfo(MonitorRuntimeSettings monitorRuntimeSettings, ActivityOverrunSummary activitySummary, short overrunExceptionMapIndicator);

        /// <summary>
        /// Gets all jobs that have exceeded their milestone due date.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// collection of job overrun summary.
        /// </returns>
        JobOverrunSummaryCollection RetrieveJobsWithOverdueMilestone(MonitorRuntimeSettings monitorRuntimeSettings);
                
        /// <summary>
        /// Gets all jobs that have exceeded their cost threshold.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// 	collection of job overrun summary.
        /// </returns>
        JobOverrunSummaryCollection RetrieveJobsInCostOverrun(MonitorRuntimeSettings monitorRuntimeSettings);

        /// <summary>
        /// Gets all jobs that have exceeded their duration threshold.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// 	collection of job overrun summary.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InDuration", Justification = "Porting as is")]
        JobOverrunSummaryCollection RetrieveJobsInDurationOverrun(MonitorRuntimeSettings monitorRuntimeSettings);

        /// <summary>
        /// Gets all activities that have exceeded their due date.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// 	collection of activity overrun summary.
        /// </returns>
        ActivityOverrunSummaryCollection RetrieveOverdueActivities(MonitorRuntimeSettings monitorRuntimeSettings);

        /// <summary>
        /// Gets all activities for a job that have exceeded their due date.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// 	collection of activity overrun summary.
        /// </returns>
        ActivityOverrunSummaryCollection RetrieveOverdueActivitiesForJob(MonitorRuntimeSettings monitorRuntimeSettings);

        /// <summary>
        /// Gets all activities that have exceeded any configured threshold limits.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// 	collection of acitivty overrun summary.
        /// </returns>
        ActivityOverrunSummaryCollection RetrieveOverrunActivities(MonitorRuntimeSettings monitorRuntimeSettings);        
        
        /// <summary>
        /// Retrieves overdue jobs.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// collection of job overrun summary.
        /// </returns>
        JobOverrunSummaryCollection RetrieveOverdueJobs(MonitorRuntimeSettings monitorRuntimeSettings);

        /// <summary>
        /// Gets all Document Types that have exceeded any configured threshold limits.
        /// </summary>
        /// <param name="monitorRuntimeSettings"></param>
        /// <returns>
        /// 	collection of JobDocumentTypeOverdueSummary.
        /// </returns>
        JobDocumentTypeOverdueSummaryCollection RetrieveOverrunDocumentTypes(MonitorRuntimeSettings monitorRuntimeSettings);

        /// <summary>
        /// Updates the documents type escalation info.
        /// </summary>
        /// <param name="monitorRuntimeSettings">The monitor runtime settings.</param>
        /// <param name="documentTypeSummary">The document type summary.</param>
        void UpdateDocumentTypeEscalationInfo(MonitorRuntimeSettings monitorRuntimeSettings, JobDocumentTypeOverdueSummary documentTypeSummary);
    }
}
