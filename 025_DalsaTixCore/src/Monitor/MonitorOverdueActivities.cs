/*
 * Finds overdue activities for the given monitor settings, raises an exception job for each where
 * a mapping exists, then runs a separate escalation pass. Process reads the overdue list from
 * MonitorReader and passes each item to ProcessOverdueActivities, together with one shared
 * server-level summary that carries the EXP0013 code. That method prefers a process-level mapping
 * for the code and otherwise falls back to a fresh copy of the server-level mapping. It raises the
 * job through RaiseCustomException and writes an audit entry either way.
 * ProcessMultipleActivityEscalations then reads a second list and, for each item, either raises
 * EXP0032 against the activity's own process or creates an alert task from the item's alert data.
 */
#region usings

using System;
using Agility.Common.Validation;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Jobs;
using DalsaTix.Common.ErrorHandling;
#endregion

namespace DalsaTix.Core.Monitor
{
    /// <summary>
    /// Contains methods to process overdue activities
    /// </summary>
    public class MonitorOverdueActivities
    {
        #region Public Members

        #region ProcessOverduedActivities
        /// <summary>
        /// Responsible for processing overdue activities.
        /// Overdue default server level Exception EXP0013 is raised for every process where the corresponding resources are not available
        /// based on the map Id and exception code, the process level exception is raised, if not the server level exception is raised
        /// </summary>
        /// <param name="monitorRuntimeSettings">Class <see cref="MonitorRuntimeSettings"/>Contains the Monitor Runtime settings based on which activities are retrieved.</param>
        public void Process(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);
            var monitorReader = new MonitorReader();
            ActivityOverrunSummaryCollection activityOverrunSummaryCollection = monitorReader.RetrieveOverdueActivities(monitorRuntimeSettings);

            // A null or empty result skips the per-activity loop, but the escalation pass at the
            // end of Process still runs.
            if (activityOverrunSummaryCollection != null && activityOverrunSummaryCollection.Count > 0)
            {
				CustomExceptionProcessor processor = new CustomExceptionProcessor();
				// The server-level EXP0013 map is looked up once here; an activity that falls back
				// to it reads its own copy.
				CustomExceptionSummary serverLevelException = processor.GetServerLevelExceptionMapDetails("EXP0013") ?? new CustomExceptionSummary();
                    // When no server-level mapping exists, an empty summary is used so that
                    // process-level mappings still apply; the escalation pass below still runs.
                    if (serverLevelException != null)
                    {
						serverLevelException.ExceptionCode = "EXP0013";
						foreach (ActivityOverrunSummary activityOverrunSummary in activityOverrunSummaryCollection)
						{
							try
							{
								ProcessIdentity processIdentity = new ProcessIdentity();
								// The identity carries both id and version, so the mapping lookup
								// matches the exact process version that owns the overdue
								// activity.
								processIdentity.Id = activityOverrunSummary.ProcessId;
								processIdentity.Version = activityOverrunSummary.ProcessVersion;

								//process overdue activities
								ProcessOverdueActivities(activityOverrunSummary, monitorRuntimeSettings, processIdentity, serverLevelException);

							}
							catch (System.Exception ex)
							{
								// The error is logged through ExceptionHandler and then rethrown,
								// so one failing activity ends the loop: the remaining activities
								// and the escalation pass are skipped for this run.
								ExceptionHandler.ProcessException(ex);
								throw;
							}
						}
						serverLevelException.ExceptionCode = "EXP0032";
					}
            }

			//process Escalated activities
			ProcessMultipleActivityEscalations(monitorRuntimeSettings);
        }

        /// <summary>
        /// Precondition: serverLevelException must be non-null, because its ExceptionCode is read
        /// before any null check; Process always passes a non-null summary. The shared summary's
        /// MapId and code are read here, and the summary itself is not modified.
        /// </summary>
        private void ProcessOverdueActivities(ActivityOverrunSummary activityOverrunSummary, MonitorRuntimeSettings monitorRuntimeSettings, ProcessIdentity processIdentity, CustomExceptionSummary serverLevelException)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

            var processor = new CustomExceptionProcessor();
            // While Process iterates, the code read from the shared summary is EXP0013, so the
            // process-level lookup is for that code.
            CustomExceptionSummary customExceptionSummary = processor.GetProcessLevelExceptionMapId(processIdentity, serverLevelException.ExceptionCode);
            bool shouldProcessException = false;

            // A process-level mapping counts only when its MapId is non-empty. For example, a
            // returned summary with an empty MapId falls through to the server-level branch.
            if (customExceptionSummary != null && !string.IsNullOrEmpty(customExceptionSummary.MapId))
            {
                customExceptionSummary.ServerLevel = false;
                customExceptionSummary.ExceptionCode = serverLevelException.ExceptionCode;
                customExceptionSummary.OwnerProcessId = activityOverrunSummary.ProcessOwnerId;
                shouldProcessException = true;
            }
            else if (serverLevelException != null && !string.IsNullOrEmpty(serverLevelException.MapId))
            {
                customExceptionSummary = new CustomExceptionSummary();
                // A fresh copy of the server-level map is read for each activity, so ServerLevel,
                // OwnerProcessId and parameters are not written onto the shared summary.
                customExceptionSummary = processor.GetServerLevelExceptionMapDetails(serverLevelException.ExceptionCode) ?? new CustomExceptionSummary { MapId = serverLevelException.MapId, MapVersion = serverLevelException.MapVersion };
                // This branch is reached only when the shared server summary has a non-empty
                // MapId. The per-activity copy is flagged as server level and tied to the
                // activity's owner process.
                customExceptionSummary.ExceptionCode = serverLevelException.ExceptionCode;
                customExceptionSummary.ServerLevel = true;
                customExceptionSummary.OwnerProcessId = activityOverrunSummary.ProcessOwnerId;
                shouldProcessException = true;
            }

            // If neither mapping has a MapId, no exception job is raised, but the audit entry
            // below is still written.
            if (shouldProcessException)
            {
                //Process Escalation
                RaiseCustomException(activityOverrunSummary, customExceptionSummary);
            }
            // An audit entry is recorded for every overdue activity handled here, whether or not
            // an exception job was raised.
            var auditParameters = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" };
            AuditExecutor.AddOverdueActivityAuditLog(activityOverrunSummary.JobId, activityOverrunSummary.NodeId, activityOverrunSummary.EmbeddedProcessCount, auditParameters);
        }

        #endregion

        #region ProcessEscalatedActivity
        /// <summary>
        /// Raise EXP0032 for activities that need to be escalated to multiple participants.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Represents the monitor runtime settings.</param>
        private void ProcessMultipleActivityEscalations(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

            var processor = new CustomExceptionProcessor();
            var jobReader = new JobReader();
            var monitorReader = new MonitorReader();

            // This list comes from a separate reader call, not from the overdue list used by
            // Process. Each entry takes one of two paths depending on whether it has AlertData.
            ActivityOverrunSummaryCollection escalatedactivityOverrunSummaryCollection = monitorReader.RetrieveOverdueActivitiesForJob(monitorRuntimeSettings);
            if (escalatedactivityOverrunSummaryCollection != null && escalatedactivityOverrunSummaryCollection.Count > 0)
            {
                foreach (var escalatedActivityOverrunSummary in escalatedactivityOverrunSummaryCollection)
                {
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = escalatedActivityOverrunSummary.JobId;
                    jobIdentity.EmbeddedProcessCount = escalatedActivityOverrunSummary.EmbeddedProcessCount;

                    try
                    {
                        if (string.IsNullOrEmpty(escalatedActivityOverrunSummary.AlertData))
                        {
                            // The sub-job id is looked up only for activities inside an embedded
                            // process. When the count is 0, SubJobId keeps its default value, and
                            // that default is what goes into the parameters below.
                            if (escalatedActivityOverrunSummary.EmbeddedProcessCount != 0)
                            {
                                jobIdentity.SubJobId = jobReader.GetSubJobId(jobIdentity);
                            }

                            // The map is the activity's own process id and version, not a
                            // looked-up mapping, so EXP0032 is raised against that process and
                            // marked as raised by the monitor.
                            CustomExceptionSummary escalationExceptionSummary = new CustomExceptionSummary
                            {
                                MapId = escalatedActivityOverrunSummary.ProcessId,
                                MapVersion = escalatedActivityOverrunSummary.ProcessVersion,
                                ExceptionCode = "EXP0032",
                                OwnerProcessId = escalatedActivityOverrunSummary.ProcessOwnerId,
                                ServerLevel = false,
                                RaisedBy = JobRaisedBy.Monitor,
                            };


                            // The parameters are unnamed, so their order fixes their positions:
                            // JobId, NodeName, NodeId, EmbeddedProcessCount, SubJobId. This order
                            // differs from the one RaiseCustomException uses.
                            escalationExceptionSummary.ExceptionParameters.AddVariable(string.Empty, escalatedActivityOverrunSummary.JobId);
                            escalationExceptionSummary.ExceptionParameters.AddVariable(string.Empty, escalatedActivityOverrunSummary.NodeName);
                            escalationExceptionSummary.ExceptionParameters.AddVariable(string.Empty, escalatedActivityOverrunSummary.NodeId);
                            escalationExceptionSummary.ExceptionParameters.AddVariable(string.Empty, escalatedActivityOverrunSummary.EmbeddedProcessCount);
                            escalationExceptionSummary.ExceptionParameters.AddVariable(string.Empty, jobIdentity.SubJobId);

                            processor.CreateExceptionJob(jobIdentity, escalationExceptionSummary);
                        }
                        else 
                        {
                            // When alert data is present, no exception job is created; the alert
                            // data string is handed to CreateAlertTask as it is.
                            processor.CreateAlertTask(jobIdentity, escalatedActivityOverrunSummary.AlertData);
                        }

                    }
                    catch (System.Exception ex)
                    {
                        // The error is logged and rethrown, so a failure on one escalated activity
                        // stops processing of the rest of the list.
                        ExceptionHandler.ProcessException(ex);
                        throw;
                    }
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Raises the exception job described by customExceptionSummary for one overdue activity.
        /// It appends the activity details and the live usable resources to the summary's
        /// parameters, so the caller's summary object is changed.
        /// </summary>
        private void RaiseCustomException(ActivityOverrunSummary activityOverrunSummary, CustomExceptionSummary customExceptionSummary)
        {
            var processor = new CustomExceptionProcessor();

            var jobIdentity = new JobIdentity();
            jobIdentity.Id = activityOverrunSummary.JobId;

            // EmbeddedProcessCount and SubJobId are set on the job identity only when the activity
            // sits in an embedded process; otherwise the identity carries only the job id.
            if (activityOverrunSummary.EmbeddedProcessCount != 0)
            {
                var jobReader = new JobReader();
                jobIdentity.EmbeddedProcessCount = activityOverrunSummary.EmbeddedProcessCount;
                jobIdentity.SubJobId = jobReader.GetSubJobId(jobIdentity);
            }

            var activityIdentity = new JobActivityIdentity();
            activityIdentity.JobId = activityOverrunSummary.JobId;
            activityIdentity.NodeId = activityOverrunSummary.NodeId;
            activityIdentity.EmbeddedProcessCount = activityOverrunSummary.EmbeddedProcessCount;

            var activityReader = new ActivityReader();
            // The resource collection read here is added as the last exception parameter below.
            ResourceIdentityCollection resourceIdentityCollection = activityReader.GetLiveUsableResources(activityIdentity,false);

            // The unnamed parameters are positional in the order NodeName, NodeId,
            // EmbeddedProcessCount, JobId, SubJobId, resources. Reordering these calls changes
            // what each position holds.
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.NodeName);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.NodeId);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.EmbeddedProcessCount);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.JobId);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.SubJobId);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, resourceIdentityCollection);

            processor.CreateExceptionJob(jobIdentity, customExceptionSummary);
        }

        #endregion
        #endregion
    }
}
