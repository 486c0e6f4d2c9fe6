using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Capture;
using DalsaTix.Core.DocumentSet;
using DalsaTix.Core.DynamicResources;
using DalsaTix.Core.Exception;
using DalsaTix.Core.JobMilestone;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Synchronous;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Jobs
{
    /// <summary>
    /// This class contains the methods for working with a Job
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public partial class JobProcessor
    {
        /// <summary>
        /// Handles the evaluate errors
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="ex">The exception.</param>
        /// <param name="ignoreDefaultErrorCheck">if set to <c>true</c> [ignore default error check].</param>
        public static void HandleEvaluateErrors(JobIdentity jobIdentity, ProcessIdentity processIdentity, System.Exception ex, bool ignoreDefaultErrorCheck)
        {
            // evaluation exception should never be null.. we should throw an exception if so, because there is no way to continue if it is.
            ArgumentValidator.ValidateForNotNull("Evaluation Exception", ex);

            // Only user exceptions with a node execution or connector failure code raise a
            // stalled-process exception. Every other exception is passed on or swallowed solely by
            // the flag below.
            if (ex is DalsaTix.Common.ErrorHandling.UserException)
            {
                if ((ErrorCode)((DalsaTix.Common.ErrorHandling.ApplicationException)ex).ErrorCode == ErrorCode.NodeExecutionFailed
                    || (ErrorCode)((DalsaTix.Common.ErrorHandling.ApplicationException)ex).ErrorCode == ErrorCode.ConnectorInvocationFailed)
                {
                    var customExceptionProcessor = new CustomExceptionProcessor();
                    customExceptionProcessor.CreateProcessStalledException(ErrorCode.ActiveX_InfoFile_Error, jobIdentity, processIdentity);
                }
            }

            // When the flag is set the exception is swallowed. Rethrowing with "throw ex" resets
            // the stack trace to this method.
            if (!ignoreDefaultErrorCheck)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method creates a new job instance using the information held in a
        /// repository data model and the :ILogonUser
        /// </summary>
        /// <param name="input">The create job input.</param>
        /// <param name="processSummary">The Transact Process summary.</param>
        /// <param name="processData"></param>
        /// <returns> The created job summary.</returns>
        public Job CreateJob(CreateJobInput input, ProcessSummary processSummary, ProcessData processData)
        {
            ArgumentValidator.ValidateForNotNull("processData", processData);
            ArgumentValidator.ValidateForNotNull("input", input);
            ArgumentValidator.ValidateForNotNull("processData", processSummary);

            VariableReader variableReader = new VariableReader();

            // Get the input variables for the given process
            JobVariableCollection inputVariables = variableReader.GetProcessInputVariables(input.ProcessIdentity);

            // The variables are read for the new job, with every-text audit reset kept off.
            var processVariables = default(VariableCollection);
            bool resetVariableToAuditEveryText = false;

            processVariables = variableReader.GetProcessVariables(
                processSummary,
                DataFormat.DotNet,
                resetVariableToAuditEveryText,
                false,
                true,
                true,
                false);

            //Call function to handle input variables
            InitializeVariables(input.ProcessIdentity, input.InitializationParameters, processVariables, true, processData.Settings.DataObjectVariableFieldMappingCollection);

            Job job = new Job(
                    input.JobId,
                    processSummary,
                    input.CaseJobIdentity,
                    input.LogOnUser,
                    processVariables,
                    inputVariables,
                    input.InitializationParameters,
                    input.TestDebugMode);

            JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
            // Variable owner ids are set to the new job before SetupJob runs, because the skin and
            // system variable steps rely on them.
            jobVariableProcessor.UpdateVariablesOwnerId(processVariables, job);

            job.TestDebugMode = input.TestDebugMode;
            job.ExceptionCode = input.ExceptionId;
            job.RaisedBy = input.RaisedBy;
            if (!string.IsNullOrEmpty(input.OwnerProcessId))
            {
                job.OwnerProcessId = input.OwnerProcessId;
            }

            SetupJob(input.ProcessIdentity, processSummary, processData, job, processVariables, input.MilestoneSummary, input.InitializationParameters);

            GetTriggersForProcess(input.ProcessIdentity, processData, job);
            job.CostOver = 0;
            job.CaptureEnabled = processData.ProcessSummary.CaptureEnabled;

            // An explicit owner from the input replaces owner and creator only in test mode.
            if (DalsaTix.Core.Model.Enumerations.Enums.IsTestMode(job.TestDebugMode) && input.JobOwner != null && !string.IsNullOrEmpty(input.JobOwner.Id))
            {
                job.JobOwner = input.JobOwner;
                job.Creator = input.JobOwner;
            }

            // A job a simulation creates carries the simulation it belongs to, which its row names (SIM_ID).
            if (!string.IsNullOrEmpty(input.SimulationId))
            {
                job.SimInfo = new DalsaTix.Core.Model.Simulation.SimulationData
                {
                    SimulationId = input.SimulationId,
                    SimulationTime = input.SimulationTime,
                    SimulationInitNodeWorkload = input.SimulationInitNodeWorkload,
                    SimulationUseBusCal = input.SimulationUseBusCal
                };
            }

            //Create Case and Job records
            JobWriter jobWriter = new JobWriter();
            // The job is persisted last, after triggers and escalations have been attached, so
            // they are saved with it.
            jobWriter.AddJob(input.LogOnUser, job, processVariables);

            return job;
        }

        /// <summary>
        /// This method initializes the variables in a job.
        /// </summary>
        /// <param name="processIdentity">Processidentity object</param>
        /// <param name="processInitialization">Process initialization parameters</param>
        /// <param name="processVariables">Collection of process variables</param>
        /// <param name="processXmlTypeVariables">This flag decides whether to process xml type variable</param>
        /// <param name="dataObjectVariableFieldMappings"></param>
        public void InitializeVariables(ProcessIdentity processIdentity, ProcessInitialization processInitialization, VariableCollection processVariables, bool processXmlTypeVariables, DataObjectVariableFieldMappingCollection dataObjectVariableFieldMappings)
        {
            VariableCollection inputVariables = null;

            // This scenario arises for normal process start with process input variables
            if (processInitialization != null && processInitialization.InputVariables != null)
            {
                inputVariables = processInitialization.InputVariables.ConvertToVariables();
            }

            // This method does Variable Initialization while creation of Job
            JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
            jobVariableProcessor.InitializeVariables(processVariables, inputVariables, processIdentity, processXmlTypeVariables, false, dataObjectVariableFieldMappings);
            //Refreshing values of input variables other than folder and document type
            if (processInitialization != null && processInitialization.InputVariables != null && inputVariables != null)
            {
                foreach (var inputJobVariable in processInitialization.InputVariables)
                {
                    foreach (var inputVariable in inputVariables)
                    {
                        if (
                           inputVariable.VariableType != VariableType.Folder &&
                           inputVariable.VariableType != VariableType.Document
                           )
                        {
                            if (inputVariable.Identity.Id == inputJobVariable.Id)
                            {
                                inputJobVariable.Value = inputVariable.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the job object and assigns all necessary properties
        /// </summary>
        /// <param name="processIdentity">Process identity.</param>
        /// <param name="processSummary">The process summary.</param>
        /// <param name="processData">The process data.</param>
        /// <param name="job">The job.</param>
        /// <param name="processVariables">The process variables.</param>
        /// <param name="milestoneSummary">The milestone summary.</param>
        /// <param name="initializationParameters">The initialization parameters.</param>
        public void SetupJob(
            ProcessIdentity processIdentity,
            ProcessSummary processSummary,
            ProcessData processData,
            Job job,
            VariableCollection processVariables,
            MilestoneSummary milestoneSummary,
            ProcessInitialization initializationParameters)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processData", processData);

            EmbeddedProcessCollection embeddedProcessCollection = new EmbeddedProcessCollection();

            var process = new Model.Processes.Process(processIdentity);
            process.Data = processData;
            process.ProcessSummary = processSummary;

            embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(job, processIdentity, job.EmbeddedProcessCount);

            // A preset start time is kept, and creation time is set to now. Otherwise the job
            // starts now.
            if (job.StartTime != DateTime.MinValue)
            {
                job.SetStartTime(job.StartTime);
                job.CreationTime = DateTime.Now;
            }
            else
            {
                job.SetStartTime(DateTime.Now);
            }

            // Process does not have any milestones defined, do not copy
            if (processData.HasMilestones)
            {
                JobMilestoneProcessor jobMilestoneProcessor = new JobMilestoneProcessor();
                jobMilestoneProcessor.CalculateTargetDateForMilestones(job, processVariables);
            }

            // Process does have milestone triggers, therefore pre-load the job
            // triggers with milestone escalations
            if (processData.HasMilestoneTriggers)
            {
                JobMilestoneProcessor jobMilestoneProcessor = new JobMilestoneProcessor();
                job.JobMilestoneEscalations = jobMilestoneProcessor.CalculateEscalationDateForMilestones(job, processIdentity, job.JobMilestones, false);
            }

            JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
            JobSkinProcessor jobSkinProcessor = new JobSkinProcessor();

            if (job.SupportsSkinning)
            {
                job.SkinAssemblyId = processData.SkinRulesAssemblyId;
                jobSkinProcessor.ProcessSkin(processSummary, job, processVariables);
            }

            //  Sets up production service standards
            var svcStandard = jobVariableProcessor.SetupJobServiceStandards(job, processSummary, milestoneSummary, processVariables, job.StartTime);

            //  These come as part of the ncessary data...
            job.FinishTime = svcStandard.FinishTime;
            job.ExpFinishTime = svcStandard.ExpectedFinishTime;
            job.DurationOverrun = svcStandard.DurationOverrun;
            job.Budget = (decimal)(svcStandard.ActualBudget);

            //  Sets up system variables for Job
            SystemVariableProcessor systemVariableProcessor = new SystemVariableProcessor();
            ActivityResourceCollection availableResources = new ActivityResourceCollection();
            ActivityResourceCollection selectedResources = new ActivityResourceCollection();
            VariableCollection vars = new VariableCollection();
            // Gateway processes pass no variables, so an empty collection is used to keep the
            // calls below valid.
            if (processVariables == null)
            {
                //for gateway process, processVariables will be null
                processVariables = new VariableCollection();
            }
            // The process name and job owner variables are picked out before initialization. The
            // same instances are then overwritten below for skinned jobs.
            vars.AddRange(processVariables.Where(var => var.VariableType == VariableType.System && (var.Identity.Id == "SPP_PROCESS_NAME" || var.Identity.Id == "SPP_RES_JOB_OWNER")));

            systemVariableProcessor.InitializeSystemVariables(job, processVariables, availableResources, selectedResources);
            job.HasMilestones = processData.HasMilestones;
            job.HasFloatingRoles = processData.HasFloatingRoles;
            job.Roles = processData.Roles;
            job.HasBudgetTriggers = processData.HasBudgetTriggers;
            job.HasDurationTriggers = processData.HasDurationTriggers;
            job.HasMilestoneTriggers = processData.HasMilestoneTriggers;

            if (initializationParameters != null)
            {
                jobSkinProcessor.SetSkinVariables(job, processVariables, initializationParameters.InputVariables);
            }
            else
            {
                jobSkinProcessor.SetSkinVariables(job, processVariables, null);
            }

            if (job.SupportsSkinning)
            {
                foreach (Variable variable in vars)
                {
                    if (variable.Identity.Id == "SPP_PROCESS_NAME")// this is process name
                    {
                        variable.Value = job.ProcessName;
                    }
                    if (variable.Identity.Id == "SPP_RES_JOB_OWNER" && job.JobOwner != null && !string.IsNullOrEmpty(job.JobOwner.Id))
                    {
                        DynamicResourceHelper dynamicResourceHelper = new DynamicResourceHelper();
                        variable.Value = dynamicResourceHelper.AddResource(job.JobOwner, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the defined triggers against the job (primary, skin or both)
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="processData">The process data.</param>
        /// <param name="job">The job we need to retrieve the triggers for</param>
        public void GetTriggersForProcess(ProcessIdentity processIdentity, ProcessData processData, Job job)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processData", processData);

            ProcessReader processReader = new ProcessReader();
            bool hasSkin = !string.IsNullOrEmpty(job.SkinId);

            TriggerCollection budgetEscalations = null;
            TriggerCollection mapDurationEscalations = null;

            ProcessIdentity skinOrPrimaryIdentity = new ProcessIdentity();
            // A skinned job always loads triggers, even if the process has none. Skin triggers
            // win, and process triggers are used only when the skin yields null.
            if (processData.HasBudgetTriggers || hasSkin)
            {
                // If there is a Skin associated with the Job
                if (hasSkin && job.SkinIdentity != null && !string.IsNullOrEmpty(job.SkinIdentity.Id))
                {
                    // In this scenario, we have a Skin associated with the Job
                    // Attempt to load the triggers associated with the Skin
                    skinOrPrimaryIdentity.Id = job.SkinIdentity.Id;
                    skinOrPrimaryIdentity.Version = job.SkinIdentity.Version;
                    skinOrPrimaryIdentity.Name = job.SkinIdentity.Name;

                    budgetEscalations = processReader.GetBudgetEscalations(skinOrPrimaryIdentity);
                }

                // In this scenario, either there is no skin information for the Job
                // or there is skin information for the Job and there are no
                // triggers associated with the skin
                if (budgetEscalations == null)
                {
                    budgetEscalations = processReader.GetBudgetEscalations(processIdentity);
                }
            }

            if (processData.HasDurationTriggers || hasSkin)
            {
                // If there is a Skin associated with the Job
                if (hasSkin && job.SkinIdentity != null && !string.IsNullOrEmpty(job.SkinIdentity.Id))
                {
                    // In this scenario, we have a Skin associated with the Job
                    // Attempt to load the triggers associated with the Skin
                    skinOrPrimaryIdentity.Id = job.SkinIdentity.Id;
                    skinOrPrimaryIdentity.Version = job.SkinIdentity.Version;
                    skinOrPrimaryIdentity.Name = job.SkinIdentity.Name;

                    mapDurationEscalations = processReader.GetMapDurationEscalations(skinOrPrimaryIdentity);
                }

                // In this scenario, either there is no skin information for the Job
                // or there is skin information for the Job and there are no
                // triggers associated with the skin
                if (mapDurationEscalations == null)
                {
                    mapDurationEscalations = processReader.GetMapDurationEscalations(processIdentity);
                }
            }

            // Populate the budget escalation collection with all the escalations
            // that have been defined for the Primary Process
            if (job.JobBudgetEscalations != null)
            {
                job.JobBudgetEscalations.AddJobBudgetEscalations(job, budgetEscalations);
            }

            if (job.JobDurationEscalations != null)
            {
                job.JobDurationEscalations.AddJobDurationEscalations(job, mapDurationEscalations);
            }
        }

        /// <summary>
        /// Sets the whether to archive job status for a case fragment's job
        /// </summary>
        /// <param name="job">The job.</param>
        public void SetArchiveJobStatusForCaseFragment(Job job)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            JobReader jobReader = new JobReader();
            if (job.JobType == JobType.CaseFragment)
            {
                // A case fragment takes its archive setting from the case job it belongs to.
                JobSummary jobSummary = jobReader.GetJobStatusAndArchiveFinishedJobStatus(job.AssociatedCaseJob.CaseId);
                if (jobSummary != null)
                {
                    job.ArchiveFinishedJob = jobSummary.ArchiveFinishedJob;
                }
            }
        }

        /// <summary>
        /// Restarts the job at the specified node identity
        /// </summary>
        /// <param name="job">The job we are restarting at a particular node.</param>
        /// <param name="node">The node we are starting the job at.</param>
        /// <param name="embeddedProcesses">The collection of embedded processes currently in the job.,.</param>
        /// <param name="docCount">The number of documents.</param>
        /// <param name="pageCount">The number of pages.</param>
        /// <returns>The and activate live activities.</returns>
        public LiveActivityCollection RestartAt(Job job, Node node, EmbeddedProcessCollection embeddedProcesses, int docCount, int pageCount)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);

            NodeCollection nodes;

            // The case id is loaded when missing, because setting up live activities for the
            // restart needs it.
            if (job.AssociatedCaseJob == null || string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
            {
                JobReader jobReader = new JobReader();
                job.AssociatedCaseJob = jobReader.GetCaseIdForJob(job.JobIdentity);
            }

            nodes = new NodeCollection();
            nodes.Add(node);

            // The restart starts from this single node, with empty variable and milestone
            // collections.
            return SetupLiveActivities(job.Creator, nodes, job, new JobVariableCollection(), new JobVariableCollection(), new JobMilestoneCollection(), true, embeddedProcesses, job.ProcessIdentity, new LiveActivityCollection(), false, false, true, docCount, pageCount);
        }

        /// <summary>
        /// Sets up the live activities of the given nodes for a job: each activity node becomes a
        /// live activity (Pending, AwaitingAllocation or AwaitingEvent, as its node says) that is
        /// written with its resources, triggers and worker task. Nodes that are not activity
        /// nodes get no live activity.
        /// </summary>
        /// <param name="creator">The resource the activities are created by (the job's creator when null).</param>
        /// <param name="nodes">The nodes that become live activities.</param>
        /// <param name="job">The job.</param>
        /// <param name="newJobVariables">The job variables the evaluation created.</param>
        /// <param name="updatedJobVariables">The job variables the evaluation updated.</param>
        /// <param name="childJobMilestones">The milestones of the child jobs.</param>
        /// <param name="newJob">True when the job is new, restarted or re-skinned rather than evaluated.</param>
        /// <param name="embeddedProcesses">The embedded processes of the job.</param>
        /// <param name="processIdentity">The process the activities belong to.</param>
        /// <param name="existingActivities">Activities of the same nodes that existed before: a new activity keeps the status of its predecessor unless the job is being evaluated.</param>
        /// <param name="evaluation">True when the call comes from a job evaluation.</param>
        /// <param name="lockActivitiesByDefault">Whether the activities of an immediate job are locked by default (the evaluation task holds that lock).</param>
        /// <param name="restartJob">True when the job is restarted at the nodes.</param>
        /// <param name="docCount">The number of documents of a capture activity.</param>
        /// <param name="pageCount">The number of pages of a capture activity.</param>
        /// <returns>The live activities that were set up.</returns>
        public LiveActivityCollection SetupLiveActivities(ResourceIdentity creator, NodeCollection nodes, Job job, JobVariableCollection newJobVariables, JobVariableCollection updatedJobVariables, JobMilestoneCollection childJobMilestones, bool newJob, EmbeddedProcessCollection embeddedProcesses, ProcessIdentity processIdentity, LiveActivityCollection existingActivities, bool evaluation, bool lockActivitiesByDefault, bool restartJob, int docCount, int pageCount)
        {
            ArgumentValidator.ValidateForNotNull("nodes", nodes);
            ArgumentValidator.ValidateForNotNull("job", job);

            LiveActivityCollection liveActivities = new LiveActivityCollection();
            ActivityProcessor activityProcessor = new ActivityProcessor();
            foreach (Node node in nodes)
            {
                ActivityNode activityNode = node as ActivityNode;
                if (activityNode == null)
                {
                    continue;
                }

                // A node no evaluation has read (a restart's, a re-skin's) reads its activity's data as the evaluation does.
                if (node.RuntimeData == null)
                    node.RuntimeData = new Nodes.NodeReader().GetNodeDataForEvaluation(job, node, newJobVariables, false, job.SkinId);

                LiveActivity liveActivity = new LiveActivity(activityNode, job.VariableOwnerId, job);
                liveActivity.TestDebugMode = job.TestDebugMode;
                liveActivity.Identity.SimulationId = job.SimInfo?.SimulationId ?? string.Empty;
                liveActivity.DocumentCount = docCount;
                liveActivity.PageCount = pageCount;
                if (processIdentity != null && !string.IsNullOrEmpty(processIdentity.Id) && processIdentity.Id != liveActivity.ProcessId)
                {
                    // A skinned or embedded job keeps its data in the given process.
                    liveActivity.DataProcessId = processIdentity.Id;
                }

                LiveActivity existing = existingActivities?.FirstOrDefault(activity => activity.Identity.NodeId == liveActivity.Identity.NodeId && activity.Identity.EmbeddedProcessCount == liveActivity.Identity.EmbeddedProcessCount);
                if (existing != null)
                {
                    liveActivity.PreviousActivityStatus = existing.ActivityStatus;
                    if (!evaluation)
                    {
                        liveActivity.ActivityStatus = existing.ActivityStatus;
                    }
                }

                activityProcessor.AddLiveActivity(creator ?? job.Creator, job.JobIdentity, false, false, job.VariableOwnerId, activityNode.Rag ?? new RagStatus(), liveActivity, false, false, null, null, restartJob, job.ProcessType);
                liveActivities.Add(liveActivity);
            }

            return liveActivities;
        }

        /// <summary>
        /// Creates a job. This is similar to a CreateJob, but rather this one will be used by internal components that will bypass any security checks and servicepack enforcement
        /// </summary>
        /// <param name="jobIdentity">The job identity of the job we are creating.</param>
        /// <param name="resourceIdentity">the id of the resource that the job should be created by.</param>
        /// <param name="upgradeJobDetailsForAudit">The Job Details To Be Audited</param>
        /// <returns>the job status</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public UpgradeJobDetailsForAudit UpgradeJob(JobIdentity jobIdentity, ResourceIdentity resourceIdentity, ref UpgradeJobDetailsForAudit upgradeJobDetailsForAudit)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("upgradeJobDetailsForAudit", upgradeJobDetailsForAudit);

            //create an EPC for recording Embedded Process Count against jobvariables.
            EmbeddedProcessCollection embeddedProcessCollection = new EmbeddedProcessCollection();

            //Go to repository and retreive that data for that job and populate the job
            JobReader jobReader = new JobReader();
            bool isSalesForceUpgrade = false;
            JobFilter jobFilter = new JobFilter();
            jobFilter.Id = jobIdentity.Id;
            jobFilter.DatabaseConnectionType = DatabaseConnectionType.Live;
            Job job = jobReader.ReadJob(jobFilter);

            if (job == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoJobId);
            }

            // The audit record captures the version before the upgrade. The null check is
            // redundant after validation, and ToVersion is set unconditionally.
            if (upgradeJobDetailsForAudit != null)
            {
                upgradeJobDetailsForAudit.FromVersion = job.ProcessVersion.ToString(CultureInfo.InvariantCulture);
                upgradeJobDetailsForAudit.JobIdentity = job.JobIdentity;
                upgradeJobDetailsForAudit.ProcessName = job.ProcessName;
            }

            ProcessData processData = null;
            ProcessReader processReader = new ProcessReader();
            job.ProcessIdentity.Id = job.ProcessId;
            job.ProcessIdentity.Version = job.ProcessVersion;
            job.ProcessIdentity.Name = job.ProcessName;
            // The settings returned here identify the target version. The job's current identity
            // is only used to find that process.
            processData = processReader.GetMapSTAndTXSettings(job.ProcessIdentity, false);
            upgradeJobDetailsForAudit.ToVersion = processData.Identity.Version.ToString(CultureInfo.InvariantCulture);

            // This runs before any writes, so a job that cannot be upgraded is left untouched.
            jobReader.VerifyJobCanBeUpgraded(jobIdentity, processData.Identity);

            embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(job, job.ProcessIdentity, job.EmbeddedProcessCount);

            //setup all the variables
            VariableReader variableReader = new VariableReader();
            VariableIdentityCollection variableOwners = new VariableIdentityCollection();

            //Job level variables

            VariableIdentity variableOwner = new VariableIdentity();
            variableOwner.OwnerId = job.VariableOwnerId;
            variableOwner.Version = 0;
            variableOwners.Add(variableOwner);
            // Owner version 0 reads the job's current variable values. The same owner entry is
            // then reused for the new process version.
            VariableCollection oldJobVariables = variableReader.GetVariables(variableOwners, processData.Identity, true);
            job.ResourceIdentity = resourceIdentity;

            //Process level variables
            variableOwners[0].OwnerId = processData.Identity.Id;
            variableOwners[0].Version = processData.Identity.Version;

            VariableCollection newProcessVariables = variableReader.GetVariables(variableOwners, processData.Identity, true);
            JobVariableProcessor variableProcessor = new JobVariableProcessor();

            variableProcessor.InitializeVariables(newProcessVariables, null, processData.Identity, true, false, null);

            // Merge variables between 'new version' and the 'existing'
            VariableCollection mergedJobVariables = new VariableCollection();

            // The merged set, combining existing values with the new version's variables, is what
            // gets written for the job.
            variableProcessor.MergeVariables(oldJobVariables, newProcessVariables, mergedJobVariables);

            //update the job with new version of the process
            job.ProcessVersion = processData.Identity.Version;
            job.ProcessIdentity.Version = processData.Identity.Version;
            //Populate the JobIdentity.Id with Job.Id
            job.JobIdentity.Id = job.Id;
            if (processData.HasMilestones)
            {
                JobMilestoneProcessor milestoneProcessor = new JobMilestoneProcessor();
                JobIdentityCollection jobInfo = new JobIdentityCollection();
                job.JobMilestones = jobReader.GetJobMilestonesData(job.JobIdentity, jobInfo);
                milestoneProcessor.CalculateTargetDateForMilestones(job, newProcessVariables);
            }

            if (processData.HasMilestoneTriggers)
            {
                JobMilestoneProcessor milestoneProcessor = new JobMilestoneProcessor();
                job.JobMilestoneEscalations = milestoneProcessor.CalculateEscalationDateForMilestones(job, job.ProcessIdentity, job.JobMilestones, false);
            }

            //now re-evaluate system variables.. In this case StartTime, CreationTime..
            SystemVariableProcessor systemVariableProcessor = new SystemVariableProcessor();
            systemVariableProcessor.InitializeSystemVariables(job, newProcessVariables, new ActivityResourceCollection(), new ActivityResourceCollection());

            GetTriggersForProcess(processData.Identity, processData, job);
            // A primary job upgraded to a case prototype version is flagged so the upgrade write
            // can handle it differently.
            if (processData.ProcessSummary.ProcessType == ProcessType.CasePrototype && job.ProcessType == ProcessType.Primary)
            {
                isSalesForceUpgrade = true;
            }

            RoleCollection roles = null;
            if (processData.HasFloatingRoles)
            {
                RoleFilter roleFilter = new RoleFilter();
                roleFilter.UseRoleType = true;
                roleFilter.RoleType = RoleType.Floating;
                roles = processReader.GetProcessRoles(processData.Identity, roleFilter);
            }

            JobWriter jobWriter = new JobWriter();
            jobWriter.SetDataForJobUpgrade(job.JobIdentity, processData, isSalesForceUpgrade);

            // add job variables to JobVariable table
            VariableWriter variableWriter = new VariableWriter();
            variableWriter.AddJobVariables(jobIdentity, mergedJobVariables, false, true, false, true);

            // add job workqueuedefinition to the job.
            job.WorkQueueDefinitionId = processData.DefinitionId;
            jobWriter.AddWorkQueueDefinitionVariablesToJob(job, newProcessVariables, true);

            if (processData.HasFloatingRoles && roles != null && roles.Count > 0)
            {
                JobRoleCollection jobRoles = new JobRoleCollection();
                jobRoles.PopulateJobRoles(job.VariableOwnerId, roles);
                jobWriter.AddJobRoles(jobRoles, true, job.ResourceIdentity, false, true);
            }

            // Job does have milestones, and there are milestones to add
            if (processData.HasMilestones && job.JobMilestones != null)
            {
                jobWriter.AddJobMilestones(job.JobMilestones);
            }

            // Job has triggers defined for budget escalations and the job has
            // pre-loaded escalations, then store them in the database
            if (job.HasBudgetTriggers && job.JobBudgetEscalations != null && job.JobBudgetEscalations.Count > 0)
            {
                jobWriter.AddJobBudgetEscalations(job.JobBudgetEscalations);
            }

            // Job has triggers defined for map duration escalations and the job has
            // pre-loaded escalations, then store them in the database
            if (job.HasDurationTriggers && job.JobDurationEscalations != null && job.JobDurationEscalations.Count > 0)
            {
                jobWriter.AddJobDurationEscalations(job.JobDurationEscalations, false);
            }

            if (job.HasMilestoneTriggers && job.JobMilestoneEscalations != null && job.JobMilestoneEscalations.Count > 0)
            {
                jobWriter.AddJobMilestoneEscalations(job.JobMilestoneEscalations);
            }

            //If the process has document set, then update all document sets. Any exceptions around document set, should not fail the upgrade job
            if (processData.HasDocumentSet)
            {
                try
                {
                    foreach (var newVariable in mergedJobVariables)
                    {
                        oldJobVariables.Add(newVariable);
                    }
                    DocumentSetProcessor documentSetProcessor = new DocumentSetProcessor(null, processData.Identity, oldJobVariables);
                    documentSetProcessor.EvaluateJobDocumentSet(jobIdentity);
                }
                catch (System.Exception ex)
                {
                    JobNote note = new JobNote();
                    note.JobId = job.JobIdentity.Id;
                    note.ResourceId = job.ResourceIdentity.Id;
                    note.JobNoteText = Strings.GetString(StringName.TxtDocSetVarCouldNotBeRestored) + ex.Message;
                    jobWriter.AddNote(note);
                }
            }

            // add the job note
            JobNote jobNote = new JobNote();
            jobNote.JobId = job.JobIdentity.Id;
            jobNote.ResourceId = job.ResourceIdentity.Id;
            jobNote.JobNoteText = Strings.GetString(StringName.MsgJobUpgraded, processData.Identity.Version);
            jobWriter.AddNote(jobNote);

            return upgradeJobDetailsForAudit;
        }


        /// <summary>
        /// Gets the document and page count for Capture activity by getting 
        /// the variable id of a Document/Folder that is associated with the node.
        /// </summary>
        /// <param name="job">Job for which the document/page count need to be retrieved.</param>
        /// <param name="nodeId">Node id</param>
        /// <param name="currentProcessIdentity">Current process identity</param>
        /// <param name="newJobVariables">New Job variables added as part of job restart.</param>
        /// <returns></returns>
        public Tuple<int, int> GetDocumentAndPageCountForCaptureActivities(Job job, short nodeId, ProcessIdentity currentProcessIdentity, JobVariableCollection newJobVariables)
        {
            Tuple<int, int> docAndPageCount = new Tuple<int, int>(0, 0);
            JobReader jobReader = new JobReader();
            Variable variable = jobReader.GetDocOrFolderVariableForCaptureActivity(job, nodeId, currentProcessIdentity, newJobVariables);
            //The node might not have a Document or Folder associated, 
            //return non-zero doc and page count only if it has.
            if (variable != null && variable.Value != null && !string.IsNullOrWhiteSpace(variable.Value.ToString()))
            {
                docAndPageCount = RetrieveDocumentCountAndPageCount(variable);
            }
            return docAndPageCount;
        }

        /// <summary>
        /// This method creates a new job instance using the information held in a
        /// repository data model and the :ILogonUser
        /// </summary>
        /// <param name="createJobSyncInput">The create job sync input.</param>
        /// <param name="dataFormat">The data Format.</param>
        /// <returns>
        /// The sync job result.
        /// </returns>
        public SyncJob CreateJobSynchronous(CreateJobSyncInput createJobSyncInput, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("createJobSyncInput", createJobSyncInput);
            ArgumentValidator.ValidateForNotNull("processdata", createJobSyncInput.ProcessData);

            VariableReader variableReader = new VariableReader();
            JobVariableCollection inputVariables = variableReader.GetProcessInputVariables(createJobSyncInput.ProcessIdentity);
            VariableCollection processVariables = null;

            processVariables = variableReader.GetProcessVariables(createJobSyncInput.ProcessData.ProcessSummary, DataFormat.DotNet, true, false, true, true, false);

            InitializeVariables(createJobSyncInput.ProcessIdentity, createJobSyncInput.ProcessInitialization, processVariables, false, null);
            createJobSyncInput.ProcessData.ProcessSummary.Synchronous = createJobSyncInput.ProcessData.Synchronous;
            Job job = new Job(createJobSyncInput.ParentJobId, createJobSyncInput.ProcessData.ProcessSummary, null, createJobSyncInput.Creator, processVariables, inputVariables, createJobSyncInput.ProcessInitialization, TestDebugMode.none)
            {
                Priority = 1
            };

            SetupJob(createJobSyncInput.ProcessIdentity, createJobSyncInput.ProcessData.ProcessSummary, createJobSyncInput.ProcessData, job, processVariables, null, createJobSyncInput.ProcessInitialization);
            GetTriggersForProcess(createJobSyncInput.ProcessIdentity, createJobSyncInput.ProcessData, job);
            job.CostOver = 0;
            job.RootJobId = job.JobIdentity.Id;
            // Business rule jobs either read their logging status once and fix the root job to
            // this job, or inherit the root job id from a logging parent that is already running.
            // Inheriting keeps nested rule runs under one log.
            if (createJobSyncInput.ProcessData.ProcessSummary.ProcessType.IsBusinessRule())
            {
                job.JobType = JobType.BusinessRuleJob;
                if (createJobSyncInput.BusinessRuleLoggingData.ReadLogStatusFromDatabase)
                {
                    ServerReader serverReader = new ServerReader();
                    createJobSyncInput.BusinessRuleLoggingData.LoggingStatus = serverReader.GetLoggingStatusForBusinessRule(createJobSyncInput.BusinessRuleLoggingData.BusinessRuleId);
                    createJobSyncInput.BusinessRuleLoggingData.ReadLogStatusFromDatabase = false;
                    createJobSyncInput.BusinessRuleLoggingData.RootJobId = job.RootJobId;
                }
                else if (!createJobSyncInput.BusinessRuleLoggingData.ReadLogStatusFromDatabase && createJobSyncInput.BusinessRuleLoggingData.LoggingStatus != RuleLoggingStatus.None
                    && !string.IsNullOrEmpty(createJobSyncInput.BusinessRuleLoggingData.RootJobId))
                {
                    job.RootJobId = createJobSyncInput.BusinessRuleLoggingData.RootJobId;
                }
            }

            var syncJobInitData = new SynchronousJobInitData(job.RootJobId, job.EmbeddedProcessCount) { MaxEmbeddedProcessCount = job.EmbeddedProcessCount, ParentEmbeddedProcessCount = job.EmbeddedProcessCount, BusinessRuleLoggingData = createJobSyncInput.BusinessRuleLoggingData };
            // lets force this to prototype run, since we don't keep track of the history.
            // the result we get back from job.Evaluate will always has a history
            syncJobInitData.SyncType = SyncType.Prototype;
            syncJobInitData.IsWarmUpJob = createJobSyncInput.IsWarmUpJob;
            syncJobInitData.CloudOCRMode = createJobSyncInput.CloudOCRMode;
            syncJobInitData.IsNodeExecInTestDebug = createJobSyncInput.IsNodeExecInTestDebug;
            syncJobInitData.SyncProcessingTimeoutTime = createJobSyncInput.SyncProcessingTimeoutTime;

            if (createJobSyncInput.ProcessInitialization != null && createJobSyncInput.ProcessInitialization.InputVariables != null && createJobSyncInput.ProcessInitialization.InputVariables.Count > 0)
            {
                syncJobInitData.InputVariables = createJobSyncInput.ProcessInitialization.InputVariables.ConvertToVariables();
            }
            else
            {
                syncJobInitData.InputVariables = new VariableCollection();
            }


            // Variables not yet owned by this job are re-owned to the job's variable owner id, so
            // that lookups by owner find them during execution.
            if (processVariables != null)
            {
                foreach (var variable in processVariables)
                {
                    if ((job.JobVariables.FindJobVariable(variable.Identity.Id, job.VariableOwnerId)) == null)
                    {
                        job.JobVariables.UpdateJobOwnerId(variable.Identity.Id, variable.Identity.OwnerId, job.VariableOwnerId);
                    }
                }
            }

            syncJobInitData.ResourceId = createJobSyncInput.Creator;
            syncJobInitData.ArchiveJob = createJobSyncInput.ProcessData.ArchiveFinishedJobs;

            // In synchronous logging mode, the rule job is recorded before execution starts.
            if (createJobSyncInput.BusinessRuleLoggingData != null && createJobSyncInput.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.SynchronousMode)
            {
                BusinessRuleLoggingProcessor businessRuleLoggingProcessor = new BusinessRuleLoggingProcessor();
                businessRuleLoggingProcessor.AddRuleJob(createJobSyncInput.Creator, job, processVariables, createJobSyncInput.BusinessRuleLoggingData);
            }

            var results = ExecuteStraightThrough(createJobSyncInput.Creator, job, syncJobInitData);

            var syncJob = PopulateSyncJob(createJobSyncInput.ParentJobId, createJobSyncInput.VariablesToReturn, results, dataFormat);

            syncJob.JobIdentity = job.JobIdentity;

            // The job has already been executed and, where configured, saved when this error is
            // thrown. The exception only reports the failure to the caller.
            if (syncJob.Error != null)
            {
                throw syncJob.Error;
            }

            return syncJob;
        }

        /// <summary>
        /// Does further processing for a synchronous job.
        /// </summary>
        /// <param name="creator">The resource that will be the creator of the job.</param>
        /// <param name="job">The job.</param>
        /// <param name="evaluationOutcome">The evaluation outcome.</param>
        public void SynchronousJobCommit(
            ResourceIdentity creator,
            Job job,
            JobEvaluationOutcome evaluationOutcome)
        {
            ArgumentValidator.ValidateForNotNull("creator", creator);
            ArgumentValidator.ValidateForNotNull("job", job);

            JobEvaluationResults jobEvaluationResults = new JobEvaluationResults();
            JobWriter jobWriter = new JobWriter();

            //Set the new and updated job variables as part of job evaluation results, so that we can
            //write the variables when calling CommitJobEvaluation.
            jobEvaluationResults.NewJobVariables = job.JobVariables.RetrieveAllVariables(false, false);
            jobEvaluationResults.UpdatedJobVariables = job.JobVariables.RetrieveVariablesOfChangeStatusType(JobVariableChangeControl.Modified, true);
            //Set the Job Evaluation - returned from Job Evaluate
            jobEvaluationResults.EvaluationData = evaluationOutcome;

            // New and updated variables are narrowed to those declared at process level, so that
            // variables only present at run time are not stored.
            if (jobEvaluationResults.NewJobVariables != null)
            {
                //Filter variables that are not collected at Process level, thereby we don't save unwanted variables in JobVariableTable
                jobEvaluationResults.NewJobVariables = jobEvaluationResults.NewJobVariables.FilterNewVariables(true, job.ProcessIdentity);
            }

            if (jobEvaluationResults.UpdatedJobVariables != null)
            {
                //Filter variables that are not collected at Process level, thereby we don't save unwanted variables in JobVariableTable
                jobEvaluationResults.UpdatedJobVariables = jobEvaluationResults.UpdatedJobVariables.FilterUpdatedVariables(true, job.ProcessIdentity);
            }

            //Set the flag IsSynchronous as true, so that save all job evaluation data immaterial of active live activities.
            jobEvaluationResults.SynchronousJob = true;

            //Now to make all evaluatoin results persisted... call this.
            jobWriter.CommitJobEvaluation(creator, job, null, jobEvaluationResults, false, null);
        }

        /// <summary>
        /// Saves the synchronous job.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="evaluationOutcome">The evaluation outcome.</param>
        public void SaveSynchronousJob(Job job, JobEvaluationOutcome evaluationOutcome)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("evaluationOutcome", evaluationOutcome);

            //Now invoke the stored proc and pass historical tables, if sync type is prototype..
            //As the stored proc is already written, we need to work with the result set its returning..
            //This task now becomes job for us, we have to collect all the no of tables we need to
            //send parameters from here.. so here we go..
            JobDetailsToMoveTo ObjJobDetailsToMoveTo = new JobDetailsToMoveTo();

            // A creator without a name is reloaded from the resource store so that the saved job
            // carries the resolved identity and name.
            if (string.IsNullOrEmpty(job.Creator.Name))
            {
                ResourceReader resourceReader = new ResourceReader();
                ResourceDetails resourceDetails = resourceReader.GetResourceDetails(job.Creator);
                job.Creator = resourceDetails.Identity;
                job.ResourceName = resourceDetails.Identity.Name;
            }
            else
            {
                job.ResourceName = job.Creator.Name;
            }

            // The owner's name is copied from the creator when they are the same resource, which
            // avoids a second lookup.
            if (job.JobOwner.Id == job.Creator.Id)
            {
                job.JobOwner.Name = job.Creator.Name;
            }
            else
            {
                ResourceReader resourceReader = new ResourceReader();
                job.JobOwner.Name = resourceReader.GetResourceName(job.JobOwner);
            }

            ObjJobDetailsToMoveTo.Job = job;
            ObjJobDetailsToMoveTo.JobEventCollection = evaluationOutcome.JobEventCollection;
            ObjJobDetailsToMoveTo.JobMilestoneCollection = evaluationOutcome.JobMilestoneCollection;
            ObjJobDetailsToMoveTo.JobNoteCollection = evaluationOutcome.JobNotes;
            ObjJobDetailsToMoveTo.JobStateHistoryCollection = evaluationOutcome.JobStateHistory;
            ObjJobDetailsToMoveTo.SubJobs = evaluationOutcome.SubJobs;
            ObjJobDetailsToMoveTo.VariableCollection = job.JobVariables.RetrieveAllVariables(false, true).ConvertToVariables();
            ObjJobDetailsToMoveTo.CaseReference = job.AssociatedCaseJob.CaseReference;
            ObjJobDetailsToMoveTo.WorkQueueDefinitionSummaryCollection = evaluationOutcome.WorkQueueDefinitionSummaryCollection;
            IJobRepository repository = RepositoryFactory.CreateJobRepository();
            ObjJobDetailsToMoveTo.JobHistoryType = repository.AddHistoryCollectionToDataTable(evaluationOutcome.HistoryCollection);
            ObjJobDetailsToMoveTo.PreArchivingJobStatus = job.Status;

            //Setting this as final batch, as we are not doing batch inserts for synchronous jobs.
            ObjJobDetailsToMoveTo.VariableHistoryCollection.FinalBatch = true;
            ObjJobDetailsToMoveTo.JobHistoryType.FinalBatch = true;

            JobWriter jobWriter = new JobWriter();
            //if the job is a Business rule or Sync InComplete Job then move it to LiveDB.
            if (job.ProcessType.IsBusinessRule()
                || !GlobalSettings.ServerSettings.ArchiveFinishedJobs
                || job.Status == JobStatus.Incomplete)
            {
                jobWriter.MoveSynchronousJobToLiveDB(ObjJobDetailsToMoveTo);
            }
            else
            {
                jobWriter.CopyJobToHistoricalDB(ObjJobDetailsToMoveTo);
            }
        }

        /// <summary>
        /// Adds/Deletes Live Node Resource Sequence entries after a Job Evaluation has occured.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="jobEvaluationResults">The job evaluation results.</param>
        public void AddOrDeleteLiveNodeResSeqEntries(Job job, JobEvaluationResults jobEvaluationResults)
        {
            if ((job != null) && (jobEvaluationResults != null))
            {
                //Add the LASequence entries back into the DB for the Node's that are on-hold.
                foreach (LiveActivityResourceSequence activityResourceSequence in job.LiveNodeResSeq)
                {
                    RuntimeProcessInfo rtProcessInfo = new RuntimeProcessInfo();
                    if (jobEvaluationResults.EvaluationData.EmbeddedProcessCollection.FindParentEmbeddedProcessCount(activityResourceSequence.EmbeddedProcessCount, EmbeddedProcessSearchOption.SearchById, rtProcessInfo))
                    {
                        WriteLiveNodeResourceSequenceEntries(job.JobIdentity, rtProcessInfo.NodeId, rtProcessInfo.EmbeddedProcessCount, activityResourceSequence.ActivityResources);
                    }
                }

                //Delete the LASequence entries from the DB for the Holding Timer Activities.
                ActivityWriter activityWriter = new ActivityWriter();
                foreach (EmbeddedProcessInfo embeddedProcessInfo in jobEvaluationResults.EvaluationData.EmbeddedInfoList)
                {
                    // Action 3 entries are the ones whose queue sequence rows are removed here,
                    // and only for embedded processes other than the top level (count 0).
                    if ((embeddedProcessInfo.EmbeddedProcessCount != 0) && (embeddedProcessInfo.Action == 3))
                    {
                        RuntimeProcessInfo rtProcessInfo = new RuntimeProcessInfo();
                        if (jobEvaluationResults.EvaluationData.EmbeddedProcessCollection.FindParentEmbeddedProcessCount(embeddedProcessInfo.EmbeddedProcessCount, EmbeddedProcessSearchOption.SearchById, rtProcessInfo))
                        {
                            JobNodeIdentity jobNodeIdentity = new JobNodeIdentity(job.JobIdentity.Id, rtProcessInfo.EmbeddedProcessCount, rtProcessInfo.NodeId, string.Empty);
                            int currentLatestLiveNodeSequenceOrder = activityWriter.GetLatestLiveNodeSequenceOrder(jobNodeIdentity);
                            //Simplify the code and remove the Activity Sequence table entries before assignment.
                            //This is to accommodate the case of HoldTimerFinish/WFAReminder/EscFinish all of which go through this code.
                            if (currentLatestLiveNodeSequenceOrder != 0)
                            {
                                //Order is important. This is because of the restrictions applied in the stored procedure 
                                //md_ptr_del_LASeqWOEmDP_Sp, that won't allow deleting the last remaining queue entry.
                                if (embeddedProcessInfo.AWRSatisfied)
                                {
                                    //This means the queue entries were placed after the Timer got Reminded, so no human Assignment took place.
                                    activityWriter.DeleteAllLASequenceEntries(job.JobIdentity.Id, rtProcessInfo.EmbeddedProcessCount, (short)rtProcessInfo.NodeId);
                                }
                                else
                                {
                                    //Case where the queue entries were placed when the timer got activated before a Human Resource Assignment.

                                    JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(job.JobIdentity, rtProcessInfo.NodeId);
                                    jobActivityIdentity.EmbeddedProcessCount = rtProcessInfo.EmbeddedProcessCount;

                                    activityWriter.DeleteOldLASequenceUsingOrderNo(jobActivityIdentity, (short)currentLatestLiveNodeSequenceOrder);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts on the JobMileStoneEscalations generated as a result of a Job Evaluation done
        /// on a SubJob. This method will add the Milestone Escalations into the live table and delete
        /// any old corresponding entries in the Live Tables based on the JobMilestones for the SubJob.
        /// </summary>
        /// <param name="jobEvaluationResults">The job evaluation results.</param>
        public void ProcessSubJobEscalations(JobEvaluationResults jobEvaluationResults)
        {
            if (jobEvaluationResults != null)
            {
                JobWriter jobWriter = new JobWriter();

                // New child escalations are added before old ones are deleted by milestone name.
                if (jobEvaluationResults.EvaluationData.ChildJobMilestoneEscalations != null && jobEvaluationResults.EvaluationData.ChildJobMilestoneEscalations.Count > 0)
                {
                    jobWriter.AddJobMilestoneEscalations(jobEvaluationResults.EvaluationData.ChildJobMilestoneEscalations);
                }


                foreach (Model.Jobs.JobMilestone jobMilestone in jobEvaluationResults.EvaluationData.JobMilestoneCollection)
                {
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobMilestone.JobId;
                    // Escalations are deleted only for milestones that have a name. A null name
                    // throws here.
                    if (jobMilestone.Name.Length > 0)
                    {
                        jobWriter.DeleteEscalationForMilestone(jobIdentity, jobMilestone.Name);
                    }

                }
            }
        }

        /// <summary>
        /// Writes the live node resource sequence entries.
        /// </summary>
        /// <param name="jobIdentity">The job identity</param>
        /// <param name="nodeId">The node id</param>
        /// <param name="embeddedProcessCount">The embedded process count</param>
        /// <param name="usableResources">The usable resources</param>
        public void WriteLiveNodeResourceSequenceEntries(JobIdentity jobIdentity, short nodeId, short embeddedProcessCount, ActivityResourceCollection usableResources)
        {
            if ((jobIdentity != null) && (usableResources != null) && (usableResources.Count > 0))
            {
                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(jobIdentity, nodeId);
                jobActivityIdentity.EmbeddedProcessCount = embeddedProcessCount;

                ActivityWriter activityWriter = new ActivityWriter();
                foreach (ActivityResource resource in usableResources)
                {
                    activityWriter.AddLiveActivitySequentialResource(jobActivityIdentity, resource);
                }
            }
        }

        /// <summary>
        /// Performs the status checking.
        /// </summary>
        /// <param name="statusChecking">The status checking.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "for porting")]
        public void PerformStatusChecking(PerformStatusChecking statusChecking)
        {
            ArgumentValidator.ValidateForNotNull("PerformStatusChecking", statusChecking);
            JobWriter jobWriter = new JobWriter();
            ProcessReader processReader = new ProcessReader();
            // The job type is only read from the database when the caller asks for it and no
            // termination is in progress. Otherwise the value already on the input is trusted.
            if (!statusChecking.CaseOrAssociatedJobBeingTerminated && statusChecking.GetJobType)
            {
                statusChecking.JobType = jobWriter.ReadJobType(statusChecking.JobId);
            }
            ProcessIdentity processIdentity = new ProcessIdentity();
            long numOfActiveAssociatedJobs = 0;
            if (statusChecking.JobType == JobType.BusinessRuleJob || statusChecking.JobType == JobType.Primary)
            {
                // A job whose case or associated job is being terminated is treated as Terminating
                // regardless of the status passed in, so the completion lookup below still runs.
                if (statusChecking.CaseOrAssociatedJobBeingTerminated)
                {
                    statusChecking.JobStatus = JobStatus.Terminating;
                }

                if (statusChecking.JobStatus == JobStatus.Completed || statusChecking.JobStatus == JobStatus.Terminating)
                {
                    // The reason for this is to retrieve the Job Completion process information
                    // in the event where the rendezvous point is not set, some more action has
                    // to be performed here to retrieve the relevant Job Completion information
                    if (statusChecking.JobCompletionProcess == null || string.IsNullOrEmpty(statusChecking.JobCompletionProcess.Id))
                    {
                        ProcessIdentity jobCompletionProcess = processReader.GetJobCompletionInformation(statusChecking.PrimaryProcessIdentity);
                        statusChecking.JobCompletionProcess = jobCompletionProcess;
                        return;
                    }
                }
            }
            else if (statusChecking.JobType == JobType.CaseFragment)
            {
                JobData job = jobWriter.ReadJobDetails(statusChecking.JobId, DatabaseConnectionType.Live);
                processIdentity = job.ProcessIdentity;
                JobStatus parentJobstatus = job.JobStatus;

                // Seemingly, there are times where a Job will not have an ProcessIdentity..
                // This will have an affect on restarting with the same job id and thus should be picked up
                if (job.ProcessIdentity == null || string.IsNullOrEmpty(job.ProcessIdentity.Id))
                {
                    parentJobstatus = JobStatus.Completed;
                }

                if (statusChecking.JobStatus == JobStatus.Completed || statusChecking.JobStatus == JobStatus.Terminating)
                {
                    // The reason for this is to retrieve the Job Completion process information
                    // in the event where the rendezvous point is not set, some more action has
                    // to be performed here to retrieve the relevant Job Completion information
                    if (statusChecking.JobCompletionProcess == null || string.IsNullOrEmpty(statusChecking.JobCompletionProcess.Id))
                    {
                        ProcessIdentity jobCompletionProcess = processReader.GetJobCompletionInformation(statusChecking.PrimaryProcessIdentity);
                        statusChecking.JobCompletionProcess = jobCompletionProcess;
                    }
                }

                // Parent states other than Active, Completed or the two closure-pending states
                // terminate the fragment. If a termination is already under way, the status is set
                // to pending termination instead.
                if (parentJobstatus != JobStatus.Active)
                {
                    if (parentJobstatus == JobStatus.CaseClosurePending || parentJobstatus == JobStatus.CaseClosurePendingReviewFailed)
                    {
                        numOfActiveAssociatedJobs = jobWriter.GetNumberOfActiveAssociatedJobs(statusChecking.JobId);

                        //  This job is the last remaining active associated
                        //  job on the case. The parent job has entered into
                        //  wrap-up state, and can now close, hence need to
                        //  mark that the parent job can be terminated.
                        if (numOfActiveAssociatedJobs == 0 || numOfActiveAssociatedJobs == 1) //Active AssociatedJobs plus the parent job
                        {
                            statusChecking.CaseShouldBeCompleted = true;

                            if (statusChecking.CaseOrAssociatedJobBeingTerminated)
                            {
                                statusChecking.JobStatus = JobStatus.Terminating;
                            }

                            //  Retrieve the case completion details for this
                            //  case to determine whether to terminate the case
                            //  in the event it is waiting for primary.
                            CaseCompletionInformation caseCompleteInfo = processReader.GetCaseCompletionInformation(processIdentity);
                            statusChecking.CaseCompletion = caseCompleteInfo.CaseCompletion;
                            statusChecking.CreateCloseCaseEvent = caseCompleteInfo.CreateCloseEvent;
                        }
                        else
                        {
                            statusChecking.JobStatus = statusChecking.CaseOrAssociatedJobBeingTerminated ? JobStatus.PendingTermination : JobStatus.Terminated;
                        }
                    }
                    else if (parentJobstatus != JobStatus.Completed)
                    {
                        statusChecking.JobStatus = statusChecking.CaseOrAssociatedJobBeingTerminated ? JobStatus.PendingTermination : JobStatus.Terminated;
                    }
                }
            }
            else if (statusChecking.JobType == JobType.Associated)
            {
                if (statusChecking.JobStatus != JobStatus.Active) // should be parent job status
                {
                    //  Only retrieve this information if the case is
                    //  not being terminated.
                    if (!statusChecking.CaseOrAssociatedJobBeingTerminated)
                    {
                        CaseCompletionInformation caseCompleteInfo = processReader.GetCaseCompletionInformation(statusChecking.PrimaryProcessIdentity);
                        statusChecking.CaseCompletion = caseCompleteInfo.CaseCompletion;
                        statusChecking.CreateCloseCaseEvent = caseCompleteInfo.CreateCloseEvent;
                    }

                    numOfActiveAssociatedJobs = jobWriter.GetNumberOfActiveAssociatedJobs(statusChecking.JobId);

                    //  If this is not the last associated job (either case closure
                    //  is pending or pending wait for primary) and there are still
                    //  active associated jobs, then wait for these jobs to complete.
                    if (numOfActiveAssociatedJobs > 0 && statusChecking.CaseCompletion != null && statusChecking.CaseCompletion.CompleteAction == CaseCompleteActionType.WaitForPrimary)
                    {
                        statusChecking.JobStatus = statusChecking.CaseOrAssociatedJobBeingTerminated ? JobStatus.CaseClosurePendingReviewFailed : JobStatus.CaseClosurePending;
                    }
                    else if (numOfActiveAssociatedJobs == 0 && statusChecking.CaseCompletion != null && statusChecking.CaseCompletion.CompleteAction == CaseCompleteActionType.WaitForPrimary) //Last Associated Job
                    {
                        if (statusChecking.CaseOrAssociatedJobBeingTerminated)
                        {
                            statusChecking.JobStatus = JobStatus.Terminating;
                        }
                    }
                    else if (numOfActiveAssociatedJobs == 0 || (statusChecking.CaseCompletion != null && statusChecking.CaseCompletion.CompleteAction == CaseCompleteActionType.Complete))
                    {
                        statusChecking.TerminateAssocJobs = true;
                        if (statusChecking.CaseOrAssociatedJobBeingTerminated)
                        {
                            statusChecking.JobStatus = JobStatus.Terminating;
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownCaseCompleteAction);
                    }
                }
            }
            else
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownJobType);
            }
        }

        /// <summary>
        /// Compute SLA dates for job based on the Process and Live activities.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="jobProcessIdentity">The jobProcessIdentity.</param>
        public void ComputeSlaDatesForJob(Job job, JobProcessIdentity jobProcessIdentity)
        {
            if (job != null && jobProcessIdentity != null && !string.IsNullOrEmpty(jobProcessIdentity.Id))
            {
                ProcessReader processReader = new ProcessReader();
                ProcessSummary processSummary = processReader.GetExpectedDurationDetailsOfProcess(jobProcessIdentity.RetrieveProcessIdentity(), jobProcessIdentity.SkinId);
                job.SetSlaDates(job.ExpFinishTime, processSummary);
            }
        }
        /// <summary>
        /// Reactivates the hold jobs.
        /// </summary>
        /// <param name="activationDate">The activation date.</param>
        public void ReactivateHoldJobs(DateTime activationDate)
        {
            string userId = String.Empty;
            JobReader jobReader = new JobReader();
            // An empty user id with the flag set asks for held jobs across all users that are due
            // by the activation date.
            JobCollection holdJobs = jobReader.GetHoldJobsList(userId, true, activationDate);
            if (holdJobs != null)
            {
                foreach (Job holdJob in holdJobs)
                {
                    // Both values are read with .Value, so a held job returned without an
                    // activation or hold time throws InvalidOperationException here and stops the
                    // remaining jobs.
                    DateTime lockTime = holdJob.ActivationTime.Value;
                    DateTime holdTime = holdJob.HoldTime.Value;
                    ActivateHoldJob(holdJob, holdTime, lockTime);
                }
            }
        }

        /// <summary>
        /// Activates the hold job.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="holdTime">The hold time.</param>
        /// <param name="activationTime">The activation time.</param>
        /// <returns>Job activities</returns>
        public LiveActivityCollection ActivateHoldJob(Job job, DateTime holdTime, DateTime activationTime)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("hold time", holdTime);
            ArgumentValidator.ValidateForNotNull("activationTime", activationTime);

            // Time on hold is the gap between holding and activation. Every on-hold activity's due
            // date and the job's expected finish move later by exactly that amount. For example, a
            // job held for 2 hours has its due dates pushed back 2 hours.
            TimeSpan timeOnHold = activationTime - holdTime;
            ActivityWriter activityWriter = new ActivityWriter();

            LiveActivityCollection jobActivities = null;

            ActivityReader activityReader = new ActivityReader();
            LiveActivitySummaryCollection activities = activityReader.GetOnHoldActivitiesInfoForJob(job.JobIdentity);
            //  Need to update the corresponding activities in LiveActivityTable

            if (activities.Count > 0)
            {
                foreach (LiveActivitySummary summary in activities)
                {
                    JobActivityIdentity identity = new JobActivityIdentity();
                    identity.JobId = summary.JobId;
                    identity.EmbeddedProcessCount = summary.EmbeddedProcessCount;
                    identity.NodeId = summary.NodeId;
                    DateTime newDueDate = (DateTime)summary.ActivityDueDate + timeOnHold;

                    ActivityProcessor activityProcessor = new ActivityProcessor();
                    activityProcessor.UpdateLiveActivityDueDate(identity, newDueDate, true, summary.ActivityType);
                    summary.ActivityDueDate = newDueDate;
                }
            }
            else
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.EmptyLiveAndHistoricalActivityTable);
            }

            job.ExpFinishTime = job.ExpFinishTime + timeOnHold;

            // Activities are re-read after the due dates are written. The shifted dates are then
            // copied onto the returned live activities, matched by job, node and embedded process
            // count.
            jobActivities = activityWriter.UpdateActivitiesOfJob(job.JobIdentity);

            //Performing the same refresh for Live Activities as well. This is because will show up in the Activity/Activity History
            if (jobActivities != null && jobActivities.Count > 0)
            {
                foreach (LiveActivity liveActivity in jobActivities)
                {
                    LiveActivitySummary liveActSummary = activities.Find(delegate (LiveActivitySummary i)
                    { return (i.JobId == liveActivity.Identity.JobId && i.NodeId == liveActivity.Identity.NodeId && i.EmbeddedProcessCount == liveActivity.Identity.EmbeddedProcessCount); }
                    );

                    if (liveActSummary != null)
                    {
                        if (liveActSummary.ActivityDueDate != null)
                        {
                            liveActivity.DueDate = liveActSummary.ActivityDueDate == null ? liveActivity.DueDate : (DateTime)liveActSummary.ActivityDueDate;
                        }
                    }
                }
            }
            // This recomputes SLA dates, writes the new status and activation time, and re-adds
            // duration escalations. It runs last, after ExpFinishTime has been shifted, because
            // the SLA computation reads it.
            UpdateJobStatusActivationAndFinishTime(job, activationTime, true);

            return jobActivities;
        }

        /// <summary>
        /// Executes Straight Through.
        /// </summary>
        /// <param name="creator">Creator of the job.</param>
        /// <param name="job">The job.</param>
        /// <param name="initData">Initialization data for the synchronous job.</param>
        /// <returns>The results of the evaluation</returns>
        private Model.Synchronous.SynchronousJobResults ExecuteStraightThrough(
            ResourceIdentity creator,
            Job job,
            SynchronousJobInitData initData)
        {
            Model.Synchronous.SynchronousJobResults results = null; ;

            SyncProcessExecutor executor = new SyncProcessExecutor();

            results = executor.ExecuteSynchronous(job, initData);

            var outcome = GetOutcomeFromStraightThroughResults(job, results);

            // The job is marked completed even when the results carry an error. Only the archive
            // path above downgrades it to Incomplete, and CreateJobSynchronous rethrows the error
            // afterwards.
            job.FinishTime = DateTime.Now;
            job.Status = JobStatus.Completed;

            // Business rules ignore the process archive setting. They are saved only when their
            // logging status is LogAll.
            bool archiveJob = initData.ArchiveJob;

            if (job.ProcessType.IsBusinessRule())
            {
                archiveJob = initData.BusinessRuleLoggingData != null && initData.BusinessRuleLoggingData.LoggingStatus == RuleLoggingStatus.LogAll;
            }

            if (archiveJob)
            {
                // Prototype runs are saved as a whole job with history. Other sync types only
                // commit the evaluation results. A prototype run that errored is saved as
                // Incomplete with a note holding the error message.
                if (initData.SyncType == SyncType.Prototype)
                {
                    if (results.Error != null)
                    {
                        job.Status = JobStatus.Incomplete;
                        outcome.JobNotes.Add(new JobNote
                        {
                            JobId = job.JobIdentity.Id,
                            NoteTypeId = "9E298F8BC47F49B3BAD91B852862B4D6",
                            ResourceId = job.Creator.Id,
                            JobNoteText = results.Error.Message
                        });
                    }

                    this.SaveSynchronousJob(job, outcome);
                }
                else
                {
                    this.SynchronousJobCommit(creator, job, outcome);
                }
            }

            return results;
        }

        /// <summary>
        /// Creates a JobEvaluationOutcome, that is needed to either save the job, or to just
        /// return a JobEvaluationOutcome as part of the CommitJobEvaluation that we call
        /// right after execute with straight through
        /// </summary>
        /// <param name="job"></param>
        /// <param name="results"></param>
        /// <returns></returns>
        private JobEvaluationOutcome GetOutcomeFromStraightThroughResults(Job job, Model.Synchronous.SynchronousJobResults results)
        {
            // Cost and durations are copied from the run totals. Durations are converted to whole
            // seconds with rounding.
            job.ActualCost = Convert.ToDecimal(results.TotalCost);
            job.ActualDurationInSeconds = Convert.ToInt32(results.TotalDuration);
            job.ExpectedDurationInSeconds = Convert.ToInt32(results.TotalExpectedDuration);
            job.ExpectedCost = Convert.ToDecimal(results.TotalExpectCost);
            job.JobVariables = results.NewVariables;
            //After synchronous execution job has to be completed.
            job.Status = JobStatus.Completed;
            job.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
            JobEvaluationOutcome outcome = new JobEvaluationOutcome(new Process(job.ProcessIdentity));
            // Work queue fields are filled only for jobs with a definition that are not business
            // rules. The job's own identity is passed for both ids, so the name-by-name match path
            // is used.
            if (!string.IsNullOrEmpty(job.WorkQueueDefinitionId) && !job.ProcessType.IsBusinessRule())
            {
                WorkQueueDefinitionSummary summary = new WorkQueueDefinitionSummary();
                WorkQueueDefinitionIdentity id = new WorkQueueDefinitionIdentity();
                WorkQueueDefinitionFieldCollection coll = new WorkQueueDefinitionFieldCollection();
                id.Id = job.WorkQueueDefinitionId;
                VariableCollection vc = new VariableCollection();
                vc = job.JobVariables.RetrieveAllVariables(false, false).ConvertToVariables();
                summary.Fields = GetWorkQueueDefinitionSummaryDetails(job.JobIdentity, id, coll, vc, job.JobIdentity);
                summary.Name = id.Name;
                summary.UpdateId = job.JobIdentity.Id;
                outcome.WorkQueueDefinitionSummaryCollection.Add(summary);
            }

            //The methods(evaluate and execute with straightthrough) previously returned a collections of
            //JobHistories in the SynchronousJobResults. This is now changed to HistoryCollections.
            //Change to Evaluation Outcome so that we dont disturb the calling place for evaluate.
            //Update the Evaluation OutCome with the results from straight ThroughExecute (returns the HistoryCollection).
            outcome.HistoryCollection.UpdateHistory(results.HistoryCollection);

            //Changed Resource Name to system.
            ResourceReader resourceReader = new ResourceReader();
            ResourceIdentity resourceId = new ResourceIdentity();
            resourceId.Id = "7DF43CCDF24611D2804B00104B71BD10";
            ResourceDetails resourceDetails = resourceReader.GetResourceDetails(resourceId);

            // Every history entry from a straight-through run is attributed to the same fixed
            // resource's name, not to the job's creator.
            foreach (JobHistory jobHistory in outcome.HistoryCollection)
            {
                jobHistory.Resource.Name = resourceDetails.Identity.Name;
            }

            outcome.SubJobs = results.SubJobs;

            return outcome;
        }

        /// <summary>
        /// Changes the state of the job based on the node assigned.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="activityNode">The activity node for which to assign the state.</param>
        private void ChangeJobState(Job job, ActivityNode activityNode)
        {
            if (activityNode.States != null)
            {
                StateSummary defaultState = activityNode.States.FindDefaultState();
                if (defaultState != null)
                {
                    ResourceIdentity identity = new ResourceIdentity();
                    identity.Id = "7DF43CCDF24611D2804B00104B71BD10";
                    JobWriter jobWriter = new JobWriter();
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = job.VariableOwnerId;
                    JobStatus jobStatus = JobStatus.None;
                    // The state change is made on the job's variable owner id, under the fixed
                    // system resource, and only when the node defines a default state.
                    jobWriter.ChangeJobState(jobIdentity, activityNode.Process.Identity, identity, defaultState.Identity.Name, string.Empty, true, false, ref jobStatus, 0);
                }
            }
        }

        /// <summary>
        /// Handles the same as previous assignment. Same As Previous Specific Activity, Same As Previous Specific Activity Supervisor, 
        /// Same As Job Creator, Same As Job Creator Supervisor, Same As Job Owner.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="node">The node.</param>
        /// <param name="usableResources">The usable resources.</param>
        private void HandleSameAsPrevious(Job job, Node node, ActivityResourceCollection usableResources)
        {
            ProcessReader processReader = new ProcessReader();
            ActivityReader activityReader = new ActivityReader();
            ProcessIdentity processId = new ProcessIdentity();

            processId.Id = node.Process.Identity.Id;
            processId.Version = node.Process.Identity.Version;

            // A skinned job resolves the same-as rule against the skin. Its latest version is used
            // when the job has no skin version recorded.
            if (!string.IsNullOrEmpty(job.SkinId))
            {
                processId.Id = job.SkinId;
                if (job.SkinVersion <= 0)
                {
                    processId.Version = processReader.GetLatestVersionForSkin(job.SkinIdentity);
                }
                else
                {
                    //This is the case when job is restarted before timer reminder expires.
                    processId.Version = job.SkinVersion;
                }
            }

            SameAsResource resource = activityReader.GetPreviousActivityResourceInfo(processId, node.Identity);
            if (resource != null)
            {
                JobWriter jobWriter = new JobWriter();

                switch (resource.SameAsType)
                {
                    case SameAsResourceType.PreviousResource:

                        ResourceIdentity resourceWhoPerformedLastManualActivity = jobWriter.GetResourceWhoPerformedLastManualActivity(job.JobIdentity);
                        // A last manual activity done by the fixed system resource counts as no
                        // manual activity, and assignment fails with the node's name.
                        if ((resourceWhoPerformedLastManualActivity == null) || ((resourceWhoPerformedLastManualActivity != null) && (resourceWhoPerformedLastManualActivity.Id == "7DF43CCDF24611D2804B00104B71BD10")))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.NoManualActivityPerformed, null, node.Identity.Name);
                        }
                        usableResources.AddResource(resourceWhoPerformedLastManualActivity.Id);

                        break;
                    case SameAsResourceType.PreviousActivityResourceSupervisor:

                        JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(job.JobIdentity, node);
                        
                        // The node id is replaced with the specific activity named by the rule, so
                        // the lookup finds who performed that activity rather than the current
                        // node.
                        jobActivityIdentity.NodeId = resource.SpecificActivity.Id;

                        ResourceIdentityCollection resources = jobWriter.FindResourceWhoPerformedActivity(jobActivityIdentity);
                        if ((resources != null) && (resources.Count > 0))
                        {
                            if (resource.SpecificActivityResourceType == SpecificActivityResourceType.Resource)
                            {
                                usableResources.AddResource(resources[0].Id);
                            }
                            else if (resource.SpecificActivityResourceType == SpecificActivityResourceType.ResourceSupervisor)
                            {
                                // 1 - find the resource supervisor of the resource that has performed the activity..
                                ResourceReader resourceReader = new ResourceReader();
                                ResourceIdentity resourceId = resourceReader.GetResourceIdOfSupervisor(resources[0].Id);
                                // A resource without a supervisor is assigned in place of its
                                // supervisor.
                                if (string.IsNullOrEmpty(resourceId.Id))
                                {
                                    resourceId.Id = resources[0].Id; // case where the resource is the supervisor
                                }

                                usableResources.AddResource(resourceId.Id);
                            }
                        }

                        break;
                    case SameAsResourceType.JobCreator:

                        job.Creator = jobWriter.GetJobCreator(job.JobIdentity);
                        usableResources.AddResource(job.Creator.Id);

                        break;
                    case SameAsResourceType.JobCreatorSupervisor:

                        job.Creator = jobWriter.GetJobCreator(job.JobIdentity);
                        ResourceIdentity supervisorId = jobWriter.GetJobCreatorsSupervisor(job.Creator, job.JobIdentity);
                        // The creator's supervisor is used only when one exists and the creator is
                        // not the system resource. Otherwise the creator is assigned.
                        if ((supervisorId != null) && (!string.IsNullOrEmpty(supervisorId.Id)) && (job.Creator.Id != "7DF43CCDF24611D2804B00104B71BD10"))
                        {
                            usableResources.AddResource(supervisorId.Id);
                        }
                        else
                        {
                            usableResources.AddResource(job.Creator.Id);
                        }

                        break;
                    case SameAsResourceType.Owner:

                        job.JobOwner = jobWriter.GetJobOwner(job.JobIdentity);
                        usableResources.AddResource(job.JobOwner.Id);

                        break;
                }
            }
        }

        /// <summary>
        /// 1. Method to Update the Job Status Activation and Finish Time.
        /// 2. Also block was added to update the SLAs for Job
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="activationTime">The activation time.</param>
        /// <param name="resetException">if set to <c>true</c> [reset exception].</param>
        private void UpdateJobStatusActivationAndFinishTime(Job job, DateTime activationTime, bool resetException)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", job);
            ArgumentValidator.ValidateForNotNull("jobIdentity", job.JobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", job.JobIdentity.Id);
            JobWriter jobWriter = new JobWriter();

            //===============================================================================
            // Block to Compute SLA Finish Dates For Job
            //===============================================================================

            JobProcessIdentity jobProcessIdentity = jobWriter.ReadJobProcessIdentity(job.JobIdentity, DatabaseConnectionType.Live);

            //Compute SLA Finish dates for the job based on Live activities.
            this.ComputeSlaDatesForJob(job, jobProcessIdentity);

            //===============================================================================

            jobWriter.UpdateJobStatusActivationAndFinishTime(job, activationTime, resetException);

            // Seemingly, there are times where a Job will not have an ProcessIdentity..
            // This will have an affect on restarting with the same job id and thus should be picked up
            if (jobProcessIdentity != null)
            {
                // Without a stored process identity the job keeps its current one, and the
                // escalations below are read for it.
                job.ProcessIdentity = jobProcessIdentity.RetrieveProcessIdentity();
            }

            //Need to add the job duration escalations when the job is restarted so we can find the job in the live and historical database.
            TriggerCollection jobDurationEscalations = new TriggerCollection();
            ProcessReader processReader = new ProcessReader();
            jobDurationEscalations = processReader.GetMapDurationEscalations(job.ProcessIdentity);
            job.JobDurationEscalations = new JobDurationEscalationCollection();
            job.JobDurationEscalations.AddJobDurationEscalations(job, jobDurationEscalations);
            jobWriter.AddJobDurationEscalations(job.JobDurationEscalations, true);
        }

        /// <summary>
        /// Populate the SyncJob with the variables that were requested
        /// in the create job input parameters's variables to return
        /// collection.
        /// </summary>
        /// <param name="parentJobId">The parent job id</param>
        /// <param name="variablesToReturn">The variables to return</param>
        /// <param name="syncJobResults">The results of the syncrhonous execution</param>
        /// <param name="dataFormat">The data format</param>
        /// <returns>A populated SyncJob</returns>
        private SyncJob PopulateSyncJob(string parentJobId, VariableIdentityCollection variablesToReturn, Model.Synchronous.SynchronousJobResults syncJobResults, DataFormat dataFormat)
        {
            SyncJob syncJob = new SyncJob();

            // Requested .NET format, so convert dynamic complex values to client native array collections in memory
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(
                syncJobResults.NewVariables,
                dataFormat);

            if (!string.IsNullOrEmpty(parentJobId))
            {
                foreach (JobVariable variable in syncJobResults.NewVariables)
                {
                    syncJob.PopulateVariables(variable, variable.Id);
                }
            }
            else if (variablesToReturn != null)
            {
                foreach (VariableIdentity identity in variablesToReturn)
                {
                    JobVariable jobVar = syncJobResults.NewVariables.FindJobVariable(identity.Id);
                    syncJob.PopulateVariables(jobVar, identity.Id);
                }
            }

            syncJob.Error = syncJobResults.Error;

            return syncJob;
        }

        /// <summary>
        /// Method to retrieve the Document and Page Count
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <returns>No of Docs and No of pages</returns>
        private Tuple<int, int> RetrieveDocumentCountAndPageCount(Variable variable)
        {
            // Calculate no of pages and no of documents for audit record.
            bool isFolder = false;

            //For type document value will just be one id of document variable. For folder it will be a list of ids
            if (variable.VariableType == VariableType.Folder)
            {
                isFolder = true;
            }

            CaptureDocumentProcessor captureDocuments = new CaptureDocumentProcessor();
            return captureDocuments.GetDocsAndPagesCount(
                    Convert.ToString(variable.Value, CultureInfo.InvariantCulture),
                    isFolder);
        }

        /// <summary>
        /// Method to add a WorkerTask to update the state of the job
        /// </summary>
        /// <param name="jobIdentity">The JobIdentity</param>
        /// <param name="resourceIdentity">THe ResourceIdentity</param>
        /// <param name="previousJobStatus">The previous job status</param>
        private void AddTerminatingWorkerTask(JobIdentity jobIdentity, ResourceIdentity resourceIdentity, JobStatus previousJobStatus)
        {
            ServerIdentity serverIdentity = new ServerIdentity();
            serverIdentity.Id = GlobalSettings.ServerId;
            // A zero delay makes the task due at once. It is queued under the job's id on this
            // server.
            WorkerTask terminatingWorkerTask = new WorkerTask(WorkerTaskType.UpdateAPJobStateOnCaseCompletion, TimeSpan.Zero, null, null, null);
            terminatingWorkerTask.Identity.Id = jobIdentity.Id;
            terminatingWorkerTask.SystemLevel = false;

            TerminatingWorkerTaskData terminatingTaskData = new TerminatingWorkerTaskData();
            terminatingTaskData.JobIdentity = jobIdentity;
            terminatingTaskData.ResourceIdentity = resourceIdentity;
            terminatingTaskData.ServerIdentity = serverIdentity;
            terminatingTaskData.JobType = JobType.CaseFragment;
            terminatingTaskData.CaseClosureOption = CaseCompleteActionType.Complete;
            terminatingTaskData.PreviousJobStatus = previousJobStatus;
            terminatingWorkerTask.DataXML = terminatingTaskData.Serialize();
            ServerWriter serverWriter = new ServerWriter();
            serverWriter.AddWorkerTask(terminatingWorkerTask, false, false);
        }

        /// <summary>
        /// Starts the task for the given job.
        /// </summary>
        /// <param name="evaluationWorkerTaskData"><see cref="JobEvaluationInputMin"/> object.</param>
        /// <param name="lockByDefault">Flag specifying whether to lock the job by default.</param>
        /// <returns>Work task identity object.</returns>
        public WorkerTaskIdentity AddEvaluationTask(JobEvaluationInputMin evaluationWorkerTaskData, bool lockByDefault)
        {
            ArgumentValidator.ValidateForNotNull("evaluationWorkerTaskData", evaluationWorkerTaskData);
            //Having locks for jobs that are asynchronous jobs. Locks are needed only for immediate jobs and not deferred jobs
            //Lock is required because, the default jobnode id of job will be 0, and so while running job evaluate,  if there is watch/action/assignmentmanagement/ or sortgroup
            //they don't include a predecessor node in their task list.
            //And so check for job lock is skipped in the job evaluate method.
            //But there is a check for job unlock and this fails...as there was no lock for the job earlier. SortGroup method is a special case and we don't lock a job
            //it is taken care of in the jobevaluate method.
            WorkerTask taskToAdd = new WorkerTask();
            taskToAdd.Identity.Id = evaluationWorkerTaskData.JobIdentity.Id;
            taskToAdd.SystemLevel = false;
            taskToAdd.TaskType = WorkerTaskType.EvaluateJobTask;
            // Marking the task InProgress up front acts as the job lock that the evaluation later
            // releases. It is needed when the first evaluated node adds no predecessor to take the
            // lock itself.
            if (lockByDefault)
            {
                taskToAdd.Status = WorkerTaskStatus.InProgress;
            }

            // Any retry count other than 1 delays the task by the configured retry period. For
            // example, a 30-second setting makes the task due 30 seconds from now. A count of
            // exactly 1 runs immediately.
            if (evaluationWorkerTaskData.RetryCount != 1)
            {
                TimeSpan additionalWaitTime = new TimeSpan(0, 0, ApplicationSettings.JobEvaluationRetryPeriodInSeconds);
                taskToAdd.DueDateTime = DateTime.Now + additionalWaitTime;
            }

            taskToAdd.DataXML = evaluationWorkerTaskData.Serialize();

            ServerWriter workerWriter = new ServerWriter();
            // The second flag is true only from the second retry onward, so first and single
            // attempts are added the same way.
            workerWriter.AddWorkerTask(taskToAdd, evaluationWorkerTaskData.RetryCount > 1, false);
            return taskToAdd.Identity;
        }

        /// <summary>
        /// This method performs maintenance on the worker task. It is usually 
        /// called when job evaluation has processed current node or subjob.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed")]
        public void CompleteEvaluationTask(WorkerTask workerTask)
        {
            try
            {
                // The channel factory is disposed when the block ends. Any failure, including in
                // the service call, is handled and not rethrown, so a failed completion does not
                // stop the caller.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //To avoid execution stops at WorkerTask WorkerTasks can be removed from DB but keep result in History table
                    var serverCoreServiceChannel = channelFactory.CreateChannel();
                    serverCoreServiceChannel.CompleteWorkerTaskWithHistory(GlobalSettings.SystemSessionId, // session id
                        workerTask, // work task to update
                        null);  // work task to add
                }
            }
            catch (System.Exception e)
            {
                ExceptionHandler.ProcessException(true, e);
            }
        }
        /// <summary>
        /// Upgrade the jobs provided in the job id collection and perform an asynchronous update.
        /// </summary>
        /// <param name="jobIds">Collection of job ids</param>
        /// <param name="resource">The resource performing the upgrade.</param>
        public void UpgradeJobAsync(JobIdentityCollection jobIds, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("jobIds", jobIds);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            foreach (JobIdentity jobIdentity in jobIds)
            {
                UpgradeJobTaskData upgradeJobTaskData = new UpgradeJobTaskData();
                upgradeJobTaskData.JobIdentity = jobIdentity;
                upgradeJobTaskData.ResourceId = resource;

                ServerWriter serverWriter = new ServerWriter();
                WorkerTask upgradeJobTask = new WorkerTask(WorkerTaskType.UpgradeJobTask);
                upgradeJobTask.SystemLevel = false;
                // One upgrade task is queued per job, so jobs upgrade independently in the
                // background.
                upgradeJobTask.DataXML = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(upgradeJobTaskData);
                serverWriter.AddWorkerTask(upgradeJobTask, false, false);
            }
        }

        /// <summary>
        /// Generates job filter from job upgradeFilter
        /// </summary>
        /// <param name="upgradeJobFilter">UpgradeJobFilter variable</param>
        /// <returns>JobFilter entity</returns>
        public JobFilter GenerateJobFilter(UpgradeJobFilter upgradeJobFilter)
        {
            ArgumentValidator.ValidateForNotNull("upgradeJobFilter", upgradeJobFilter);

            JobFilter jobFilter = new JobFilter();
            jobFilter.Category = upgradeJobFilter.Category;
            jobFilter.Process = upgradeJobFilter.Process;
            jobFilter.StartTimeFrom = upgradeJobFilter.StartTimeFrom;
            //If we select the date it sets the time by default 12.00.00 AM.
            //It has to be 11.59.59 so that all jobs created on the selected day are accounted for.
            if (upgradeJobFilter.StartTimeTo.HasValue)
            {
                // A picked end date arrives as midnight. Moving it to 23:59:59 of the same day
                // includes jobs started at any time that day.
                jobFilter.StartTimeTo = new DateTime(upgradeJobFilter.StartTimeTo.Value.Year, upgradeJobFilter.StartTimeTo.Value.Month, upgradeJobFilter.StartTimeTo.Value.Day, 23, 59, 59);
            }
            else
            {
                jobFilter.StartTimeTo = upgradeJobFilter.StartTimeTo;
            }

            jobFilter.UseLiveDB = upgradeJobFilter.UseLiveDB;
            jobFilter.DatabaseConnectionType = upgradeJobFilter.DatabaseConnectionType;
            // Results are capped at 200 jobs per filter. Larger sets need repeated runs.
            jobFilter.MaxNumberToRetrieve = 200; // Hard code it to 200 - else app will hang
            return jobFilter;
        }

        /// <summary>
        /// Adds an audit entry for jobs upgrade.
        /// </summary>
        /// <param name="upgradeJobFilter">The upgrade job filter.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="latestVersion">The latest version.</param>
        public void AddAuditEntryForJobsUpgrade(UpgradeJobFilter upgradeJobFilter, ResourceIdentity resource, double latestVersion)
        {
            ArgumentValidator.ValidateForNotNull("upgradeJobFilter", upgradeJobFilter);

            var dateString = String.Empty;
            if (upgradeJobFilter.StartTimeFrom.HasValue)
            { dateString = "and from date" + upgradeJobFilter.StartTimeFrom.ToString(); }
            if (upgradeJobFilter.StartTimeTo.HasValue)
            { dateString = dateString + "to" + upgradeJobFilter.StartTimeTo.ToString(); }

            var processVersion = String.Empty;
            // Version 0 in the filter means every version, and the audit entry records that as
            // text rather than as a number.
            if (upgradeJobFilter.Process.Version == 0)
            {
                processVersion = "All versions";
            }
            else
            {
                processVersion = upgradeJobFilter.Process.Version.ToString(CultureInfo.InvariantCulture);
            }

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.UpgradeJobs, resource);
            auditWriter.AddAuditEntry(auditEntry, upgradeJobFilter.Process.Name, processVersion, latestVersion.ToString(CultureInfo.InvariantCulture), dateString);
        }

        /// <summary>
        /// Get the workqueue definition fields and their corresponding values.
        /// </summary>
        /// <param name="jobIdentity">Job identity of the parent or child job</param>
        /// <param name="workQueueDefinitionIdentity">Identity of the Work queue definition selected for the 'Job's' Process.</param>
        /// <param name="workQueueDefinitionFieldCollection">WorkQueueDefinitionFieldCollection variable (in)</param>
        /// <param name="variableCollection">Job variables related to the 'Job' against which the Work queue definition has been defined.</param>
        /// <param name="updateJobIdentity">Job identity for which the field values need to be set. This will be Parent jobid in the case of a APJ/AP.</param>
        /// <returns>The work queue definition field collection (out)</returns>
        public WorkQueueDefinitionFieldCollection GetWorkQueueDefinitionSummaryDetails(
            JobIdentity jobIdentity,
            WorkQueueDefinitionIdentity workQueueDefinitionIdentity,
            WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection,
            VariableCollection variableCollection,
            JobIdentity updateJobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("updateJobIdentity", updateJobIdentity);
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            IWorkQueueDefinitionRepository workQueueDefinitionRepository =
            RepositoryFactory.CreateWorkQueueDefinitionRepository();

            //Based on the work queue ID get all the fields in prior. Set WorkQueueDefFieldID coloumn in Output
            //Get work queue definitions from asc_fieldindex table which will remain hardcoded .i.e FieldIndex1 to FieldIndex30.Fill only 1, 2, 3 rows in the returned dataset and fill the remaining 27 rows with an 
            //WorkQueueDefFieldID value say -1 so that we can parse the coloumn later and acknowledge it as a dummy value.
            //27 because WorkQueueDefinitionFieldCollection has 3 variables allocated already. That gives an indication as to which field we need to start filling blanks for in the DB
            workQueueDefinitionFieldCollection = workQueueDefinitionRepository.GetFieldDetailsForDefinition(workQueueDefinitionIdentity);

            // Pads the definition's fields up to a fixed 30 slots, so later code can treat the
            // collection as 30 positional field indexes. For example, a definition with 3 fields
            // gets 27 blank entries appended. Enumerable.Repeat throws ArgumentOutOfRangeException
            // if the definition returns more than 30 fields, because the count would go negative.
            // All appended entries are one shared WorkQueueDefinitionField instance repeated, not
            // 27 separate objects.
            WorkQueueDefinitionField[] fillWithBlanks = Enumerable.Repeat(new WorkQueueDefinitionField(), 30 - workQueueDefinitionFieldCollection.Count).ToArray();
            workQueueDefinitionFieldCollection.AddRange(fillWithBlanks);

            //To achieve the values in the fields when the job is restarted from the beginning and as well as when it gets restarted with childjobs in the node.
            //Need to set the jobid as well apart from the variableowner id.

            //Get the work queue definition Name based on conditions. Used for displaying the workqueue definition name in job monitoring window.
            workQueueDefinitionIdentity = workQueueDefinitionRepository.GetWorkQueueDefinitionNameForId(workQueueDefinitionIdentity);

            //Get the values for the field based on the VariableCollection we are passing.
            //If jobid = updateJobID then we can assume that it is a normal job.
            //If job id <> updateJobID then we can make an assumption that variablecollection was passed with the variable values
            //as we can got these values when we iterate through the collection structure.
            if (jobIdentity.Id != updateJobIdentity.Id)
            {
                workQueueDefinitionFieldCollection = workQueueDefinitionRepository.GetWorkQueueDefinitionFieldValuesBasedOnScope(variableCollection, workQueueDefinitionFieldCollection, updateJobIdentity);
            }
            else
            {
                foreach (WorkQueueDefinitionField field in workQueueDefinitionFieldCollection)
                {
                    foreach (Variable variable in variableCollection)
                    {
                        string varName = string.Empty;
                        // Strips one leading "c" or "p" so that a variable id such as "pAmount" or
                        // "cAmount" matches a field named "Amount". The prefix check is ordinal
                        // and case-sensitive, but the name match below ignores case. Any id that
                        // merely starts with a lowercase c or p loses its first character too, so
                        // "count" is compared as "ount".
                        if (variable.Identity.Id.StartsWith("c", StringComparison.Ordinal) || variable.Identity.Id.StartsWith("p", StringComparison.Ordinal))
                        {
                            varName = variable.Identity.Id.Remove(0, 1);
                        }
                        else
                        {
                            varName = variable.Identity.Id;
                        }
                        if (String.Compare(field.Name, varName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            string fieldValue = string.Empty;

                            // Field values are capped at 100 characters: a 150-character value
                            // keeps its first 100 and is then trimmed. Only shorter values go
                            // through GetFieldValueToSave, so the two paths can format the same
                            // kind of value differently.
                            if (Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Length > 100)
                            {
                                fieldValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Substring(0, 100).Trim();
                            }
                            else
                            {
                                fieldValue = new WorkQueueDefinitionField().GetFieldValueToSave(variable).Trim();
                            }

                            // SetFieldValue rejects values that do not fit the field's type. The
                            // failure is reported as a type mismatch naming the field, and the
                            // original exception is dropped.
                            try
                            {
                                field.SetFieldValue(fieldValue);
                            }
                            catch (System.Exception)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.WorkQueueVariableTypeMismatch, field.Name));
                            }
                        }
                    }
                }
            }

            //The updated collection will be used to update the database
            return workQueueDefinitionFieldCollection;
        }

        /// <summary>
        /// Adds Terminate Job WorkerTask For EachAssociated Job.
        /// </summary>
        /// <param name="caseJobIdentity">caseJobIdentity of the case with regard to which associated jobs are to be terminted asynchronously.</param>
        /// <param name="resourceIdentity">The resource Identity</param>
        public void AddTerminateJobWorkerTaskForEachAssociatedJob(JobIdentity caseJobIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            CaseIdentity caseIdentity = new CaseIdentity();
            caseIdentity.CaseId = caseJobIdentity.Id;
            JobReader jobReader = new JobReader();
            var associatedJobsOfCase = jobReader.GetAssociatedJobsOfCase(caseIdentity, false);
            foreach (JobSummary jobSummary in associatedJobsOfCase)
            {
                // Each associated job is terminated through its own task, which carries the job's
                // current status.
                AddTerminatingWorkerTask(new JobIdentity { Id = jobSummary.Id, SubJobId = jobSummary.SubJobId }, resourceIdentity, jobSummary.JobStatus);
            }
        }

        /// <summary>
        /// Delete all the Activity list and Activity history for all the node for the given Job from the tenant Db.
        /// </summary>
        /// <param name="jobIdentity">The Job Identity</param>
        /// <param name="jobActivities">The Job Activity Identity collection</param>
        public void DeleteTenantActivityHistory(JobIdentity jobIdentity, JobActivityIdentityCollection jobActivities)
        {
            // Activity history is removed only on multitenant deployments that record it. A job
            // identity takes precedence over an activity list.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                if (GlobalSettings.ShouldRecordActivityHistory())
                {
                    TenantWriter tenantWriter = new TenantWriter();
                    if (jobIdentity != null)
                    {
                        tenantWriter.DeleteTenantActivityHistoryForJob(jobIdentity);
                    }
                    else if (jobActivities != null)
                    {
                        tenantWriter.DeleteTenantActivityHistoryForJobActivities(jobActivities);
                    }
                }
            }
        }
    }
}
