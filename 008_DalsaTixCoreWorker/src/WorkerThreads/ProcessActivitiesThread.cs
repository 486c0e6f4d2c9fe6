/*
 * Runs one pending live activity on a pooled worker thread. SetData stores the ProcessActivityInfo
 * and the worker task, and Run then copies tenant details into TenantWorkerSettings and calls
 * ProcessActivities. ProcessActivities sends three numeric activity types to integration
 * executors. Each executor takes the pending activity, calls an external service, then writes a
 * job note and package variables. Other manual activities that have resources get usable-resource
 * checks, custom exception jobs, a digital assistant rule and an email-request job. Every helper
 * reads the shared processActivityInfo field and opens its own service channel factory in a using
 * block, so SetData must run before Run.
 */
using System;
using System.Globalization;
using System.Transactions;
using System.Xml;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DigitalAssistant;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Integration.Garrotix;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Integration.Garrotix.Package;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Worker.ThreadPools;

namespace DalsaTix.Core.Worker.WorkerThreads
{
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model.Capture;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Thread which processes pending activities.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    [SuppressMessage(
        "Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage(
    "Microsoft.StyleCop.CSharp.DocumentationRules",
    "SA1600:ElementsMustBeDocumented",
    Justification = "Do not want to document helper methods")]
    [SuppressMessage(
     "Microsoft.Maintainability",
     "CA1500",
     Justification = "The field name should be required")]
    public class ProcessActivitiesThread : CriticalSectionThread
    {
        /// <summary>
        /// The activity this thread works on. SetData replaces it, and the dispatch, resource,
        /// email, executor and variable-update methods all read it. The field holds one activity at
        /// a time, so a new SetData call discards the previous one.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1823:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1500",
            Justification = "The field name should be required")]
        private ProcessActivityInfo processActivityInfo;
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1823:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1500",
            Justification = "The field name should be required")]
        private object threadData2;

        /// <summary>
        /// Initializes an instance of the <see cref="ProcessActivitiesThread" /> class.
        /// </summary>
        /// <param name="threadPoolName">Name of thread pool</param>
        public ProcessActivitiesThread(string threadPoolName)
        {
            // Only the pool name is set here. The activity, the extra data and the worker task
            // arrive later through SetData, so Run must not be called on a freshly constructed
            // instance before SetData.
            this.ThreadPoolName = threadPoolName;
        }

        /// <summary>
        /// Runs thread and processes activity.
        /// </summary>       
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Need to catch all exceptions")]
        public override void Run()
        {
            try
            {
                // Set Tenant Code and Environment Name in Server
                if (this.SystemWorkerTask != null && this.SystemWorkerTask.TenantIdentity != null)
                {
                    // Tenant code and environment name are written only when a worker task with a
                    // tenant identity is present. Otherwise whatever TenantWorkerSettings already
                    // held stays in place for this run.
                    TenantWorkerSettings.TenantCode = this.SystemWorkerTask.TenantIdentity.Code;
                    TenantWorkerSettings.EnvironmentName = this.SystemWorkerTask.EnvironmentName;
                }

                // The long returned here is discarded. The outcome is reported instead through the
                // worker-task completion inside ProcessActivities and through ExceptionHandler.
                this.ProcessActivities();
            }
            catch (System.Exception exception)
            {
                // Anything that escapes ProcessActivities ends here, including an exception thrown
                // by one of its own catch blocks while completing the worker task. It is handed to
                // ExceptionHandler.ProcessException with true as the first argument instead of
                // propagating out of Run.
                ExceptionHandler.ProcessException(true, exception);
            }
        }

        /// <summary>
        /// Sets data for thread
        /// </summary>
        /// <param name="data1">An instance of <see cref="ProcessActivityInfo" /></param>
        /// <param name="data2">Additional thread data.</param>
        /// <param name="currentWorkerTask">An instance of <see cref="WorkerTask" />.</param>
        public override void SetData(object data1, object data2, WorkerTask currentWorkerTask)
        {
            // The thread is made unavailable before any field is replaced, so it is flagged as
            // taken before the new activity, data and task are stored.
            this.MakeThreadUnavailable();
            // The cast throws InvalidCastException when data1 is some other type, and a null data1
            // is stored as null. ProcessActivities dereferences this field without checking it, so
            // with null the resulting NullReferenceException ends up in the catch in Run.
            this.processActivityInfo = (ProcessActivityInfo)data1;
            this.threadData2 = data2;
            // Run reads this task to set the tenant code and environment name, and it is kept
            // separate from the WorkerTask carried inside processActivityInfo.
            this.SystemWorkerTask = currentWorkerTask;
            if (currentWorkerTask != null && currentWorkerTask.TenantIdentity != null)
            {
                // TenantCode is assigned only when the task has a tenant identity. With a null
                // task or identity it is left unchanged from before this call.
                this.TenantCode = currentWorkerTask.TenantIdentity.Code;
            }
        }

        /// <summary>
        /// Identifies thread based on thread info.
        /// Not used by this thread.
        /// </summary>
        /// <param name="threadInfo">Thread data</param>
        /// <returns>Returns false always</returns>
        public override bool Identify(object threadInfo)
        {
            return false;
        }

        /// <summary>
        /// Builds and starts an email-request job for the current activity. It resolves the case of
        /// the job and asks the activity service for the node's formatted email settings. When
        /// SendEmail is set, it fills the init variables of a fixed process and creates a job from
        /// it. Service faults and the UserExceptions thrown here propagate to ProcessActivities,
        /// whose catch blocks complete the worker task and report them.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        [SuppressMessage(
            "Microsoft.StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "Do not want to document helper methods")]
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1804:RemoveUnusedLocals",
            Justification = "we need to test, Hence no chnages are required.")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031: Do not catch general exception types",
            Scope = "class",
            Justification = "Need to catch general Exceptions")]
        [SuppressMessage(
            "Microsoft.StyleCop.CSharp.DocumentationRules", 
            "SA1600:ElementsMustBeDocumented",
            Justification = "Do not want to document helper methods")]
        private void ProcessEmailSettings()
        {
            // The job channel factory stays open for the whole method because the same channel is
            // used first for the case lookup and last to create the email job. The activity
            // channel is opened and closed inside it.
            using (CoreServiceChannelFactory<IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceChannel = jobChannelFactory.CreateChannel();
                // The identity carries job id, embedded process count and sub-job id, so the case
                // lookup targets the job the activity belongs to, including a sub-job of an
                // embedded process. By this point ProcessActivities has already replaced SubJobId
                // with the job service's value.
                JobIdentity jobIdentity = new JobIdentity
                {
                    Id = this.processActivityInfo.LiveActivity.Identity.JobId,
                    EmbeddedProcessCount = this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount,
                    SubJobId = this.processActivityInfo.LiveActivity.Identity.SubJobId
                };
                CaseIdentity caseIdentity = jobServiceChannel.GetCaseIdForJob(CoreWorker.SystemSessionId, jobIdentity);

                // The node id passed for email formatting is the sub-job id when one is set, else
                // the job id. For example, JobId "J1" with SubJobId "S7" gives "S7", and a null or
                // empty SubJobId gives "J1".
                string activityNodeId = jobIdentity.Id;

                if (!string.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    activityNodeId = jobIdentity.SubJobId;
                }

                // Declared outside the inner using so the result outlives the activity channel
                // factory, which is disposed before the email job is built.
                ActivityNotification activityNotification = null;

                using (CoreServiceChannelFactory<IActivityService> activityChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService activityServiceChannel = activityChannelFactory.CreateChannel();
                    // Process id, name and version come from the live activity, and the node
                    // identity below adds its node id and name. Together they tell the service
                    // which node's notification settings to format.
                    ProcessIdentity processIdentity = new ProcessIdentity
                    {
                        Id = this.processActivityInfo.LiveActivity.ProcessId,
                        Name = this.processActivityInfo.LiveActivity.ProcessName,
                        Version = this.processActivityInfo.LiveActivity.Version
                    };
                    NodeIdentity nodeIdentity = new NodeIdentity
                    {
                        Id = this.processActivityInfo.LiveActivity.Identity.NodeId,
                        Name = this.processActivityInfo.LiveActivity.NodeName
                    };
                    // The server returns subject, content, recipient and URL text for this node
                    // and case. These are copied into the email job's variables further down.
                    activityNotification = activityServiceChannel.GetFormattedEmailSettings(CoreWorker.SystemSessionId, processIdentity, nodeIdentity, activityNodeId, caseIdentity);
                }

                // A null result or SendEmail false ends the method without creating any job and
                // without an error.
                if (activityNotification != null)
                {
                    if (activityNotification.SendEmail)
                    {
                        // Hard-coded id of the process that is started as the email job. Its
                        // variable ids are the ones matched in the switch below.
                        string RequestEmailProcessId = "E46B98B2839D11D6A3C300B0D05FD71A";

                        ProcessReader reader = new ProcessReader();
                        string descr = string.Empty;
                        string type = string.Empty;

                        ProcessIdentity identity = new ProcessIdentity();
                        identity.Id = RequestEmailProcessId;
                        // Version starts at 0, and the identity is then passed to
                        // GetLatestMapVersion with the Released status. That call's return value
                        // is not kept, and the same identity object is used for the variable
                        // lookup and for CreateJob.
                        identity.Version = 0;

                        reader.GetLatestMapVersion(identity, ProcessStatusType.Released);

                        // Loads the init variable definitions of that process. The returned list
                        // is filled in place by the switch below and becomes the new job's input.
                        VariableCollection varList = reader.GetInitVarList(identity, false, false, false, out descr, out type, false, true);

                        // An empty or null list aborts with ProcessVariableDefinitionNotFound
                        // before any job is created.
                        if (varList == null || varList.Count == 0)
                        {
                            throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.ProcessVariableDefinitionNotFound);
                        }
                        // A list with fewer than seven entries aborts with the same error code, so
                        // a definition missing several variables does not produce a job.
                        if (varList.Count < 7)
                        {
                            throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.ProcessVariableDefinitionNotFound);
                        }

                        // Ids are matched case-sensitively by the switch. A variable whose id is
                        // not one of the listed values, or differs only in letter case, keeps the
                        // value it had in the definition.
                        foreach (Variable variable in varList)
                        {
                            switch (variable.Identity.Id)
                            {
                                case ("CONTENT"):
                                    variable.Value = activityNotification.ContentText;
                                    break;
                                case "EPC":
                                    // The embedded process count, job id, node id and sub-job id
                                    // come from the live activity, and the text fields come from
                                    // the formatted notification. This lets the email job refer
                                    // back to the activity that triggered it.
                                    variable.Value = this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount;
                                    break;
                                case "JOBID":
                                    variable.Value = this.processActivityInfo.LiveActivity.Identity.JobId;
                                    break;
                                case "NODEID":
                                    variable.Value = this.processActivityInfo.LiveActivity.Identity.NodeId;
                                    break;
                                case ("SUBJECT"):
                                    variable.Value = activityNotification.SubjectText;
                                    break;
                                case "SUBJOBID":
                                    variable.Value = this.processActivityInfo.LiveActivity.Identity.SubJobId;
                                    break;
                                case ("EMAIL_TO"):
                                    variable.Value = activityNotification.SendTo;
                                    break;
                                case ("URL"):
                                    variable.Value = activityNotification.UrlText;
                                    break;
                            }
                        }
                        // The filled VariableCollection is copied into a new
                        // JobVariableCollection, which is the form CreateJob takes as input
                        // variables.
                        ProcessInitialization processInitialization = new ProcessInitialization();
                        processInitialization.InputVariables = new JobVariableCollection();
                        processInitialization.InputVariables.UpdateFromVariableCollection(varList);

                        // Creates the email job with XML data format and Initialization
                        // evaluation. The call's return value is not read, so this method reports
                        // nothing about the new job.
                        jobServiceChannel.CreateJob(CoreWorker.SystemSessionId, identity, processInitialization, DataFormat.Xml, JobEvaluationType.Initialization);
                    }
                }
            }
        }

        /// <summary>  
        /// Reads the details of the business calendar from the core database.
        /// </summary>
        /// <param name="businessCalendar">Business Data</param>
        [SuppressMessage(
                "Microsoft.StyleCop.CSharp.DocumentationRules",
                "SA1600:ElementsMustBeDocumented",
                Justification = "Do not want to document helper methods")]
        private void ReadBusinessCalendarData(ref BusinessCalendar businessCalendar)
        {
            TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);

            try
            {
                businessCalendar.ReadFromSharedProperties();
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Processes the activity case when there are no assigned usable resources.
        /// It will raise an exception if the server level exception is configured.
        /// </summary>
        [SuppressMessage(
                "Microsoft.StyleCop.CSharp.DocumentationRules",
                "SA1600:ElementsMustBeDocumented",
                Justification = "Do not want to document helper methods")]
        private void ProcessNoAssignedUsableResources()
        {
            // Stays empty unless the job service returns a non-empty sub-job id. An empty value
            // triggers the job-process lookup below and is passed as-is into the exception
            // parameters.
            string subJobId = string.Empty;
            ProcessIdentity processIdentity = null;

            // JobId is set here and kept as the target of the exception job. The sub-job id and
            // embedded process count are added inside the using, and the count may be reset to 0
            // there.
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = this.processActivityInfo.LiveActivity.Identity.JobId;

            using (CoreServiceChannelFactory<IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceChannel = jobChannelFactory.CreateChannel();

                jobIdentity.SubJobId = this.processActivityInfo.LiveActivity.Identity.SubJobId;
                jobIdentity.EmbeddedProcessCount = this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount;

                // The same lookup as GetSubJobIdForActivity, done inline because jobIdentity is
                // reused afterwards for the process lookup and the exception job.
                JobIdentity retData = jobServiceChannel.GetSubJobId(CoreWorker.SystemSessionId, jobIdentity);
                if (retData != null && !string.IsNullOrEmpty(retData.SubJobId))
                {
                    subJobId = retData.SubJobId;
                }

                // When the activity sits in an embedded process but no sub-job id comes back, the
                // count is set to 0 and the process identity for that job is fetched. For example,
                // count 2 with an empty subJobId becomes count 0, and the fetched process replaces
                // the live activity's own process in the process-level lookup below.
                if (jobIdentity.EmbeddedProcessCount > 0 && string.IsNullOrEmpty(subJobId))
                {
                    jobIdentity.EmbeddedProcessCount = 0;
                    processIdentity = jobServiceChannel.GetJobProcessIdentity2(CoreWorker.SystemSessionId, jobIdentity);
                }
            }

            CustomExceptionProcessor processor = new CustomExceptionProcessor();
            // Server-level settings for exception code EXP0018 are read first as the fallback. A
            // process-level mapping found below takes their place.
            CustomExceptionSummary summary = processor.GetServerLevelExceptionMapDetails("EXP0018");

            if (summary != null)
            {
                // The code is set on the server summary because that summary becomes the one used
                // when no process-level mapping exists.
                summary.ExceptionCode = "EXP0018";
            }

            // The process for the process-level lookup is the one fetched from the job when
            // available, otherwise the live activity's own process id, name and version.
            ProcessIdentity processIdentity2 = new ProcessIdentity();

            if (processIdentity != null)
            {
                processIdentity2.Id = processIdentity.Id;
                processIdentity2.Name = processIdentity.Name;
                processIdentity2.Version = processIdentity.Version;
            }
            else
            {
                processIdentity2.Id = this.processActivityInfo.LiveActivity.ProcessId;
                processIdentity2.Name = this.processActivityInfo.LiveActivity.ProcessName;
                processIdentity2.Version = this.processActivityInfo.LiveActivity.Version;
            }

            CustomExceptionSummary processSummary = processor.GetProcessLevelExceptionMapId(processIdentity2, "EXP0018");

            // With no process-level mapping the server summary is used, and it may itself be null.
            // A process-level summary is marked ServerLevel false so it is treated as coming from
            // the process, not the server.
            if (processSummary == null)
            {
                processSummary = summary;
            }
            else
            {
                processSummary.ServerLevel = false;
            }

            // When neither level has a mapping, no exception job is created and the method returns
            // without an error.
            if (processSummary != null)
            {
                // The parameters carry no names, so only their order tells them apart: embedded
                // process count, node id, job id, sub-job id, node name. Keep that order when
                // changing this list.
                processSummary.ExceptionParameters.AddVariable(string.Empty, this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount);
                processSummary.ExceptionParameters.AddVariable(string.Empty, this.processActivityInfo.LiveActivity.Identity.NodeId);
                processSummary.ExceptionParameters.AddVariable(string.Empty, jobIdentity.Id);
                processSummary.ExceptionParameters.AddVariable(string.Empty, subJobId);
                processSummary.ExceptionParameters.AddVariable(string.Empty, this.processActivityInfo.LiveActivity.NodeName);
                // Set again on whichever summary was chosen, so a process-level summary also
                // carries the code.
                processSummary.ExceptionCode = "EXP0018";

                // The exception job is created against jobIdentity, which holds the job id, the
                // sub-job id and the embedded process count, possibly reset to 0 above.
                processor.CreateExceptionJob(jobIdentity, processSummary);
            }
        }



        /// <summary>
        /// Process the live activity.
        /// </summary>
        /// <returns>
        /// Zero(0) if the activity has been executed successfully otherwise throws UserException with appropriate error code.
        /// </returns>
        /// <exception cref="BusinessRuleException">is thrown if an business rule exception is  encountered</exception>
        /// <exception cref="ActivityException">is thrown if an activity exception is encountered.</exception>
        /// <exception cref="UserException">is thrown if an user exception is encountered.</exception>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506: Avoid excessive class coupling",
            Scope = "class",
            Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1804:RemoveUnusedLocals",
            Justification = "we need to test, Hence no chnages are required.")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031: Do not catch general exception types",
            Scope = "class",
            Justification = "Need to catch general Exceptions")]
        [SuppressMessage(
            "Microsoft.StyleCop.CSharp.DocumentationRules",
            "SA1600:ElementsMustBeDocumented",
            Justification = "Do not want to document helper methods")]
        [SuppressMessage(
            "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Porting existing method")]
        private long ProcessActivities()
        {
            IServerService serverChannel;
            // Every processing step is inside one try. Success, a UserException and any other
            // exception each lead to a CompleteWorkerTaskWithHistory call for the worker task
            // carried in processActivityInfo.
            try
            {
                var wsProtocol = DalsaTix.Core.Model.GlobalSettings.ServerSettings.WorkAllocationSettings.Protocol;

                // if a pending delay is specified, the on hold activity is reset to its previous status.
                if (this.processActivityInfo.LiveActivity.PendingDelayDurationInSeconds > 0)
                {
                    // Done before any activity-type branch so the status change is in place before
                    // execution starts. A delay of 0 or less skips it.
                    this.UpdateLiveActivityStatus(this.processActivityInfo.LiveActivity);
                }

                // The three numeric activity type values select the integration executors and are
                // compared as int. Any other value falls through to the resource branch, and if
                // that condition fails, straight to worker-task completion.
                if ((int)this.processActivityInfo.LiveActivity.ActivityType == 131095)
                {
                    // The executors' int results are ignored. Each executor handles its own
                    // exceptions through ActivityExceptionProcessor, and anything it lets through
                    // reaches the catch blocks below.
                    this.ExecuteGarrotixSignDocumentsActivity();
                }
                else if ((int)this.processActivityInfo.LiveActivity.ActivityType == 131096)
                {
                    this.ExecuteCCMComposeAndSignActivity();
                }
                else if ((int)this.processActivityInfo.LiveActivity.ActivityType == 131097)
                {
                    this.ExecuteCCMSignDocDistributeActivity();
                }

                else if (this.processActivityInfo.LiveActivity.ActivityResources != null && (this.processActivityInfo != null && this.processActivityInfo.LiveActivity != null) && !this.processActivityInfo.LiveActivity.Automatic)
                {
                    // Reached only by manual activities whose ActivityResources collection is not
                    // null. Automatic activities, and those without a resource collection, go
                    // straight to worker-task completion.
                    IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

                    ResourceIdentityCollection activeResources = new ResourceIdentityCollection();
                    // GetLiveUsableResources fills activeResources in place. A false result raises
                    // an EXP0010 exception job, and the emptiness of the collection is checked
                    // separately afterwards.
                    if (!activityRepository.GetLiveUsableResources(this.processActivityInfo.LiveActivity.Identity, activeResources, false, false))
                    {
                        // The exception job here targets only the job id. The sub-job id and
                        // embedded process count are not set, unlike the EXP0018 path.
                        JobIdentity jobIdentity = new JobIdentity();
                        jobIdentity.Id = this.processActivityInfo.LiveActivity.Identity.JobId;

                        CustomExceptionProcessor processor = new CustomExceptionProcessor();
                        // Same two-level lookup as in ProcessNoAssignedUsableResources.
                        // Server-level settings serve as the fallback, and a process-level mapping
                        // for the live activity's process takes their place.
                        CustomExceptionSummary summary = processor.GetServerLevelExceptionMapDetails("EXP0010");

                        if (summary != null)
                        {
                            summary.ExceptionCode = "EXP0010";
                        }

                        ProcessIdentity processIdentity = new ProcessIdentity();

                        processIdentity.Id = this.processActivityInfo.LiveActivity.ProcessId;
                        processIdentity.Name = this.processActivityInfo.LiveActivity.ProcessName;
                        processIdentity.Version = this.processActivityInfo.LiveActivity.Version;

                        CustomExceptionSummary processSummary = processor.GetProcessLevelExceptionMapId(processIdentity, "EXP0010");

                        if (processSummary == null)
                        {
                            processSummary = summary;
                        }
                        else
                        {
                            // A process-level summary is marked ServerLevel false, while the
                            // server summary keeps whatever value it was read with.
                            processSummary.ServerLevel = false;
                        }

                        // With no mapping at either level nothing is created and processing
                        // continues with the resource check below.
                        if (processSummary != null)
                        {
                            // The job id is the only parameter passed for this exception code.
                            processSummary.ExceptionParameters.AddVariable(string.Empty, jobIdentity.Id);
                            processSummary.ExceptionCode = "EXP0010";
                            processor.CreateExceptionJob(jobIdentity, processSummary);
                        }
                    }

                    // Checked even after the EXP0010 path above. A false result together with an
                    // empty collection also leads to the EXP0018 handling in
                    // ProcessNoAssignedUsableResources.
                    if (activeResources == null || activeResources.Count == 0)
                    {
                        this.ProcessNoAssignedUsableResources();
                    }
                    else
                    {
                        bool useBusinessCalendar = GlobalSettings.UseBusinessCalendar;
                        // Only the process id, version and node id are filled in before the
                        // repository call. RuntimeSettings is read from nodeData after that call,
                        // so the call must set it, or it keeps the default of a new ActivityNode.
                        NodeRuntimeData nodeData = new NodeRuntimeData();
                        nodeData.ActivityNode = new ActivityNode();
                        nodeData.ActivityNode.Process = new ProcessSummary();
                        nodeData.ActivityNode.Process.Identity = new ProcessIdentity();
                        nodeData.ActivityNode.Identity = new NodeIdentity();
                        nodeData.ActivityNode.Process.Identity.Id = this.processActivityInfo.LiveActivity.ProcessId;
                        nodeData.ActivityNode.Process.Identity.Version = this.processActivityInfo.LiveActivity.Version;
                        nodeData.ActivityNode.Identity.Id = this.processActivityInfo.LiveActivity.Identity.NodeId;

                        // The second argument is false, and the method's return value, if any, is
                        // not used. All results are taken from nodeData.
                        activityRepository.GetActivityRuntimeData(nodeData, false);

                        short runTimeSettings = nodeData.ActivityNode.RuntimeSettings;

                        bool useEmailFromNodeExit = false;

                        // The live activity's sub-job id is overwritten with the job service's
                        // value, or with an empty string when none comes back. The digital
                        // assistant and ProcessEmailSettings then read this updated value.
                        this.processActivityInfo.LiveActivity.Identity.SubJobId = this.GetSubJobIdForActivity();

                        // Defaults to true, so the email step is still allowed when the digital
                        // assistant is off or no rule data was supplied.
                        bool isDAProcessed = true;
                        // The rule runs only when the digital assistant feature is enabled and
                        // SetData supplied rule data. Its boolean result decides whether the email
                        // step may run.
                        if (GlobalSettings.IsDigitalAssistantEnabled() && !useEmailFromNodeExit && this.processActivityInfo.DigitalAssistantRuleData != null)
                        {
                            DigitalAssistantRuleData digitalAssistantRuleData = this.processActivityInfo.DigitalAssistantRuleData;
                            DigitalAssistantExecutor executor = new DigitalAssistantExecutor();
                            isDAProcessed = executor.ExecuteDigitalAssistantRule(digitalAssistantRuleData, this.processActivityInfo.LiveActivity);
                        }

                        // Email settings are processed only for nodes whose RuntimeSettings
                        // differs from Manageable, and then only when the digital assistant step
                        // returned true or did not run.
                        if (runTimeSettings != (short)RuntimeSettings.Manageable)
                        {
                            if (isDAProcessed)
                            {
                                this.ProcessEmailSettings();
                            }
                        }
                    }
                }

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    serverChannel = factory.CreateChannel();
                    // The third argument is null. An exception from this call sends control to a
                    // catch block, which calls CompleteWorkerTaskWithHistory a second time.
                    serverChannel.CompleteWorkerTaskWithHistory(CoreWorker.SystemSessionId, this.processActivityInfo.WorkerTask, null);
                } 
            }
            catch (UserException userException)
            {
                // The worker task is completed first, before the code decides whether to report
                // the error. An exception from this call leaves the catch and reaches Run.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    serverChannel = factory.CreateChannel();
                    serverChannel.CompleteWorkerTaskWithHistory(CoreWorker.SystemSessionId, this.processActivityInfo.WorkerTask, null);
                }

                // User exceptions whose code IsNormalSystemError accepts are dropped here without
                // being reported. All others go to ExceptionHandler.
                if (!ExceptionHandler.IsNormalSystemError(userException.ErrorCode, true))
                {
                    ExceptionHandler.ProcessException(userException);
                }
            }
            catch (System.Exception exception)
            {
                // Same completion as in the other two paths, with the same null third argument.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    serverChannel = factory.CreateChannel();
                    serverChannel.CompleteWorkerTaskWithHistory(CoreWorker.SystemSessionId, this.processActivityInfo.WorkerTask, null);
                }

                // All non-user exceptions are reported without filtering, after the worker task
                // has been completed.
                ExceptionHandler.ProcessException(exception);
            }

            // The method returns 0 whenever it returns; failures surface only as exceptions that
            // escape the catch blocks.
            return 0;
        }

        /// <summary>
        /// Asks the job service for the sub-job id that matches the live activity's job id, sub-job
        /// id and embedded process count. Returns an empty string when the reply is null or has an
        /// empty sub-job id. Each call opens and disposes its own channel factory.
        /// </summary>
        private string GetSubJobIdForActivity()
        {
            string subJobId = string.Empty;

            using (CoreServiceChannelFactory<IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceChannel = jobChannelFactory.CreateChannel();
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = this.processActivityInfo.LiveActivity.Identity.JobId;
                jobIdentity.SubJobId = this.processActivityInfo.LiveActivity.Identity.SubJobId;
                jobIdentity.EmbeddedProcessCount = this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount;
                JobIdentity retData = jobServiceChannel.GetSubJobId(CoreWorker.SystemSessionId, jobIdentity);
                if (retData != null && !string.IsNullOrEmpty(retData.SubJobId))
                {
                    subJobId = retData.SubJobId;
                }
            }

            return subJobId;
        }

        /// <summary>
        /// Executes GarrotixSignDocuments</summary>
        /// <returns>
        /// Returns zero if this method is successfully executed. 
        /// <br/>
        /// Throws the UserException in case of errors.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private int ExecuteGarrotixSignDocumentsActivity()
        {
            IActivityService activityServiceChannel; // DalsaTix.Core.Model.Interfaces.Services.IActivityService 

            // True only between taking the activity and finishing the note and variable update.
            // Its value at the moment of failure is passed to RaiseException and ProcessException.
            bool executing = false;

            ActivityType activityType = ActivityType.GarrotixSignDocumentsActivity;
            JobActivity jobActivity = null;
            DataFormat format = DataFormat.Xml;
            // Copied into a local so the retry lambda captures this session id.
            string elevatedSessionId = CoreWorker.SystemSessionId;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    activityServiceChannel = activityChannelFactory.CreateChannel();

                    // RetryHandler runs TakePendingActivity with RetryType.RetryOnError and the
                    // configured WCF retry count. The lambda assigns the jobActivity local of the
                    // enclosing method.
                    RetryHandler.ExecuteAction(() =>
                    {
                        jobActivity = activityServiceChannel.TakePendingActivity(elevatedSessionId, this.processActivityInfo.LiveActivity.Identity, format);
                    },
                    RetryType.RetryOnError, ApplicationSettings.WcfServiceRetryCount);
                }

                // A null result means nothing was taken. The method then returns 0 without any
                // external call, note or variable change.
                if (jobActivity != null)
                {
                    executing = true;

                    // Deserializes the settings and loads every referenced document's content. A
                    // missing variable or document throws a UserException, which the catch below
                    // handles with executing true.
                    SignDocumentsActivitySettings signDocumentsActivitySettings = this.PopulateDocumentsFoldersInActivitySetting(jobActivity);

                    GarrotixIntegrationProxy inetgrationProxy = new GarrotixIntegrationProxy();
                    // Creates the signing package on the configured Garrotix site from these
                    // settings. The returned package id is recorded as a job note and stored in
                    // the package variable.
                    string packageId = inetgrationProxy.CreateSigningPackage(signDocumentsActivitySettings.GarrotixSite, signDocumentsActivitySettings, this.processActivityInfo.LiveActivity.Identity);

                    string subJobId = string.Empty;

                    // The sub-job id is looked up only for embedded processes, and with count 0 or
                    // an empty reply the job id is used. For example, count 1 with a reply of "S2"
                    // targets "S2", and count 0 targets the activity's job id.
                    if (this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount > 0)
                    {
                        subJobId = this.GetSubJobIdForActivity();
                    }

                    if (string.IsNullOrEmpty(subJobId))
                    {
                        subJobId = this.processActivityInfo.LiveActivity.Identity.JobId;
                    }

                    // The note and the variable update both target this identity, built from
                    // subJobId alone.
                    JobIdentity jobIdentity = new JobIdentity(subJobId, string.Empty, 0);

                    // Update Job Text Notes with package name specified in designer. If name is not specified treat the package id as package name
                    string packageName = string.Empty;
                    if (signDocumentsActivitySettings.PackageName != null && !string.IsNullOrWhiteSpace(signDocumentsActivitySettings.PackageName.PropertyValue))
                    {
                        packageName = signDocumentsActivitySettings.PackageName.PropertyValue;
                    }
                    else
                    {
                        packageName = packageId;
                    }
                    // The note text comes from the Msg_SigningPackageCreated resource string
                    // formatted with the package name.
                    this.AddJobNote(jobIdentity, Strings.GetString(StringName.Msg_SigningPackageCreated, packageName));

                    // UpdatePackageVariable does nothing when no variable identity is configured
                    // or the package id is empty.
                    this.UpdatePackageVariable(jobIdentity, signDocumentsActivitySettings.PackageIdVarId, packageId);

                    // Cleared once the external call and the job updates are done, so a failure
                    // after this point is not flagged as one that happened during execution.
                    executing = false;

                    if (this.GetCancelFlag())
                    {
                        return 0;
                    }
                }
            }
            catch (System.Exception exception)
            {
                // When RaiseException returns false, the exception is not processed further and
                // the method falls through to return 0.
                if (ActivityExceptionProcessor.RaiseException(exception, executing))
                {
                    // ProcessException's result becomes this method's return value, or the
                    // exception it throws leaves this method.
                    return this.ProcessException(exception, executing, activityType, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// Executes CCM ComposeAndSignDocuments activity</summary>
        /// <returns>
        /// Returns zero if this method is successfully executed. 
        /// <br/>
        /// Throws the UserException in case of errors.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is OK")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is OK")]
        private int ExecuteCCMComposeAndSignActivity()
        {
            IActivityService activityServiceChannel; // DalsaTix.Core.Model.Interfaces.Services.IActivityService 

            bool executing = false;

            // The compose executor follows the same take, execute and record pattern as the
            // Garrotix one, with a CCM compose configuration and an optional asset store.
            ActivityType activityType = ActivityType.CCMComposeActivity;
            JobActivity jobActivity = null;
            DataFormat format = DataFormat.Xml;
            string elevatedSessionId = CoreWorker.SystemSessionId;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    activityServiceChannel = activityChannelFactory.CreateChannel();

                    RetryHandler.ExecuteAction(() =>
                    {
                        jobActivity = activityServiceChannel.TakePendingActivity(elevatedSessionId, this.processActivityInfo.LiveActivity.Identity, format);
                    },
                    RetryType.RetryOnError, ApplicationSettings.WcfServiceRetryCount);
                }

                if (jobActivity != null)
                {
                    executing = true;

                    // The settings XML is deserialized into the compose configuration. Any failure
                    // here, or later in this block, is handled with executing true.
                    CCMComposeActivityConfiguration composeActivityConfiguration = (CCMComposeActivityConfiguration)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(CCMComposeActivityConfiguration));

                    // The package name is the job id, embedded process count, node id and package
                    // state id joined by hyphens. For example, job "J1", count 0, node 5 and state
                    // "S" give "J1-0-5-S".
                    string ccmPackageName = jobActivity.JobId + "-" + jobActivity.EmbeddedProcessCount.ToString() + "-" + jobActivity.NodeId.ToString() + "-" + 
                                                composeActivityConfiguration.SignDocDistributionSettings.PackageState.Id;

                    // Resolves the configured CCM server to a site summary, creates a communicator
                    // for it and runs the compose step under that package name.
                    CCMComposeActivityOutput composeActivityOutput = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(composeActivityConfiguration.CCMServer)).
                                                                        ExecuteCCMComposeActivity(composeActivityConfiguration, ccmPackageName);

                    // The composed document is stored as an asset only when StorePackage is set
                    // and document data came back. Otherwise PackageId on the output stays as the
                    // communicator returned it.
                    if (composeActivityConfiguration.StorePackage && composeActivityOutput.DocumentData != null)
                    {
                        Asset asset = new Asset();
                        asset.AssetData = composeActivityOutput.DocumentData;
                        asset.Category = new CategoryIdentity();
                        // Each stored package goes into the same fixed category, and the asset
                        // type is set to CCMPackage below.
                        asset.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                        asset.Identity = new AssetIdentity();
                        // A generated GUID suffix gives each stored asset its own name.
                        asset.Identity.Name = "CCMPack_" + BinaryConverter.GenerateGuid();
                        asset.Identity.AssetType = AssetType.CCMPackage;
                        using (CoreServiceChannelFactory<IAssetService> assetChannelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                        {
                            DalsaTix.Core.Model.Assets.AssetIdentity assetId = assetChannelFactory.CreateChannel().AddAsset(elevatedSessionId, asset);
                            // The id of the new asset overwrites the output's PackageId, and that
                            // id is written to the CCM pack variable further down.
                            composeActivityOutput.PackageId = assetId.Id;
                        }
                    }

                    string subJobId = string.Empty;

                    // Same job-targeting rule as the Garrotix executor: a sub-job id for embedded
                    // processes when the service returns one, otherwise the job id.
                    if (this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount > 0)
                    {
                        subJobId = this.GetSubJobIdForActivity();
                    }

                    if (string.IsNullOrEmpty(subJobId))
                    {
                        subJobId = this.processActivityInfo.LiveActivity.Identity.JobId;
                    }

                    JobIdentity jobIdentity = new JobIdentity(subJobId, string.Empty, 0);

                    // The note uses the sign-document package id from the compose output, not the
                    // stored asset id.
                    this.AddJobNote(jobIdentity, Strings.GetString(StringName.Msg_SigningPackageCreated, composeActivityOutput.SignDocPackageId));

                    this.UpdatePackageVariable(jobIdentity, composeActivityConfiguration.SignDocDistributionSettings.PackageId, composeActivityOutput.SignDocPackageId);

                    // This repeats the store condition and also requires a non-empty asset id, so
                    // the variable is written only when an asset was added above and its id came
                    // back.
                    if (composeActivityConfiguration.StorePackage && composeActivityOutput.DocumentData != null && !string.IsNullOrEmpty(composeActivityOutput.PackageId))
                    {
                        this.UpdateCCMPackIdVariable(jobIdentity, composeActivityConfiguration.CCMPackageId, composeActivityOutput.PackageId);
                    }

                    executing = false;

                    if (this.GetCancelFlag())
                    {
                        return 0;
                    }
                }
            }
            catch (System.Exception exception)
            {
                if (ActivityExceptionProcessor.RaiseException(exception, executing))
                {
                    return this.ProcessException(exception, executing, activityType, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// Executes CCM SignDocumentAndDistribute activity</summary>
        /// <returns>
        /// Returns zero if this method is successfully executed. 
        /// <br/>
        /// Throws the UserException in case of errors.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is OK")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is OK")]
        private int ExecuteCCMSignDocDistributeActivity()
        {
            IActivityService activityServiceChannel; // DalsaTix.Core.Model.Interfaces.Services.IActivityService 

            bool executing = false;

            // The distribute executor takes the stored CCM package asset as input instead of
            // producing one.
            ActivityType activityType = ActivityType.CCMDistributeActivity;
            JobActivity jobActivity = null;
            DataFormat format = DataFormat.Xml;
            string elevatedSessionId = CoreWorker.SystemSessionId;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    activityServiceChannel = activityChannelFactory.CreateChannel();

                    RetryHandler.ExecuteAction(() =>
                    {
                        jobActivity = activityServiceChannel.TakePendingActivity(elevatedSessionId, this.processActivityInfo.LiveActivity.Identity, format);
                    },
                    RetryType.RetryOnError, ApplicationSettings.WcfServiceRetryCount);
                }

                if (jobActivity != null)
                {
                    executing = true;

                    // The settings XML is deserialized into the distribute configuration, and the
                    // package name below is built the same way as in the compose executor.
                    CCMDistributeActivityConfiguration distributeActivityConfiguration = (CCMDistributeActivityConfiguration)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(CCMDistributeActivityConfiguration));

                    string ccmPackageName = jobActivity.JobId + "-" + jobActivity.EmbeddedProcessCount.ToString() + "-" + jobActivity.NodeId.ToString() + "-" +
                                                distributeActivityConfiguration.SignDocDistributionSettings.PackageState.Id;

                    Asset asset = null;
                    using (CoreServiceChannelFactory<IAssetService> assetChannelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                    {
                        // The package asset is fetched by the PackageId in the configuration,
                        // typed as CCMPackage, and passed to the distribute step.
                        asset = assetChannelFactory.CreateChannel().GetAsset(elevatedSessionId, new AssetIdentity() { AssetType = AssetType.CCMPackage, Id = distributeActivityConfiguration.PackageId });
                    }

                    // Runs the distribute step with the configuration, the fetched asset and the
                    // package name on the communicator for the configured CCM server.
                    CCMDistributeActivityOutput distributeActivityOutput = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(distributeActivityConfiguration.CCMServer)).
                                                                                ExecuteCCMDistributeActivity(distributeActivityConfiguration, asset, ccmPackageName);

                    string subJobId = string.Empty;

                    if (this.processActivityInfo.LiveActivity.Identity.EmbeddedProcessCount > 0)
                    {
                        subJobId = this.GetSubJobIdForActivity();
                    }

                    if (string.IsNullOrEmpty(subJobId))
                    {
                        subJobId = this.processActivityInfo.LiveActivity.Identity.JobId;
                    }

                    JobIdentity jobIdentity = new JobIdentity(subJobId, string.Empty, 0);

                    // The note uses the same signing-package message as the other executors,
                    // filled with the sign-document package id from the distribute output.
                    this.AddJobNote(jobIdentity, Strings.GetString(StringName.Msg_SigningPackageCreated, distributeActivityOutput.SignDocPackageId));

                    // Writes the sign-document package id into the variable named in the
                    // distribution settings. This executor has no CCM pack variable to update.
                    this.UpdatePackageVariable(jobIdentity, distributeActivityConfiguration.SignDocDistributionSettings.PackageId, distributeActivityOutput.SignDocPackageId);

                    executing = false;

                    if (this.GetCancelFlag())
                    {
                        return 0;
                    }
                }
            }
            catch (System.Exception exception)
            {
                if (ActivityExceptionProcessor.RaiseException(exception, executing))
                {
                    return this.ProcessException(exception, executing, activityType, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// Processes an exception and raises it or logs it against the job.
        /// </summary>
        /// <param name="exception">An exception to be processed.</param>
        /// <param name="executing">A value indicating whether the activity execution has started.</param>
        /// <param name="activityType">The name of the activity which has thrown the exception.</param>
        /// <param name="jobActivity">An instance of <see cref="JobActivity" />.</param>
        /// <returns>
        /// Zero(0) if the exception processing is successfull otherwise throws UserException with appropriate error code.
        /// </returns>
        private int ProcessException(System.Exception exception, bool executing, ActivityType activityType, JobActivity jobActivity)
        {
            // Bundles the exception, the executing flag, the activity type, the process and node
            // names, the activity taken (null if none was taken) and the live identity for
            // ActivityExceptionProcessor.
            ActivityExceptionInput input = new ActivityExceptionInput(
                        exception,
                        executing,
                        string.Empty,
                        string.Empty,
                        activityType,
                        this.processActivityInfo.LiveActivity.ProcessName,
                        this.processActivityInfo.LiveActivity.Identity.NodeName,
                        jobActivity,
                        this.processActivityInfo.LiveActivity.Identity);

            // The cancel flag is checked before and after SetErrorInfo. Once it is set, the method
            // returns 0 and the remaining steps are skipped.
            if (this.GetCancelFlag())
            {
                return 0;
            }

            ActivityExceptionProcessor.SetErrorInfo(input);

            if (this.GetCancelFlag())
            {
                return 0;
            }

            // The processor's result, or the exception it throws, passes straight up to the
            // calling executor.
            return ActivityExceptionProcessor.ProcessException(input);
        }

        /// <summary>
        /// Populates the document information including variable id, label and unique identifier for each document item.
        /// </summary>
        /// <param name="jobActivity">
        /// A <see cref="JobActivity" /> instance containing the job activity information.
        /// </param>
        /// <returns>Returns an instance of <see cref="SignDocumentsActivitySettings"/></returns>
        private SignDocumentsActivitySettings PopulateDocumentsFoldersInActivitySetting(JobActivity jobActivity)
        {
            // A null or empty SettingsXml is rejected before deserialization.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("SettingXml", jobActivity.SettingsXml);

            SignDocumentsActivitySettings signDocumentsActivitySettings = (SignDocumentsActivitySettings)XmlConverter.ConvertFromXml(jobActivity.SettingsXml, typeof(SignDocumentsActivitySettings));

            // A null deserialization result is rejected, so the code below can use the settings
            // without further null checks.
            ArgumentValidator.ValidateForNotNull("signDocumentsActivitySettings", signDocumentsActivitySettings);

            // The loop below reads DocumentProperties after this call.
            signDocumentsActivitySettings.PopulateDocumentProperties();

            // Without document properties or input variables, the settings are returned with no
            // document content loaded.
            if (signDocumentsActivitySettings.DocumentProperties != null && jobActivity.InputOutputVariables != null &&
                jobActivity.InputOutputVariables.InputVariables != null)
            {
                foreach (PackageDocumentDetail documentDetail in signDocumentsActivitySettings.DocumentProperties)
                {
                    // Entries without a document variable id are skipped rather than rejected.
                    if (documentDetail.DocumentVariable != null && !string.IsNullOrEmpty(documentDetail.DocumentVariable.Id))
                    {
                        // A configured variable id that is not among the activity's input
                        // variables goes to the VariableNotFound branch at the end of this block.
                        Variable variable = jobActivity.InputOutputVariables.InputVariables.FindVariable(documentDetail.DocumentVariable.Id);
                        if (variable != null)
                        {
                            // variable.Value is turned into a string first, so a null Value throws
                            // NullReferenceException here.
                            string documentId = variable.Value.ToString();

                            // Document and CapturePage variables hold a capture variable value
                            // from which the instance id is extracted. Other variable types use
                            // the value's string directly as the document id.
                            if (variable.VariableType == VariableType.Document)
                            {
                                documentId = DalsaTix.Core.Model.Variables.CaptureVariableProcessor.GetInstanceIdFromCaptureVariable(CaptureVariableType.Document, documentId);
                            }
                            else if (variable.VariableType == VariableType.CapturePage)
                            {
                                documentId = DalsaTix.Core.Model.Variables.CaptureVariableProcessor.GetInstanceIdFromCaptureVariable(CaptureVariableType.Page, documentId);
                            }

                            // An empty id after extraction fails with
                            // InvalidDocumentIdForVariable, which names the variable.
                            if (string.IsNullOrEmpty(documentId))
                            {
                                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.InvalidDocumentIdForVariable, null, documentDetail.DocumentVariable.Id);
                            }
                            // Loads the document content and type into this entry of
                            // DocumentProperties, which is part of the settings that are returned.
                            this.PopulateDocumentAsBase64String(documentId, documentDetail);
                        }
                        else
                        {
                            // Missing input variables fail with VariableNotFound, which names the
                            // configured variable id.
                            throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.VariableNotFound, null, documentDetail.DocumentVariable.Id);
                        }
                    }
                }
            }

            return signDocumentsActivitySettings;
        }

        /// <summary> 
        /// Gets Document as base64 string 
        /// </summary> 
        /// <param name="documentId"> 
        /// id of the document to be fetched</param>
        /// <param name="documentProperty"> 
        /// Contains document properties</param> 
        private void PopulateDocumentAsBase64String(string documentId, PackageDocumentDetail documentProperty)
        {
            using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                // Declared outside the try so the finally block can dispose the source stream.
                DocumentSourceFile documentSourceFile = null;
                ICaptureDocumentService captureDocumentServiceChannel = factory.CreateChannel();

                // A new, empty ReportingData is sent with the request.
                DalsaTix.Core.Model.Capture.ReportingData reportingData = new DalsaTix.Core.Model.Capture.ReportingData();
                try
                {
                    documentSourceFile = captureDocumentServiceChannel.GetDocumentSourceFile(GlobalSettings.SystemSessionId, reportingData, documentId);
                    if (documentSourceFile != null && documentSourceFile.SourceFile != null)
                    {
                        // The stream is read into a base64 string and stored on the document
                        // entry.
                        documentProperty.DocumentContent = BinaryConverter.ConvertStreamToBase64String(documentSourceFile.SourceFile);

                        //// Get the document format : Extract "JPEG" from "image/jpeg" or "TIFF" from "image/tiff" or "GIF" from "image/gif" or "PNG" from "image/png" and so on.
                        documentProperty.DocumentType = this.GetDocumentFormat(documentSourceFile.MimeType);
                    }
                    else
                    {
                        // A null reply or a reply without a source stream fails with
                        // DocumentFileNotFound, which names the document id.
                        throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.DocumentFileNotFound, null, documentId);
                    }
                }
                finally
                {
                    // The stream is disposed here on every path, whether the conversion succeeded
                    // or threw.
                    if (documentSourceFile != null && documentSourceFile.SourceFile != null)
                    {
                        documentSourceFile.SourceFile.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a note to a job.
        /// </summary>
        /// <param name="jobIdentity">A <see cref="JobIdentity"/> instance containing the job identity information.</param>
        /// <param name="noteText">A string containing the text of the note to be added to the job.</param>
        private void AddJobNote(JobIdentity jobIdentity, string noteText)
        {
            using (CoreServiceChannelFactory<IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceChannel = factory.CreateChannel();
                
                DalsaTix.Core.Model.Server.NoteInfo noteInfo = new NoteInfo();
                noteInfo.NoteText = noteText;
                // Every note added through this method carries the same fixed type id.
                noteInfo.TypeId = "BFA2271830084C368E1DFB83418D464E";

                // The note is added with the system session from GlobalSettings, and the last
                // argument is false.
                jobServiceChannel.AddJobNote(GlobalSettings.SystemSessionId, jobIdentity, noteInfo, false);
            }
        }

        /// <summary>
        /// Updates the package variable and sets it to the packageId.
        /// </summary>
        /// <param name="jobIdentity">A <see cref="JobIdentity"/> instance containing the job identity information.</param>
        /// <param name="packageVariableId">A <see cref="VariableIdentity"/> instance containing the variable identity information.</param>
        /// <param name="packageId">A string containing the package id.</param>
        private void UpdatePackageVariable(JobIdentity jobIdentity, VariableIdentity packageVariableId, string packageId)
        {
            using (CoreServiceChannelFactory<IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceChannel = factory.CreateChannel();

                // Does nothing when no variable identity is configured or the package id is empty.
                // The channel is still created first.
                if (packageVariableId != null && !string.IsNullOrEmpty(packageId))
                {
                    VariableFilter filter = new VariableFilter();
                    filter.JobIdentity = jobIdentity;
                    filter.ServerId = GlobalSettings.ServerId;
                    // filter.VariableIdentity and variable.Identity are the same object as
                    // packageVariableId. The OwnerId and DisplayName set here are therefore
                    // written into the caller's settings object as well.
                    filter.VariableIdentity = packageVariableId;
                    filter.VariableIdentity.Id = packageVariableId.Id;
                    filter.VariableIdentity.OwnerId = jobIdentity.Id;
                    filter.VariableIdentity.DisplayName = packageVariableId.Id;

                    // The process identity carries only the live activity's process id and name,
                    // with no version.
                    filter.ProcessIdentity = new ProcessIdentity();
                    filter.ProcessIdentity.Id = this.processActivityInfo.LiveActivity.ProcessId;
                    filter.ProcessIdentity.Name = this.processActivityInfo.LiveActivity.ProcessName;

                    CaseIdentity caseIdentity = jobServiceChannel.GetCaseIdForJob(GlobalSettings.SystemSessionId, jobIdentity);
                    // AssociatedCase is set only when the job belongs to a case other than itself.
                    // The comparison ignores letter case, so a case id "j1" for job "J1" counts as
                    // the same id and no case is attached.
                    if (caseIdentity != null && !string.IsNullOrEmpty(caseIdentity.CaseId) && string.Compare(caseIdentity.CaseId,jobIdentity.Id,StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        filter.AssociatedCase = caseIdentity;
                    }

                    VariableCollection variables = new VariableCollection();
                    Variable variable = new Variable();
                    variable.Identity = packageVariableId;
                    variable.Value = packageId;
                    variables.Add(variable);

                    // Sends a single-variable collection, so only the package variable changes.
                    jobServiceChannel.UpdateVariables(GlobalSettings.SystemSessionId, filter, variables);
                }
            }
        }

        /// <summary>
        /// Updates the CCM package id variable and sets it to the CCM package id.
        /// </summary>
        /// <param name="jobIdentity">A <see cref="JobIdentity"/> instance containing the job identity information.</param>
        /// <param name="packVariableId"> Variable Id of CCM Pack Id</param>
        /// <param name="ccmPackId"> CCM package id</param>
        private void UpdateCCMPackIdVariable(JobIdentity jobIdentity, string packVariableId, string ccmPackId)
        {
            using (CoreServiceChannelFactory<IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceChannel = factory.CreateChannel();

                // packVariableId is a plain string here. A null id skips the update, but an empty
                // string passes this check.
                if (packVariableId != null && !string.IsNullOrEmpty(ccmPackId))
                {
                    VariableFilter filter = new VariableFilter();
                    filter.JobIdentity = jobIdentity;
                    filter.ServerId = GlobalSettings.ServerId;
                    // A new identity is built from the string, so unlike UpdatePackageVariable no
                    // caller object is modified.
                    filter.VariableIdentity = new VariableIdentity() { Id = packVariableId };
                    filter.VariableIdentity.Id = packVariableId;
                    filter.VariableIdentity.OwnerId = jobIdentity.Id;
                    filter.VariableIdentity.DisplayName = packVariableId;

                    filter.ProcessIdentity = new ProcessIdentity();
                    filter.ProcessIdentity.Id = this.processActivityInfo.LiveActivity.ProcessId;
                    filter.ProcessIdentity.Name = this.processActivityInfo.LiveActivity.ProcessName;

                    CaseIdentity caseIdentity = jobServiceChannel.GetCaseIdForJob(GlobalSettings.SystemSessionId, jobIdentity);
                    if (caseIdentity != null && !string.IsNullOrEmpty(caseIdentity.CaseId) && string.Compare(caseIdentity.CaseId, jobIdentity.Id, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        filter.AssociatedCase = caseIdentity;
                    }

                    VariableCollection variables = new VariableCollection();
                    Variable variable = new Variable();
                    // The variable shares the filter's identity object, so the id, OwnerId and
                    // DisplayName match those in the filter.
                    variable.Identity = filter.VariableIdentity;
                    variable.Value = ccmPackId;
                    variables.Add(variable);

                    jobServiceChannel.UpdateVariables(GlobalSettings.SystemSessionId, filter, variables);
                }
            }
        }

        /// <summary>
        /// Gets DocumentFormat
        /// </summary>
        /// <param name="mimeType">
        /// Document mimetype</param> 
        /// <returns>
        /// Document format</returns> 
        private string GetDocumentFormat(string mimeType)
        {
            // Defaults to MS_WORD for any MIME type that is neither an image nor PDF. A null
            // mimeType throws at the first Contains call.
            string documentFormat = "MS_WORD";
            // Contains is an ordinal, case-sensitive check, so "Image/PNG" does not match and
            // gives MS_WORD.
            if (mimeType.Contains("image/"))
            {
                // Everything after the prefix is kept and upper-cased. For example, "image/jpeg"
                // gives "JPEG" and "image/svg+xml" gives "SVG+XML".
                documentFormat = mimeType.Replace("image/", string.Empty).ToUpperInvariant().Trim();
            }
            else if (mimeType.Contains("application/pdf"))
            {
                documentFormat = "PDF";
            }

            return documentFormat;
        }

        /// <summary>
        /// Gets the integration site summary for the given site identity
        /// </summary>
        /// <param name="siteIdentity"> <see cref="IntegrationSiteIdentity"/> represents the integration site identity</param>
        /// <returns> Returns the integration site summary object <see cref="IntegrationSiteSummary"/> </returns>
        private IntegrationSiteSummary GetIntegrationSiteSummary(IntegrationSiteIdentity siteIdentity)
        {
            IntegrationSite integrationSite = null;
            IntegrationSiteSummary integrationSiteSummary = new IntegrationSiteSummary();

            IntegrationReader integrationReader = new IntegrationReader();
            // The site is found by name and add-in. If the reader returns null, the next line
            // throws NullReferenceException, which the calling executor's catch handles.
            integrationSite = integrationReader.GetIntegrationSiteUsingNameAndAddIn(siteIdentity);
            integrationSiteSummary.Identity = integrationSite.Identity;
            // Only the identity, the site settings and the web service URL are copied into the
            // summary handed to the communicator factory.
            integrationSiteSummary.IntegrationSiteSettings = integrationSite.IntegrationSiteSettings;
            integrationSiteSummary.WebServiceUrl = integrationSite.WebServiceUrl;

            return integrationSiteSummary;
        }

        /// <summary>
        /// Updates the On Hold activity to its previous state.
        /// </summary>
        /// <param name="liveActivity">Live Activity</param>
        private void UpdateLiveActivityStatus(LiveActivity liveActivity)
        {
            using (CoreServiceChannelFactory<IActivityService> factory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
            {
                // A failure here is caught in ProcessActivities, which still completes the worker
                // task, and then no activity-type branch runs.
                factory.CreateChannel().UpdateOnHoldActivityToPreviousStatus(CoreWorker.SystemSessionId, liveActivity);
            }
        }
    }
}
