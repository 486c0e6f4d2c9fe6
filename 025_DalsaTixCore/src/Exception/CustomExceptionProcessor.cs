/*
 * Chooses the exception map for a job event, looking first at the process level and falling back
 * to the server level. It maps the exception parameters onto the map's initialisation variables by
 * position, then queues a CreateExceptionTask worker task through RetryHandler. The stalled-job
 * and overrun entry points feed job ids into that path, and the overrun methods loop over a batch
 * so that one job's failure does not stop the others. A separate path turns alert XML into an
 * alert activity: it collects the variable ids the alert names, resolves them from the job and
 * then from its associated case, fills defaults and a target finish time, and calls the activity
 * service. Map lookups run in transaction scopes created with the Suppress option.
 */
using System;
using System.Globalization;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DynamicResources;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using System.Diagnostics.CodeAnalysis;
using CommonApplicationSettings = DalsaTix.Common.Configuration.ApplicationSettings;

namespace DalsaTix.Core.Exception
{
    /// <summary>
    /// Class contains properties to get details of process level exception,create and update
    /// jobs based on the provided event.
    /// </summary>
    public class CustomExceptionProcessor
    {
        /// <summary>
        /// Gets the Server Level Exception Map details.
        /// </summary>
        /// <param name="exceptionCode">exceptionCode.</param>
        /// <returns>The <see cref="CustomExceptionSummary"/> containing the server level exception map details.</returns>
        public CustomExceptionSummary GetServerLevelExceptionMapDetails(string exceptionCode)
        {
            // Stays null when the server repository has no map for the code;
            // CreateProcessStalledException and the overrun methods check for that null before
            // using the result.
            CustomExceptionSummary customExceptionSummary = null;
            // The Suppress option runs the repository read outside any ambient transaction, so a
            // caller's open transaction neither covers this lookup nor rolls it back.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customExceptionSummary = RepositoryFactory.CreateServerRepository().GetExceptionMapId(exceptionCode);

                if (customExceptionSummary != null)
                {
                    // Marks a found summary as server-level; CreateExceptionJob reads this flag to
                    // choose ServerException over ProcessException when RaisedBy is None.
                    customExceptionSummary.ServerLevel = true;
                }

                transactionScope.Complete();
            }

            return customExceptionSummary;
        }

        /// <summary>
        /// Create Exception Job.
        /// </summary>
        /// <param name="jobIdentity">jobIdentity.</param>
        /// <param name="customExceptionSummary">customExceptionSummary.</param>
        public void CreateExceptionJob(JobIdentity jobIdentity, CustomExceptionSummary customExceptionSummary)
        {
            ArgumentValidator.ValidateForNotNull("customExceptionSummary", customExceptionSummary);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // Check whether exception map is defined or not.
            if (!string.IsNullOrEmpty(customExceptionSummary.MapId))
            {
                // When MapId is empty the whole method does nothing, which is how callers that
                // fall back to an empty summary finish without queuing a job. Initialisation must
                // run before the copy is built, because it writes InitializationVariables on the
                // original summary and the copy then takes them from there.
                this.SetInitialisationParameters(customExceptionSummary);

                // The worker task gets a separate summary object, filled field by field from the
                // caller's summary after initialisation has run.
                CustomExceptionSummary cloneCustomExceptionSummary = new CustomExceptionSummary();
                cloneCustomExceptionSummary.ExceptionParameters = null;

                cloneCustomExceptionSummary.ExceptionCode = customExceptionSummary.ExceptionCode;
                cloneCustomExceptionSummary.ExceptionParameters = customExceptionSummary.ExceptionParameters;
                cloneCustomExceptionSummary.InitializationVariables = customExceptionSummary.InitializationVariables;
                cloneCustomExceptionSummary.MapId = customExceptionSummary.MapId;
                cloneCustomExceptionSummary.MapName = customExceptionSummary.MapName;
                cloneCustomExceptionSummary.MapVersion = customExceptionSummary.MapVersion;
                cloneCustomExceptionSummary.OwnerProcessId = customExceptionSummary.OwnerProcessId;
                cloneCustomExceptionSummary.ServerLevel = customExceptionSummary.ServerLevel;
                cloneCustomExceptionSummary.RaisedBy = customExceptionSummary.RaisedBy;

                // Only a RaisedBy of None is replaced. For example, a server-level summary with
                // None is queued as ServerException and a process-level one as ProcessException;
                // any other RaisedBy value passes through unchanged.
                if (customExceptionSummary.RaisedBy == JobRaisedBy.None)
                {
                    if (customExceptionSummary.ServerLevel)
                    {
                        cloneCustomExceptionSummary.RaisedBy = JobRaisedBy.ServerException;
                    }
                    else
                    {
                        cloneCustomExceptionSummary.RaisedBy = JobRaisedBy.ProcessException;
                    }
                }

                // The copied summary is queued as a CreateExceptionTask worker task instead of
                // creating the job inline.
                WorkerTask workerTask = new WorkerTask(WorkerTaskType.CreateExceptionTask, cloneCustomExceptionSummary);

                // The insert is handed to RetryHandler as a database operation with the configured
                // DatabaseRetryCount. The ServerWriter is created inside the delegate, so every
                // attempt starts with a new writer.
                RetryHandler.ExecuteAction(delegate
                {
                    ServerWriter serverWriter = new ServerWriter();
                    serverWriter.AddWorkerTask(workerTask, false, false);
                }, RetryType.Database, CommonApplicationSettings.DatabaseRetryCount);
            }
        }

        /// <summary>
        /// Create Alert Task.
        /// </summary>
        /// <param name="jobIdentity">Job identity.</param>
        /// <param name="alertXml">Alert XML.</param>
        public void CreateAlertTask(JobIdentity jobIdentity, string alertXml)
        {
            // The job identity, its Id and the alert XML are all checked before any parsing
            // starts.
            ArgumentValidator.ValidateForNotNull("job Identity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("alert Xml", alertXml);

            // Its VarId fields name variables whose values override the literal task fields, and
            // DueDateInSeconds and Milestone drive the due date.
            AlertTaskDetails alertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(alertXml, typeof(AlertTaskDetails));
            // Starts null and is passed by ref through every step. A milestone's target finish
            // time or a due-date variable may set it, and SetDefaultValuesIfRequired makes sure it
            // has a value at the end.
            DateTime? targetFinishTime = null;
            VariableIdentityCollection alertTaskVariableIds = this.GetAlertVariables(alertTaskDetails, jobIdentity, ref targetFinishTime);
            // The first pass reads variables owned by the job itself; each id it finds is applied
            // and removed from alertTaskVariableIds.
            this.SeAlertTaskVariables(alertTaskDetails, alertTaskVariableIds, jobIdentity.Id, false, ref targetFinishTime);

            // Only ids the job did not own are left, so the second pass looks them up on the
            // associated case. For example, if task-name and priority ids are requested and the
            // job owns only the task-name variable, one id is left and priority is read from the
            // case.
            if (alertTaskVariableIds.Count > 0)
            {
                this.SeAlertTaskVariables(alertTaskDetails, alertTaskVariableIds, jobIdentity.Id, true, ref targetFinishTime);
            }

            // Must run before targetFinishTime.Value below, because this is the step that turns a
            // target that is still null into DateTime.Now.
            this.SetDefaultValuesIfRequired(alertTaskDetails, ref targetFinishTime);

            // Create alert activity
            using (CoreServiceChannelFactory<IActivityService> channelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
            {
                IActivityService activityService = channelFactory.CreateChannel();
                ActivityOfType activityOfType = new ActivityOfType(jobIdentity, alertTaskDetails, targetFinishTime.Value);
                // The alert activity is created under the system session id, carrying the resolved
                // details and the computed target finish time.
                activityService.CreateAlertActivity(GlobalSettings.SystemSessionId, activityOfType);
            }
        }

        /// <summary>
        /// Gets the process level exception map id.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="exceptionCode">Exception Constant.</param>
        /// <returns>The <see cref="CustomExceptionSummary"/> containing process level exception map details.</returns>
        public CustomExceptionSummary GetProcessLevelExceptionMapId(ProcessIdentity processIdentity, string exceptionCode)
        {
            // Only processIdentity is checked; exceptionCode is passed to the repository as given.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            CustomExceptionSummary customExceptionSummary = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                // May come back null or with an empty MapId; callers treat both cases as having no
                // process-level map and fall back to the server level.
                customExceptionSummary = RepositoryFactory.CreateProcessRepository().GetExceptionMapId(processIdentity, exceptionCode);
                transactionScope.Complete();
            }

            return customExceptionSummary;
        }

        /// <summary>
        /// Creates exception job for stalled/waiting jobs.
        /// </summary>
        /// <param name="errorCode">Error Code.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="processIdentity">Process Identity.</param>
        public void CreateProcessStalledException(ErrorCode errorCode, JobIdentity jobIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // Stalled jobs always use exception code EXP0010, looked up on the job's process
            // first.
            CustomExceptionSummary customExceptionSummary = this.GetProcessLevelExceptionMapId(processIdentity, CustomExceptionConstants.EXP0010);

            // if process level exception details are null, get server level exception details
            if (customExceptionSummary == null || string.IsNullOrEmpty(customExceptionSummary.MapId))
            {
                // Falls back to the server-level map for EXP0010, which also marks the summary as
                // ServerLevel.
                customExceptionSummary = this.GetServerLevelExceptionMapDetails(CustomExceptionConstants.EXP0010);
            }

            if (customExceptionSummary == null)
            {
                // With an empty summary the steps below still run but have no MapId, so
                // CreateExceptionJob queues nothing while the job note is still written.
                customExceptionSummary = new CustomExceptionSummary();
            }

            // The job id becomes an unnamed exception parameter; SetInitialisationParameters
            // assigns parameters to the map's variables by position.
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, jobIdentity.Id);
            // Overwrites any code the repository returned, so the queued task always carries
            // EXP0010.
            customExceptionSummary.ExceptionCode = CustomExceptionConstants.EXP0010;
            this.CreateExceptionJob(jobIdentity, customExceptionSummary);

            // The note is added after the exception-job step, whether or not a map was found; its
            // text is the error string for errorCode, formatted with the job id.
            JobNote jobNote = new JobNote();
            jobNote.JobId = jobIdentity.Id;
            jobNote.ResourceId = "7DF43CCDF24611D2804B00104B71BD10";
            jobNote.JobNoteText = ErrorStrings.GetErrorString(errorCode, jobIdentity.Id);

            JobWriter jobWriter = new JobWriter();
            jobWriter.AddNote(jobNote);
        }

        /// <summary>
        /// Create Exception for Cost Overrun.
        /// </summary>
        /// <param name="jobs">Collection of jobs.</param>
        /// <param name="customServerExceptionSummary">defined customServerExceptionSummary.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "should not rethrow the exception")]
        public void CreateExceptionForCostOverrun(JobOverrunSummaryCollection jobs, CustomExceptionSummary customServerExceptionSummary)
        {
            // A null or empty collection returns at once, before any map lookup.
            if (jobs != null && jobs.Count > 0)
            {
                // A caller may pass in a server summary; otherwise one is looked up here once for
                // EXP0004, not once per job.
                if (customServerExceptionSummary == null)
                {
                    customServerExceptionSummary = this.GetServerLevelExceptionMapDetails(CustomExceptionConstants.EXP0004);

                    if (customServerExceptionSummary != null)
                    {
                        // The code is set only when a map was found; a null server summary is
                        // passed on, and each job then depends on its process-level map alone.
                        customServerExceptionSummary.ExceptionCode = CustomExceptionConstants.EXP0004;
                    }
                }

                foreach (JobOverrunSummary job in jobs)
                {
                    // Each job runs in its own try block. A failure goes to
                    // ExceptionHandler.ProcessException and the loop moves on to the next job, so
                    // one bad job does not stop the batch.
                    try
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity { Id = job.ProcessId, Version = job.ProcessVersion };
                        this.CreateJobForException(customServerExceptionSummary, processIdentity, job.JobId, CustomExceptionConstants.EXP0004);
                    }
                    catch (System.Exception ex)
                    {
                        ExceptionHandler.ProcessException(true, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Create Exception for Duration Overrun.
        /// </summary>
        /// <param name="jobOverrunSummaryCollection">Collection of jobs.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "should not rethrow the exception")]
        public void CreateExceptionForDurationOverrun(JobOverrunSummaryCollection jobOverrunSummaryCollection)
        {
            if (jobOverrunSummaryCollection != null && jobOverrunSummaryCollection.Count > 0)
            {
                // Unlike the cost-overrun path, there is no caller-supplied summary; the
                // server-level map for EXP0005 is looked up once for each call.
                CustomExceptionSummary customExceptionSummary = this.GetServerLevelExceptionMapDetails(CustomExceptionConstants.EXP0005);
                if (customExceptionSummary != null)
                {
                    customExceptionSummary.ExceptionCode = CustomExceptionConstants.EXP0005;
                }

                foreach (JobOverrunSummary jobOverrunSummary in jobOverrunSummaryCollection)
                {
                    try
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        processIdentity.Id = jobOverrunSummary.ProcessId;
                        processIdentity.Version = jobOverrunSummary.ProcessVersion;

                        this.CreateJobForException(customExceptionSummary, processIdentity, jobOverrunSummary.JobId, CustomExceptionConstants.EXP0005);
                    }
                    catch (System.Exception ex)
                    {
                        // The failure is handed to ExceptionHandler and the remaining jobs are
                        // still processed.
                        ExceptionHandler.ProcessException(true, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Initialisation Parameters.
        /// </summary>
        /// <param name="customExceptionSummary">customExceptionSummary.</param>
        private void SetInitialisationParameters(CustomExceptionSummary customExceptionSummary)
        {
            ProcessReader processReader = new ProcessReader();
            // The identity built here is that of the exception map itself, from MapId and
            // MapVersion, not of the process that raised the exception.
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = customExceptionSummary.MapId;
            processIdentity.Version = customExceptionSummary.MapVersion;
            string typeName = string.Empty;
            string extractorName = string.Empty;

            // A version of zero or less means no specific version was given. GetLatestMapVersion
            // is called with Published status and its result is not assigned; processIdentity is
            // what GetInitVarList reads next.
            if (processIdentity.Version <= 0)
            {
                processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Published);
            }

            VariableCollection variableCollection = processReader.GetInitVarList(processIdentity, false, false, false, out typeName, out extractorName, false, true);

            // Both the map's initialisation variables and the exception parameters must be
            // non-empty; otherwise InitializationVariables is left as it was.
            if (variableCollection != null && variableCollection.Count > 0 && customExceptionSummary.ExceptionParameters != null && customExceptionSummary.ExceptionParameters.Count > 0)
            {
                // Parameters are matched to variables by position: the first parameter fills
                // variable 0, the second fills variable 1, and so on. For example, with 2
                // variables and 3 parameters, the first two are set and the third is skipped by
                // the count < max check.
                short count = 0;
                int max = variableCollection.Count;

                try
                {
                    foreach (var execptionMapParameter in customExceptionSummary.ExceptionParameters)
                    {
                        if (count < max)
                        {
                            Variable variable = variableCollection[count];

                            // A non-complex variable receives the parameter value converted to its
                            // declared VariableType.
                            if (variable.VariableType != VariableType.Complex)
                            {
                                variable.Value = VariableConverter.ConvertVariableValue(execptionMapParameter.Value, variable.VariableType, processIdentity.Name, variable.Identity.DisplayName, false, false, false, false, false, false, false);
                            }
                            else if (execptionMapParameter.Value.GetType().Name == "ResourceIdentityCollection")
                            {
                                variable.Value = VariableConverter.ConvertResourcesToComplexVariableValue((ResourceIdentityCollection)execptionMapParameter.Value);
                            }

                            count++;
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Any failure during conversion is reported as a TooManyParametersSpecified
                    // user exception, and the original exception is not passed along.
                    throw ExceptionHandler.CreateUserException(ErrorCode.TooManyParametersSpecified, null);
                }

                // The whole collection replaces InitializationVariables, including variables that
                // no parameter reached.
                customExceptionSummary.InitializationVariables = variableCollection;
            }
        }

        /// <summary>
        /// Sets the Alert Task Variables.
        /// </summary>
        /// <param name="alertTask">Alert Task Details.</param>
        /// <param name="alertTaskVariableIds">Alert Variable Identities.</param>
        /// <param name="jobId">Job identity.</param>
        /// <param name="getCaseVariables">if set to <c>true</c> [get case variables].</param>
        /// <param name="dueDate">Due Date.</param>
        private void SeAlertTaskVariables(AlertTaskDetails alertTask, VariableIdentityCollection alertTaskVariableIds, string jobId, bool getCaseVariables, ref DateTime? dueDate)
        {
            // Nothing is read once no ids remain.
            if (alertTaskVariableIds.Count > 0)
            {
                VariableIdentityCollection variableIdentities = new VariableIdentityCollection();
                // A single identity with only OwnerId set selects the variables to read by their
                // owner.
                VariableIdentity variableIdentity = new VariableIdentity();

                if (getCaseVariables)
                {
                    JobReader jobReader = new JobReader();
                    JobSummary jobSummary = jobReader.GetJobInfo(jobId);

                    // The owner is set to the associated case only when the case id differs from
                    // the job id, compared without regard to case; if the job is not found or is
                    // its own case, OwnerId is not set here.
                    if (jobSummary != null && string.Compare(jobSummary.AssociatedCaseId, jobId, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        variableIdentity.OwnerId = jobSummary.AssociatedCaseId;
                    }
                }
                else
                {
                    // The first pass reads variables owned by the job.
                    variableIdentity.OwnerId = jobId;
                }

                variableIdentities.Add(variableIdentity);
                VariableReader variableReader = new VariableReader();
                VariableCollection variables = variableReader.GetVariables(variableIdentities, new ProcessIdentity(), false);

                if (variables != null)
                {
                    // An index-based loop is used because matched ids are removed in place. The
                    // index-- after RemoveAt checks the slot that the next id has shifted into.
                    // For example, with ids [A, B], A is found and removed, index returns to 0,
                    // and B, now at 0, is checked next.
                    for (int index = 0; index < alertTaskVariableIds.Count; index++)
                    {
                        VariableIdentity alertTaskVariableIdentity = alertTaskVariableIds[index];
                        Variable variable = variables.FindVariable(alertTaskVariableIdentity.Id);

                        if (variable != null)
                        {
                            this.SetAlertTaskFields(variable, alertTask, ref dueDate);
                            // Removing the id changes the caller's collection, so
                            // CreateAlertTask's Count check and the second pass see only ids that
                            // are still unresolved.
                            alertTaskVariableIds.RemoveAt(index);
                            index--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the alert task fields.
        /// </summary>
        /// <param name="variable">Variable.</param>
        /// <param name="alertTask">Alert Task Details.</param>
        /// <param name="dueDate">Due Date.</param>
        private void SetAlertTaskFields(Variable variable, AlertTaskDetails alertTask, ref DateTime? dueDate)
        {
            // A null value leaves every field unchanged.
            if (variable.Value != null)
            {
                // The comparisons are independent and ignore case, so one variable can fill
                // several fields if more than one VarId names it.
                if (string.Compare(variable.Identity.Id, alertTask.TaskNameVarId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    alertTask.TaskName = System.Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                }

                if (string.Compare(variable.Identity.Id, alertTask.DescriptionVarId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    alertTask.Description = System.Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                }

                if (string.Compare(variable.Identity.Id, alertTask.ResourceVarId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    alertTask.ResourceId = System.Convert.ToString(variable.Value, CultureInfo.InvariantCulture);

                    // A resource value that is not a GUID is treated as dynamic-resource XML and
                    // resolved to a resource id.
                    if (!ValidationHelper.IsGuid(alertTask.ResourceId))
                    {
                        DynamicResourceHelper dynamicResourceHelper = new DynamicResourceHelper();
                        alertTask.ResourceId = dynamicResourceHelper.GetDynamicResourceIdFromXml(alertTask.ResourceId);
                    }
                }

                if (string.Compare(variable.Identity.Id, alertTask.PriorityVarId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Convert.ToInt16 throws on a non-numeric value or one outside the Int16
                    // range, and that exception leaves CreateAlertTask.
                    alertTask.Priority = System.Convert.ToInt16(variable.Value, CultureInfo.InvariantCulture);
                }

                if (string.Compare(variable.Identity.Id, alertTask.DueDateVarId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The due-date variable's value becomes targetFinishTime, which
                    // SetTargetDueDate then uses as its base time.
                    dueDate = System.Convert.ToDateTime(variable.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Sets the Target Finish Time.
        /// </summary>
        /// <param name="alertTask">Alert Task Details.</param>
        /// <param name="targetFinishTime">Target Finish Time.</param>
        private void SetTargetDueDate(AlertTaskDetails alertTask, ref DateTime? targetFinishTime)
        {
            // A DueDateInSeconds of zero adds no offset, so targetFinishTime stays as it was, null
            // or not.
            if (alertTask.DueDateInSeconds != 0)
            {
                DateTime alertCreationTime = DateTime.Now;
                // TimeSpan splits the seconds into parts; for example, 90061 seconds becomes 1
                // day, 1 hour, 1 minute and 1 second.
                TimeSpan dueInAmounts = new TimeSpan(0, 0, 0, alertTask.DueDateInSeconds);

                if (targetFinishTime.HasValue)
                {
                    // The base time is the milestone or due-date variable time when one was found,
                    // and the current time otherwise.
                    alertCreationTime = targetFinishTime.Value;
                }

                if (GlobalSettings.UseBusinessCalendar)
                {
                    // The business calendar is read from shared properties on each call and is
                    // given the day, hour, minute and second parts, so the offset is counted in
                    // working time.
                    BusinessCalendar businessCalendar = new BusinessCalendar();
                    businessCalendar.ReadFromSharedProperties();
                    targetFinishTime = businessCalendar.GetFutureDateUsingWorkingTime(alertCreationTime, dueInAmounts.Days, dueInAmounts.Hours, dueInAmounts.Minutes, dueInAmounts.Seconds);
                }
                else
                {
                    // Without a calendar the offset is added directly; for example, a base of
                    // 10:00 plus 90061 seconds gives 11:01:01 on the next day.
                    targetFinishTime = alertCreationTime + dueInAmounts;
                }
            }

            // Makes sure targetFinishTime always has a value when this method returns.
            if (!targetFinishTime.HasValue)
            {
                targetFinishTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets the Alert Variables.
        /// </summary>
        /// <param name="alertTask">Alert Task Details.</param>
        /// <param name="jobIdentity">Job Identity.</param>
        /// <param name="targetFinishTime">Target Finish Time.</param>
        /// <returns>The <see cref="VariableIdentityCollection"/> containing alert task variable identities.</returns>
        private VariableIdentityCollection GetAlertVariables(AlertTaskDetails alertTask, JobIdentity jobIdentity, ref DateTime? targetFinishTime)
        {
            // Holds up to five ids, one for each non-empty VarId field, in the order task name,
            // description, resource, priority and due date.
            VariableIdentityCollection alertTaskVariableIds = new VariableIdentityCollection();

            if (!string.IsNullOrEmpty(alertTask.TaskNameVarId))
            {
                VariableIdentity taskNameVarId = new VariableIdentity();
                taskNameVarId.Id = alertTask.TaskNameVarId;
                alertTaskVariableIds.Add(taskNameVarId);
            }

            if (!string.IsNullOrEmpty(alertTask.DescriptionVarId))
            {
                VariableIdentity descriptionVarId = new VariableIdentity();
                descriptionVarId.Id = alertTask.DescriptionVarId;
                alertTaskVariableIds.Add(descriptionVarId);
            }

            if (!string.IsNullOrEmpty(alertTask.ResourceVarId))
            {
                VariableIdentity resourceVarId = new VariableIdentity();
                resourceVarId.Id = alertTask.ResourceVarId;
                alertTaskVariableIds.Add(resourceVarId);
            }

            if (!string.IsNullOrEmpty(alertTask.PriorityVarId))
            {
                VariableIdentity priorityVarId = new VariableIdentity();
                priorityVarId.Id = alertTask.PriorityVarId;
                alertTaskVariableIds.Add(priorityVarId);
            }

            if (!string.IsNullOrEmpty(alertTask.DueDateVarId))
            {
                VariableIdentity dueDateVarId = new VariableIdentity();
                dueDateVarId.Id = alertTask.DueDateVarId;
                alertTaskVariableIds.Add(dueDateVarId);
            }
            else if (!string.IsNullOrEmpty(alertTask.Milestone))
            {
                MilestoneIdentity milestone = new MilestoneIdentity();
                milestone.Name = alertTask.Milestone;
                JobReader jobReader = new JobReader();
                // The milestone is found by name on this job; its target finish time becomes the
                // base only when it is present, otherwise targetFinishTime stays null.
                Model.Jobs.JobMilestone jobMilestone = jobReader.GetJobMilestone(jobIdentity, milestone);

                if (jobMilestone != null)
                {
                    if (jobMilestone.TargetFinishTime.HasValue)
                    {
                        targetFinishTime = jobMilestone.TargetFinishTime;
                    }
                }
            }

            return alertTaskVariableIds;
        }

        /// <summary>
        /// Sets the Default Values If Required.
        /// </summary>
        /// <param name="alertTask">Alert Task Details.</param>
        /// <param name="targetFinishTime">Target Finish Time.</param>
        private void SetDefaultValuesIfRequired(AlertTaskDetails alertTask, ref DateTime? targetFinishTime)
        {
            // The target date is worked out first; the defaults below do not depend on it.
            this.SetTargetDueDate(alertTask, ref targetFinishTime);

            if (string.IsNullOrEmpty(alertTask.TaskName))
            {
                // Fallback task name used when neither the XML nor a variable supplied one.
                alertTask.TaskName = "Task";
            }

            if (string.IsNullOrEmpty(alertTask.ResourceId))
            {
                // Fallback resource id used when neither the XML nor a variable supplied a
                // resource.
                alertTask.ResourceId = "7DF43CCDF24611D2804B00104B71BD15";
            }

            // Priority is checked last, after any override from a variable has been applied.
            ArgumentValidator.ValidatePriority("priority", alertTask.Priority);
        }

        /// <summary>
        /// Creates the job for exception.
        /// </summary>
        /// <param name="customServerExceptionSummary">Custom Server Exception Summary.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="jobId">Job Identity.</param>
        /// <param name="exceptionConstant">Exception Constant.</param>
        private void CreateJobForException(CustomExceptionSummary customServerExceptionSummary, ProcessIdentity processIdentity, string jobId, string exceptionConstant)
        {
            // A process-level map for this job's process takes precedence over the server-level
            // summary.
            CustomExceptionSummary processLevelCustomExceptionSummary = this.GetProcessLevelExceptionMapId(processIdentity, exceptionConstant);

            // When the process defines no map, a fresh copy of the shared server-level summary is
            // used for each job, so every job gets its own ExceptionParameters.
            if (processLevelCustomExceptionSummary == null || string.IsNullOrEmpty(processLevelCustomExceptionSummary.MapId))
            {
                processLevelCustomExceptionSummary = null;

                if (customServerExceptionSummary != null)
                {
                    processLevelCustomExceptionSummary = new CustomExceptionSummary();
                    processLevelCustomExceptionSummary.ExceptionCode = customServerExceptionSummary.ExceptionCode;
                    processLevelCustomExceptionSummary.InitializationVariables = customServerExceptionSummary.InitializationVariables;
                    processLevelCustomExceptionSummary.MapId = customServerExceptionSummary.MapId;
                    processLevelCustomExceptionSummary.MapName = customServerExceptionSummary.MapName;
                    processLevelCustomExceptionSummary.MapVersion = customServerExceptionSummary.MapVersion;
                    processLevelCustomExceptionSummary.OwnerProcessId = customServerExceptionSummary.OwnerProcessId;
                    processLevelCustomExceptionSummary.ServerLevel = customServerExceptionSummary.ServerLevel;
                    processLevelCustomExceptionSummary.RaisedBy = customServerExceptionSummary.RaisedBy;
                }
            }
            else
            {
                // A process-level map is flagged as not server-level, so CreateExceptionJob
                // defaults RaisedBy to ProcessException.
                processLevelCustomExceptionSummary.ServerLevel = false;
            }

            if (processLevelCustomExceptionSummary != null)
            {
                // The exception code is forced to the caller's constant, replacing whatever the
                // repository or the server copy held.
                processLevelCustomExceptionSummary.ExceptionCode = exceptionConstant;

                // Check whether exception map is defined or not
                if (!string.IsNullOrEmpty(processLevelCustomExceptionSummary.MapId))
                {
                    // The job id is added as an unnamed parameter, which by position lands in the
                    // map's first initialisation variable.
                    processLevelCustomExceptionSummary.ExceptionParameters.AddVariable(string.Empty, jobId);
                    // The owner becomes the overrunning job's process, replacing the owner copied
                    // from the server summary.
                    processLevelCustomExceptionSummary.OwnerProcessId = processIdentity.Id;
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobId;

                    this.CreateExceptionJob(jobIdentity, processLevelCustomExceptionSummary);
                }
            }
        }
    }
}
