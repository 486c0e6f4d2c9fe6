/*
 * Holds job escalations and can build them from a job's duration triggers, producing one
 * escalation per trigger.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Triggers;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CustomException
{
    [CollectionDataContract]
    public class JobEscalationCollection : BaseCollection<JobEscalation>
    {
        public JobEscalationCollection()
        {

        }

        /// <summary>
        /// Create job escalation based on job id and map escalation.
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <param name="expFinishTime">Expected finish time of job.</param>
        /// <param name="mapDurationEscalation">Map duration escalation.</param>
        public JobEscalationCollection(string jobId, DateTime expFinishTime, TriggerCollection mapDurationEscalation)
        {
            // A null or empty trigger collection leaves the result empty; otherwise each trigger
            // must have AlertTaskDetails and Identity set.
            if (mapDurationEscalation != null && mapDurationEscalation.Count > 0)
            {
                // One JobActivityIdentity, with only JobId set, is built once and assigned to
                // every escalation, and each escalation gets expFinishTime as its monitoring due
                // date. Example: three triggers give three escalations, each carrying its own
                // alert description, exception map and trigger id.
                JobActivityIdentity activityIdentity = new JobActivityIdentity();
                activityIdentity.JobId = jobId;
                foreach (Trigger map in mapDurationEscalation)
                {
                    JobEscalation escalation = new JobEscalation();
                    escalation.AlertTaskData = map.AlertTaskDetails.Description;
                    escalation.ExceptionMap = map.ExceptionMap;
                    escalation.LiveNodeEscalationId = map.Identity.Id;
                    escalation.JobActivityIdentity = activityIdentity;
                    escalation.MonitoringDueDate = expFinishTime;
                    Add(escalation);
                }
            }
        }
    }
}
