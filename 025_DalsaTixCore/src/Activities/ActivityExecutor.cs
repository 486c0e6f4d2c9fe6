/*
 * Runs the automatic steps of a workflow job in process and handles their failures. Execute picks
 * an executor by live activity type, and each executor turns the input VariableCollection into the
 * form its engine takes: object arrays for the DotNetController, init data for the job service, or
 * rewritten mapping XML for robot calls. It then runs the step and writes results back into the
 * output collection. Many executors pass failures through ProcessException, which masks secure
 * inputs and attaches the input listing and joined inner messages. Creating a job goes through
 * SetupCreateNewJobInformation first, and synchronous sub-jobs are built by CreateSyncSubJob and
 * InitializeSubJob before ExecuteSyncSubJob merges their results. The class holds no fields, so
 * state is shared only through arguments, which many methods change in place.
 */
namespace DalsaTix.Core.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common;
    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.Audit;
    using DalsaTix.Common.CaptureContext;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Rules;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Audit;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.CustomException;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Exception;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Synchronous;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common.Xml;
    using Audit;
    using BusinessRules;
    using Exception;
    using Jobs;
    using Processes;
    using Resource;
    using Scripting;
    using SkinAssembly;
    using Synchronous;
    using TransformationServer;
    using Variables;
    using Xml;

    /// <summary>
    /// Class ActivityExecutor.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ported class")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "WinAPI constants.")]
    public class ActivityExecutor
    {
        /// <summary>
        /// Executes the automatic activity.
        /// </summary>
        /// <param name="jobActivity">The activity.</param>
        public void ExecuteAutoActivity(JobActivity jobActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
        }

        /// <summary>
        /// Executes an automatic activity in process, chosen by its live activity type. Types with
        /// nothing to execute here (manual, routing and control nodes) are left alone.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="jobActivity">The job activity; its typed settings are used, the design node stands in when they are missing.</param>
        /// <param name="node">The design node of the activity.</param>
        /// <param name="activityType">The live activity type.</param>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="outputParameters">The output parameters.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="timeoutTime">The synchronous processing timeout time.</param>
        public void Execute(Job job, JobActivity jobActivity, Node node, LiveActivityType activityType, VariableCollection inputParameters, VariableCollection outputParameters, DataFormat dataFormat, DateTime? timeoutTime = null)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);

            // Clearing the AdvWorkflowRulesOn bit lets a type that carries that flag match its
            // plain case; for example AutoScript combined with AdvWorkflowRulesOn lands on the
            // AutoScript case. A value that matches no case falls out of the switch with nothing
            // run and no error raised.
            switch (activityType & ~LiveActivityType.AdvWorkflowRulesOn)
            {
                case LiveActivityType.AutoDotNet:
                    // Here and in the cases below, the job activity's own typed settings win over
                    // the design node, and the node is used only after casting it to the matching
                    // activity type.
                    DotNetActivity dotNetActivity = jobActivity.DotNetActivity ?? node as DotNetActivity;
                    // Job, node, category and case values are appended to the inputs before the
                    // call, and the activity's design-time type decides which extras apply; the
                    // timeout reaches the inputs only when that type is CNJ.
                    this.AddAdditionalInputParameters(jobActivity.JobId, dotNetActivity.Identity.Id, jobActivity.EmbeddedProcessCount, dotNetActivity.ParamsMappingXML, true, jobActivity.DesignTimeType, inputParameters, null, jobActivity.AssociatedCaseId, jobActivity.CategoryId, timeoutTime);
                    // The last argument is true, so any failure is rethrown as the result of
                    // ProcessException; test-debug mode follows the job's own setting.
                    this.ExecuteDotNet(inputParameters, dotNetActivity, outputParameters, job.TestDebugMode.IsTestDebugJob(), true);
                    break;
                case LiveActivityType.AutoWebService:
                    // Unlike the neighbouring cases, web service and script settings come only
                    // from the job activity, with no fallback to the design node.
                    this.ExecuteWebService(inputParameters, jobActivity.WebServiceActivity, outputParameters);
                    break;
                case LiveActivityType.AutoScript:
                    // The script engine is given the language's ProgId, the main script and the
                    // preload switch from the design settings, plus the job activity's own preload
                    // script.
                    this.ExecuteScript(jobActivity.ScriptActivity.ScriptingLanguage.ProgId, jobActivity.ScriptActivity.Script, jobActivity.ScriptActivity.PreloadRunDataExchangeFunction, jobActivity.ScriptPreload, inputParameters, outputParameters);
                    break;
                case LiveActivityType.AutoCSharp:
                    this.ExecuteNetScript(inputParameters, jobActivity.CSharpScriptActivity ?? node as CSharpScriptActivity, outputParameters);
                    break;
                case LiveActivityType.AutoVBNet:
                    this.ExecuteNetScript(inputParameters, jobActivity.VBDotNetScriptActivity ?? node as VBDotNetScriptActivity, outputParameters);
                    break;
                case LiveActivityType.AutoCreateNewJob:
                case LiveActivityType.AutoCreateNewSubJob:
                    // The false passed for synchronousMap does not choose the path, because
                    // ExecuteCNJ overwrites it from the target process; jobActivity.Process goes
                    // in as parentProcess, so a failure first runs
                    // RaiseExceptionForSynchronousMap.
                    this.ExecuteCNJ(job, inputParameters, jobActivity.CreateNewJobActivity ?? node as CreateNewJobActivity, outputParameters, false, dataFormat, jobActivity.Process, timeoutTime);
                    break;
                case LiveActivityType.AutoXml:
                    Model.Activities.XmlActivity xmlActivity = jobActivity.XmlActivity ?? node as Model.Activities.XmlActivity;
                    // A variable owner other than the job is the case sub-job the activity runs for.
                    string associatedCaseSubJobId = jobActivity.JobId != jobActivity.VariableOwnerId ? jobActivity.VariableOwnerId : string.Empty;
                    // The case id passed on comes from the XML activity's own settings, not from
                    // the job activity.
                    this.ExecuteXmlActivity(inputParameters, xmlActivity, jobActivity.JobId, xmlActivity.AssociatedCaseId, associatedCaseSubJobId, outputParameters);
                    break;
                case LiveActivityType.AutoDataAccess:
                    this.ExecuteDataAccessActivity(inputParameters, jobActivity.DataAccessActivity ?? node as DataAccessActivity, outputParameters);
                    break;
                case LiveActivityType.AutoSleep:
                    // Blocks the calling thread for the whole period; ExecuteAsyncSleepActivity
                    // waits without blocking it.
                    this.ExecuteSleepActivity(jobActivity.SleepPeriodInSeconds);
                    break;
                case LiveActivityType.AutoJobOwner:
                    // The new owner is the OwnerResource id from the design settings, and the
                    // update runs under the system session rather than a caller's session.
                    this.ExecuteJobOwnerActivity(GlobalSettings.SystemSessionId, jobActivity.JobId, (jobActivity.JobOwnerActivity ?? node as JobOwnerActivity).OwnerResource.Id);
                    break;
                case LiveActivityType.AutoGetJobVariableNode:
                    // Only the design node supplies these settings; a node of another type casts
                    // to null and is rejected by the executor's argument check.
                    this.ExecuteJobVariableInfoActivity(inputParameters, node as JobVariableInfoActivity, outputParameters, jobActivity.JobId, GlobalSettings.SystemSessionId);
                    break;
                case LiveActivityType.AutoResInfo:
                    // The job id is passed so the role lookup inside the resource executor can
                    // read the mapped process variable from this job.
                    this.ExecuteResourceInfoActivity(inputParameters, jobActivity.ResourceInfoActivity ?? node as ResourceInfoActivity, outputParameters, jobActivity.JobId);
                    break;
                case LiveActivityType.AutoExtractionCapture:
                case LiveActivityType.AutoSeparationClassificationCapture:
                case LiveActivityType.AutoOnlineLearningCapture:
                case LiveActivityType.AutoPDFGenerationCapture:
                case LiveActivityType.AutoImageProcessingCapture:
                case LiveActivityType.AutoCompositeCapture:
                case LiveActivityType.AutoDocumentConversionCapture:
                case LiveActivityType.AutoImageQualityAnalysisCapture:
                case LiveActivityType.BarcodePatchcodeDetection:
                case LiveActivityType.AutoOCRActivity:
                    // Every capture-style type hands the whole job activity to the transformation
                    // server communicator; the input and output collections are not used for them.
                    this.ExecuteCaptureActivity(jobActivity);
                    break;
            }
        }

        /// <summary>
        /// Sets up the information required for creating a new job.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="setupSubjobVariables">if set to <c>true</c> [setup subjob variables].</param>
        /// <param name="synchronousMap">if set to <c>true</c> [synchronous map].</param>
        /// <param name="createNewJobVariables">The create new job variables.</param>
        /// <param name="node">The new job activity.</param>
        /// <returns>System.String.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ported method")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "required for port")]
        public string SetupCreateNewJobInformation(Job job, CreateNewJobActivity node, ref bool synchronousMap, VariableCollection createNewJobVariables, bool setupSubjobVariables = false)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("createNewJobVariables", createNewJobVariables);
            // skinId stays empty unless a skin is determined below, and version keeps -1, the
            // value the code treats as no compatible version found.
            string skinId = string.Empty;
            bool createdJobVersionExists = false;
            double version = -1d;

            ProcessData processData = null;

            ProcessReader pr = new ProcessReader();
            JobReader jobReader = new JobReader();
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = job.JobIdentity.Id;
            // The target process may be replaced from job variables before any lookup, so every
            // read below uses the possibly overridden identity on the node.
            this.OverrideBaseProcessForCreateNewJobActivity(job, node);
            // A case-compatible version is sought only when the parent job is tied to a case with
            // a non-empty CaseId; otherwise the lookup is skipped and version stays -1.
            if (job.AssociatedCaseJob != null && !string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
            {
                // The outer catch below passes on every exception that reaches it, so the rethrows
                // inside leave this method. A version lookup error tolerated below falls through
                // with version still at -1.
                try
                {
                    jobReader.GetCaseReference(job.AssociatedCaseJob, DatabaseConnectionType.Shared);
                    try
                    {
                        version = jobReader.GetCompatibleVersionOfFragmentForCase(jobIdentity, node.CreateJobProcess);
                        createdJobVersionExists = version != -1d;
                    }
                    catch (UserException ex)
                    {
                        // A NoCompatibleVersionFoundForCaseCreation error is swallowed for every
                        // job; any other user error is swallowed only when the parent job is
                        // synchronous, and it is rethrown for asynchronous jobs.
                        if (ex.ErrorCode != ErrorCode.NoCompatibleVersionFoundForCaseCreation)
                        {
                            if (version != -1d)
                            {
                                createdJobVersionExists = true;
                            }

                            if (!job.Synchronous)
                            {
                                throw;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }
                catch (System.Exception)
                {
                    throw;
                }
            }

            // With a compatible version, settings are read for that version and the node's process
            // identity is set to it, so the later create call targets the same version; otherwise
            // settings are read with version -1.
            if (createdJobVersionExists)
            {
                ProcessIdentity processIdentity = node.CreateJobProcess;
                processIdentity.Version = version;
                processData = pr.GetMapSTAndTXSettings(processIdentity, true);
                node.CreateJobProcess.Version = version;
            }
            else
            {
                ProcessIdentity processIdentity = node.CreateJobProcess;
                processIdentity.Version = -1d;
                processData = pr.GetMapSTAndTXSettings(processIdentity, true);
            }

            // The caller's flag is overwritten here: the target process, not the value passed in,
            // decides whether the new job runs synchronously.
            synchronousMap = processData.Synchronous;

            // initVariables gets one entry per input mapping whose target variable has an id;
            // these name the parent job variables whose values are read and passed to the new job.
            JobVariableCollection initVariables = new JobVariableCollection();
            if (node.InputMappedVariables != null && node.InputMappedVariables.Count > 0)
            {
                foreach (VariableMapping variableMap in node.InputMappedVariables)
                {
                    if (variableMap.TargetVariable.Identity != null && !string.IsNullOrEmpty(variableMap.TargetVariable.Identity.Id))
                    {
                        initVariables.Add(new JobVariable(variableMap.TargetVariable));
                    }
                }

                // The parent job's process identity is loaded from the runtime database when it is
                // missing, before any values are read for its variables.
                if (job.ProcessIdentity == null || string.IsNullOrEmpty(job.ProcessIdentity.Id))
                {
                    job.ProcessIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Runtime);
                }

                // Values are fetched only when at least one mapping names a parent variable, and
                // the associated case job is loaded first when the parent job has no case id yet.
                if (initVariables.Count > 0)
                {
                    if (job.AssociatedCaseJob == null || string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
                    {
                        job.AssociatedCaseJob = jobReader.GetCaseIdForJob(jobIdentity);
                    }

                    JobVariableProcessor jvReader = new JobVariableProcessor();
                    jvReader.GetValuesForJobVariables(job, ref initVariables, true);
                }

                // Copies the fetched values into createNewJobVariables under the new job's
                // variable ids; UpdateJobInitEntries handles SPP_EPC, duplicates and inline
                // values.
                UpdateJobInitEntries(initVariables, node.InputMappedVariables, node.EmbeddedProcessCount, ref createNewJobVariables);

                // Skin Support
                if (!string.IsNullOrEmpty(processData.SkinRulesAssemblyId) && processData.SupportsSkinning)
                {
                    // Skin selection sits inside the input-mapping branch, so an activity with no
                    // input mappings returns an empty skin id. The rules are given a separate
                    // collection holding the new job's init variables.
                    VariableCollection variableCollection = new VariableCollection();
                    variableCollection.AddRange(createNewJobVariables);
                    // For an Ancestor process, the case's own variables are added next to the init
                    // variables; they are read with the case id as owner and version 0.
                    if (processData.ProcessSummary.ProcessType == ProcessType.Ancestor)
                    {
                        VariableIdentityCollection inputVariables = new VariableIdentityCollection();
                        VariableReader reader = new VariableReader();
                        VariableIdentity caseIdentity = new VariableIdentity();
                        if (job.AssociatedCaseJob == null || string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
                        {
                            job.AssociatedCaseJob = jobReader.GetCaseIdForJob(jobIdentity);
                        }

                        caseIdentity.OwnerId = job.AssociatedCaseJob.CaseId;
                        caseIdentity.Version = 0d;
                        inputVariables.Add(caseIdentity);
                        variableCollection.AddUniqueVariables(reader.GetVariables(inputVariables, new ProcessIdentity(), false));
                    }

                    // Callers that pass setupSubjobVariables as true receive an empty skin id even
                    // when the process supports skinning.
                    if (!setupSubjobVariables)
                    {
                        SkinAssemblyExecutor skinAssemblyExecutor = new SkinAssemblyExecutor();
                        skinId = skinAssemblyExecutor.DetermineSkinForJob(processData.SkinRulesAssemblyId, node.CreateJobProcess, variableCollection);
                    }
                }
            }

            // ExecuteCNJ calls this method for its side effects on the node, the job and the two
            // collections, and does not use the returned skin id.
            return skinId;
        }

        /// <summary>
        /// Executes the export activity.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="jobActivityIdentity">The activity identifier.</param>
        /// <param name="retryCount">The retry count.</param>
        public void ExecuteExportActivity(string sessionId, JobActivityIdentity jobActivityIdentity, short retryCount)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            // jobActivity starts as an empty instance and is replaced by the converted result of
            // TakeActivity inside the retried action.
            JobActivity jobActivity = new JobActivity();
            Agility.Sdk.Model.Activities.JobActivityIdentity activityIdentity = new Agility.Sdk.Model.Activities.JobActivityIdentity();
            activityIdentity.ConvertFromCoreModel(jobActivityIdentity);

            using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IActivityService> sdkActivityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
            {
                Agility.Sdk.Model.Interfaces.Services.IActivityService activityServiceSdkClientProxy = sdkActivityServiceChannelFactory.CreateChannel();
                // TakeActivity runs under the multi-tenant retry policy with retryCount handed to
                // the retry handler; if it still fails, the exception leaves this method before
                // anything executes.
                RetryHandler.ExecuteAction(
                    () =>
                    {
                        Agility.Sdk.Model.Activities.JobActivity activity = new Agility.Sdk.Model.Activities.JobActivity();
                        activity = activityServiceSdkClientProxy.TakeActivity(sessionId, activityIdentity);
                        jobActivity = activity.ConvertToCoreModel();
                    },
                    RetryType.MultiTenantDeploymentType,
                    retryCount);
            }

            if (jobActivity != null)
            {
                // Export runs as a DotNet activity, so the taken job activity must carry
                // DotNetActivity settings, whose node id and mapping XML feed the extra inputs;
                // the case id is passed as null.
                this.AddAdditionalInputParameters(
                    jobActivity.JobId,
                    jobActivity.DotNetActivity.Identity.Id,
                    jobActivity.EmbeddedProcessCount,
                    jobActivity.DotNetActivity.ParamsMappingXML,
                    true,
                    jobActivity.DesignTimeType,
                    jobActivity.InputOutputVariables.InputVariables,
                    null,
                    null,
                    jobActivity.CategoryId);

                // Check if Runtime Parameters need to be populated with process details and populate them of so.
                if (jobActivity.EmbeddedProcessCount > 0)
                {
                    // The mapping XML is parsed, the parent process id and name are written into
                    // it, and it is serialised back onto the activity before the DotNet call. Two
                    // layouts are handled. One is a top-level processIdentity parameter with Id
                    // and Name members. The other is an exportConnectorInput parameter whose
                    // ProcessIdentity member holds Id and Name as sub-members.
                    parameters sqlRuntimeParameters = (parameters)XmlConverter.ConvertFromXml(jobActivity.DotNetActivity.ParamsMappingXML, typeof(parameters));
                    Parameter runTimeParameters = sqlRuntimeParameters.param.FirstOrDefault(param => param.Name == "processIdentity");
                    Member idMember = null, nameMember = null;
                    if (runTimeParameters == null)
                    {
                        runTimeParameters = sqlRuntimeParameters.param.FirstOrDefault(param => param.Name == "exportConnectorInput");
                        Member processMember = runTimeParameters.Member.FirstOrDefault(param => param.Name == "ProcessIdentity");
                        idMember = processMember.SubMember.FirstOrDefault(param => param.Name == "Id");
                        nameMember = processMember.SubMember.FirstOrDefault(param => param.Name == "Name");
                    }
                    else
                    {
                        idMember = runTimeParameters.Member.FirstOrDefault(param => param.Name == "Id");
                        nameMember = runTimeParameters.Member.FirstOrDefault(param => param.Name == "Name");
                    }

                    idMember.Value = jobActivity.ParentProcess.Id;
                    nameMember.Value = jobActivity.ParentProcess.Name;
                    jobActivity.DotNetActivity.ParamsMappingXML = XmlConverter.ConvertToXml(sqlRuntimeParameters);
                }

                // Set the CaptureContext.Current with the values needed for processing.
                TaldeRoActivityContextBase ctx = new TaldeRoActivityContextBase
                {
                    JobId = jobActivity.JobId,
                    NodeId = jobActivity.NodeId,
                    EmbeddedProcessCount = jobActivity.EmbeddedProcessCount,
                    ActivityType = ReportingActivityType.DotNet
                };

                // The job, node, embedded count and DotNet reporting type are handed to the
                // current capture context, and ReportingSystemChangeMode is switched on before the
                // DotNet call runs.
                CaptureContextData captureContextData = CaptureContextData.Current;
                captureContextData.BeginActivityExecution(ctx);
                captureContextData.ReportingSystemChangeMode = true;

                // Performing ExecuteDotNet call to invoke appropriate classes to perform Execute Activity.
                this.ExecuteDotNet(jobActivity.InputOutputVariables.InputVariables, jobActivity.DotNetActivity, jobActivity.InputOutputVariables.OutputVariables, false, true);
                // After the call, which runs with test-debug mode off and with exceptions wrapped,
                // the outputs are reshaped so that any multi-dimensional array values become
                // jagged arrays. This happens before they are converted to the SDK output model.
                JobActivityOutput jobActivityOutput = new JobActivityOutput();
                jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                this.Covert2DVariableValuesToJaggedArray(jobActivityOutput.OutputVariables);

                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IActivityService> sdkActivityServiceChannelFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                {
                    Agility.Sdk.Model.Interfaces.Services.IActivityService activityServiceSdkClientProxy = sdkActivityServiceChannelFactory.CreateChannel();
                    Agility.Sdk.Model.Activities.JobActivityOutput sdkJobActivityOutput = new Agility.Sdk.Model.Activities.JobActivityOutput();
                    sdkJobActivityOutput.ConvertFromCoreModel(jobActivityOutput);
                    // Completion opens a fresh channel and uses the same identity and retry policy
                    // as TakeActivity.
                    RetryHandler.ExecuteAction(() => activityServiceSdkClientProxy.CompleteActivity(sessionId, activityIdentity, sdkJobActivityOutput), RetryType.MultiTenantDeploymentType, retryCount);
                }
            }
        }

        /// <summary>
        /// Executes the DotNet activity.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="info">The DotNet activity node.</param>
        /// <param name="outputParameters">The output parameters.</param>
        /// <param name="isTestDebugMode">if set to <c>true</c> [is test debug mode].</param>
        /// <param name="processException">if set to <c>true</c> [process exception].</param>
        [SuppressMessage("Microsoft.Design", "CA104", Justification = "ported code should be same as in 5.5")]
        public void ExecuteDotNet(VariableCollection inputParameters, DotNetActivity info, VariableCollection outputParameters, bool isTestDebugMode, bool processException)
        {
            // Only inputParameters is checked outside the try, because the catch hands it to
            // ProcessException. Every later failure, including the other argument checks, is
            // wrapped or rethrown as it is, depending on processException.
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);

            DotNetActivity dotNetActivity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("dotnetInfo", info);
                ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);

                dotNetActivity = info;
                object outputs = null;
                // Robot activities whose assembly is not KapowRobot are switched to the
                // ExecuteRobot method, with the handler parameters stripped from the mapping XML.
                // This happens when the mapping has no robotHandler parameter, when the deployment
                // is multi-tenant, or when the inputs hold no %DOTNETCONTROLLER_HANDLER% variable.
                // The passed activity object itself is changed, so its MethodName and
                // ParamsMappingXML stay changed for later users of it.
                if (dotNetActivity.ClassName.Contains("DalsaTix.Integration.Kapow.Robot") && dotNetActivity.AssemblyName != "KapowRobot")
                {
                    if (!this.HasExecuteRobot3Parameters(dotNetActivity.ParamsMappingXML) || ApplicationSettings.IsMultitenantDeployment ||
                        inputParameters.FindVariable("%DOTNETCONTROLLER_HANDLER%") == null)
                    {
                        dotNetActivity.ParamsMappingXML = this.ProcessAsyncRobotCall(dotNetActivity.ParamsMappingXML);
                        dotNetActivity.MethodName = "ExecuteRobot";
                    }
                }

                if (inputParameters.Count > 0)
                {
                    // Each input whose id RuleFormatter recognises as an error code has its value
                    // replaced by that code's id before the inputs are flattened; the caller's
                    // variables are changed.
                    foreach (Variable variable in inputParameters)
                    {
                        if (RuleFormatter.IsErrorCode(variable.Identity.Id))
                        {
                            variable.Value = RuleFormatter.GetErrorCodeId(variable.Identity.Id);
                        }
                    }
                }

                object inputs = inputParameters.ConvertToObjectArray();

                // The first ExecuteClrComponent3 argument is false here, while ExecuteWebService
                // passes true with web-service info XML in the assembly-id position. The outputs
                // start null, are filled by reference and are copied into outputParameters
                // afterwards.
                DotNetController objController = new DotNetController(isTestDebugMode) { IsProcessNodeExecution = true };
                objController.ExecuteClrComponent3(false, dotNetActivity.AssemblyLoadType, dotNetActivity.AssemblyId, dotNetActivity.ClassName, dotNetActivity.MethodName, dotNetActivity.ParamsMappingXML, dotNetActivity.DuplicateMethodNo, 0, true, inputs, ref outputs, 0);
                outputParameters.PopulateVariables(outputs);
            }
            catch (System.Exception ex)
            {
                // With processException false, the caught exception is rethrown with its stack
                // intact; with true, the result of ProcessException is thrown instead.
                if (processException)
                {
                    throw this.ProcessException(ex, inputParameters);
                }

                throw;
            }
        }

        /// <summary>
        /// Executes the web service activity.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="webServiceActivitySummary">The web service activity summary.</param>
        /// <param name="outputParameters">The output parameters.</param>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "for port")]
        public void ExecuteWebService(VariableCollection inputParameters, WebServiceActivitySummary webServiceActivitySummary, VariableCollection outputParameters)
        {
            // All work, including the argument checks, sits in the try, so every failure comes
            // back through ProcessException with the inputs listed.
            try
            {
                ArgumentValidator.ValidateForNotNull("webServiceActivitySummary", webServiceActivitySummary);
                ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);

                DotNetController objController = new DotNetController();
                // CreateWebServiceProxyPath is given the output folder and the activity, and the
                // info XML built next names the Generated Assemblies\Webservice Proxies folder
                // under that same output folder.
                objController.CreateWebServiceProxyPath(FileAccessor.GetOutputFolder, webServiceActivitySummary);
                short assemblyLoadType = (short)AssemblyLoadTypes.DLL;
                string webServiceInfoXml = webServiceActivitySummary.ConvertToWebServiceInfoXml(FileAccessor.GetOutputFolder + "Generated Assemblies\\Webservice Proxies\\");
                object inputs = null;
                object outputs = null;
                this.GetInputOutputParameters(inputParameters, outputParameters, ref inputs, ref outputs);
                // The activity's ExpectedDurationInSeconds is passed as the last argument, where
                // ExecuteDotNet passes 0.
                objController.ExecuteClrComponent3(true, assemblyLoadType, webServiceInfoXml, webServiceActivitySummary.ClassName, webServiceActivitySummary.MethodName, webServiceActivitySummary.ParamsMappingXML, webServiceActivitySummary.DuplicateMethodNo, 0, true, inputs, ref outputs, webServiceActivitySummary.ExpectedDurationInSeconds);
                outputParameters.PopulateVariables(outputs);
            }
            catch (System.Exception ex)
            {
                throw this.ProcessException(ex, inputParameters);
            }
        }

        /// <summary>
        /// Executes the data access activity.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="info">The data access activity.</param>
        /// <param name="outputParameters">The output parameters.</param>
        public void ExecuteDataAccessActivity(VariableCollection inputParameters, DataAccessActivity info, VariableCollection outputParameters)
        {
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);

            try
            {
                ArgumentValidator.ValidateForNotNull("DataAccessActivity", info);
                ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);

                object inputs = null;
                object outputs = null;
                // dbInputs stays null unless there is at least one input, so a query without
                // inputs reaches the component with no input array at all.
                object dbInputs = null;
                bool noOutputParameters = false;

                this.GetInputOutputParameters(inputParameters, outputParameters, ref inputs, ref outputs);

                // If there are input variables in the
                // the activity then use the input variables
                // otherwise use no variables.
                if (inputParameters.Count > 0)
                {
                    dbInputs = inputs;
                }

                DotNetController objController = new DotNetController();
                // The component sets noOutputParameters by reference, and that flag decides below
                // whether the first output entry is dropped.
                objController.ExecuteDasComponent(info.QueryStatement, dbInputs, ref outputs, ref noOutputParameters);

                // Populate the outoput parameters.
                outputParameters.PopulateVariables(outputs);

                // If there were no output parameters
                // but a return value was defined in the
                // activity then remove the first output
                // parameter because it is the return value.

                // Otherwise the first output parameter
                // will be the value of the first column
                // in the SELECT statement and the second
                // output parameter will be the value of
                // the second column and so forth.
                if (!noOutputParameters && outputParameters.Count > 0)
                {
                    // Example: with noOutputParameters false and filled outputs R, X, Y, the entry
                    // R is removed and X, Y remain; with the flag true all three are kept.
                    outputParameters.RemoveAt(0);
                }
            }
            catch (System.Exception ex)
            {
                throw this.ProcessException(ex, inputParameters);
            }
        }

        /// <summary>
        /// Executes the resource information activity.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="info">The resource information activity node.</param>
        /// <param name="outputParameters">The output parameters.</param>
        /// <param name="jobId">The job Id.</param>
        public void ExecuteResourceInfoActivity(VariableCollection inputParameters, ResourceInfoActivity info, VariableCollection outputParameters, string jobId)
        {
            // There is no try block here, so failures reach the caller unwrapped and without the
            // input listing that ProcessException would add.
            ArgumentValidator.ValidateForNotNull("ResourceInfoActivity", info);
            ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);

            // The input variable named by the activity's resource identifier supplies the value to
            // look up, and IdentifierType says what kind of value it is; the role lookup next may
            // rewrite both.
            Variable resourceInfo = inputParameters.FindVariable(info.ResourceIdentifier.Identity.Id);
            short resourceAttribute = info.IdentifierType;

            this.GetRolesForResourceInfoActivity(info, jobId, resourceInfo, ref resourceAttribute);
            ResourceReader resourceReader = new ResourceReader();

            // The value is converted to a string whatever its variable type before the resource
            // lookup by identifier.
            string resourceValue = (string)VariableConverter.ConvertVariableValue(resourceInfo.Value, VariableType.String, string.Empty, string.Empty, false, false, false, false, false, false, false);

            WorkerResource resource = resourceReader.GetResourceInfoFromIdentifier(resourceValue, resourceAttribute);
            // The supervisor's NT name is looked up separately and handed with the resource to
            // UpdateResourceInfo, which fills outputParameters.
            string supervisor = resourceReader.GetNTName(resource.Supervisor.Id);
            info.UpdateResourceInfo(resource, outputParameters, supervisor);
        }

        /// <summary>
        /// Executes the embedded synchronous process.
        /// </summary>
        /// <param name="rootJob">The root job.</param>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="node">The node.</param>
        /// <param name="parentInitData">The parent initialize data.</param>
        /// <param name="syncResults">The synchronize results.</param>
        public void ExecuteEmbeddedSyncProcess(Job rootJob, VariableCollection inputParameters, EmbeddedProcessNode node, SynchronousJobInitData parentInitData, SynchronousJobResults syncResults)
        {
            ArgumentValidator.ValidateForNotNull("rootJob", rootJob);
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);
            ArgumentValidator.ValidateForNotNull("syncResults", syncResults);

            // Inputs are written into the root job's variables first so the embedded map starts
            // from the current values; an empty collection leaves them untouched.
            if (inputParameters.Count > 0)
            {
                rootJob.JobVariables.UpdateFromVariableCollection(inputParameters);
            }

            SyncProcessExecutor syncProcessExecutor = new SyncProcessExecutor();
            // The embedded map runs under the parent's init data, and its results are merged into
            // the caller's syncResults instead of being returned.
            SynchronousJobResults results = syncProcessExecutor.ExecuteSynchronousEmbeddedMap(rootJob, node, inputParameters, parentInitData);
            syncResults.UpdateEPResults(results);
        }

        /// <summary>
        /// Executes the CNJ call.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="newJobInfo">The new job information.</param>
        /// <param name="outputParameters">The output parameters.</param>
        /// <param name="synchronousMap">if set to <c>true</c> [synchronous map].</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="parentProcess">The parent process.</param>
        /// <param name="TimeoutTime">The timeout time.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public void ExecuteCNJ(Job job, VariableCollection inputParameters, CreateNewJobActivity newJobInfo, VariableCollection outputParameters, bool synchronousMap, DataFormat dataFormat, ProcessIdentity parentProcess = null, DateTime? TimeoutTime = null)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);
            ArgumentValidator.ValidateForNotNull("newJobInfo", newJobInfo);
            ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);
            // jobCreated stays the newly constructed identity when no creation branch runs, and
            // %JOB_ID% outputs then receive its Id as constructed.
            JobIdentity jobCreated = new JobIdentity();
            try
            {
                VariableCollection createNewJobVariables = new VariableCollection();
                if (inputParameters.Count > 0)
                {
                    // Inputs are written into the parent job's variables before setup, so mapped
                    // values and the selected case variable are read from the current inputs.
                    job.JobVariables.UpdateFromVariableCollection(inputParameters);
                }

                // Setup fills createNewJobVariables and overwrites synchronousMap from the target
                // process, so the branch below is chosen by that process and not by the argument.
                this.SetupCreateNewJobInformation(job, newJobInfo, ref synchronousMap, createNewJobVariables);

                if (synchronousMap == false)
                {
                    string caseId = string.Empty;
                    // The case id comes from the selected variable. It is read first from the
                    // parent job's in-memory variables. Otherwise a system variable goes through
                    // the system variable processor, and any other variable is read as stored,
                    // with the parent job as owner at version 0. With no selected variable, the
                    // case id stays empty.
                    if (newJobInfo.SelectedVariable != null && !string.IsNullOrEmpty(newJobInfo.SelectedVariable.Id))
                    {
                        JobVariable variable = job.JobVariables.FindJobVariable(newJobInfo.SelectedVariable.Id);
                        if (variable == null)
                        {
                            VariableFilter variableFilter = new VariableFilter();
                            variableFilter.VariableIdentity = newJobInfo.SelectedVariable;
                            variableFilter.VariableIdentity.OwnerId = job.Id;
                            variableFilter.VariableIdentity.Version = 0d;
                            variableFilter.AssociatedCase = job.AssociatedCaseJob;
                            Variable referenceVariable = new Variable();
                            referenceVariable.Identity = variableFilter.VariableIdentity;
                            variableFilter.ProcessIdentity = newJobInfo.CreateJobProcess;
                            variableFilter.ServerId = GlobalSettings.ServerId;

                            VariableReader reader = new VariableReader();
                            if (VariableValidator.IsSystemVariable(referenceVariable.Identity.Id))
                            {
                                SystemVariable systemVariable = new SystemVariable();
                                systemVariable.Job = job;
                                systemVariable.JobVariable = new JobVariable();
                                systemVariable.JobVariable.Id = referenceVariable.Identity.Id;
                                systemVariable.Job.JobType = JobType.SubJob;

                                SystemVariableProcessor sVariable = new SystemVariableProcessor();
                                if (sVariable.SetSystemVariable(systemVariable))
                                {
                                    referenceVariable.Value = systemVariable.JobVariable.Value;
                                    referenceVariable.VariableType = systemVariable.JobVariable.VariableType;
                                    referenceVariable.BaseVariableType = VariableType.Text;
                                }
                            }
                            else
                            {
                                reader.GetVariableValue(referenceVariable, variableFilter, false);
                            }

                            // ToString is applied to whatever value was found, so a non-string
                            // value such as a number is used in its text form.
                            caseId = referenceVariable.Value.ToString();
                        }
                        else
                        {
                            caseId = variable.Value.ToString();
                        }
                    }

                    // Each creation type opens its own job-service channel and turns
                    // createNewJobVariables into init data; a CreateJobType other than these three
                    // creates nothing.
                    if (newJobInfo.CreateJobType == CreateJobType.CreateJobInCase)
                    {
                        using (CoreServiceChannelFactory<IJobService> createJobClientProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            ProcessInitialization initData = this.ConvertVariableCollectionToInitVars(createNewJobVariables);
                            IJobService jobService = createJobClientProxy.CreateChannel();
                            // ReferenceType 0 treats the value as a case reference; any other
                            // ReferenceType treats it as the case id itself.
                            if (newJobInfo.ReferenceType == 0)
                            {
                                CaseIdentity caseIdentity = new CaseIdentity();
                                caseIdentity.CaseReference = caseId;
                                jobCreated = jobService.CreateJobInCaseUsingRef(GlobalSettings.SystemSessionId, newJobInfo.CreateJobProcess, caseIdentity, initData, dataFormat);
                            }
                            else
                            {
                                CaseIdentity caseIdentity = new CaseIdentity();
                                caseIdentity.CaseId = caseId;
                                jobCreated = jobService.CreateJobInCase(GlobalSettings.SystemSessionId, newJobInfo.CreateJobProcess, caseIdentity, initData, dataFormat);
                            }
                        }
                    }
                    else if (newJobInfo.CreateJobType == CreateJobType.CreateNewCase)
                    {
                        using (CoreServiceChannelFactory<IJobService> createJobClientProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            ProcessInitialization initData = this.ConvertVariableCollectionToInitVars(createNewJobVariables);
                            jobCreated = createJobClientProxy.CreateChannel().CreateNewCase(GlobalSettings.SystemSessionId, newJobInfo.CreateJobProcess, caseId, initData, dataFormat);
                        }
                    }
                    else if (newJobInfo.CreateJobType == CreateJobType.CreateNewJob)
                    {
                        using (CoreServiceChannelFactory<IJobService> createJobClientProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            ProcessInitialization initData = this.ConvertVariableCollectionToInitVars(createNewJobVariables);
                            // A plain new job is created with immediate evaluation, while the two
                            // case branches pass no evaluation type.
                            jobCreated = createJobClientProxy.CreateChannel().CreateJob(GlobalSettings.SystemSessionId, newJobInfo.CreateJobProcess, initData, dataFormat, JobEvaluationType.Immediate);
                        }
                    }
                }
                else
                {
                    // On the synchronous path, XML expression values are resolved against the
                    // parent job first. The source identities of all output mappings are then sent
                    // so the created job returns those variables.
                    SyncJob syncJob = null;
                    using (CoreServiceChannelFactory<IJobService> cnjSyncServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        ////Evaluate the Runtime information fragments to update the values of the VariablMapping.InlineValue property.
                        this.GetValuesForXmlExpressionsForSynchronousCNJ(job.JobVariables, createNewJobVariables);
                        ProcessInitialization initData = this.ConvertVariableCollectionToInitVars(createNewJobVariables);
                        VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();
                        foreach (VariableMapping outputParameter in newJobInfo.OutputMappedVariables)
                        {
                            variableIdentityCollection.Add(outputParameter.SourceVariable.Identity);
                        }

                        using (CreateJobSyncInput createJobSyncInput = new CreateJobSyncInput(
                            newJobInfo.CreateJobProcess,
                            string.Empty,
                            initData,
                            variableIdentityCollection,
                            false,
                            null,
                            false,
                            TimeoutTime))
                        {
                            // The synchronous call always asks for the Native data format,
                            // whatever dataFormat was passed, and the created job's identity is
                            // taken from its result.
                            syncJob = cnjSyncServiceChannelFactory.CreateChannel().CreateJobSync(GlobalSettings.SystemSessionId, createJobSyncInput, DataFormat.Native);
                            jobCreated = syncJob.JobIdentity;
                        }
                    }

                    // Each returned variable is matched by id against every output mapping's
                    // source: %JOB_ID% takes the created job's id, and others take the returned
                    // value. Example: a returned A=5 with mappings A→X and A→Y sets both X and Y
                    // to 5 and adds both to the outputs.
                    if (syncJob != null && syncJob.ReturnedVariables != null)
                    {
                        foreach (VariableValue variableValue in syncJob.ReturnedVariables)
                        {
                            foreach (VariableMapping variableMapping in newJobInfo.OutputMappedVariables)
                            {
                                if (variableValue.VarId == variableMapping.SourceVariable.Identity.Id)
                                {
                                    variableMapping.TargetVariable.Value = variableValue.VarId == "%JOB_ID%" ? jobCreated.Id : variableValue.Value;
                                    outputParameters.AddVariable(variableMapping.TargetVariable);
                                }
                            }
                        }
                    }

                    // An error reported by the synchronous job is thrown only after its returned
                    // values are mapped, and the catch below then wraps it.
                    if (syncJob.Error != null)
                    {
                        throw syncJob.Error;
                    }
                }

                // For the asynchronous path, each output mapping yields a variable under the
                // target id. %JOB_ID% gets the new job's id, and any other mapping passes on the
                // Value held on the mapping's source variable; AddUniqueRange merges the result
                // into the outputs.
                if (newJobInfo.OutputMappedVariables != null && !synchronousMap)
                {
                    VariableCollection outputVariables = new VariableCollection();
                    foreach (VariableMapping outputMap in newJobInfo.OutputMappedVariables)
                    {
                        Variable var = new Variable();
                        var.Identity = outputMap.TargetVariable.Identity;
                        var.VariableType = outputMap.SourceVariable.VariableType;
                        if (outputMap.SourceVariable.Identity.Id == "%JOB_ID%")
                        {
                            var.Value = jobCreated.Id;
                        }
                        else
                        {
                            var.Value = outputMap.SourceVariable.Value;
                        }

                        outputVariables.Add(var);
                    }

                    outputParameters.AddUniqueRange(outputVariables);
                }
            }
            catch (System.Exception ex)
            {
                // When a parent process is given, RaiseExceptionForSynchronousMap runs first with
                // synchronousMap as setup left it, or the caller's value if setup itself failed;
                // only then is the error wrapped and thrown.
                if (parentProcess != null)
                {
                    this.RaiseExceptionForSynchronousMap(job.Synchronous, synchronousMap, parentProcess, job.JobIdentity);
                }

                throw this.ProcessException(ex, inputParameters);
            }
        }

        /// <summary>
        /// Executes the job variable information activity.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="jobVariableInfoActivity">The job variable information activity.</param>
        /// <param name="outputParameters">The output parameters.</param>
        /// <param name="jobId">The job Id.</param>
        /// <param name="sessionId">The session Id.</param>
        public void ExecuteJobVariableInfoActivity(VariableCollection inputParameters, JobVariableInfoActivity jobVariableInfoActivity, VariableCollection outputParameters, string jobId, string sessionId)
        {
            ArgumentValidator.ValidateForNotNull("jobVariableInfoActivity", jobVariableInfoActivity);
            ArgumentValidator.ValidateForNotNull("jobVariableInfoActivity.JobIdVariable", jobVariableInfoActivity.JobIdVariable);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdVariable Id", jobVariableInfoActivity.JobIdVariable.Identity.Id);
            ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);

            // The activity's output mappings are turned into the identities of the variables to
            // fetch.
            VariableIdentityCollection inputMappedVariables = jobVariableInfoActivity.ConvertMappingToVariableIdentityCollection(outputParameters);

            // GetJobVariablesValue sets dontthrow for the AWF_JOBID and SPP_CASE_ID ids; it
            // relaxes only the all-empty check below, not the empty-result check.
            bool dontthrow = false;

            VariableCollection outputVariablesValue = this.GetJobVariablesValue(sessionId, jobId, inputParameters, inputMappedVariables, jobVariableInfoActivity, ref dontthrow);
            // Example: for SPP_CASE_ID with no stored value nothing is fetched, an empty
            // collection comes back, and this throws JobVariableActivityRequiredParametersMissing
            // despite dontthrow.
            if (outputVariablesValue == null || outputVariablesValue.Count == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.JobVariableActivityRequiredParametersMissing, null);
            }
            else
            {
                // Counts results whose identity id is empty. If every result is empty and
                // dontthrow is false, the activity fails. Example: three results with three empty
                // ids under an ordinary job id variable throw, while two empty out of three let
                // the run continue.
                short missingVariableCount = default(short);

                foreach (Variable value in outputVariablesValue)
                {
                    if (string.IsNullOrEmpty(value.Identity.Id))
                    {
                        missingVariableCount++;
                    }
                }

                if (missingVariableCount == outputVariablesValue.Count && !dontthrow)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobVariableActivityRequiredParametersMissing, null);
                }

                // Each result is copied into the output whose mapping targets that id; a result
                // with no matching mapping is dropped.
                foreach (Variable value in outputVariablesValue)
                {
                    VariableMapping variableMapping = jobVariableInfoActivity.OutputMappingVariables.FindTargetVariableMapping(value.Identity.Id);
                    if (variableMapping != null && variableMapping.TargetVariable != null)
                    {
                        outputParameters.UpdateVariableValue(variableMapping.TargetVariable, value);
                    }
                }
            }
        }

        /// <summary>
        /// Executes the job owner activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="jobOwnerId">The job owner id.</param>
        public void ExecuteJobOwnerActivity(string sessionId, string jobId, string jobOwnerId)
        {
            try
            {
                // The owner id is checked inside the try, so an empty owner is reported through
                // ProcessException; the job id is not checked here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobOwnerId", jobOwnerId);
                using (CoreServiceChannelFactory<IJobService> jobClientProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobId;
                    jobClientProxy.CreateChannel().UpdateJobOwner(sessionId, jobIdentity, jobOwnerId);
                }
            }
            catch (System.Exception ex)
            {
                // An empty collection is passed because this activity has no inputs to list.
                throw this.ProcessException(ex, new VariableCollection());
            }
        }

        /// <summary>
        /// Executes the async sleep activity.
        /// </summary>
        /// <param name="sleepPeriodInSeconds">The sleep period in seconds.</param>
        public async Task ExecuteAsyncSleepActivity(long sleepPeriodInSeconds)
        {
            try
            {
                // The checked block makes a period outside int range, or a product past
                // int.MaxValue milliseconds, throw OverflowException; for example, 2,147,484
                // seconds overflows after the multiplication. Task.Delay rejects negative delays
                // other than -1 ms, so a negative period fails as well.
                await Task.Delay(checked((int)sleepPeriodInSeconds * 1000));
            }
            catch (System.Exception ex)
            {
                throw this.ProcessException(ex, new VariableCollection());
            }
        }

        /// <summary>
        /// Executes the sleep activity.
        /// </summary>
        /// <param name="sleepPeriodInSeconds">The sleep period in seconds.</param>
        public void ExecuteSleepActivity(long sleepPeriodInSeconds)
        {
            try
            {
                // The limits match the async variant: the cast and the multiplication are checked,
                // and Thread.Sleep rejects negative values other than -1. OverflowException and
                // argument errors come back from ProcessException unchanged, since they are
                // neither UserException nor the DalsaTix SystemException.
                Thread.Sleep(checked((int)sleepPeriodInSeconds * 1000));
            }
            catch (System.Exception ex)
            {
                throw this.ProcessException(ex, new VariableCollection());
            }
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="scriptProgId">The script program identifier.</param>
        /// <param name="mainScript">The main script.</param>
        /// <param name="usePreloadScript">if set to <c>true</c> [use preload script].</param>
        /// <param name="preloadScript">The preload script.</param>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="outputParameters">The output parameters.</param>
        public void ExecuteScript(string scriptProgId, string mainScript, bool usePreloadScript, string preloadScript, VariableCollection inputParameters, VariableCollection outputParameters)
        {
            // The multi-tenant refusal is thrown before the try, so it is not wrapped with the
            // input listing.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ScriptNotSupportedInCloud, null);
            }
            else
            {
                try
                {
                    // Inputs and outputs are handed to the engine as collections, with no
                    // object-array conversion.
                    ScriptingEngine scriptingEngine = new ScriptingEngine();
                    scriptingEngine.ExecuteScript(scriptProgId, mainScript, usePreloadScript, preloadScript, inputParameters, outputParameters);
                }
                catch (System.Exception ex)
                {
                    throw this.ProcessException(ex, inputParameters);
                }
            }
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="scriptObject">The .Net script object.</param>
        /// <param name="outputParameters">The output parameters.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "require for porting")]
        public void ExecuteNetScript(VariableCollection inputParameters, object scriptObject, VariableCollection outputParameters)
        {
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);

            try
            {
                ProcessIdentity processIdentity = new ProcessIdentity();
                string startMethod = string.Empty;
                string script = string.Empty;
                string classNamespace = string.Empty;
                short scriptActivityNodeId = 0;
                short scriptLangType = 0;

                ArgumentValidator.ValidateForNotNull("scriptObjectType", scriptObject);
                ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);

                // Dispatch is on the runtime type's simple name; any other type leaves the strings
                // empty, so the StartMethod check below fails and the catch wraps that error.
                string scriptTypeName = scriptObject.GetType().Name;
                switch (scriptTypeName)
                {
                    case "CSharpScriptActivity":
                        DalsaTix.Core.Model.Activities.CSharpScriptActivity csharpScriptActivity = (DalsaTix.Core.Model.Activities.CSharpScriptActivity)scriptObject;
                        startMethod = csharpScriptActivity.StartMethod;
                        script = csharpScriptActivity.Script;
                        classNamespace = csharpScriptActivity.ClassNamespace;
                        processIdentity = csharpScriptActivity.Process.Identity;
                        scriptActivityNodeId = csharpScriptActivity.Identity.Id;
                        scriptLangType = (short)ScriptLangType.CSharp;
                        // using directives for AWDotNetController or DalsaTix.Core are rewritten
                        // to the DalsaTix.Scripting.ScriptAssembly namespace. Replace matches
                        // exact text, so a directive written with different spacing is left as it
                        // is.
                        const string newNamespace = "using DalsaTix.Scripting.ScriptAssembly;";
                        script = script.Replace("using AWDotNetController;", newNamespace);
                        script = script.Replace("using DalsaTix.Core;", newNamespace);
                        break;
                    case "VBDotNetScriptActivity":
                        DalsaTix.Core.Model.Activities.VBDotNetScriptActivity vbScriptActivity = (DalsaTix.Core.Model.Activities.VBDotNetScriptActivity)scriptObject;
                        startMethod = vbScriptActivity.StartMethod;
                        script = vbScriptActivity.Script;
                        classNamespace = vbScriptActivity.ClassNamespace;
                        processIdentity = vbScriptActivity.Process.Identity;
                        scriptActivityNodeId = vbScriptActivity.Identity.Id;
                        scriptLangType = (short)ScriptLangType.VbNet;
                        // The VB Imports lines get the same rewrite, matched without a trailing
                        // semicolon.
                        const string vbNamespace = "Imports DalsaTix.Scripting.ScriptAssembly";
                        script = script.Replace("Imports AWDotNetController", vbNamespace);
                        script = script.Replace("Imports DalsaTix.Core", vbNamespace);
                        break;
                }

                ArgumentValidator.ValidateStringForNotNullOrEmpty("StartMethod", startMethod);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Script", script);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ClassNamespace", classNamespace);
                ArgumentValidator.ValidateForNotNull("Process Identity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

                DotNetController dotNetController = new DotNetController();
                // Assembly references come from the process the script belongs to and are passed
                // to the controller as an object array.
                StringCollection references = dotNetController.GetProcessReferences(processIdentity, null);
                ArgumentValidator.ValidateForNotNull("references", references);
                object refs = null;
                if (references != null)
                {
                    refs = references.ConvertToObjectArray();
                }

                string assemblyName = string.Empty;
                // The assembly name is derived from the process id and version and the script
                // node's id, with a Script.dll suffix.
                assemblyName = AssemblyNameGenerator.GetNodeAssemblyName(
                    string.Empty,
                    processIdentity.Id,
                    processIdentity.Version,
                    scriptActivityNodeId,
                    "Script.dll");
                object inputs = null;
                object outputs = null;
                this.GetInputOutputParameters(inputParameters, outputParameters, ref inputs, ref outputs);
                // The script text and its references go to the controller along with the language,
                // class namespace and start method, and outputs come back by reference.
                dotNetController.ExecuteScript(scriptLangType, assemblyName, classNamespace, startMethod, inputs, ref outputs, script, refs);
                outputParameters.PopulateVariables(outputs);
            }
            catch (System.Exception ex)
            {
                throw this.ProcessException(ex, inputParameters);
            }
        }

        /// <summary>
        /// Executes the XML activity.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="xmlActivity">The xml activity.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="associatedCaseId">The associated case identifier.</param>
        /// <param name="subJobId">The sub job id.</param>
        /// <param name="outputParameters">The output parameters.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public void ExecuteXmlActivity(VariableCollection inputParameters, Model.Activities.XmlActivity xmlActivity, string jobId, string associatedCaseId, string subJobId, VariableCollection outputParameters)
        {
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);

            try
            {
                // InputVariables on the activity must be non-null, even though the executor
                // receives the inputs as a separate collection.
                ArgumentValidator.ValidateForNotNull("xmlActivity", xmlActivity);
                ArgumentValidator.ValidateForNotNull("InputVariables", xmlActivity.InputVariables);
                ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);

                object inputs = null;
                object outputs = null;
                this.GetInputOutputParameters(inputParameters, outputParameters, ref inputs, ref outputs);

                XmlActivityExecutor executor = new XmlActivityExecutor(xmlActivity);
                // The executor works on the collections directly; the job identity pairs jobId
                // with subJobId, and the activity's process identity and the case id go alongside.
                executor.ExecuteXmlActivity(new JobIdentity { Id = jobId, SubJobId = subJobId }, associatedCaseId, xmlActivity.Process.Identity, inputParameters, outputParameters);
            }
            catch (System.Exception ex)
            {
                throw this.ProcessException(ex, inputParameters);
            }
        }

        /// <summary>
        /// Executes the synchronize sub job.
        /// </summary>
        /// <param name="syncInitData">The synchronize initialize data.</param>
        /// <param name="finalResults">The final results.</param>
        /// <param name="node">The node.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="initializeSubJob">The initialize sub job.</param>
        public void ExecuteSyncSubJob(SynchronousJobInitData syncInitData, SynchronousJobResults finalResults, Node node, ProcessIdentity processIdentity, InitializeSubJob initializeSubJob)
        {
            ArgumentValidator.ValidateForNotNull("syncInitData", syncInitData);
            ArgumentValidator.ValidateForNotNull("finalResults", finalResults);
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("process id", processIdentity.Id);

            BusinessRuleLoggingData ruleData = null;
            JobVariableCollection loggingDataVariable = null;
            // Logging variables are collected only when logging data is present and its status is
            // EnableLogging; otherwise loggingDataVariable stays null and the log write below is
            // skipped.
            if (syncInitData.BusinessRuleLoggingData != null)
            {
                ruleData = syncInitData.BusinessRuleLoggingData.SetBusinessRuleLoggingData();
                if (ruleData.LoggingStatus == RuleLoggingStatus.EnableLogging)
                {
                    loggingDataVariable = new JobVariableCollection();
                }
            }

            // A caller may pass a prepared sub-job; otherwise one is created and registered
            // through CreateSyncSubJob.
            if (initializeSubJob == null)
            {
                initializeSubJob = this.CreateSyncSubJob(syncInitData, finalResults, node, processIdentity, ruleData);
            }

            // Before the run, the sub-job's variables are replaced with an empty collection; when
            // CreateSyncSubJob built it, its variables were already added to the parent sync job.
            initializeSubJob.SubJob.JobVariables = new JobVariableCollection();

            SyncProcessExecutor syncProcessExecutor = new SyncProcessExecutor();
            // The parent's timeout deadline is carried to the sub-job, so the nested run shares
            // the same limit.
            initializeSubJob.InitData.SyncProcessingTimeoutTime = syncInitData.SyncProcessingTimeoutTime;
            SynchronousJobResults jobResults = syncProcessExecutor.ExecuteSynchronous(initializeSubJob.SubJob, initializeSubJob.InitData);

            finalResults.Error = jobResults.Error;
            // The parent init data is refreshed from the sub-job's init data, and the sub-job's
            // finish time is set to local time after the run.
            syncInitData.UpdateData(initializeSubJob.InitData);
            initializeSubJob.SubJob.FinishTime = System.DateTime.Now;
            if (jobResults != null)
            {
                if (jobResults.NewVariables != null && jobResults.NewVariables.Count > 0)
                {
                    // Keeps only new variables that final results do not already hold and that are
                    // not repeated in this batch. Example: a batch A, B, A with B already in final
                    // results leaves just A.
                    JobVariableCollection variableCollectionToRemove = new JobVariableCollection();

                    foreach (JobVariable var in jobResults.NewVariables)
                    {
                        if (finalResults.NewVariables.FindJobVariable(var) == null &&
                            variableCollectionToRemove.FindJobVariable(var) == null)
                        {
                            variableCollectionToRemove.Add(var);
                        }
                    }

                    jobResults.NewVariables.Clear();
                    jobResults.NewVariables = variableCollectionToRemove;
                }

                finalResults.NewVariables.AddNewJobVariables(jobResults.NewVariables);

                // Cost and duration are summed across runs, and the sub-job's own nested sub-jobs
                // are listed before the sub-job itself.
                finalResults.TotalCost = finalResults.TotalCost + jobResults.TotalCost;
                finalResults.TotalDuration = finalResults.TotalDuration + jobResults.TotalDuration;
                finalResults.SubJobs.AddRange(jobResults.SubJobs);
                finalResults.SubJobs.Add(initializeSubJob.SubJob);
                finalResults.HistoryCollection.AddRange(jobResults.HistoryCollection);

                JobVariableCollection newSubJobVariables = new JobVariableCollection();
                // Variables owned by this sub-job in final results are pushed into the parent sync
                // job's variables.
                JobVariableCollection subJobVariables = finalResults.NewVariables.FindJobVariables(initializeSubJob.SubJob.Id);
                if (subJobVariables != null)
                {
                    syncInitData.SyncJob.JobVariables.UpdateJobVariableValues(subJobVariables);
                }

                if (initializeSubJob.NewJobActivity.OutputMappedVariables != null &&
                    initializeSubJob.NewJobActivity.OutputMappedVariables.Count > 0)
                {
                    // For each output mapping with a target id, the source variable's value for
                    // this sub-job is looked up in final results. That value is stored under the
                    // target id as a variable owned by the parent sync job.
                    foreach (VariableMapping outputMap in initializeSubJob.NewJobActivity.OutputMappedVariables)
                    {
                        if (outputMap.TargetVariable != null && !string.IsNullOrEmpty(outputMap.TargetVariable.Identity.Id))
                        {
                            JobVariable outputVariable = finalResults.NewVariables.FindJobVariable(outputMap.SourceVariable.Identity.Id, initializeSubJob.SubJob.Id);
                            if (outputVariable != null)
                            {
                                JobVariable jobVariable = new JobVariable(outputMap.TargetVariable);
                                jobVariable.Value = outputVariable.Value;
                                jobVariable.OwnerId = syncInitData.SyncJob.Id;

                                bool findMatch = true;

                                // When UpdateJobVariable reports no update, the variable is
                                // collected and later given in-memory values. Otherwise it is also
                                // updated in final results and listed in UpdatedVariables. It is
                                // logged only when that final-results update reports success and
                                // logging is on.
                                if (!syncInitData.SyncJob.JobVariables.UpdateJobVariable(jobVariable, findMatch))
                                {
                                    newSubJobVariables.Add(jobVariable);
                                }
                                else
                                {
                                    if (finalResults.NewVariables.UpdateJobVariableValue(jobVariable) && loggingDataVariable != null)
                                    {
                                        loggingDataVariable.Add(jobVariable);
                                    }

                                    finalResults.UpdatedVariables.Add(jobVariable);
                                }
                            }
                        }
                    }

                    // Logged variables are written through VariableWriter with the sync job's
                    // creator, while the unmatched ones only get in-memory values on the sync job.
                    if (loggingDataVariable != null && loggingDataVariable.Count > 0)
                    {
                        VariableWriter variableWriter = new VariableWriter();
                        variableWriter.UpdateJobVariables(syncInitData.SyncJob, loggingDataVariable.ConvertToVariables(), syncInitData.SyncJob.Creator, null, null);
                    }

                    if (newSubJobVariables != null && newSubJobVariables.Count > 0)
                    {
                        JobVariableProcessor jvReader = new JobVariableProcessor();
                        jvReader.UpdateInMemoryValuesForVariables(syncInitData.SyncJob, newSubJobVariables);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the sync sub job.
        /// </summary>
        /// <param name="syncInitData">The synchronize initialize data.</param>
        /// <param name="finalResults">The final results.</param>
        /// <param name="node">The node.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="ruleData">The rule data.</param>
        /// <returns>InitializeSubJob.</returns>
        public InitializeSubJob CreateSyncSubJob(SynchronousJobInitData syncInitData, SynchronousJobResults finalResults, Node node, ProcessIdentity processIdentity, BusinessRuleLoggingData ruleData)
        {
            ArgumentValidator.ValidateForNotNull("syncInitData", syncInitData);
            ArgumentValidator.ValidateForNotNull("finalResults", finalResults);
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("process id", processIdentity.Id);

            // The child init data takes the parent's root job id and embedded count, its
            // embedded-process collection, sub-job mappings and count limits, and the rule logging
            // data passed in.
            SynchronousJobInitData subInitData = new SynchronousJobInitData(syncInitData.RootJobId, syncInitData.JobEmbeddedProcessCount)
            {
                EmbeddedProcessCollection = syncInitData.EmbeddedProcessCollection,
                SubJobMappings = syncInitData.SubJobMappings,
                MaxEmbeddedProcessCount = syncInitData.MaxEmbeddedProcessCount,
                ParentEmbeddedProcessCount = syncInitData.ParentEmbeddedProcessCount,
                BusinessRuleLoggingData = ruleData,
            };

            InitializeSubJob subJob = this.InitializeSubJob(syncInitData.SyncJob, finalResults.NewVariables, processIdentity, node, subInitData);
            subJob.InitData = subInitData;
            // SyncType is set to Node on the child init data, which ExecuteSyncSubJob later uses
            // for the run.
            subJob.InitData.SyncType = SyncType.Node;
            if (subJob.SubJob.JobVariables != null)
            {
                // Sub-job variables are added to the parent sync job, and then each one's value is
                // applied with findMatch false.
                syncInitData.SyncJob.JobVariables.AddNewJobVariables(subJob.SubJob.JobVariables);

                foreach (JobVariable var in subJob.SubJob.JobVariables)
                {
                    syncInitData.SyncJob.JobVariables.UpdateJobVariable(var, false);
                }
            }

            ActivityProcessor activityProcessor = new ActivityProcessor();
            // Registers the sub-job as an embedded process of the parent sync job under this
            // node's id, using the child init data.
            activityProcessor.AddSyncEmbeddedProcess(subJob.SubJob, node.Identity.Id, syncInitData.SyncJob.Id, subJob.SubJob.ProcessIdentity, subInitData);

            return subJob;
        }

        /// <summary>
        /// Handles the automatic activity failure.
        /// </summary>
        /// <param name="automaticActivityErrorInfo">The automatic activity error information.</param>
        /// <param name="activityType">Type of the activity.</param>
        public void HandleAutomaticActivityFailure(AutomaticActivityErrorInfo automaticActivityErrorInfo, ActivityType activityType)
        {
            ArgumentValidator.ValidateForNotNull("automaticActivityErrorInfo", automaticActivityErrorInfo);

            using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IActivityService> sdkActivityServiceFactory = SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
            {
                Agility.Sdk.Model.Interfaces.Services.IActivityService activityServiceSdkClientProxy = sdkActivityServiceFactory.CreateChannel();
                // The error info is converted to the SDK model, and the activity type is sent as
                // its Int16 value under the system session.
                Agility.Sdk.Model.CustomException.AutomaticActivityErrorInfo sdkAutomaticActivityErrorInfo = new Agility.Sdk.Model.CustomException.AutomaticActivityErrorInfo();
                sdkAutomaticActivityErrorInfo.ConvertFromCoreModel(automaticActivityErrorInfo);
                activityServiceSdkClientProxy.HandleAutomaticActivityFailure(GlobalSettings.SystemSessionId, sdkAutomaticActivityErrorInfo, Convert.ToInt16(activityType, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Implements the automatic activity failure.
        /// </summary>
        /// <param name="automaticActivityErrorInfo">The automatic activity error information.</param>
        /// <param name="activityType">Type of the activity.</param>
        public void ImplementHandleAutomaticActivityFailure(AutomaticActivityErrorInfo automaticActivityErrorInfo, ActivityType activityType)
        {
            ArgumentValidator.ValidateForNotNull("automaticActivityErrorInfo", automaticActivityErrorInfo);

            // The audit type starts with a default, but GetAuditEntries replaces it whenever it
            // sets entries, so the default is never written on its own.
            AuditEntryType auditEntryType = AuditEntryType.JobMarkedAsFailedDueToCreateNewJobActivityFailure;
            object[] auditEntries = null;

            // Success means there is nothing to handle. CorrelationIdRequired takes the
            // suspend-and-exception path, and every other code goes to the activity service and
            // may be audited.
            if (automaticActivityErrorInfo.ErrorCode != ErrorCode.Success)
            {
                if (automaticActivityErrorInfo.ErrorCode == ErrorCode.CorrelationIdRequired)
                {
                    this.FailActivityAsReqdResourceUnavailable(automaticActivityErrorInfo);
                }
                else
                {
                    using (CoreServiceChannelFactory<IActivityService> activityServiceFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                    {
                        IActivityService activityServiceClientProxy = activityServiceFactory.CreateChannel();
                        activityServiceClientProxy.ProcessAutomaticActivityFailure(GlobalSettings.SystemSessionId, automaticActivityErrorInfo);
                    }

                    this.GetAuditEntries(automaticActivityErrorInfo, activityType, ref auditEntryType, ref auditEntries);

                    // Calculation, Validation and Associate failures are not audited here, and
                    // neither are activity types GetAuditEntries does not list, since those leave
                    // auditEntries null.
                    if (automaticActivityErrorInfo.ActivityType != LiveActivityType.Calculation &&
                        automaticActivityErrorInfo.ActivityType != LiveActivityType.Validation &&
                        automaticActivityErrorInfo.ActivityType != LiveActivityType.Associate &&
                        auditEntries != null)
                    {
                        ResourceIdentity systemResource = new ResourceIdentity();
                        // The auditing resource id is a fixed constant, the same one
                        // FailActivityAsReqdResourceUnavailable uses for its note and audit entry.
                        systemResource.Id = "7DF43CCDF24611D2804B00104B71BD10";
                        AuditEntry entry = new AuditEntry(auditEntryType, systemResource);
                        using (CoreServiceChannelFactory<IAuditService> auditServiceFactory = CoreServicesCommunicator.CreateCoreAuditServiceChannelFactory())
                        {
                            IAuditService auditServiceClientProxy = auditServiceFactory.CreateChannel();
                            auditServiceClientProxy.AddAuditEntry(GlobalSettings.SystemSessionId, entry, auditEntries);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the capture activity.
        /// </summary>
        /// <param name="jobActivity">The activity.</param>
        public void ExecuteCaptureActivity(JobActivity jobActivity)
        {
            // No validation or wrapping is done here; the communicator receives the job activity
            // as it is, and its exceptions reach the caller unchanged.
            TransformationServerCommunicator tsc = new TransformationServerCommunicator();
            tsc.ExecuteCaptureActivity(jobActivity);
        }

        /// <summary>
        /// Adds the additional input parameters.
        /// </summary>
        /// <param name="jobId">The job Id.</param>
        /// <param name="nodeId">The node Id.</param>
        /// <param name="epc">The epc.</param>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <param name="checkForTransferActivity">if set to <c>true</c> [check for transfer activity].</param>
        /// <param name="nodeType">Type of the node.</param>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="businessRuleLoggingData">The business rule logging data.</param>
        /// <param name="caseId">The case Id.</param>
        /// <param name="categoryId">The category Id.</param>
        /// <param name="timeoutTime">The timeout time.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Its OK")]
        public void AddAdditionalInputParameters(
            string jobId,
            short nodeId,
            short epc,
            string parameterXml,
            bool checkForTransferActivity,
            short nodeType,
            VariableCollection inputParameters,
            BusinessRuleLoggingData businessRuleLoggingData,
            string caseId,
            string categoryId,
            DateTime? timeoutTime = null)
        {
            // Nothing is added when the mapping XML is empty or the input collection is null.
            if (!string.IsNullOrEmpty(parameterXml) && inputParameters != null)
            {
                // Print activities always get %JOB_ID%, while transfer activities get it only when
                // checkForTransferActivity is true.
                if (nodeType == (short)KnownActivities.PrintActivity || (checkForTransferActivity && nodeType == (short)KnownActivities.TransferActivity))
                {
                    inputParameters.Add(new Variable() { Identity = new VariableIdentity() { Id = "%JOB_ID%" }, VariableType = VariableType.String, Value = jobId });
                }

                if (nodeType == (short)KnownActivities.AsyncChildProcessResult)
                {
                    inputParameters.Add(new Variable() { Identity = new VariableIdentity() { Id = "%CASE_ID%" }, VariableType = VariableType.String, Value = caseId });
                }

                // Category and the job activity identity (job id, node id and embedded count) are
                // added for every node type that passes the check above, with node id and count
                // typed Int16.
                inputParameters.Add(new Variable() { Identity = new VariableIdentity() { Id = "%CATEGORY_ID%" }, VariableType = VariableType.String, Value = categoryId });
                inputParameters.Add(new Variable() { Identity = new VariableIdentity() { Id = "%JOBACTIVITYIDENTITY_JOBID%" }, VariableType = VariableType.String, Value = jobId });
                inputParameters.Add(new Variable() { Identity = new VariableIdentity() { Id = "%JOBACTIVITYIDENTITY_NODEID%" }, VariableType = VariableType.Int16, Value = nodeId });
                inputParameters.Add(new Variable() { Identity = new VariableIdentity() { Id = "%JOBACTIVITYIDENTITY_EPC%" }, VariableType = VariableType.Int16, Value = epc });
                // Only the CNJ design type receives the rule logging data and the synchronous
                // timeout; for other types both arguments are ignored.
                if (nodeType == (short)KnownActivities.CNJ)
                {
                    if (businessRuleLoggingData != null)
                    {
                        // Every business-rule call gets a fresh rule logging job id before the
                        // logging data is serialised into the inputs.
                        businessRuleLoggingData.BusinessRuleJobId = BinaryConverter.GenerateGuid();
                        businessRuleLoggingData.AddSerializedLoggingDataAsInput(inputParameters);
                    }

                    if (timeoutTime.HasValue)
                    {
                        inputParameters.Add(new Variable() { Identity = new VariableIdentity() { Id = "%Sync_Processing_Timeout_Time%" }, VariableType = VariableType.DateTime, Value = timeoutTime });
                    }
                }
            }
        }

        /// <summary>
        /// Raises the exception for synchronous map.
        /// </summary>
        /// <param name="parentSynchronous">if set to <c>true</c> [parent synchronous].</param>
        /// <param name="childSynchronous">if set to <c>true</c> [child synchronous].</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="jobIdentity">The job identity.</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Required")]
        public void RaiseExceptionForSynchronousMap(bool parentSynchronous, bool childSynchronous, ProcessIdentity processIdentity, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // Acts only when an asynchronous parent created a synchronous child; every other
            // combination returns without effect.
            if (parentSynchronous == false && childSynchronous == true)
            {
                CustomExceptionProcessor ceProcessor = new CustomExceptionProcessor();
                // A process-level mapping for EXP0017 wins, and the server-level one is used only
                // when the process has none; with neither, nothing is raised.
                CustomExceptionSummary results = ceProcessor.GetProcessLevelExceptionMapId(processIdentity, "EXP0017");
                if (results == null)
                {
                    results = ceProcessor.GetServerLevelExceptionMapDetails("EXP0017");
                }

                if (results != null)
                {
                    // The job id is added as the single unnamed exception parameter, and then the
                    // exception job is created for that job.
                    results.ExceptionParameters.AddVariable(string.Empty, jobIdentity.Id);
                    results.ExceptionCode = "EXP0017";
                    ceProcessor.CreateExceptionJob(jobIdentity, results);
                }
            }
        }

        /// <summary>
        /// Converts 2d array to jagged.
        /// </summary>
        /// <param name="outputVariables">The output variables.</param>
        public void Covert2DVariableValuesToJaggedArray(VariableCollection outputVariables)
        {
            ArgumentValidator.ValidateForNotNull("outputVariables", outputVariables);

            foreach (Variable variable in outputVariables)
            {
                // Only values with rank above one are converted, and the cast requires a
                // two-dimensional object array; one-dimensional and jagged values are left as they
                // are.
                if (variable.Value != null &&
                    variable.Value is System.Array &&
                    ((System.Array)variable.Value).Rank > 1)
                {
                    variable.Value = VariableConverter.Convert2DArrayToJaggedArray((object[,])variable.Value);
                }
            }
        }

        /// <summary>
        /// Processes the business rule output parameters.
        /// </summary>
        /// <param name="outputVariables">The output variables.</param>
        /// <returns>BusinessRuleLoggingData.</returns>
        public BusinessRuleLoggingData ProcessBusinessRuleOutputParameters(VariableCollection outputVariables)
        {
            // Order matters here: the logging data is read from %Logging_Data% before that
            // variable is removed from the outputs.
            BusinessRuleLoggingData ret = this.RetrieveBusinessRuleData(outputVariables);
            this.DeleteAdditionalOutputParameters(outputVariables);
            return ret;
        }

        /// <summary>
        /// Converts the variable collection to initialize vars.
        /// </summary>
        /// <param name="inputParameters">The input parameters.</param>
        /// <returns>ProcessInitialization.</returns>
        public ProcessInitialization ConvertVariableCollectionToInitVars(VariableCollection inputParameters)
        {
            // Wraps the variables as job variables in a new ProcessInitialization; every creation
            // call in ExecuteCNJ builds its init data this way.
            ProcessInitialization initData = new ProcessInitialization();
            initData.InputVariables = new JobVariableCollection();
            initData.InputVariables.UpdateFromVariableCollection(inputParameters);
            return initData;
        }

        /// <summary>
        /// Updates the job initialize entries.
        /// </summary>
        /// <param name="initVariables">The initialize variables.</param>
        /// <param name="variableMappings">The variable mappings.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="createNewJobVariables">The create new job variables.</param>
        private static void UpdateJobInitEntries(JobVariableCollection initVariables, VariableMappingCollection variableMappings, short embeddedProcessCount, ref VariableCollection createNewJobVariables)
        {
            // Mapped values are written under the source variable's id, while the target id names
            // the parent job variable whose value was read into initVariables.
            if (variableMappings != null && variableMappings.Count > 0)
            {
                foreach (VariableMapping variableMap in variableMappings)
                {
                    if (variableMap.TargetVariable.Identity != null && !string.IsNullOrEmpty(variableMap.TargetVariable.Identity.Id))
                    {
                        foreach (JobVariable jobVariable in initVariables)
                        {
                            // Matching against the fetched values ignores case, so a target MyVar
                            // matches a fetched myvar.
                            if (string.Compare(variableMap.TargetVariable.Identity.Id, jobVariable.Id, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // A source of SPP_EPC receives the embedded process count instead
                                // of the fetched value.
                                if (variableMap.SourceVariable.Identity.Id == "SPP_EPC")
                                {
                                    variableMap.SourceVariable.Value = embeddedProcessCount;
                                }
                                else
                                {
                                    variableMap.SourceVariable.Value = jobVariable.Value;
                                }

                                // The mapping's source value is overwritten before this check, but
                                // an id already in createNewJobVariables keeps its first entry.
                                // Example: two mappings feeding the same source id add only the
                                // first value.
                                if (createNewJobVariables.FindVariable(variableMap.SourceVariable.Identity.Id) != null)
                                {
                                    break;
                                }

                                Variable newVariable = new Variable();
                                newVariable.Identity.Id = variableMap.SourceVariable.Identity.Id;
                                newVariable.VariableType = variableMap.SourceVariable.VariableType;
                                newVariable.Value = variableMap.SourceVariable.Value;
                                createNewJobVariables.Add(newVariable);

                                break;
                            }
                        }
                    }
                    else
                    {
                        // A mapping without a target id contributes its inline text only when the
                        // text is non-empty and the id is not yet present; the value stays a
                        // string whatever the variable type.
                        if (!string.IsNullOrEmpty(variableMap.InlineValue))
                        {
                            if (createNewJobVariables.FindVariable(variableMap.SourceVariable.Identity.Id) == null)
                            {
                                Variable newVariable = new Variable();
                                newVariable.Identity.Id = variableMap.SourceVariable.Identity.Id;
                                newVariable.VariableType = variableMap.SourceVariable.VariableType;
                                newVariable.Value = variableMap.InlineValue;
                                createNewJobVariables.Add(newVariable);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the values for XML expressions for synchronous CNJ.
        /// </summary>
        /// <param name="jobVariables">The job variables.</param>
        /// <param name="initVariables">The initialize variables.</param>
        private void GetValuesForXmlExpressionsForSynchronousCNJ(JobVariableCollection jobVariables, VariableCollection initVariables)
        {
            ////Evaluate the Runtime information fragments to update the values of the VariablMapping.InlineValue property.
            foreach (Variable initVariable in initVariables)
            {
                // Only init values holding an XmlExpressionVariable are changed. The expression's
                // source variable is taken from the parent job's variables when present, or else
                // read as stored with the server id as owner. The init value is then replaced by
                // the evaluated result.
                if (initVariable.Value is XmlExpressionVariable)
                {
                    XmlExpressionVariable xmlExpressionVariable = (XmlExpressionVariable)initVariable.Value;
                    VariableSummary varSummary = new VariableSummary();
                    varSummary.Identity.Id = xmlExpressionVariable.Expression.SourceVariable.Id;

                    JobVariable jVar = jobVariables.FindJobVariable(xmlExpressionVariable.Expression.SourceVariable.Id);
                    if (jVar != null)
                    {
                        varSummary.Value = jVar.Value;
                    }
                    else
                    {
                        VariableFilter filter = new VariableFilter();
                        filter.VariableIdentity = initVariable.Identity;
                        filter.VariableIdentity.OwnerId = GlobalSettings.ServerId;
                        filter.ServerId = GlobalSettings.ServerId;

                        Variable sourceVariable = new Variable();
                        sourceVariable.Identity.Id = xmlExpressionVariable.Expression.SourceVariable.Id;
                        VariableReader varReader = new VariableReader();
                        varReader.GetVariableValue(sourceVariable, filter, false);
                        varSummary.Value = sourceVariable.Value;
                    }

                    // Evaluation sees only the single source value carried in varSummary.
                    xmlExpressionVariable.EvaluateXmlExpression(varSummary);

                    initVariable.Value = xmlExpressionVariable.Value;
                }
            }
        }

        /// <summary>
        /// Deletes the additional output parameters.
        /// </summary>
        /// <param name="outputVariables">The output variables.</param>
        private void DeleteAdditionalOutputParameters(VariableCollection outputVariables)
        {
            if (outputVariables != null && outputVariables.Count > 0)
            {
                // Removes the %Logging_Data% entry that FindVariable returns; a collection without
                // it is left unchanged.
                Variable variable = outputVariables.FindVariable("%Logging_Data%");

                if (variable != null)
                {
                    outputVariables.Remove(variable);
                }
            }
        }

        /// <summary>
        /// Retrieves the business rule data.
        /// </summary>
        /// <param name="outputVariables">The output variables.</param>
        /// <returns>BusinessRuleLoggingData.</returns>
        private BusinessRuleLoggingData RetrieveBusinessRuleData(VariableCollection outputVariables)
        {
            BusinessRuleLoggingData businessRuleLoggingData = null;
            // A null or empty collection yields a new empty logging data object, but a non-empty
            // collection without %Logging_Data% yields null, so callers must handle both results.
            if (outputVariables != null && outputVariables.Count > 0)
            {
                Variable variable = outputVariables.Find(i => i.Identity.Id == "%Logging_Data%");

                if (variable != null)
                {
                    businessRuleLoggingData = BusinessRuleLoggingProcessor.ExtractBusinessRuleData(variable.Value);
                }
            }
            else
            {
                businessRuleLoggingData = new BusinessRuleLoggingData();
            }

            return businessRuleLoggingData;
        }

        /// <summary>
        /// Gets the input output parameters.
        /// </summary>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="outputVariables">The output variables.</param>
        /// <param name="inputs">The inputs.</param>
        /// <param name="outputs">The outputs.</param>
        private void GetInputOutputParameters(VariableCollection inputVariables, VariableCollection outputVariables, ref object inputs, ref object outputs)
        {
            // Both collections must be non-null; the arrays are returned through the ref
            // arguments.
            inputs = inputVariables.ConvertToObjectArray();
            outputs = outputVariables.ConvertToObjectArray();
        }

        /// <summary>
        /// Gets the roles for resource information activity.
        /// </summary>
        /// <param name="info">The resource activity.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="resourceInfo">The resource information.</param>
        /// <param name="resourceAttribute">The resource attribute.</param>
        private void GetRolesForResourceInfoActivity(ResourceInfoActivity info, string jobId, Variable resourceInfo, ref short resourceAttribute)
        {
            // Runs only for the WorkerRole identifier type with a WorkerAlias mapping that names a
            // target variable; that variable holds the id of the process whose roles are searched.
            ResourceInfoMapping mapping = info.ResourceInfoMappings.Find(i => i.ResourceAttribute == (ushort)RuntimeResaourceAttribute.WorkerAlias);

            if (resourceAttribute == (short)RuntimeResaourceAttribute.WorkerRole && mapping != null && mapping.TargetVariable != null && !string.IsNullOrEmpty(mapping.TargetVariable.Identity.Id))
            {
                string variableId = mapping.TargetVariable.Identity.Id;
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                variableFilter.VariableIdentity.Id = variableId;

                // The variable is read from the job at version 0 when a job id is given, and
                // otherwise from the activity's process at its version.
                if (!string.IsNullOrEmpty(jobId))
                {
                    variableFilter.VariableIdentity.OwnerId = jobId;
                    variableFilter.VariableIdentity.Version = 0d;
                }
                else
                {
                    if (info.Process.Identity != null)
                    {
                        variableFilter.VariableIdentity.OwnerId = info.Process.Identity.Id;
                        variableFilter.VariableIdentity.Version = info.Process.Identity.Version;
                    }
                }

                Variable variable = new Variable();
                variable.Identity = variableFilter.VariableIdentity;
                variableFilter.ProcessIdentity = new ProcessIdentity();
                variableFilter.ProcessIdentity = info.Process.Identity;
                variableFilter.ServerId = GlobalSettings.ServerId;
                VariableReader variableReader = new VariableReader();
                variableReader.GetVariableValue(variable, variableFilter, false);

                // A null value leaves the input and the attribute unchanged. Otherwise the
                // resource input is treated as a role name. Example: an input Approvers that
                // matches a role of that process is replaced by the role's id, and the attribute
                // becomes RoleName.
                if (variable.Value != null)
                {
                    string processId = (string)VariableConverter.ConvertVariableValue(variable.Value, VariableType.String, info.Process.Identity.Name, variable.Identity.DisplayName, false, false, false, false, false, false, false);

                    if (!string.IsNullOrEmpty(processId))
                    {
                        ResourceReader reader = new ResourceReader();
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        processIdentity.Id = processId;

                        RoleCollection rolesToResourceMappings = reader.GetRoleData(processIdentity);
                        // A process with no roles, or no role with that name, raises
                        // InvalidWorkOnBehalfOfRuntimeResource, and an empty process id raises
                        // WorkOnBehalfOfRuntimeResourceCanNotBeNull.
                        if (rolesToResourceMappings.Count > 0)
                        {
                            string resValue = (string)VariableConverter.ConvertVariableValue(resourceInfo.Value, VariableType.String, info.Process.Identity.Name, variable.Identity.DisplayName, false, false, false, false, false, false, false);
                            Role variableResource = rolesToResourceMappings.FindRoleUsingName(resValue);

                            if (variableResource != null)
                            {
                                resourceInfo.Value = variableResource.Identity.Id;
                                resourceAttribute = (short)RuntimeResaourceAttribute.RoleName;
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWorkOnBehalfOfRuntimeResource, null);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWorkOnBehalfOfRuntimeResource, null);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.WorkOnBehalfOfRuntimeResourceCanNotBeNull, null);
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the base process for create new job activity.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="newJobNode">The new job node.</param>
        private void OverrideBaseProcessForCreateNewJobActivity(Job job, CreateNewJobActivity newJobNode)
        {
            JobVariableProcessor jvReader = new JobVariableProcessor();
            // Replaces the node's target process with one named by job variables, changing the
            // node object itself. The name check runs second, so when both variables resolve the
            // final identity carries only the name. Example: an id variable giving P1 and a name
            // variable giving Invoice leave an identity named Invoice without the P1 id.
            if (newJobNode.CreateJobProcessIdVariable != null && !string.IsNullOrEmpty(newJobNode.CreateJobProcessIdVariable.Id))
            {
                string createJobProcess = jvReader.GetDynamicProcessValue(job, newJobNode.CreateJobProcessIdVariable.Id);
                if (!string.IsNullOrEmpty(createJobProcess))
                {
                    newJobNode.CreateJobProcess = new ProcessIdentity();
                    newJobNode.CreateJobProcess.Id = createJobProcess;
                }
            }

            if (newJobNode.CreateJobProcessNameVariable != null && !string.IsNullOrEmpty(newJobNode.CreateJobProcessNameVariable.Id))
            {
                string createJobProcessName = jvReader.GetDynamicProcessValue(job, newJobNode.CreateJobProcessNameVariable.Id);
                if (!string.IsNullOrEmpty(createJobProcessName))
                {
                    newJobNode.CreateJobProcess = new ProcessIdentity();
                    newJobNode.CreateJobProcess.Name = createJobProcessName;
                }
            }
        }

        /// <summary>
        /// Gets the job variables value.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="inputParameters">The input parameters.</param>
        /// <param name="inputMappedVariables">The input mapped variables.</param>
        /// <param name="jobVariableInfoActivity">The job variable information activity.</param>
        /// <param name="dontthrow">if set to <c>true</c> [dontthrow].</param>
        /// <returns>VariableCollection.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "ported code should be same as in 5.5")]
        private VariableCollection GetJobVariablesValue(string sessionId, string jobId, VariableCollection inputParameters, VariableIdentityCollection inputMappedVariables, JobVariableInfoActivity jobVariableInfoActivity, ref bool dontthrow)
        {
            VariableCollection outputVariablesValue = new VariableCollection();

            using (CoreServiceChannelFactory<IJobService> jobClientProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService jobServiceClient = jobClientProxy.CreateChannel();
                JobIdentity jobIdentity = new JobIdentity();
                // The job id variable takes its value from the inputs when it is present there,
                // and is then typed as String.
                if (inputParameters != null)
                {
                    Variable inputVariable = inputParameters.FindVariable(jobVariableInfoActivity.JobIdVariable.Identity.Id);
                    if (inputVariable != null)
                    {
                        jobVariableInfoActivity.JobIdVariable.Value = inputVariable.Value;
                        jobVariableInfoActivity.JobIdVariable.VariableType = VariableType.String;
                    }
                }

                // If the value is still missing, non-string or empty, the variable is read from
                // the current job through the service; an empty result there throws
                // JobVariableActivityRequiredParametersMissing.
                if (jobVariableInfoActivity.JobIdVariable.Value == null ||
                            jobVariableInfoActivity.JobIdVariable.VariableType != VariableType.String ||
                            string.IsNullOrEmpty((string)jobVariableInfoActivity.JobIdVariable.Value))
                {
                    jobIdentity.Id = jobId;
                    VariableSearchResult jobIdValue = jobServiceClient.GetJobVariableValue(sessionId, jobIdentity, jobVariableInfoActivity.JobIdVariable.Identity);
                    if (jobIdValue == null ||
                        jobIdValue.Variable == null ||
                        jobIdValue.Variable.Value == null ||
                        string.IsNullOrEmpty((string)jobIdValue.Variable.Value))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.JobVariableActivityRequiredParametersMissing, null);
                    }
                    else
                    {
                        jobVariableInfoActivity.JobIdVariable.Value = jobIdValue.Variable.Value;
                    }
                }

                jobIdentity.Id = (string)jobVariableInfoActivity.JobIdVariable.Value;

                // The variable id chooses the query. For AWF_JOBID, its value is the job id and no
                // process filter is applied. For SPP_CASE_ID, that variable's stored value for the
                // current job at version 0 becomes the job id, and nothing is fetched when it is
                // empty. For any other id, the value is the job id and JobVariableProcess filters
                // the query.
                switch (jobVariableInfoActivity.JobIdVariable.Identity.Id)
                {
                    case "AWF_JOBID":
                        outputVariablesValue = jobServiceClient.GetJobVariablesValues(sessionId, jobIdentity, inputMappedVariables, null, true, DataFormat.Native);
                        dontthrow = true;
                        break;
                    case "SPP_CASE_ID":
                        VariableFilter variableFilter = new VariableFilter();
                        variableFilter.VariableIdentity = jobVariableInfoActivity.JobIdVariable.Identity;
                        variableFilter.VariableIdentity.OwnerId = jobId;
                        variableFilter.VariableIdentity.Version = 0d;
                        Variable variable = new Variable();
                        variable.Identity = variableFilter.VariableIdentity;
                        variableFilter.ServerId = GlobalSettings.ServerId;
                        VariableReader reader = new VariableReader();
                        reader.GetVariableValue(variable, variableFilter, false);
                        if (variable.Value != null && !string.IsNullOrEmpty((string)variable.Value))
                        {
                            JobIdentity jobIdentityJobId = new JobIdentity();
                            jobIdentityJobId.Id = (string)variable.Value;
                            outputVariablesValue = jobServiceClient.GetJobVariablesValues(sessionId, jobIdentityJobId, inputMappedVariables, null, true, DataFormat.Native);
                        }

                        dontthrow = true;
                        break;
                    default:
                        outputVariablesValue = jobServiceClient.GetJobVariablesValues(sessionId, jobIdentity, inputMappedVariables, jobVariableInfoActivity.JobVariableProcess, true, DataFormat.Native);
                        break;
                }
            }

            return outputVariablesValue;
        }

        /// <summary>
        /// Inits the sub job.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="parentVariables">The parent variables.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="node">The node.</param>
        /// <param name="init">The initialize.</param>
        /// <returns>InitializeSubJob.</returns>
        private InitializeSubJob InitializeSubJob(Job job, JobVariableCollection parentVariables, ProcessIdentity processIdentity, Node node, SynchronousJobInitData init)
        {
            ProcessReader pr = new ProcessReader();
            // A version of zero or below is replaced by the highest Test-status version of the
            // process.
            if (processIdentity.Version <= 0d)
            {
                processIdentity.Version = pr.GetProcessMaxVersion(processIdentity, ProcessStatusType.Test);
            }

            string caseId = string.Empty;
            // Settings are read with an empty case id, and the identity is forced onto both the
            // process data and its summary before validation.
            ProcessData processData = pr.GetMapSttxSettingsAndDuration(processIdentity, caseId);
            processData.Identity.Id = processIdentity.Id;
            processData.Identity.Version = processIdentity.Version;
            processData.ProcessSummary.Identity.Id = processIdentity.Id;
            processData.ProcessSummary.Identity.Version = processIdentity.Version;
            SyncProcessExecutor.ValidateProcessData(processData);

            CreateNewJobActivity newJobActivity = null;

            Job subJob = new Job(job, processData, parentVariables, init.JobEmbeddedProcessCount);
            JobVariableProcessor jvReader = new JobVariableProcessor();
            // Ids are swapped around ProcessVariablesForSubJob so it sees the parent job as Id and
            // owner, with the new id as SubJobId, and are restored afterwards. Example: with
            // parent P and new sub-job S, the call runs with Id=P, SubJobId=S and owner=P.
            // Afterwards Id=S, owner=S and SubJobId is empty.
            subJob.SubJobId = subJob.Id;
            subJob.Id = job.JobIdentity.Id;
            subJob.VariableOwnerId = job.JobIdentity.Id;
            ProcessSubJobVariables subJobVariables = jvReader.ProcessVariablesForSubJob(subJob, node, true, true, new ActivityResourceCollection(), new ActivityResourceCollection());
            subJob.Id = subJob.SubJobId;
            subJob.VariableOwnerId = subJob.SubJobId;
            subJob.SubJobId = string.Empty;

            // Init variables from this processing replace the init data's inputs only when
            // present.
            if (subJobVariables.InitVariables != null)
            {
                init.InputVariables = subJobVariables.InitVariables;
            }

            newJobActivity = subJobVariables.NewJobActivity;
            subJob.SkinId = subJobVariables.SkinId;

            // The service standards set the finish and expected finish times from the process
            // summary, the variables and the start time.
            JobServiceStandards standards = jvReader.SetupJobServiceStandards(subJob, processData.ProcessSummary, null, subJobVariables.Variables, subJob.StartTime);
            subJob.FinishTime = standards.FinishTime;
            subJob.ExpFinishTime = standards.ExpectedFinishTime;

            return new InitializeSubJob(subJob, newJobActivity);
        }

        /// <summary>
        /// Fails the activity as reqd resource unavailable.
        /// </summary>
        /// <param name="automaticActivityErrorInfo">The automatic activity error information.</param>
        private void FailActivityAsReqdResourceUnavailable(AutomaticActivityErrorInfo automaticActivityErrorInfo)
        {
            // The job is suspended at the failing node first. The two user errors saying it
            // already failed, or its correlation data changed during the wait, are tolerated, and
            // the rest of the handling still runs.
            try
            {
                using (CoreServiceChannelFactory<IJobService> jobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobClientProxy = jobServiceFactory.CreateChannel();
                    jobClientProxy.SuspendJobFromAutoActivity(GlobalSettings.SystemSessionId, automaticActivityErrorInfo.JobIdentity, automaticActivityErrorInfo.EmbeddedProcessCount, automaticActivityErrorInfo.NodeIdentity, null, null);
                }
            }
            catch (UserException ex)
            {
                if (ex.ErrorCode != ErrorCode.JobAlreadyFailedWhileWaitingForCorrelationRemark && ex.ErrorCode != ErrorCode.JobCorrelationInformationUpdatedDuringWait)
                {
                    throw;
                }
            }

            // A non-empty sub-job id is replaced by the value JobReader returns for the identity
            // before it goes into the exception parameters.
            if (!string.IsNullOrEmpty(automaticActivityErrorInfo.JobIdentity.SubJobId))
            {
                JobReader jobReader = new JobReader();
                automaticActivityErrorInfo.JobIdentity.SubJobId = jobReader.GetSubJobId(automaticActivityErrorInfo.JobIdentity);
            }

            // Exception parameters go in the order sub-job id, embedded count, node id and job id,
            // and the exception job for EXP0016 is created without looking up any mapping.
            CustomExceptionSummary customExceptionSummary = new CustomExceptionSummary();
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, automaticActivityErrorInfo.JobIdentity.SubJobId);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, automaticActivityErrorInfo.EmbeddedProcessCount);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, automaticActivityErrorInfo.NodeIdentity.Id);
            customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, automaticActivityErrorInfo.JobIdentity.Id);
            customExceptionSummary.ExceptionCode = "EXP0016";
            CustomExceptionProcessor customExceptionProcessor = new CustomExceptionProcessor();
            customExceptionProcessor.CreateExceptionJob(automaticActivityErrorInfo.JobIdentity, customExceptionSummary);

            ResourceIdentity systemResource = new ResourceIdentity();
            systemResource.Id = "7DF43CCDF24611D2804B00104B71BD10";

            // A job note with localized text and an audit entry, both under the fixed resource id,
            // record the failure.
            JobWriter jobWriter = new JobWriter();
            JobNote jobNote = new JobNote();
            jobNote.JobId = automaticActivityErrorInfo.JobIdentity.Id;
            jobNote.ResourceId = systemResource.Id;
            jobNote.JobNoteText = Strings.GetString(StringName.MarkedAsFailedWhileWaitingForCorrelationRemark);
            jobWriter.AddNote(jobNote);

            AuditWriter auditWriter = new AuditWriter();
            AuditEntry entry = new AuditEntry(AuditEntryType.JobMarkedAsFailedWhileWaitingForCorrelationRemark, systemResource);
            auditWriter.AddAuditEntry(entry, automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Name, automaticActivityErrorInfo.EmbeddedProcessCount);
        }

        /// <summary>
        /// Gets the audit entries.
        /// </summary>
        /// <param name="automaticActivityErrorInfo">The automatic activity error information.</param>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="auditEntryType">Type of the audit entry.</param>
        /// <param name="auditEntries">The audit entries.</param>
        private void GetAuditEntries(AutomaticActivityErrorInfo automaticActivityErrorInfo, ActivityType activityType, ref AuditEntryType auditEntryType, ref object[] auditEntries)
        {
            switch (activityType)
            {
                case ActivityType.DataAccessActivity:
                    // An empty ProgramId sets both ProgramId and MethodNo to Unknown, overwriting
                    // any MethodNo already present; the info object is changed for later users.
                    if (string.IsNullOrEmpty(automaticActivityErrorInfo.ProgramId))
                    {
                        automaticActivityErrorInfo.ProgramId = "Unknown";
                        automaticActivityErrorInfo.MethodNo = "Unknown";
                    }

                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount, automaticActivityErrorInfo.ProgramId, automaticActivityErrorInfo.MethodNo };
                    auditEntryType = AuditEntryType.DataAccessActivityFailed;
                    break;
                case ActivityType.DotNetActivity:
                    if (string.IsNullOrEmpty(automaticActivityErrorInfo.ProgramId))
                    {
                        automaticActivityErrorInfo.ProgramId = "Unknown";
                        automaticActivityErrorInfo.MethodNo = "Unknown";
                    }

                    // The DotNet entry lists MethodNo before ProgramId, the reverse of the data
                    // access and web service entries, so argument positions differ by type.
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount, automaticActivityErrorInfo.MethodNo, automaticActivityErrorInfo.ProgramId };
                    auditEntryType = AuditEntryType.DotNetActivityFailed;
                    break;
                case ActivityType.CreateNewJobActivity:
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount };
                    auditEntryType = AuditEntryType.JobMarkedAsFailedDueToCreateNewJobActivityFailure;
                    break;
                case ActivityType.WebServiceActivity:
                    if (string.IsNullOrEmpty(automaticActivityErrorInfo.ProgramId))
                    {
                        automaticActivityErrorInfo.ProgramId = "Unknown";
                        automaticActivityErrorInfo.MethodNo = "Unknown";
                    }

                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount, automaticActivityErrorInfo.ProgramId, automaticActivityErrorInfo.MethodNo };
                    auditEntryType = AuditEntryType.WebServiceActivityFailed;
                    break;
                case ActivityType.ResourceInfoActivity:
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount };
                    auditEntryType = AuditEntryType.ResourceInfoActivityFailed;
                    break;
                case ActivityType.MapSubJob:
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount };
                    auditEntryType = AuditEntryType.MapSubJobActivityFailed;
                    break;
                case ActivityType.CallMap:
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount };
                    auditEntryType = AuditEntryType.CallMapActivityFailed;
                    break;
                case ActivityType.JobVariableInfoActivity:
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount };
                    auditEntryType = AuditEntryType.JobVariableInfoActivityFailed;
                    break;
                case ActivityType.SubMap:
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount };
                    auditEntryType = AuditEntryType.SubMapActivityFailed;
                    break;
                case ActivityType.ScriptActivity:
                case ActivityType.DotNetScript:
                case ActivityType.XmlActivity:
                case ActivityType.JobOwnerActivity:
                    auditEntries = new object[] { automaticActivityErrorInfo.JobIdentity.Id, automaticActivityErrorInfo.NodeIdentity.Id, automaticActivityErrorInfo.EmbeddedProcessCount };
                    auditEntryType = AuditEntryType.JobMarkedAsFailedDueToActivityFailure;
                    break;
                // Unlisted types leave auditEntries null and the type unchanged, so no audit entry
                // is written for them.
                default:
                    break;
            }
        }

        /// <summary>
        /// Processes the exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="inputParameters">The input parameters.</param>
        /// <returns>System.Exception.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "for error code")]
        private System.Exception ProcessException(System.Exception ex, VariableCollection inputParameters)
        {
            // Secure inputs are masked with asterisks on the variable objects themselves, so the
            // caller's collection loses those values too.
            VariableCollection variableCollection = new VariableCollection();
            foreach (Variable var in inputParameters)
            {
                if (var.IsSecure)
                {
                    var.Value = "******";
                }

                variableCollection.Add(var);
            }

            string inputParamString = VariableConverter.GetVariablesAsDisplayString(variableCollection, 0, false);
            string innerMessage = this.RetreiveInnerExceptionMessage(ex);

            // Any UserException becomes ExceptionWhileExecutingDotNetCall, whichever activity
            // failed, while a DalsaTix SystemException keeps its own error code. Both are given
            // the caught exception, the joined messages and the input listing. Other exceptions
            // are returned as they are.
            if (ex is UserException)
            {
                return ExceptionHandler.CreateUserException(ErrorCode.ExceptionWhileExecutingDotNetCall, ex, innerMessage, inputParamString);
            }
            else if (ex is DalsaTix.Common.ErrorHandling.SystemException)
            {
                return ExceptionHandler.CreateSystemException(((DalsaTix.Common.ErrorHandling.SystemException)ex).ErrorCode, ex, innerMessage, inputParamString);
            }

            return ex;
        }

        /// <summary>
        /// Retreives the inner exception message.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns>System.String.</returns>
        private string RetreiveInnerExceptionMessage(System.Exception ex)
        {
            if (ex != null)
            {
                string message = ex.Message;
                // Messages are joined with dots down the inner chain, stopping at the first inner
                // exception with an empty message. Example: A with inner B, then an empty message,
                // then D gives A.B.
                for (System.Exception innerEx = ex.InnerException; innerEx != null && !string.IsNullOrEmpty(innerEx.Message); innerEx = innerEx.InnerException)
                {
                    message = message + "." + innerEx.Message;
                }

                return message;
            }

            return string.Empty;
        }

        /// <summary>
        /// Determines whether the specified parameters mapping xml has ex robot3 parameters.
        /// </summary>
        /// <param name="paramsMappingXML">The parameters mapping xml.</param>
        /// <returns><c>true</c> if has execute robot3 parameters, <c>false</c> otherwise.</returns>
        private bool HasExecuteRobot3Parameters(string paramsMappingXML)
        {
            bool hasRobotHandler = false;
            parameters robot3Params = null;
            // The mapping XML is deserialised with XmlResolver set to null, so external references
            // are not resolved while reading.
            XmlSerializer serializer = new XmlSerializer(typeof(parameters));
            using (StringReader reader = new StringReader(paramsMappingXML))
            {
                XmlTextReader textReader = new XmlTextReader(reader);
                textReader.XmlResolver = null;
                robot3Params = (parameters)serializer.Deserialize(textReader);
            }

            // Returns true when any parameter is named robotHandler and has the
            // RobotActivityHandler type.
            for (int i = 0; i < robot3Params.param.Count; i++)
            {
                if (robot3Params.param[i].DataType == "DalsaTix.Core.Model.Integration.Kapow.KapowDelegates.RobotActivityHandler" &&
                    robot3Params.param[i].Name == "robotHandler")
                {
                    hasRobotHandler = true;
                }
            }

            return hasRobotHandler;
        }

        /// <summary>
        /// Processes the asynchronous robot call.
        /// </summary>
        /// <param name="paramsMappingXML">The parameters mapping xml.</param>
        /// <returns>System.String.</returns>
        private string ProcessAsyncRobotCall(string paramsMappingXML)
        {
            parameters robot3Params = null;
            XmlSerializer serializer = new XmlSerializer(typeof(parameters));
            using (StringReader reader = new StringReader(paramsMappingXML))
            {
                XmlTextReader textReader = new XmlTextReader(reader);
                textReader.XmlResolver = null;
                robot3Params = (parameters)serializer.Deserialize(textReader);
            }

            ParameterCollection paramCollection = new ParameterCollection();
            for (int i = 0; i < robot3Params.param.Count; i++)
            {
                // A parameter is copied into the new list unless it is one of the three handler
                // parameters, each matched by both name and type.
                bool removeParameter = true;
                if ((robot3Params.param[i].DataType == "DalsaTix.Core.Model.Integration.Kapow.KapowDelegates.RobotActivityHandler" &&
                    robot3Params.param[i].Name == "robotHandler") ||
                    (robot3Params.param[i].DataType == "DalsaTix.Core.Model.Integration.Kapow.KapowDelegates.DotNetControllerHandler" &&
                    robot3Params.param[i].Name == "controllerHandler") ||
                    (robot3Params.param[i].DataType == "DalsaTix.Scripting.DotNetAssembly.AssemblyMethodParameters" &&
                    robot3Params.param[i].Name == "methodParameters"))
                {
                    removeParameter = false;
                }

                if (removeParameter)
                {
                    paramCollection.Add(robot3Params.param[i]);
                }
            }

            robot3Params.param = paramCollection;
            // After serialising, the xmlns:xsd and xmlns:xsi declarations are taken off the root
            // parameters element, and only that element's outer XML is returned.
            XmlDocument doc = XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(robot3Params), null);
            XmlNode node = doc.SelectSingleNode("//parameters");
            XmlAttribute xsd = node.Attributes["xmlns:xsd"];
            XmlAttribute xsi = node.Attributes["xmlns:xsi"];

            node.Attributes.Remove(xsd);
            node.Attributes.Remove(xsi);

            return node.OuterXml.ToString();
        }
    }
}
