#region usings

using System;
using Agility.Common.Validation;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Properties;
using System.Threading;

#endregion

namespace DalsaTix.Core.Monitor
{
    /// <summary>
    /// Contains methods to process overrun activities
    /// </summary>
    public class MonitorOverrunActivities
    {
        #region Public Members

        #region ProcessOverrunActivities
        /// <summary>
        /// Responsible for processing overrun activities.
        /// Overrun default server level Exception EXP0006 is raised for every process where the corresponding resources are taking more time than expected
        /// based on the map Id and exception code, the process level exception is raised, if not the server level exception is raised
        /// </summary>
        /// <param name="monitorRuntimeSettings">Class <see cref="MonitorRuntimeSettings"/>Contains the Monitor Runtime settings based on which activities are retrieved.</param>
        public void Process(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);
            var monitorReader = new MonitorReader();
            
            CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
            // The server-level EXP0006 mapping is read once here; each activity without a
            // process-level mapping reads its own copy of it.
            CustomExceptionSummary customServerExceptionSummary = customExceptionProcessor.GetServerLevelExceptionMapDetails("EXP0006");
            ActivityOverrunSummaryCollection activityOverrunSummaryCollection = null;
            // Batches are read until one comes back smaller than BatchSize; each processed
            // activity has its escalation info updated before the next read.
            do
            {
                activityOverrunSummaryCollection = monitorReader.RetrieveOverrunActivities(monitorRuntimeSettings);
                ProcessOverrunActivities(monitorRuntimeSettings, activityOverrunSummaryCollection, customServerExceptionSummary);
            }
            while(activityOverrunSummaryCollection != null && activityOverrunSummaryCollection.Count == monitorRuntimeSettings.BatchSize);
        }

        private void ProcessOverrunActivities(MonitorRuntimeSettings monitorRuntimeSettings, ActivityOverrunSummaryCollection activityOverrunSummaryCollection, CustomExceptionSummary customServerExceptionSummary)
        {
            if (activityOverrunSummaryCollection != null && activityOverrunSummaryCollection.Count > 0)
            {
                var processor = new CustomExceptionProcessor();
                //Setting up the exception ccode in custom exception summary. error code will be set at overrun activity level process.
                customServerExceptionSummary.ExceptionCode = "EXP0006";
                var monitorWriter = new MonitorWriter();

                foreach (var activityOverrunSummary in activityOverrunSummaryCollection)
                {
                    try
                    {
                        var processIdentity = new ProcessIdentity();
                        processIdentity.Id = activityOverrunSummary.ProcessId;
                        processIdentity.Version = activityOverrunSummary.ProcessVersion;
                        CustomExceptionSummary customExceptionSummary = processor.GetProcessLevelExceptionMapId(processIdentity, "EXP0006");

                        // Without a process-level mapping a fresh copy of the server-level summary
                        // is used, and it is flagged as server level.
                        if (customExceptionSummary == null)
                        {
                            customExceptionSummary = processor.GetServerLevelExceptionMapDetails("EXP0006");
                            customExceptionSummary.ExceptionCode = customServerExceptionSummary.ExceptionCode;
                            customExceptionSummary.ServerLevel = true;
                        }
                        else
                        {
                            customExceptionSummary.ServerLevel = false;
                        }

                        // Only a summary with a MapId raises a job; otherwise the activity is
                        // marked as knocked off so it is recorded as handled.
                        if (customExceptionSummary != null && !string.IsNullOrEmpty(customExceptionSummary.MapId))
                        {
                            // Positional parameters in this order: node name, job id, resource id,
                            // node id, embedded count, sub-job id.
                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.NodeName);
                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.JobId);
                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.ResourceId);
                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.NodeId);
                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.EmbeddedProcessCount);
                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, activityOverrunSummary.SubJobId);
                            //Process the exception defined at process variable level
                            var jobIdentity = new JobIdentity();
                            jobIdentity.Id = activityOverrunSummary.JobId;
                            jobIdentity.EmbeddedProcessCount = activityOverrunSummary.EmbeddedProcessCount;
                            customExceptionSummary.OwnerProcessId = activityOverrunSummary.ProcessOwnerId;
                            processor.CreateExceptionJob(jobIdentity, customExceptionSummary);

                            // The activity is marked as raised only after the exception job is
                            // created, so a failure leaves it unmarked.
                            monitorWriter.UpdateActivitiesOverrunEscalationInfo(monitorRuntimeSettings, activityOverrunSummary, OverrunExceptionIndicator.ExceptionRaised);
                        }
                        else
                        {
                            monitorWriter.UpdateActivitiesOverrunEscalationInfo(monitorRuntimeSettings, activityOverrunSummary, OverrunExceptionIndicator.ExceptionRaisedKnockedOff);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ExceptionHandler.ProcessException(ex);
                        // Rethrowing ends the batch loop in Process for this run.
                        throw;
                    }
                }

            }
        }
        #endregion
        #endregion
    }
}
