/*
 * Runs one monitoring pass that scans stored resource, job, milestone and document-type data for
 * escalation conditions, and raises exception jobs or alert tasks for what it finds. Run validates
 * the settings and stops unless MonitorTimeInSecs is positive. It then attaches a fresh business
 * calendar to the settings and calls the stages in a fixed order, all sharing the same
 * MonitorRuntimeSettings instance. The stage methods here read candidates through MonitorReader,
 * hand them to CustomExceptionProcessor, and in some stages record the escalation through
 * MonitorWriter. In the per-item loops a failing item is logged and the loop moves on. An
 * exception that escapes any stage ends the pass in Run's catch, so the later stages are skipped.
 */
using System;
using System.Linq;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Exception;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Resources;


using DalsaTix.Core.Server;
using System.Diagnostics.CodeAnalysis;
using Agility.Common;


namespace DalsaTix.Core.Monitor
{
    /// <summary>
    /// Monitor component.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:Correct spelling in method name", Justification = "For Now no change in method name")]
    public class Monitor
    {
        #region Public Methods

        /// <summary>
        /// Runs the specified monitor runtime settings.
        /// </summary>
        /// <param name="monitorRuntimeSettings">The runtime settings.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "IsAzure", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public void Run(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            // If this validator throws, the exception reaches the caller directly, because it sits
            // outside the try block whose catch handles every later failure.
            ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

            try
            {
                //Validate the input params
                var monitorInputValidator = new MonitorInputValidator();
                // Any exception raised while validating the inputs is caught below, so the pass is
                // logged and abandoned rather than thrown to the caller.
                monitorInputValidator.ValidateInputs(monitorRuntimeSettings);

                // A monitor time of zero or less ends the pass right after validation: no calendar
                // is read and no stage runs.
                if (monitorRuntimeSettings.MonitorTimeInSecs > 0)
                {
                    var serverReader = new ServerReader();
                    //Check whether business calendars are used and popualte the business calendar instance
                    var useBusinessCalendar = serverReader.RetrieveUseBusinessCalendarStatus();

                    // A new calendar object replaces any calendar left on the settings, so later
                    // stages always find an instance even when business calendars are off.
                    monitorRuntimeSettings.BusinessCalendar = new Model.BusinessCalendars.BusinessCalendar();

                    // The server-side setting decides whether the new calendar is filled from
                    // shared properties; otherwise it stays in its default state.
                    if (useBusinessCalendar)
                    {
                        monitorRuntimeSettings.BusinessCalendar.ReadFromSharedProperties();
                    }


                    // STAGE 1 = Resource statistics (live monitor only)
                    if (string.IsNullOrEmpty(monitorRuntimeSettings.SimulationId))
                    {
                        // Only live monitoring reaches this stage. A null or empty SimulationId
                        // selects it, while any simulation id skips straight to stage 2.
                        ProcessResourceStatistics(monitorRuntimeSettings);
                    }


                    // STAGE 2 = Overdue (due date) activities
                    var overdueActivities = new MonitorOverdueActivities();
                    // Stages 2 and 3 are handled by separate classes that receive the same
                    // settings instance, including the calendar attached above.
                    overdueActivities.Process(monitorRuntimeSettings);


                    // STAGE 3 = Overrun (stacked) activities
                    var overrunActivities = new MonitorOverrunActivities();
                    overrunActivities.Process(monitorRuntimeSettings);


                    // STAGE 4 = Overrun jobs (cost)
                    ProcessLiveOverrunJobsInCost(monitorRuntimeSettings);

                    // STAGE 5 = Overrun jobs (duration)
                    ProcessLiveOverrunJobsInDuration(monitorRuntimeSettings);

                    // STAGE 6 = Overrun milestones
                    ProcessOverrunMilestones(monitorRuntimeSettings);

                    // STAGE 8 = Budget
                    ProcessBudgetEscalationsForJobs(monitorRuntimeSettings);

                    // STAGE 9 = Multiple Jobs Duration
                    ProcessMultipleJobDurationEscalations(monitorRuntimeSettings);

                    //STAGE11 = Overdue Document Types                
                    ProcessOverdueDocumentTypes(monitorRuntimeSettings);
                }
            }
            catch (System.Exception exception)
            {
                // Catching here keeps a failure in any stage, including the rethrows from the
                // private stage methods, from reaching the caller. The remaining stages of this
                // pass are skipped.
                ExceptionHandler.ProcessException(true, exception);
            }
        }

        #endregion Public Methods

        #region Private Methods


        /// <summary>
        /// Raises one server-level EXP0001 exception job for each resource the reader reports as
        /// idle since a computed cutoff, then marks that resource through MonitorWriter. Nothing
        /// happens when ResourceIdleTimeInSecs is zero or less, or when the EXP0001 map has no
        /// MapId. A failure for one resource is logged and the loop continues. Any other failure is
        /// logged and rethrown to Run.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "should not rethrow the exception")]
        private void ProcessResourceStatistics(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            CustomExceptionSummary serverLevelCustomException = null;

            try
            {
                //Validate the input params
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                //Read Resource Statistics from the database and create the necessary notifications if required
                var exceptionProcessor = new CustomExceptionProcessor();

                //Get the Exception Details for resource idle setting
                if (monitorRuntimeSettings.ResourceIdleTimeInSecs > 0)
                {
                    // This first lookup only decides whether an EXP0001 map is configured. The
                    // summary is read again for each resource below.
                    serverLevelCustomException = exceptionProcessor.GetServerLevelExceptionMapDetails("EXP0001");

                    if (serverLevelCustomException != null && !string.IsNullOrEmpty(serverLevelCustomException.MapId))
                    {
                        var idleTime = DateTime.Now;

                        //Calculate Idle time specified based on the business calendar or current system time
                        //In the case of Business Calendars, ths will be based of the most recent business calendar that was provided
                        if (monitorRuntimeSettings.UseBusinessCalendar)
                        {
                            // With business calendars the cutoff is found by counting back working
                            // seconds from CurrentMonitorTime. The branch is chosen by the
                            // UseBusinessCalendar flag on the settings.
                            idleTime = monitorRuntimeSettings.BusinessCalendar.GetPastDateUsingWorkingSeconds(monitorRuntimeSettings.CurrentMonitorTime, monitorRuntimeSettings.ResourceIdleTimeInSecs);
                        }
                        else
                        {
                            // Seconds go in as the last TimeSpan component and are normalised into
                            // larger units. For example, 3600 becomes one hour, so a
                            // CurrentMonitorTime of 10:00 gives a cutoff of 09:00.
                            var idleTimeSpan = new TimeSpan(0, 0, 0, monitorRuntimeSettings.ResourceIdleTimeInSecs);
                            idleTime = monitorRuntimeSettings.CurrentMonitorTime - idleTimeSpan;
                        }

                        var monitorReader = new MonitorReader();
                        // The cutoff computed above is the only criterion passed to the reader.
                        var resourceIdentityCollection = monitorReader.RetrieveResourcesForEvaluation(idleTime);

                        if (Enumerable.Count(resourceIdentityCollection) > 0)
                        {
                            foreach (ResourceIdentity resource in resourceIdentityCollection)
                            {
                                try
                                {
                                    // A fresh summary is read for every resource in the
                                    // loop.
                                    serverLevelCustomException = exceptionProcessor.GetServerLevelExceptionMapDetails("EXP0001");
                                    // The code is set on each fresh summary, and the resource id
                                    // is added with an empty name, so its position among the
                                    // parameters is what identifies it.
                                    serverLevelCustomException.ExceptionCode = "EXP0001";
                                    serverLevelCustomException.ExceptionParameters.AddVariable(string.Empty, resource.Id);

                                    var jobIdentity = new JobIdentity();
                                    // The exception job is keyed by the map id rather than by the
                                    // resource, with an embedded process count of zero.
                                    jobIdentity.Id = serverLevelCustomException.MapId;
                                    jobIdentity.EmbeddedProcessCount = 0;

                                    exceptionProcessor.CreateExceptionJob(jobIdentity, serverLevelCustomException);

                                    //Update the performance escalation date on the resource
                                    var monitorWriter = new MonitorWriter();
                                    // The resource is marked only after its exception job has been
                                    // created. If creation throws, the catch below skips the mark
                                    // for that resource.
                                    monitorWriter.UpdateResourcePerformanceEscalationInfo(resource);
                                }
                                catch (System.Exception lowLevelException)
                                {
                                    // Logging without rethrowing lets the remaining resources
                                    // still be evaluated.
                                    ExceptionHandler.ProcessException(true, lowLevelException);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
                // Rethrowing after logging sends the failure on to Run's catch, which ends the
                // pass.
                throw;
            }
        }


        /// <summary>
        /// For each over-budget job, either creates the configured alert task or raises an EXP0031
        /// exception job against the job's process. Either way it then records the escalation with
        /// CurrentMonitorTime as the raised time. A failure for one job is logged and skips only
        /// that job's write.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "should not rethrow the exception")]
        private void ProcessBudgetEscalationsForJobs(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                //Validate the input params
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);


                //Read over budget jobs
                var monitorReader = new MonitorReader();
                var jobOverrunSummaryCollection = monitorReader.RetrieveOverBudgetJobs();

                var exceptionProcessor = new CustomExceptionProcessor();

                if (Enumerable.Count(jobOverrunSummaryCollection) > 0)
                {
                    foreach (JobOverrunSummary jobOverrunSummary in jobOverrunSummaryCollection)
                    {
                        try
                        {
                            var jobIdentity = new JobIdentity();
                            jobIdentity.Id = jobOverrunSummary.JobId;
                            // Non-empty AlertTaskData selects an alert task instead of an
                            // exception. Null and empty strings both fall through to the exception
                            // branch.
                            if (!string.IsNullOrEmpty(jobOverrunSummary.AlertTaskData))
                            {
                                exceptionProcessor.CreateAlertTask(jobIdentity, jobOverrunSummary.AlertTaskData);
                            }
                            else
                            {
                                var customException = new CustomExceptionSummary();
                                customException.ExceptionCode = "EXP0031";
                                // The exception is process-level rather than server-level: its map
                                // is the job's process and its owner is the process owner. Its two
                                // unnamed parameters are the job id and then the cost, in that
                                // order.
                                customException.OwnerProcessId = jobOverrunSummary.ProcessOwnerId;
                                customException.ServerLevel = false;
                                customException.MapId = jobOverrunSummary.ProcessId;
                                customException.RaisedBy = JobRaisedBy.Process;
                                customException.ExceptionParameters.AddVariable(string.Empty, jobOverrunSummary.JobId);
                                customException.ExceptionParameters.AddVariable(string.Empty, jobOverrunSummary.Cost);

                                exceptionProcessor.CreateExceptionJob(jobIdentity, customException);
                            }

                            var monitorWriter = new MonitorWriter();
                            // The write runs after either branch, so jobs given an alert task are
                            // recorded as escalated just like jobs given an exception. It is
                            // skipped when the create call throws.
                            monitorWriter.UpdateJobBudgetEscalationInfo(monitorRuntimeSettings.CurrentMonitorTime, jobOverrunSummary);
                        }
                        catch (System.Exception lowLevelException)
                        {
                            ExceptionHandler.ProcessException(true, lowLevelException);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
                throw;
            }
        }







        /// <summary>
        /// Raises an alert task or an EXP0030 exception job for each job whose milestone is
        /// overdue. The exception parameters are the job id, the milestone name and the target
        /// date, in that order. This stage writes nothing back through MonitorWriter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "should not rethrow the exception")]
        private void ProcessOverrunMilestones(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                //Validate the input params
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                //Read jobs with overdue milestones
                var monitorReader = new MonitorReader();
                var jobOverrunSummaryCollection = monitorReader.RetrieveJobsWithOverdueMilestone(monitorRuntimeSettings);


                if (Enumerable.Count<JobOverrunSummary>(jobOverrunSummaryCollection) > 0)
                {
                    var exceptionProcessor = new CustomExceptionProcessor();

                    foreach (JobOverrunSummary jobOverrunSummary in jobOverrunSummaryCollection)
                    {
                        var jobIdentity = new JobIdentity();
                        jobIdentity.Id = jobOverrunSummary.JobId;

                        try
                        {
                            // As in the budget stage, non-empty AlertTaskData takes the alert-task
                            // path. Null or empty data builds a process-level exception instead.
                            if (!string.IsNullOrEmpty(jobOverrunSummary.AlertTaskData))
                            {
                                exceptionProcessor.CreateAlertTask(jobIdentity, jobOverrunSummary.AlertTaskData);
                            }
                            else
                            {
                                var customException = new CustomExceptionSummary();
                                customException.ExceptionCode = "EXP0030";
                                customException.OwnerProcessId = jobOverrunSummary.ProcessOwnerId;
                                customException.ServerLevel = false;
                                customException.MapId = jobOverrunSummary.ProcessId;
                                customException.RaisedBy = JobRaisedBy.Process;
                                customException.ExceptionParameters.AddVariable(string.Empty, jobOverrunSummary.JobId);
                                customException.ExceptionParameters.AddVariable(string.Empty, jobOverrunSummary.MilestoneName);
                                customException.ExceptionParameters.AddVariable(string.Empty, jobOverrunSummary.MilestoneTargetDate);

                                exceptionProcessor.CreateExceptionJob(jobIdentity, customException);
                            }
                        }
                        catch (System.Exception lowLevelException)
                        {
                            ExceptionHandler.ProcessException(true, lowLevelException);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
                throw;
            }
        }

        /// <summary>
        /// Processes cost overruns in batches: each query result goes to the exception processor as
        /// a whole and is then marked in one bulk write. The loop repeats only while a batch is
        /// exactly BatchSize long. With BatchSize 100, successive reads of 100, 100 and 50 rows
        /// stop after the short third batch. With exactly 200 rows, a third read returning none
        /// ends it. There is no per-job catch, so any failure reaches Run.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "should not rethrow the exception")]
        private void ProcessLiveOverrunJobsInCost(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                //Validate the input params
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                //Read jobs overrun
                var monitorReader = new MonitorReader();
                JobOverrunSummaryCollection jobOverrunSummaryCollection = null;
                // This stays null for every call below, because this method never reads a
                // server-level summary.
                CustomExceptionSummary serverLevelCustomException = null;

                do
                {
                    jobOverrunSummaryCollection = monitorReader.RetrieveJobsInCostOverrun(monitorRuntimeSettings); 

                    if (jobOverrunSummaryCollection != null && jobOverrunSummaryCollection.Count > 0)
                    {
                        var exceptionProcessor = new CustomExceptionProcessor();
                        exceptionProcessor.CreateExceptionForCostOverrun(jobOverrunSummaryCollection, serverLevelCustomException);

                        //Update the overrun escalation date on the job in bulk
                        var monitorWriter = new MonitorWriter();
                        // The bulk write for a batch happens before the next read is issued.
                        monitorWriter.UpdateJobOverrunEscalationInfo(jobOverrunSummaryCollection);
                    }

                    // we are re-executing the DB calls the Job's Activities table to get the next batch only in the case where there are activities satisfying threshold after executing a batch.
                    // this is to avoid dead lock.
                } while (jobOverrunSummaryCollection != null && jobOverrunSummaryCollection.Count == monitorRuntimeSettings.BatchSize);
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
                throw;
            }
        }

        /// <summary>
        /// Single-pass counterpart to the cost stage: one read, one call to the exception processor
        /// with the whole collection, and one bulk write. The processor is called even for an empty
        /// collection; only the write is guarded by the count.
        /// </summary>
        private void ProcessLiveOverrunJobsInDuration(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                //Validate the input params
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                //Read Live Overrun Jobs in Duration from the database 
                var monitorReader = new MonitorReader();
                var jobOverrunSummaryCollection = monitorReader.RetrieveJobsInDurationOverrun(monitorRuntimeSettings);

                var exceptionProcessor = new CustomExceptionProcessor();
                exceptionProcessor.CreateExceptionForDurationOverrun(jobOverrunSummaryCollection);

                if (jobOverrunSummaryCollection.Count > 0)
                {
                    //Update the overrun escalation date on the job in bulk
                    var monitorWriter = new MonitorWriter();
                    monitorWriter.UpdateJobDurationOverrunEscalationInfo(jobOverrunSummaryCollection);
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
                throw;
            }
        }




        /// <summary>
        /// For each overdue job, raises an EXP0033 exception job when there is no alert task data,
        /// and otherwise creates the alert task. Unlike the budget and milestone exceptions, this
        /// one also carries the process version. Its parameters are the job id and the finish time,
        /// in that order. No escalation state is written back here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "should not rethrow the exception")]
        private void ProcessMultipleJobDurationEscalations(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                //Validate the input params
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);


                //Get Escalations 
                var monitorReader = new MonitorReader();
                var jobOverrunSummaryCollection = monitorReader.RetrieveOverdueJobs(monitorRuntimeSettings);


                if (Enumerable.Count(jobOverrunSummaryCollection) > 0)
                {
                    var exceptionProcessor = new CustomExceptionProcessor();

                    foreach (JobOverrunSummary jobOverrunSummary in jobOverrunSummaryCollection)
                    {
                        try
                        {
                            var jobIdentity = new JobIdentity();
                            jobIdentity.Id = jobOverrunSummary.JobId;
                            if (string.IsNullOrEmpty(jobOverrunSummary.AlertTaskData))
                            {
                                var customException = new CustomExceptionSummary();
                                customException.MapId = jobOverrunSummary.ProcessId;
                                customException.MapVersion = jobOverrunSummary.ProcessVersion;
                                customException.ExceptionCode = "EXP0033";
                                customException.OwnerProcessId = jobOverrunSummary.ProcessOwnerId;
                                customException.ServerLevel = false;
                                customException.RaisedBy = JobRaisedBy.Process;
                                customException.ExceptionParameters.AddVariable(string.Empty, jobIdentity.Id);
                                customException.ExceptionParameters.AddVariable(string.Empty, jobOverrunSummary.FinishTime);

                                exceptionProcessor.CreateExceptionJob(jobIdentity, customException);
                            }

                            else
                            {
                                exceptionProcessor.CreateAlertTask(jobIdentity, jobOverrunSummary.AlertTaskData);
                            }
                        }
                        catch (System.Exception lowLevelException)
                        {
                            ExceptionHandler.ProcessException(true, lowLevelException);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
                throw;
            }
        }



        /// <summary>
        /// Raises a document-level EXP0037 exception job against each overdue document type's own
        /// job, with the job id and the document type name as parameters. It does not validate the
        /// settings itself and relies on Run having done so.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Ok")]
        private void ProcessOverdueDocumentTypes(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                //Read Overdue Document Types from the database
                var monitorReader = new MonitorReader();
                var jobDocumentTypeOverdueSummaryCollection = monitorReader.RetrieveOverrunDocumentTypes(monitorRuntimeSettings);

                if (Enumerable.Count(jobDocumentTypeOverdueSummaryCollection) > 0)
                {
                    var exceptionProcessor = new CustomExceptionProcessor();

                    foreach (JobDocumentTypeOverdueSummary documentTypeSummary in jobDocumentTypeOverdueSummaryCollection)
                    {
                        try
                        {
                            var customExceptionSummary = new CustomExceptionSummary();
                            customExceptionSummary.ExceptionCode = "EXP0037";
                            customExceptionSummary.MapId = documentTypeSummary.ExceptionProcess.Id;
                            customExceptionSummary.OwnerProcessId = documentTypeSummary.OwnerProcess.Id;
                            customExceptionSummary.ServerLevel = false;
                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, documentTypeSummary.JobIdentity.Id);


                            var captureConfigurationReader = new CaptureConfigurationReader();
                            var docTypeIdentity = new DocumentTypeIdentity() { Id = documentTypeSummary.DocumentType.Id, };
                            // The document type is looked up again by id for every summary to
                            // obtain its name.
                            var docType = captureConfigurationReader.GetDocumentType(docTypeIdentity);

                            // A null or empty name is replaced with the literal RootDocumentType
                            // on the fetched object, so the second parameter is never empty.
                            docType.Name = string.IsNullOrEmpty(docType.Name) ? "RootDocumentType" : docType.Name;

                            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, docType.Name);
                            customExceptionSummary.RaisedBy = JobRaisedBy.Document;
                            // Unlike the other stages, this passes the summary's own JobIdentity
                            // rather than a new identity built from a job id.
                            exceptionProcessor.CreateExceptionJob(documentTypeSummary.JobIdentity, customExceptionSummary);


                            //Update the performance escalation date on the document type
                            if (documentTypeSummary.DocumentDueDuration > 0)
                            {
                                var monitorWriter = new MonitorWriter();
                                // A due duration of zero or less still raises the exception but
                                // leaves the document type's escalation state unchanged.
                                monitorWriter.UpdateDocumentTypeEscalationInfo(monitorRuntimeSettings, documentTypeSummary);
                            }
                        }
                        catch (System.Exception lowLevelException)
                        {
                            // Logging here means a failed lookup or create for one document type
                            // does not stop the rest.
                            ExceptionHandler.ProcessException(true, lowLevelException);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.ProcessException(true, exception);
                // Rethrowing sends the failure to Run's catch. This is the last stage, so no later
                // stage is skipped.
                throw;
            }
        }
        #endregion Private Methods
    }
}
