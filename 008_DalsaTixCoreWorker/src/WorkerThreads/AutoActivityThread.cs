/*
 * Runs one automatic workflow activity on a pooled worker thread each time the pool dispatches it.
 * The pool calls SetData first to hand over the activity info, extra data and worker task. Run
 * then applies the tenant context, takes the activity from the activity service, opens a capture
 * context, sets a timeout and dispatches on the activity type to one executor method. Each
 * executor checks the cancel flag, runs the work through ActivityExecutor, checks the flag again
 * and reports completion with the output variables. Failures go to ProcessException, which passes
 * them to ActivityExceptionProcessor. Robot .NET calls finish later through a callback that
 * carries cloned state, because a later SetData can replace the autoActivityInfo field.
 */
namespace DalsaTix.Core.Worker.WorkerThreads
{
    #region namespaces
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Transactions;
    using System.Xml;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using DalsaTix.Common;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Caching;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.CaptureContext;
    using DalsaTix.Core.Exception;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Worker.ThreadPools;
    using DalsaTix.Core.Activities;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using ActivityType = DalsaTix.Core.Model.Enumerations.ActivityType;
    using System.Threading.Tasks;
    using DalsaTix.Core.Model.Integration.OCR;
    using DalsaTix.Integration.Common;
    using DalsaTix.Integration.Model;
    #endregion namespaces

    /// <summary>
    /// this class is inherits from CriticalSectionThread class, used to execute all the auto activities.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="The field name should be required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public class AutoActivityThread : CriticalSectionThread
    {
        /// <summary>
        /// Used to Hold Auto Activity info
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="The field name should be required")]
        private AutoActivityInfo autoActivityInfo;

        /// <summary>
        /// to hold Thread Data2
        /// </summary>
        private object threadData2;


        /// <summary>
        /// Initializes a new instance of the AutoActivityThread class
        /// </summary>
        /// <param name="threadPoolName">Thread pool name</param>
        public AutoActivityThread(string threadPoolName)
        {
            // Only the pool name is set here. The activity, the worker task and the tenant arrive
            // later through SetData, so a new thread does nothing until SetData has been called.
            ThreadPoolName = threadPoolName;
        }

        /// <summary>
        /// This method takes an activity from the database, works on it and completes it. This method has to be overridden in subclasses
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        public override void Run()
        {
            // Any exception raised during the take or the dispatch, including one that escapes an
            // executor method, is routed to ExceptionHandler.ProcessException rather than leaving
            // Run directly.
            try
            {
                //// FS2.0 - To Set Tenant Context for the current thread
                if (SystemWorkerTask != null && SystemWorkerTask.TenantIdentity != null)
                {
                    // The worker task's tenant code and environment name are copied into
                    // TenantWorkerSettings before any service call, so the take and completion
                    // calls below run under the tenant given to SetData. With no worker task or no
                    // tenant identity, whatever values TenantWorkerSettings already holds stay in
                    // place.
                    TenantWorkerSettings.TenantCode = SystemWorkerTask.TenantIdentity.Code;
                    TenantWorkerSettings.EnvironmentName = SystemWorkerTask.EnvironmentName;
                }

                // A thread that has not yet received activity info through SetData skips the whole
                // take and execute path.
                if (autoActivityInfo != null)
                {
                    // TakeActivity returns null when the take failed; it has already reported that
                    // failure itself, so execution is simply skipped here.
                    JobActivity jobActivity = TakeActivity();

                    if (jobActivity != null)
                    {
                        // The capture context is keyed by the same job id, node id and embedded
                        // process count that identify the activity. The activity type is converted
                        // to the reporting enumeration before it is stored.
                        TaldeRoActivityContextBase ctx = new Common.CaptureContext.TaldeRoActivityContextBase
                        {
                            JobId = jobActivity.JobId,
                            NodeId = jobActivity.NodeId,
                            EmbeddedProcessCount = jobActivity.EmbeddedProcessCount,
                            ActivityType = Core.Capture.CaptureDsUtility.ConvertTaldeRoActivityTypeToReporting(jobActivity.ActivityType)
                        };
                        // The execution is registered with the current capture context before the
                        // timeout is set and before the executor runs, so everything the executor
                        // does happens inside that context.
                        CaptureContextData.Current.BeginActivityExecution(ctx);
                        //Set reporting system change mode to true
                        CaptureContextData.Current.ReportingSystemChangeMode = true;

                        //// For more info regarding timeout-handling check revision notes for CR60242
                        if (jobActivity.ExpectedDurationInSeconds != 0)
                        {
                            // Example: an ExpectedDurationInSeconds of 90 sets TimeoutTime to 90
                            // seconds from now. A value of 0 does not mean "no timeout"; it falls
                            // back to CoreWorkerActivityTimeoutIntervalInMinutes from the worker
                            // settings.
                            TimeoutTime = DateTime.Now.AddSeconds(jobActivity.ExpectedDurationInSeconds);
                        }
                        else
                        {
                            TimeoutTime = DateTime.Now.AddMinutes(CoreWorkerSettings.CoreWorkerActivityTimeoutIntervalInMinutes);
                        }

                        ////If modified please make necessary modifications in Cluster Aware Worker AutoActivity
                        Logger.LogMessage("Before execute activity for Job ID :: " + jobActivity.JobId + " Node ID :: " + jobActivity.NodeId.ToString() + " and EPC :: " + jobActivity.EmbeddedProcessCount.ToString(), LogCategory.Debug);
                        // The dispatch inside ExecuteActivity is chosen by
                        // autoActivityInfo.ActivityType, the type handed over in SetData, not by
                        // the type on the jobActivity returned from the service.
                        ExecuteActivity(jobActivity);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(true, ex);
            }
        }

        /// <summary>
        /// Updates thread with activity info
        /// </summary>
        /// <param name="data1">The info for the activity to do</param>
        /// <param name="data2">Not used in this case</param>
        /// <param name="currentWorkerTask">IWorkerTask whose tenant identity code will be set in tenantworkersettings tenantcode property.</param>
        public override void SetData(object data1, object data2, WorkerTask currentWorkerTask)
        {   
            // The thread is marked unavailable before its activity info, extra data and worker
            // task are replaced. Run reads all three, so SetData has to come before Run for every
            // dispatch.
            MakeThreadUnavailable();
            // data1 must be an AutoActivityInfo, or the cast throws InvalidCastException. A null
            // value is accepted and makes the next Run a no-op.
            autoActivityInfo = (AutoActivityInfo)data1;
            // The extra data is kept only so that PlaceThreadBackOnThreadPool can hand it back to
            // the pool with the activity info.
            threadData2 = data2;
            SystemWorkerTask = currentWorkerTask;
           
            //// FS2.0 - Set the tenant identity's code to the TenantCode property of TenantWorkerSettings.
            if (currentWorkerTask != null && currentWorkerTask.TenantIdentity != null)
            {
                // This sets the thread's own TenantCode property. Run applies the
                // TenantWorkerSettings values separately, on the thread that executes the
                // activity.
                TenantCode = currentWorkerTask.TenantIdentity.Code;
            }
        }

        /// <summary>
        /// Override thread's Identify() method to see if this thread matches the thread passed in.
        /// </summary>
        /// <param name="threadInfo">Auto Activity Info.</param>
        /// <returns>true of they match, false otherwise</returns>
        public override bool Identify(object threadInfo)
        {
            // Identify returns false unless both infos are present, the incoming info is
            // Automatic, this thread's activity type is in the list below, and job id, node id and
            // embedded process count all match.
            bool identified = false;

            if (threadInfo != null && autoActivityInfo != null)
            {
                AutoActivityInfo autoActivityInfoToIdentify = (AutoActivityInfo)threadInfo;

                string jobId = autoActivityInfo.JobActivityIdentity.JobId;

                string subJobId = autoActivityInfoToIdentify.JobActivityIdentity.JobId;

                bool isEarlyExecution = false;

                // Only an incoming info flagged Automatic can match. Even then, this thread's
                // current activity type must be one of the listed types. SleepActivity is not in
                // the list, so a thread holding a sleep activity is never identified.
                if (autoActivityInfoToIdentify.Automatic)
                {
                    if (autoActivityInfo.ActivityType == ActivityType.CreateNewJobActivity
                        || autoActivityInfo.ActivityType == ActivityType.ScriptActivity
                        || autoActivityInfo.ActivityType == ActivityType.DotNetActivity
                        || autoActivityInfo.ActivityType == ActivityType.WebServiceActivity
                        || autoActivityInfo.ActivityType == ActivityType.XmlActivity
                        || autoActivityInfo.ActivityType == ActivityType.CSharpActivity
                        || autoActivityInfo.ActivityType == ActivityType.VBNetActivity
                        || autoActivityInfo.ActivityType == ActivityType.DataAccessActivity
                        || autoActivityInfo.ActivityType == ActivityType.StraightThroughActivity
                        || autoActivityInfo.ActivityType == ActivityType.EmbeddedStraightThrough
                        || autoActivityInfo.ActivityType == ActivityType.JobOwnerActivity
                        || autoActivityInfo.ActivityType == ActivityType.JobVariableInfoActivity
                        || autoActivityInfo.ActivityType == ActivityType.ResourceInfoActivity
                        || autoActivityInfo.ActivityType == ActivityType.RunEmbeddedProcess)
                    {
                        isEarlyExecution = true;
                    }
                }

                // Example: this thread holds job "J1", node 5, EPC 0, of type DotNetActivity. An
                // automatic info for J1/5/0 is identified. J1/5/1, or a non-automatic J1/5/0, is
                // not. subJobId is simply the incoming info's JobId.
                if ((autoActivityInfo.JobActivityIdentity.EmbeddedProcessCount == autoActivityInfoToIdentify.JobActivityIdentity.EmbeddedProcessCount) && (autoActivityInfo.JobActivityIdentity.NodeId == autoActivityInfoToIdentify.JobActivityIdentity.NodeId) && (jobId == subJobId))
                {
                    if (isEarlyExecution)
                    {
                        identified = true;
                    }
                }
            }

            return identified;
        }

        /// <summary>
        /// perform complete activity task 
        /// </summary>                
        /// <param name="executeActivity">activity executor</param>
        /// <param name="jobActivity">activity</param>
        /// <param name="businessRuleLoggingData">business rule logging data</param>
        /// <param name="activityInfo">Auto Activity Info.</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public int PerformCompleteActivityTasks(ActivityExecutor executeActivity, JobActivity jobActivity, BusinessRuleLoggingData businessRuleLoggingData, AutoActivityInfo activityInfo = null)
        {
            // A cancelled thread returns 0 without sending completion, so the activity stays open
            // on the server side.
            if (GetCancelFlag())
            {
                return 0;
            }

            string loggingData = string.Empty;

            // Only for design-time type 101 is the business-rule logging data rebuilt from the
            // output variables, replacing the argument passed in. For every other type,
            // loggingData stays an empty string.
            if (jobActivity.DesignTimeType == 101)
            {
                businessRuleLoggingData = new ActivityExecutor().ProcessBusinessRuleOutputParameters(jobActivity.InputOutputVariables.OutputVariables);

                // The logging data is serialized only when rule logging is active, that is, when
                // the status is anything other than None. Otherwise the output carries an empty
                // logging string.
                if (businessRuleLoggingData != null && businessRuleLoggingData.LoggingStatus != RuleLoggingStatus.None)
                {
                    loggingData = CustomSerializer.SerializeBinary(businessRuleLoggingData, string.Empty, string.Empty);
                }
            }

            JobActivityOutput jobActivityOutput = new JobActivityOutput();
            jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
            jobActivityOutput.LoggingData = loggingData;
            // The conversion works on the same collection object the activity holds, because the
            // assignment above copies only the reference.
            executeActivity.Covert2DVariableValuesToJaggedArray(jobActivityOutput.OutputVariables);

            // The robot callback passes the AutoActivityInfo it cloned when the call started. The
            // synchronous path passes none and relies on the field, which still describes the
            // activity this run took.
            AutoActivityInfo temp1 = (activityInfo != null) ? activityInfo : autoActivityInfo;
            ExecuteCompleteActivityAction(CoreWorker.SystemSessionId, temp1.JobActivityIdentity, jobActivityOutput);
            
            // 1 is returned only after the completion call has returned. A completion failure
            // throws out of this method to the caller's catch block.
            return 1;
        }

        /// <summary>
        /// gets the sites name from the setting
        /// </summary>
        /// <param name="siteIdentity">Integration Site Identity</param>
        /// <returns>Name of the cluster</returns>
        private string GetClusterName(IntegrationSiteIdentity siteIdentity)
        {
            // Returns an empty string when the site has no setting named Cluster.
            string clusterName = string.Empty;
            using (CoreServiceChannelFactory<IIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                // This lookup is not wrapped in RetryHandler, unlike the completion calls, so a
                // communication failure propagates to the caller.
                var integrationSite = channelFactory.CreateChannel().GetIntegrationSite(CoreWorker.SystemSessionId, siteIdentity, false);
                foreach (var setting in integrationSite.IntegrationSiteSettings)
                {
                    // The setting name is compared case-insensitively, and the first match ends
                    // the scan.
                    if (setting.Name.Equals("Cluster", StringComparison.OrdinalIgnoreCase))
                    {
                        clusterName = setting.Value;
                        break;
                    }
                }
            }
            return clusterName;
        }

        /// <summary>
        /// Populate integration site identity from XML parameters
        /// </summary>
        /// <param name="parametersXml">Parameters XML</param>
        /// <returns>Integration site identity</returns>
        private IntegrationSiteIdentity PopulateIntegrationSiteIdentityFromParamtersXml(string parametersXml)
        {
            // A freshly built identity is filled in only from the members found below. Parts
            // missing from the XML keep their default values.
            IntegrationSiteIdentity siteIdentity = new IntegrationSiteIdentity();
            Core.Model.DotNet.parameters parameters = null;

            var serializer = new XmlSerializer(typeof(Core.Model.DotNet.parameters));

            using (var stringReader = new StringReader(parametersXml))
            {
                XmlTextReader xmlReader = new XmlTextReader(stringReader);
                // Setting XmlResolver to null stops the reader from resolving external resources,
                // such as DTDs or entities, that the parameters XML refers to.
                xmlReader.XmlResolver = null;
                parameters = (Core.Model.DotNet.parameters)serializer.Deserialize(xmlReader);
            }

            // Example: a param named robotSettings whose member IntegrationSiteIdentity holds
            // submember Name="X" and submember AddInId containing Id="Y" yields Name X and
            // AddInId.Id Y. Names are compared case-sensitively, and a repeated entry overwrites
            // the earlier one.
            Core.Model.DotNet.Parameter robotSettings = parameters.param.Find(x => x.Name == "robotSettings");
            if (robotSettings != null)
            {
                foreach (Member member in robotSettings.Member)
                {
                    if (member.Name == "IntegrationSiteIdentity")
                    {
                        foreach (Member siteMember in member.SubMember)
                        {
                            if (siteMember.Name == "Name")
                            {
                                siteIdentity.Name = siteMember.Value;
                            }
                            if (siteMember.Name == "AddInId")
                            {
                                foreach (Member addInIdMember in siteMember.SubMember)
                                {
                                    if (addInIdMember.Name == "Id")
                                    {
                                        siteIdentity.AddInId.Id = addInIdMember.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return siteIdentity;
        }

        /// <summary>
        /// executes a dotNet activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for testing")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ExecuteDotNet(JobActivity jobActivity)
        {
            // The state the robot callback needs is declared outside the try block so the
            // anonymous delegate below can capture it.
            string tenantIdentityCode; // FS2.0
            AutoActivityInfo clonedAutoActivityInfo;
            // The callback captures this variable itself, not a copy of its value. On the robot
            // path it is never reset to false, so failures reported through the callback count as
            // execution failures.
            bool executing = false;
            ActivityType activityType = ActivityType.DotNetActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();
            BusinessRuleLoggingData businessRuleLoggingData = null;
            DalsaTix.Core.Model.Integration.Kapow.KapowDelegates.RobotActivityHandler runRobotBackgroundCallback = null;
            try
            {
                if (jobActivity != null)
                {
                    // From here on, the type reported in errors is the activity's own type. The
                    // DotNetActivity default is used only when jobActivity is null.
                    activityType = jobActivity.ActivityType;
                    if (GetCancelFlag())
                    {
                        return 0;
                    }

                    executing = true;

                    // The rule logging data starts with a summary of this activity as its parent.
                    // Both ExecuteDotNet of the executor and PerformCompleteActivityTasks receive
                    // the same object.
                    businessRuleLoggingData = new BusinessRuleLoggingData();
                    businessRuleLoggingData.ParentBusinessRuleSummary = new LiveActivitySummary(jobActivity);

                    // Robot calls are detected by class and method name. For them, completion is
                    // deferred to a callback instead of following the executor call.
                    if (IsExecuteRobot3Call(jobActivity.DotNetActivity.ClassName, jobActivity.DotNetActivity.MethodName))
                    {
                        // The tenant code and a clone of the activity info are taken now because
                        // the callback fires after this method has returned, when SetData may have
                        // replaced autoActivityInfo and the tenant settings may belong to other
                        // work.
                        tenantIdentityCode = TenantWorkerSettings.TenantCode;
                        clonedAutoActivityInfo = autoActivityInfo.Clone();
                        // The delegate forwards the robot's outputs and error text to
                        // HandleRPAAsyncData. Three extra input variables follow: the first
                        // carries this delegate, and the controller and method-parameter entries
                        // carry null. They are added before AddAdditionalInputParameters, so they
                        // are part of the input collection the executor receives.
                        runRobotBackgroundCallback = delegate (object outputs, string errorMessage)
                    {
                        HandleRPAAsyncData(outputs, errorMessage, executing, executeActivity, jobActivity, businessRuleLoggingData, activityType, tenantIdentityCode, clonedAutoActivityInfo);
                    };

                        //ROBOTACTIVITY_HANDLER
                        jobActivity.InputOutputVariables.InputVariables.Add(new Variable
                        {
                            Identity = new VariableIdentity { Id = "%ROBOTACTIVITY_HANDLER%" },
                            VariableType = VariableType.RobotHandler,
                            Value = runRobotBackgroundCallback
                        });

                        //DOTNETCONTROLLER_HANDLER
                        jobActivity.InputOutputVariables.InputVariables.Add(new Variable
                        {
                            Identity = new VariableIdentity { Id = "%DOTNETCONTROLLER_HANDLER%" },
                            VariableType = VariableType.ControllerHandler,
                            Value = null
                        });

                        //METHOD_PARAMETERS
                        jobActivity.InputOutputVariables.InputVariables.Add(new Variable
                        {
                            Identity = new VariableIdentity { Id = "%METHOD_PARAMETERS%" },
                            VariableType = VariableType.MethodParameters,
                            Value = null
                        });
                    }

                    // Additional input parameters are added for every .NET activity, robot or not.
                    // They are built from the job id, activity id, embedded process count,
                    // parameter mapping XML, design-time type, logging data, case id and category
                    // id.
                    executeActivity.AddAdditionalInputParameters(jobActivity.JobId, jobActivity.DotNetActivity.Identity.Id, jobActivity.DotNetActivity.EmbeddedProcessCount, jobActivity.DotNetActivity.ParamsMappingXML, true, jobActivity.DesignTimeType, jobActivity.InputOutputVariables.InputVariables, businessRuleLoggingData, jobActivity.AssociatedCaseId, jobActivity.CategoryId);

                    // If the assembly's .NET version is known, execute through the .NET core executor
                    if (jobActivity.DotNetActivity.AssemblyDotNetVersion != null)
                    {
                        // Note that the argument order differs between the two executors:
                        // DotNetCoreExecutor takes the two flags before the output collection,
                        // while the registry path takes the output collection before the flags.
                        DotNetCoreExecutor dotNetCoreExecutor = new DotNetCoreExecutor();
                        dotNetCoreExecutor.ExecuteDotNet(jobActivity.InputOutputVariables.InputVariables, jobActivity.DotNetActivity, false, true, jobActivity.InputOutputVariables.OutputVariables);
                    }
                    else
                    {
                        // Execute .NET activity through the .NET registry.
                        executeActivity.ExecuteDotNet(jobActivity.InputOutputVariables.InputVariables, jobActivity.DotNetActivity, jobActivity.InputOutputVariables.OutputVariables, false, true);
                    }

                    // Only non-robot calls are completed here. A robot call leaves the activity
                    // open, returns 0, and is completed or failed by HandleRPAAsyncData when the
                    // callback fires.
                    if (!IsExecuteRobot3Call(jobActivity.DotNetActivity.ClassName, jobActivity.DotNetActivity.MethodName))
                    {
                        executing = false;
                        PerformCompleteActivityTasks(executeActivity, jobActivity, businessRuleLoggingData);
                    }
                }
            }
            catch (Exception ex)
            {
                // When RaiseException declines the exception, it is dropped and the method falls
                // through to return 0.
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    if (jobActivity != null)
                    {
                        // The failing method name and assembly id are passed along so that the
                        // error record names the .NET target that was called.
                        return ProcessException(ex, executing, jobActivity.DotNetActivity.MethodName, jobActivity.DotNetActivity.AssemblyId, activityType, string.Empty, string.Empty, jobActivity);
                    }
                    else
                    {
                        return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, null);
                    }
                }
            }

            // 0 covers success, cancellation and suppressed errors alike. Only a processed
            // exception returns the code produced by ProcessException.
            return 0;
        }

        /// <summary>
        /// execute complete action until success
        /// </summary>
        /// <param name="sessionID">session id</param>
        /// <param name="jobActivityIdentity">job activity identity</param>        
        /// <param name="jobActivityOutput">activity output</param>
        private void ExecuteCompleteActivityAction(string sessionID, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            // Completion goes through the SDK activity service rather than the core one. The core
            // identity and output are converted into the SDK model first.
            using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IActivityService> activityServiceSdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
            {
                Agility.Sdk.Model.Interfaces.Services.IActivityService activityServiceSdkClientProxy = activityServiceSdkChannelFactory.CreateChannel();

                var activityIdentity = new Agility.Sdk.Model.Activities.JobActivityIdentity();
                activityIdentity.ConvertFromCoreModel(jobActivityIdentity);
                var sdkJobActivityOutput = new Agility.Sdk.Model.Activities.JobActivityOutput();
                // The conversions run once, outside the retried call, so every retry sends the
                // same converted identity and output.
                sdkJobActivityOutput.ConvertFromCoreModel(jobActivityOutput);

                //// extending retry count
                RetryHandler.ExecuteAction(() => activityServiceSdkClientProxy.CompleteActivity(sessionID, activityIdentity, sdkJobActivityOutput), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
            }
        }

        /// <summary>
        /// executes a webservice activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Activities.ActivityExecutor", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ExecuteWebService(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.WebServiceActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();  //// ***
            try
            {
                if (jobActivity != null)
                {
                    activityType = jobActivity.ActivityType;
                    if (GetCancelFlag())
                    {
                        return 0;
                    }

                    executing = true;

                    // The expected duration is copied from the job activity onto the web service
                    // activity before the executor is called, so the executor reads it from the
                    // object it receives.
                    jobActivity.WebServiceActivity.ExpectedDurationInSeconds = jobActivity.ExpectedDurationInSeconds;
                    executeActivity.ExecuteWebService(jobActivity.InputOutputVariables.InputVariables, jobActivity.WebServiceActivity, jobActivity.InputOutputVariables.OutputVariables);

                    // From this point a failure counts as a completion failure rather than an
                    // execution failure, because executing is false.
                    executing = false;

                    // A cancellation that arrives during the call prevents the completion from
                    // being sent.
                    if (GetCancelFlag())
                    {
                        return 0;
                    }

                    JobActivityOutput jobActivityOutput = new JobActivityOutput();
                    jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                    executeActivity.Covert2DVariableValuesToJaggedArray(jobActivityOutput.OutputVariables);
                    // Like the .NET path, web service results are completed through
                    // ExecuteCompleteActivityAction and the SDK service. The script, XML and other
                    // executors call the core proxy directly with DataFormat.Xml.
                    ExecuteCompleteActivityAction(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput);
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    if (jobActivity != null)
                    {
                        // The web service method name and service name fill the method-name and
                        // assembly-id slots of the error record.
                        return ProcessException(ex, executing, jobActivity.WebServiceActivity.MethodName, jobActivity.WebServiceActivity.WebServiceName, activityType, string.Empty, string.Empty, jobActivity);
                    }
                    else
                    {
                        return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, null);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// executes a script activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Activities.ActivityExecutor", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Need code as is")]
        private int ExecuteScript(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.ScriptActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();  //// ***

            try
            {
                // The channel factory is opened before the null check and is disposed only after
                // the retried completion call has finished, since that call uses the proxy created
                // from it.
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        activityType = jobActivity.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        executing = true;

                        // The script runs with its language ProgId, its source, the preload
                        // data-exchange function and the activity's script preload, reading inputs
                        // and writing outputs in the activity's variable collections.
                        executeActivity.ExecuteScript(jobActivity.ScriptActivity.ScriptingLanguage.ProgId, jobActivity.ScriptActivity.Script, jobActivity.ScriptActivity.PreloadRunDataExchangeFunction, jobActivity.ScriptPreload, jobActivity.InputOutputVariables.InputVariables, jobActivity.InputOutputVariables.OutputVariables);

                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        executeActivity.Covert2DVariableValuesToJaggedArray(jobActivityOutput.OutputVariables);
                        // If RetryHandler gives up and throws, the catch block sees executing as
                        // false, so the error is processed as a completion failure.
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    // Script failures carry empty method and assembly names; only the activity
                    // type and the activity itself identify them.
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }


        /// <summary>
        /// executes a script activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <param name="scriptType">Type of script.</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Usage", "CA1801:Parameter not used", Justification = "Need code as is")]
        private int ExecuteNetScript(JobActivity jobActivity, short scriptType)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.CSharpActivity;

            // scriptType 0 selects C#, and any other value selects VB.NET. ExecuteActivity passes
            // 0 for CSharpActivity and 1 for VBNetActivity.
            if (scriptType == 0)
            {
                activityType = ActivityType.CSharpActivity;
            }
            else
            {
                activityType = ActivityType.VBNetActivity;
            }

            ActivityExecutor executeActivity = new ActivityExecutor();

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        // Once an activity is present, its own type replaces the type derived from
                        // scriptType for error reporting.
                        activityType = jobActivity.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        executing = true;

                        // The same scriptType test picks which script definition on the activity
                        // is executed, either the C# one or the VB.NET one.
                        if (scriptType == 0)
                        {
                            executeActivity.ExecuteNetScript(jobActivity.InputOutputVariables.InputVariables, jobActivity.CSharpScriptActivity, jobActivity.InputOutputVariables.OutputVariables);
                        }
                        else
                        {
                            executeActivity.ExecuteNetScript(jobActivity.InputOutputVariables.InputVariables, jobActivity.VBDotNetScriptActivity, jobActivity.InputOutputVariables.OutputVariables);
                        }

                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        executeActivity.Covert2DVariableValuesToJaggedArray(jobActivityOutput.OutputVariables);
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }


        /// <summary>
        /// executes a create new job activity synchronously
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Activities.ActivityExecutor", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Need code as is")]
        private int ExecuteCreateNewJob(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.CreateNewJobActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();  //// ***

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        activityType = jobActivity.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }
                        // New jobs are always created with isAutomatic false on this path.
                        bool isAutomatic = false;
                        // Example: for identity job "J1", if the job service reports sub job "S4",
                        // the new job's VariableOwnerId becomes S4. With no sub job, it stays J1.
                        string jobId = autoActivityInfo.JobActivityIdentity.JobId;
                        string subJobId = string.Empty;
                        Job job = new Job();
                        using (CoreServiceChannelFactory<IJobService> jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            IJobService jobProxy = jobServiceChannelFactory.CreateChannel();
                            JobIdentity identity = new JobIdentity();
                            identity.Id = autoActivityInfo.JobActivityIdentity.JobId;
                            identity.EmbeddedProcessCount = autoActivityInfo.JobActivityIdentity.EmbeddedProcessCount;
                            JobIdentity identity2 = jobProxy.GetSubJobId(CoreWorker.SystemSessionId, identity);
                            if (!string.IsNullOrEmpty(identity2.SubJobId))
                            {
                                subJobId = identity2.SubJobId;
                                if (!string.IsNullOrEmpty(subJobId))
                                {
                                    jobId = subJobId;
                                }
                            }
                            // Example: when JobId "J7" has AssociatedCaseId "C3", the case id
                            // becomes C3. When AssociatedCaseId equals "J7", the job is its own
                            // case and the new Job keeps its default case id.
                            job.AssociatedCaseJob.CaseId = jobActivity.JobId != jobActivity.AssociatedCaseId ? jobActivity.AssociatedCaseId : job.AssociatedCaseJob.CaseId;
                            // Only for CreateNewCase, and only when no case id was set above, is
                            // the whole AssociatedCaseJob replaced by the one the job service
                            // looks up for this job.
                            if (jobActivity.CreateNewJobActivity != null && jobActivity.CreateNewJobActivity.CreateJobType == CreateJobType.CreateNewCase)
                            {
                                if (string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
                                {
                                    job.AssociatedCaseJob = jobProxy.GetCaseIdForJob(CoreWorker.SystemSessionId, identity);
                                }
                            }
                            // The identity and embedded process count come from the request
                            // identity built above. The process identity is copied field by field
                            // from the activity's process.
                            job.JobIdentity.Id = identity.Id;
                            job.JobIdentity.SubJobId = identity.SubJobId;
                            job.VariableOwnerId = jobId;
                            job.EmbeddedProcessCount = identity.EmbeddedProcessCount;
                            job.ProcessIdentity = new ProcessIdentity() { Id = jobActivity.Process.Id, Version = jobActivity.Process.Version, Name = jobActivity.Process.Name };
                        }

                        // executing turns true only after the job service lookups, so a failure in
                        // GetSubJobId or GetCaseIdForJob is processed as a non-execution failure.
                        executing = true;

                        // creating new jobs synchronously
                        executeActivity.ExecuteCNJ(job, jobActivity.InputOutputVariables.InputVariables, jobActivity.CreateNewJobActivity, jobActivity.InputOutputVariables.OutputVariables, isAutomatic, DataFormat.Xml, jobActivity.Process);
                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        // Output variables are sent as they are; unlike the script, DAS and web
                        // service paths, no two-dimensional value conversion runs here.
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// executes a Xml activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Activities.ActivityExecutor", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ExecuteXML(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.XmlActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();  //// ***

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        activityType = jobActivity.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        executing = true;

                        string associatedCaseSubJobId = string.Empty;
                        // Example: JobId "J1" with VariableOwnerId "S2" passes S2 as the
                        // associated case sub job id. When both are "J1", an empty string is
                        // passed.
                        if (jobActivity.JobId != jobActivity.VariableOwnerId)
                        {
                            associatedCaseSubJobId = jobActivity.VariableOwnerId;
                        }

                        // The case id handed to the XML executor comes from the XmlActivity
                        // definition, not from the job activity's own AssociatedCaseId.
                        executeActivity.ExecuteXmlActivity(jobActivity.InputOutputVariables.InputVariables, jobActivity.XmlActivity, jobActivity.JobId, jobActivity.XmlActivity.AssociatedCaseId, associatedCaseSubJobId, jobActivity.InputOutputVariables.OutputVariables);

                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        // XML outputs are completed without the two-dimensional value conversion
                        // that the script and DAS paths apply.
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// executes a DAS sessionless activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ExecuteDAS(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.DataAccessActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();  //// ***

            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        activityType = jobActivity.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        executing = true;

                        // The data access executor reads the input variables and writes results
                        // into the activity's output collection, which is then sent below.
                        executeActivity.ExecuteDataAccessActivity(jobActivity.InputOutputVariables.InputVariables, jobActivity.DataAccessActivity, jobActivity.InputOutputVariables.OutputVariables);

                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        // Two-dimensional values in the output are converted to jagged arrays
                        // before the completion call, as on the script path.
                        executeActivity.Covert2DVariableValuesToJaggedArray(jobActivityOutput.OutputVariables);
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// executes a synhronous embedded activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Activities.ActivityExecutor", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Need code as is")]
        private int ExecuteSynch(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.StraightThroughActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();
           
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        activityType = jobActivity.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        // No executor runs between the two cancel checks. The activity is
                        // completed with the output variables it arrived with, so executing stays
                        // false and any error is processed as a completion failure.
                        executing = false;


                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        // StraightThroughActivity and EmbeddedStraightThrough both end up here,
                        // and both are completed the same way.
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// execute sleep activity
        /// </summary>
        /// <param name="jobActivity">job activity</param>
        /// <returns>result</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private async Task<int> ExecuteSleep(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.SleepActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();
            // The clone is declared outside the try block so the catch block can pass it to
            // ProcessException. It is null when the failure happens before cloning.
            JobActivity jobActivityCloned = null;
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        // Both the activity and its identity are cloned before the await. The
                        // completion then uses values fixed at the start and does not read
                        // autoActivityInfo, which SetData may replace while the sleep is pending.
                        jobActivityCloned = jobActivity.Clone();
                        JobActivityIdentity jobActivityIdentity = autoActivityInfo.JobActivityIdentity.Clone();

                        activityType = jobActivityCloned.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        executing = true;

                        ////Execute await
                        string sessionId = CoreWorker.SystemSessionId;

                        ////Need to reset the tenant details to send the COmplete Activity call. 
                        string tenantCode = string.Empty;
                        string environmentName = string.Empty;
                        // The session id, tenant code and environment name are captured before the
                        // await, for use by the completion call after the sleep.
                        if (SystemWorkerTask != null && SystemWorkerTask.TenantIdentity != null)
                        {
                            tenantCode = SystemWorkerTask.TenantIdentity.Code;
                            environmentName = SystemWorkerTask.EnvironmentName;
                        }

                        // The rest of the method runs as a continuation once the sleep task
                        // finishes, possibly on another thread. That is why the tenant details are
                        // re-applied from the captured locals rather than relied on.
                        await executeActivity.ExecuteAsyncSleepActivity(jobActivityCloned.SleepPeriodInSeconds);

                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        ////Restore the tenant details to send the COmplete Activity call. 
                        if (!string.IsNullOrEmpty(tenantCode))
                        {
                            // The tenant settings are re-applied only when a tenant code was
                            // captured. Otherwise the completion runs under whatever settings the
                            // continuation's thread holds.
                            TenantWorkerSettings.TenantCode = tenantCode;
                            TenantWorkerSettings.EnvironmentName = environmentName;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        // A sleep produces no outputs, so completion is sent with a new, empty
                        // variable collection.
                        jobActivityOutput.OutputVariables = new VariableCollection();
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(sessionId, jobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    // The cloned activity is passed, so the error refers to the state taken before
                    // the sleep.
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivityCloned);
                }
            }

            return 0;
        }

        /// <summary>
        /// executes job owner activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ExecuteJobOwner(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.JobOwnerActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    // A missing owner definition skips both execution and completion and returns
                    // 0. There is no cancel check before execution on this path, only after it.
                    if (jobActivity != null && jobActivity.JobOwnerActivity != null)
                    {
                        activityType = jobActivity.ActivityType;

                        executing = true;
                        // The owner is applied through the executor using the system session, the
                        // job id and the owner resource id; no variables are involved.
                        executeActivity.ExecuteJobOwnerActivity(CoreWorker.SystemSessionId, jobActivity.JobId, jobActivity.JobOwnerActivity.OwnerResource.Id);
                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// executes job variable activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Activities.ActivityExecutor", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Need code as is")]
        private int ExecuteGetJobVariableActivity(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.JobVariableInfoActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        activityType = jobActivity.ActivityType;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        executing = true;

                        // The mapping collection is first turned into a JobVariableInfoActivity.
                        // This calls the process service, so its failures are processed as
                        // execution failures because executing is already true.
                        JobVariableInfoActivity jobVariableInfoActivity = ConvertJobVariableMappingCollectionToJobVariableInfoActivity(jobActivity.JobVariableActivity, jobActivity.Process, jobActivity.InputOutputVariables.InputVariables);
                        executeActivity.ExecuteJobVariableInfoActivity(jobActivity.InputOutputVariables.InputVariables, jobVariableInfoActivity, jobActivity.InputOutputVariables.OutputVariables, jobActivity.JobId, CoreWorker.SystemSessionId);

                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// convert jobvariable mapping collection
        /// </summary>
        /// <param name="jobVariableActivity">jobVariableActivity</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <param name="inputVariables">inputVariables</param>
        /// <returns>result</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private JobVariableInfoActivity ConvertJobVariableMappingCollectionToJobVariableInfoActivity(JobVariableMappingCollection jobVariableActivity, ProcessIdentity processIdentity, VariableCollection inputVariables)
        {
            ProcessSummary processSummary = null;
            using (CoreServiceChannelFactory<IProcessService> processServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService proxy = processServiceCoreChannelFactory.CreateChannel();

                // Example: if the first mapping has MapId "P9", the summary for process P9 is
                // fetched instead of the activity's own process. An empty or missing first MapId
                // keeps the process identity passed in.
                if (jobVariableActivity != null && jobVariableActivity.Count > 0 && !string.IsNullOrEmpty(jobVariableActivity[0].MapId))
                {
                    processIdentity = new ProcessIdentity();
                    processIdentity.Id = jobVariableActivity[0].MapId;
                }
                // processSummary is assigned inside the retried lambda, so it holds the result of
                // the call that succeeded.
                RetryHandler.ExecuteAction(() => processSummary = proxy.GetProcessSummary(CoreWorker.SystemSessionId, processIdentity), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
            }

            JobVariableInfoActivity jobVariableInfoActivity = new JobVariableInfoActivity(processSummary);
            // The activity's process is the fetched summary's identity, which may be the mapped
            // process chosen above rather than the job's own process.
            jobVariableInfoActivity.JobVariableProcess = processSummary.Identity;
            if (jobVariableActivity != null && jobVariableActivity.Count > 0)
            {
                foreach (JobVariableMapping jv in jobVariableActivity)
                {
                    VariableMapping vMapping = new VariableMapping();
                    vMapping.SourceVariable = jv.SourceVariable;
                    vMapping.TargetVariable = jv.TargetVariable;
                    // Every mapping whose direction is not Input, including output and
                    // input/output mappings, goes to OutputMappingVariables. Only pure Input
                    // mappings go to InputMappedVariables.
                    if (jv.InputOutputType != VariableInputOutput.Input)
                    {
                        jobVariableInfoActivity.OutputMappingVariables.Add(vMapping);
                    }
                    else
                    {
                        jobVariableInfoActivity.InputMappedVariables.Add(vMapping);
                    }
                }
            }

            // Only the identity of the first input variable is copied, as the JobIdVariable; its
            // value is not copied. An empty input collection leaves JobIdVariable unset.
            if (inputVariables != null && inputVariables.Count > 0)
            {
                jobVariableInfoActivity.JobIdVariable = new Variable();
                jobVariableInfoActivity.JobIdVariable.Identity = inputVariables[0].Identity;
            }

            return jobVariableInfoActivity;
        }

        /// <summary>
        /// executes resource info activity
        /// </summary>
        /// <param name="jobActivity">activity to execute</param>
        /// <returns>return value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:Varaible not used", Justification = "Need code as is")]
        [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception", Justification = "Need code as is")]
        private int ExecuteGetResInfoActivity(JobActivity jobActivity)
        {
            bool executing = false;
            ActivityType activityType = ActivityType.ResourceInfoActivity;
            ActivityExecutor executeActivity = new ActivityExecutor();
            try
            {
                using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    IActivityService proxy = activityServiceCoreChannelFactory.CreateChannel();

                    if (jobActivity != null)
                    {
                        activityType = jobActivity.ActivityType;
                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        executing = true;

                        // The resource info executor receives the input variables, the resource
                        // info definition, the output collection and the job id.
                        executeActivity.ExecuteResourceInfoActivity(jobActivity.InputOutputVariables.InputVariables, jobActivity.ResourceInfoActivity, jobActivity.InputOutputVariables.OutputVariables, jobActivity.JobId);

                        executing = false;

                        if (GetCancelFlag())
                        {
                            return 0;
                        }

                        JobActivityOutput jobActivityOutput = new JobActivityOutput();
                        jobActivityOutput.OutputVariables = jobActivity.InputOutputVariables.OutputVariables;
                        // Resource info results are completed without the two-dimensional value
                        // conversion, as on the XML path.
                        RetryHandler.ExecuteAction(() => proxy.CompleteActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, jobActivityOutput, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ActivityExceptionProcessor.RaiseException(ex, executing))
                {
                    return ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, jobActivity);
                }
            }

            return 0;
        }

        /// <summary>
        /// uses the fff and put the thread back in the pool and blocks in wait queue
        /// </summary>
        /// <param name="autoActivitiesThreadPoolMgr">auto activities</param>
        /// <param name="threadPoolId">thread pool id</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:Parameter not used", Justification = "Need code as is")]
        private void PlaceThreadBackOnThreadPool(ThreadPoolManager<AutoActivityThread> autoActivitiesThreadPoolMgr, short threadPoolId)
        {
            // The stored activity info, extra data, worker task, priority and pool id are handed
            // back to the pool manager in one call. Its boolean result drives the check below.
            bool identificationSuccessful = autoActivitiesThreadPoolMgr.AddEntryToThreadPool(autoActivityInfo, threadData2, SystemWorkerTask, Priority, threadPoolId);

            // The non-short-circuit & evaluates both sides, and the add has already run on the
            // line above. Outside integration server mode, a true result (an invalid pool id) is reported as an
            // invalid pool error.
            if (!ApplicationSettings.IntegrationServerMode & identificationSuccessful)
            {
                // The error arguments are the pool id, job id, node id and embedded process count,
                // each formatted with the invariant culture.
                UserException ex = (UserException)ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.InvalidAutoActivityThreadPool, null, threadPoolId.ToString(CultureInfo.InvariantCulture), autoActivityInfo.JobActivityIdentity.JobId.ToString(CultureInfo.InvariantCulture), autoActivityInfo.JobActivityIdentity.NodeId.ToString(CultureInfo.InvariantCulture), autoActivityInfo.JobActivityIdentity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture));
                ExceptionHandler.ProcessException(true, ex);
            }
        }

        /// <summary>
        /// checks if there are required resources to run this activity
        /// </summary>
        /// <param name="data">the data</param>
        /// <returns>true if there are required resources, false otherwise</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:Parameter not used", Justification = "Need code as is")]
        private bool RequiredResourceUnavailable(object data)
        {
            return false;
        }

        /// <summary>
        /// it probes the exception raised and message it
        /// </summary>
        /// <param name="exception">exception</param>
        /// <param name="executing">true if execution failed false if completion failed</param>
        /// <param name="methodName">method name, valid only if exception was on execute phase of dotnet activity, else empty string</param>
        /// <param name="assemblyId">assemblyId, valid only if exception was on execute phase of dotnet activity, else empty string</param>
        /// <param name="activityType">activity type</param>
        /// <param name="processName">process name, valid only if exception from within a process, else empty string</param>
        /// <param name="activityName">activity name, valid only if exception from within a process, else empty string</param>        
        /// <param name="jobActivity">activity</param>
        /// <param name="currentAutoActivityInfo">Auto Activity Info.</param>
        /// <returns>0 continue, 1 break inner loop, 2 break outer loop and raise exception</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "to porcess exception")]
        private int ProcessException(Exception exception, bool executing, string methodName, string assemblyId, ActivityType activityType, string processName, string activityName, JobActivity jobActivity, AutoActivityInfo currentAutoActivityInfo = null)
        {
            // Exceptions that carry the cancel error code are dropped with 0, so cancellation
            // never records error info.
            if (ShouldProcessException(exception) == false)
            {
                return 0;
            }

            // Custom data is pulled from the exception once and attached to the processor input.
            object customData = ExceptionHandler.GetCustomData(exception);

            // The robot callback passes its cloned info. Every other caller relies on the field. A
            // missing identity is replaced by an empty one, so the input is always built.
            AutoActivityInfo temp1 = currentAutoActivityInfo == null ? autoActivityInfo : currentAutoActivityInfo;
            JobActivityIdentity jobActivityIdentity = temp1.JobActivityIdentity == null ? new JobActivityIdentity() : temp1.JobActivityIdentity;

            ActivityExceptionInput activityExceptionInput = new ActivityExceptionInput(exception, executing, methodName, assemblyId, activityType, processName, activityName, jobActivity, jobActivityIdentity) { CustomData = customData };

            //// checking for cancel flag before calling another WCF service 
            if (GetCancelFlag())
            {
                return 0;
            }

            // Error info is recorded first, and only then does the processor decide the outcome. A
            // cancellation between the two stops the second step.
            ActivityExceptionProcessor.SetErrorInfo(activityExceptionInput);

            //// checking for cancel flag before calling another WCF service 
            if (GetCancelFlag())
            {
                return 0;
            }

            // The processor's 0, 1 or 2 result is returned to the executor method. ExecuteActivity
            // discards the executors' return values.
            return ActivityExceptionProcessor.ProcessException(activityExceptionInput);
        }

        /// <summary>
        /// execute on activity
        /// </summary>
        /// <param name="jobActivity">job activity to be executed</param>
        private void ExecuteActivity(JobActivity jobActivity)
        {
            // Each case calls one executor. Invalid types are reported as errors, and the
            // remaining types are taken but neither executed nor completed here.
            switch (autoActivityInfo.ActivityType)
            {
                case ActivityType.CreateNewJobActivity:
                    ExecuteCreateNewJob(jobActivity);
                    break;
                case ActivityType.ScriptActivity:
                    ExecuteScript(jobActivity);
                    break;
                case ActivityType.DotNetActivity:
                    ExecuteDotNet(jobActivity);
                    break;
                case ActivityType.WebServiceActivity:
                    ExecuteWebService(jobActivity);
                    break;
                case ActivityType.XmlActivity:
                    ExecuteXML(jobActivity);
                    break;
                case ActivityType.CSharpActivity:
                    // The script kind is passed as a number: 0 for C# and 1 for VB.NET.
                    ExecuteNetScript(jobActivity, 0);
                    break;
                case ActivityType.VBNetActivity:
                    ExecuteNetScript(jobActivity, 1);
                    break;
                case ActivityType.DataAccessActivity:
                    ExecuteDAS(jobActivity);
                    break;
                case ActivityType.StraightThroughActivity:
                    // Both straight-through kinds share ExecuteSynch, which only completes the
                    // activity.
                    ExecuteSynch(jobActivity);
                    break;
                case ActivityType.EmbeddedStraightThrough:
                    ExecuteSynch(jobActivity);
                    break;
                case ActivityType.SleepActivity:
                    // ExecuteSleep returns a Task that is not awaited here. The switch returns
                    // once the sleep starts, and completion is sent later from the continuation.
                    ExecuteSleep(jobActivity);
                    break;
                case ActivityType.JobOwnerActivity:
                    ExecuteJobOwner(jobActivity);
                    break;
                case ActivityType.JobVariableInfoActivity:
                    ExecuteGetJobVariableActivity(jobActivity);
                    break;
                case ActivityType.ResourceInfoActivity:
                    ExecuteGetResInfoActivity(jobActivity);
                    break;
                case ActivityType.OrdinaryActivity:
                    // An ordinary activity cannot run on an auto activity thread. It is reported
                    // as an InvalidAutoActivityType user exception with executing set to true.
                    ProcessException(ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.InvalidAutoActivityType, null, autoActivityInfo.ActivityType), true, string.Empty, string.Empty, autoActivityInfo.ActivityType, string.Empty, string.Empty, jobActivity);
                    break;
                case ActivityType.Artificial:
                    // Artificial activities get the same invalid-type error as ordinary ones.
                    ProcessException(ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.InvalidAutoActivityType, null, autoActivityInfo.ActivityType), true, string.Empty, string.Empty, autoActivityInfo.ActivityType, string.Empty, string.Empty, jobActivity);
                    break;
                // Bridge, SwitchBlock, DataMatch, RunEmbeddedProcess, WorkType and any unlisted
                // type fall through with no action. The activity taken by Run is left uncompleted
                // by this class.
                case ActivityType.Bridge:
                    break;
                case ActivityType.SwitchBlock:
                    break;
                case ActivityType.DataMatch:
                    break;
                case ActivityType.RunEmbeddedProcess:
                    break;
                case ActivityType.WorkType:
                default:
                    break;
            }
        }

        /// <summary>
        /// takes activity from the database
        /// </summary>
        /// <returns>the activity to work on, null if no activity</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "takeactivity should not fail, the thread should keep running")]
        private JobActivity TakeActivity()
        {
            // The local starts as a non-null placeholder and is replaced by the service result.
            // The catch block sets it to null.
            JobActivity jobActivity = new JobActivity();
            try
            {
                // never used pool id -1 since there is a policy having thread count for -1 as 0 (zero)

                if (!ApplicationSettings.IntegrationServerMode && !ApplicationSettings.IsMultitenantDeployment)
                {
                    // In the standard deployment, that is, neither integration server mode nor
                    // multitenant, a pool id of -1 becomes 0. The change is made on the shared
                    // info object, so it persists for later uses such as returning the thread to
                    // the pool.
                    if (autoActivityInfo.PoolId == -1)
                    {
                        autoActivityInfo.PoolId = 0;
                    }
                }

                // DotNet and WebService activities are taken through the SDK activity service.
                // Every other type uses TakePendingActivity on the core service with
                // DataFormat.Xml.
                if (autoActivityInfo.ActivityType == ActivityType.DotNetActivity || autoActivityInfo.ActivityType == ActivityType.WebServiceActivity)
                {
                    using (Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IActivityService> activityServiceSdkChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
                    {
                        Agility.Sdk.Model.Interfaces.Services.IActivityService activityServiceSdkClientProxy = activityServiceSdkChannelFactory.CreateChannel();

                        // The whole take, including the identity conversion and the conversion
                        // back to the core model, sits inside the retried lambda, so each retry
                        // repeats all three steps.
                        RetryHandler.ExecuteAction(
                            () =>
                            {
                                Agility.Sdk.Model.Activities.JobActivityIdentity sdkJobActivityIdentity = new Agility.Sdk.Model.Activities.JobActivityIdentity();
                                Agility.Sdk.Model.Activities.JobActivity sdkJobActivity = new Agility.Sdk.Model.Activities.JobActivity();
                                sdkJobActivityIdentity.ConvertFromCoreModel(autoActivityInfo.JobActivityIdentity);
                                sdkJobActivity = activityServiceSdkClientProxy.TakeActivity(CoreWorker.SystemSessionId, sdkJobActivityIdentity);
                                jobActivity = sdkJobActivity.ConvertToCoreModel();
                            },
                            RetryType.InfiniteCommunicationException,
                            ApplicationSettings.WcfServiceRetryCount);
                        // Only on the SDK path are dynamic complex values in both input and output
                        // collections converted to arrays, using DataFormat.Xml, before the
                        // activity is returned.
                        VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobActivity.InputOutputVariables.InputVariables, DataFormat.Xml);
                        VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobActivity.InputOutputVariables.OutputVariables, DataFormat.Xml);
                    }
                }
                else
                {
                    using (CoreServiceChannelFactory<IActivityService> activityServiceCoreChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                    {
                        IActivityService activityServiceCoreClientProxy = activityServiceCoreChannelFactory.CreateChannel();

                        RetryHandler.ExecuteAction(() => jobActivity = activityServiceCoreClientProxy.TakePendingActivity(CoreWorker.SystemSessionId, autoActivityInfo.JobActivityIdentity, DataFormat.Xml), RetryType.InfiniteCommunicationException, ApplicationSettings.WcfServiceRetryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                // Null tells Run to skip execution. The exception is judged with executing false
                // because nothing had run yet.
                jobActivity = null;
                if (ActivityExceptionProcessor.RaiseException(ex, false))
                {
                    // No activity exists at this point, so the error is recorded with a null
                    // activity and the type from the stored info.
                    ProcessException(ex, false, string.Empty, string.Empty, autoActivityInfo.ActivityType, string.Empty, string.Empty, null);
                }
            }

            return jobActivity;
        }


        /// <summary>
        /// Skips to raise error for cancel operation because -2147198629 error code i.e. EnterpriseWorkflowCancel got thrown from Job Thread
        /// </summary>
        /// <param name="ex">Indicate exception object</param>
        /// <returns>True in case of other then EnterpriseWorkflowCancel exception</returns>
        private bool ShouldProcessException(Exception ex)
        {
            // The error code is cast to int and compared with the cancel code named in the
            // summary. Every other code, including a default code, is processed.
            if ((int)ExceptionHandler.GetErrorCode(ex) != -2147198629)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a robot call. The class name must contain a fixed robot class
        /// namespace as a substring, and the method name must equal ExecuteRobot3 exactly and
        /// case-sensitively. A null class name returns false.
        /// </summary>
        private bool IsExecuteRobot3Call(string className, string methodName)
        {
            if (className != null && className.Contains("DalsaTix.Integration.Zenderex.Robot") && methodName == "ExecuteRobot3")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs when the robot callback fires, after ExecuteDotNet has returned. It relies only on
        /// its arguments and never reads autoActivityInfo.
        /// </summary>
        private void HandleRPAAsyncData(object outputs, string errorMessage, bool executing, ActivityExecutor executeActivity, JobActivity jobActivity, BusinessRuleLoggingData businessRuleLoggingData, ActivityType activityType, string tenantCode, AutoActivityInfo currentAutoActivityInfo)
        {
            try
            {
                // Only the tenant code captured at call time is restored, and only when it is
                // non-empty. The callback is invoked outside Run's own tenant setup.
                if (!string.IsNullOrEmpty(tenantCode))
                {
                    TenantWorkerSettings.TenantCode = tenantCode;
                }

                // A non-empty error message becomes a RobotError user exception, and any outputs
                // are ignored. Completion is sent only when there is no error text.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    UserException ex = new UserException(DalsaTix.Common.ErrorHandling.ErrorCode.RobotError, errorMessage, null);
                    ProcessException(ex, executing, jobActivity.DotNetActivity.MethodName, jobActivity.DotNetActivity.AssemblyId, activityType,
                        string.Empty, string.Empty, jobActivity, currentAutoActivityInfo);
                }
                else
                {
                    // The robot's outputs are written into the activity's output variables. The
                    // completion then uses the cloned info, so it targets the activity that
                    // started the robot even if the thread has since moved on.
                    jobActivity.InputOutputVariables.OutputVariables.PopulateVariables(outputs);
                    PerformCompleteActivityTasks(executeActivity, jobActivity, businessRuleLoggingData, currentAutoActivityInfo);
                }
            }
            catch (Exception ex)
            {
                // Token-expired and connection errors are recognised by comparing the whole
                // exception message with the strings from ErrorStrings. A message worded
                // differently goes to the general branch below.
                if (ex != null && (ex.Message == ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.TokenExpired)
                    || ex.Message == ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ConnectionError)))
                {
                    // token expired and connection errors are not processed here
                }
                else
                {
                    // As in the executors, RaiseException decides whether the error is recorded.
                    // The cloned info is passed so that the error is attached to the robot's own
                    // activity.
                    if (ActivityExceptionProcessor.RaiseException(ex, executing))
                    {
                        if (jobActivity != null)
                        {
                            ProcessException(ex, executing,
                                jobActivity.DotNetActivity.MethodName, jobActivity.DotNetActivity.AssemblyId,
                                activityType, string.Empty, string.Empty, jobActivity, currentAutoActivityInfo);
                        }
                        else
                        {
                            ProcessException(ex, executing, string.Empty, string.Empty, activityType, string.Empty, string.Empty, null, currentAutoActivityInfo);
                        }
                    }
                }
            }
        }
    }
}
