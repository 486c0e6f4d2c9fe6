using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using System.Web.Configuration;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Reports;
using DalsaTix.Core.WorkQueue;
using DalsaTix.Core.Simulation;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// This Class implements services of simulation
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ported class")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "WinAPI constants.")]
    public class SimulationService : DefaultServiceBehavior, ISimulationService
    {
        #region ISimulationService Member

        /// <summary>
        /// Simulation only method
        /// Creates the initial node workload for given username and process id.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="businessProcessId">The business process identifier.</param>
        /// <param name="version">The version of the process.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="simulationId">Simulation id for which this workload is being created.</param>
        /// <param name="delegationsFromSimulation">Temporarily used for delegating job activities without 
        /// creating delegations with identities in site database.</param>
        /// <param name="simulationTime">Time at which job creation is simulated.</param>
        /// <param name="jobId">ref parameter of JobId</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ported class")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "WinAPI constants.")]
        public void SimCreateInitialNodeWorkload(string sessionId, string businessProcessId, double version, short nodeId, string simulationId, SimDelegationCollection delegationsFromSimulation, DateTime simulationTime, ref string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessProcessId", businessProcessId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateForNotNull("delegationsFromSimulation", delegationsFromSimulation);

            try
            {
                string resourceId = GlobalSettings.SystemSessionId;
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                bool archiveFinishedJob = false;

                Job job = null;
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = businessProcessId;
                processIdentity.Version = version;

                // Not paired with constrained resources
                RetryHandler.ExecuteAction(
                () =>
                {
                    JobWriter writer = new JobWriter();
                    ProcessSummary summary = new ProcessSummary()
                                {
                                    ProcessType = ProcessType.Static,
                                    ArchiveFinishedJob = 0,
                                    ExpectedDuration = new Duration(0)
                                };
                    ProcessData data = new ProcessData()
                                {
                                    ArchiveFinishedJobs = archiveFinishedJob,
                                    ExpectedDuration = new Duration(0)
                                };

                    // The map's details (its identity, type and RAG thresholds), as JobService and SimulationHelper read them
                    // before a job is made; an unknown map is refused (ProcessNotFound).
                    new ProcessReader().GetProcessDetails(processIdentity, summary, data, new MilestoneSummary());
                    job = writer.CreateJob(
                            new CreateJobInput(
                                processIdentity,
                                new ProcessInitialization(),
                                Core.Model.Enumerations.DataFormat.Application,
                                new ResourceIdentity { Id = resourceId })
                                {
                                    CaseJobIdentity = new CaseIdentity { CaseId = null, CaseReference = null },
                                    MilestoneSummary = new MilestoneSummary(),
                                    SimulationId = simulationId,
                                    EvaluationType = JobEvaluationType.NoEvaluation // restarted at the node below, not evaluated from the start
                                },
                              summary,
                              data);
                },
             RetryType.Database,
             ApplicationSettings.DatabaseRetryCount);

                jobId = job.JobIdentity.Id;
                if (job.ArchiveFinishedJob != default(short))
                {
                    archiveFinishedJob = true;
                }

                JobProcessor jobProcessor = new JobProcessor();

                LiveActivityCollection liveActivities = null;

                ProcessSummary processSummary = new ProcessSummary(job.ProcessIdentity);
                SkinIdentity jobSkin = null;
                if (!string.IsNullOrEmpty(job.SkinId))
                {
                    jobSkin = new SkinIdentity { Id = job.SkinId };
                }

                NodeReader nodeReader = new NodeReader();
                NodeSummary nodeSummary = nodeReader.GetNodeSummary(processIdentity, nodeId);
                Node restartNode = Model.Factories.NodeFactory.CreateNode(nodeSummary.Identity.NodeType, processSummary, jobSkin);
                restartNode.Identity.Id = nodeId;
                restartNode.EmbeddedProcessCount = 0;

                EmbeddedProcessCollection embeddedProcessesIdentities = new EmbeddedProcessCollection();
                liveActivities = jobProcessor.RestartAt(job, restartNode, embeddedProcessesIdentities, 0, 0);

                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                jobActivityIdentity.JobId = jobId;
                jobActivityIdentity.NodeId = nodeId;
                jobActivityIdentity.EmbeddedProcessCount = 0;
                jobActivityIdentity.SimulationId = simulationId;
                jobActivityIdentity.SimulationTime = simulationTime;
                jobActivityIdentity.SimulationUseBusCal = job.SimInfo.SimulationUseBusCal;
                jobActivityIdentity.Cost = (double)job.ActualCost;
                // The node's activity is live and not done: the evaluation settles the job's status without moving it past the node,
                // where its item waits for a resource to pick it up (025 SimulationHelper.ProcessInitNodeWorkloads).
                jobActivityIdentity.ActivityStatus = LiveActivityStatus.ActiveActivityPendingCompletion;

                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobId;
                jobIdentity.EmbeddedProcessCount = 0;

                JobEvaluationResults jobEvaluationResults = new JobEvaluationResults();

                jobEvaluationResults.LiveActivitiesToBecomePending = liveActivities;

                try
                {
                    jobActivityIdentity.ProcessId = job.ProcessId;
                    jobActivityIdentity.ProcessVersion = job.ProcessVersion;
                    jobActivityIdentity.ProcessName = job.ProcessName;
                    jobActivityIdentity.EmbeddedProcessCount = job.EmbeddedProcessCount;

                    jobEvaluationResults = EvaluateJob(job, jobActivityIdentity, false, (short)0);
                }
                catch (UserException e)
                {
                    JobProcessor.HandleEvaluateErrors(jobIdentity, job.ProcessIdentity, e, false);
                }

                JobProgresser jobProgresser = new JobProgresser();
                jobProgresser.ProgressJob(job, jobEvaluationResults);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Internally takes the pending activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="resourceId">The logon user id.</param>
        /// <param name="simulationId">Simulation id for which the activity is being taken pending</param>
        /// <param name="simulationTime">The current time for which job activity is simulated</param>
        /// <returns>JobActivity</returns>
        public JobActivity SimTakePendingActivity(string sessionId, string jobId, short embeddedProcessCount, short nodeId, string resourceId, string simulationId, DateTime simulationTime)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            JobActivity jobActivity = null;
            try
            {
                if (embeddedProcessCount >= 0 && nodeId > 0)
                {
                    jobActivity = InternalTakePendingActivity(sessionId, jobId, embeddedProcessCount, nodeId, resourceId, simulationId, simulationTime);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(unchecked((ErrorCode)(-2147199921)), null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobActivity;
        }

        /// <summary>
        /// Returns the list of runtime activities in work queue
        ///  that are available onlt at simulation server (live runtime job activities)
        /// - Assigned to the given user account in the  work queue, 
        /// - Assigned to a group (defined at group level) to which the user belongs and is displayed in the work queue.
        /// </summary>
        /// <param name="sessionId">The Id of the session. </param>
        /// <param name="resourceId">The resource identifier. </param>
        /// <param name="numberOfActivitiesRequested">The number Of Activities Requested. </param>
        /// <param name="simulationId">Simulation id for which the work queue is copmputed</param>
        /// <param name="simulationTime">The current time for which work queue is computed</param>
        /// <param name="usePrioritySetting">Whether or not to use job priority for ordering. </param>
        /// <param name="activities">The activities.</param>
        public void SimGetRuntimeWorkqueue(string sessionId, string resourceId, long numberOfActivitiesRequested, string simulationId, DateTime simulationTime, short usePrioritySetting, ref JobActivitySummaryCollection activities)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateForNotNull("activities", activities);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ResourceIdentity resource = new ResourceIdentity();
                resource.Id = resourceId;

                // Create activity filter
                JobActivityFilter activityFilter = new JobActivityFilter();
                activityFilter.MaxActivitiesCount = (int)numberOfActivitiesRequested;
                activityFilter.UsePrioritySetting = (UsePrioritySetting)(int)usePrioritySetting;
                activityFilter.SimulationId = simulationId;
                activityFilter.StartDateTime = simulationTime;  // Set start date time to simulation time
                activityFilter.GetAdditionalData = false;

                // Use combined work queue and not individual
                activityFilter.UseCombinedWorkQueue = true;
                activityFilter.GetIndividualWorkQueue = false;

                // Populate the runtime resource against the name completion
                activityFilter.UseResourceId = true;
                activityFilter.ResourceId = new ResourceIdentity();
                activityFilter.ResourceId.Id = resourceId;

                JobActivitySummaryCollection jobActivitySummaryCollection = null;

                RetryHandler.ExecuteAction(
                                           () =>
                                           {
                                               WorkQueueReader workQueueReader = new WorkQueueReader();
                                               jobActivitySummaryCollection = workQueueReader.GetRuntimeWorkQueue(resource, activityFilter);
                                           },
                                           RetryType.Database,
                                           ApplicationSettings.DatabaseRetryCount);

                //// OPTIMIZATION: If there are many jobs in the work queue for the user, The list of activities could be
                //// nearly 2 times as big as the list of activities in workqueue as two tables tables are used
                if (jobActivitySummaryCollection != null)
                {
                    activities.AddRange(jobActivitySummaryCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Updates the given activity and all the immediate work items (that are dependent
        /// on location criteria) as complete in the database. Only activities of type Nodeapplier are updated in the DB. The 
        /// other activities will not be completed in DB, only the corresponding work queue items are updated as complete. 
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="cost">The cost.</param>
        /// <param name="simulationId">The simulation identifier.</param>
        /// <param name="simulationUseBusCal">if set to <c>true</c> [use business calendar].</param>
        /// <param name="simulationDelegations">The simulation delegations.</param>
        /// <param name="simulationTime">The simulation time.</param>
        /// <param name="resourceId">The resource identifier.</param>
        /// <param name="noOfJobsToBeCreated">Number of sub jobs to be created as activity completion causes call activities</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "No", Justification = "ok")]
        public void SysActivityComplete(string sessionId, string jobId, short embeddedProcessCount, short nodeId, double cost, string simulationId, bool simulationUseBusCal, SimDelegationCollection simulationDelegations, DateTime simulationTime, string resourceId, long noOfJobsToBeCreated)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateForNotNull("simulationDelegations", simulationDelegations);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                jobActivityIdentity.JobId = jobId;
                jobActivityIdentity.NodeId = nodeId;
                jobActivityIdentity.EmbeddedProcessCount = embeddedProcessCount;
                jobActivityIdentity.SimulationId = simulationId;
                jobActivityIdentity.SimulationTime = simulationTime;
                jobActivityIdentity.SimulationUseBusCal = simulationUseBusCal;
                jobActivityIdentity.Cost = cost;
                jobActivityIdentity.NoOfJobsToBeCreated = noOfJobsToBeCreated;
                jobActivityIdentity.PerformingResourceId = resourceId;

                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobId;
                jobIdentity.EmbeddedProcessCount = embeddedProcessCount;

                RetryHandler.ExecuteAction(
                 () =>
                 {
                     ActivityService service = new ActivityService();
                     service.CompleteActivity(
                         sessionId,
                         jobActivityIdentity,
                         new Core.Model.Activities.JobActivityOutput(),
                         Core.Model.Enumerations.DataFormat.Application);
                 },
                 RetryType.Database,
                 ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Evaluate Jobs
        /// </summary>
        /// <param name="job">job</param>
        /// <param name="lastExecutedActivity">last Executed Activity</param>
        /// <param name="createNewJob">indicate if to create new Job or not. </param>
        /// <param name="useAdvancedWorkflowRules">use AdvancedWorkflowRules</param>
        /// <returns>JobEvaluationResults</returns>
        public JobEvaluationResults EvaluateJob(Job job, JobActivityIdentity lastExecutedActivity, bool createNewJob, short useAdvancedWorkflowRules)
        {
            JobEvaluationResults results = null;

            RetryHandler.ExecuteAction(
            () =>
            {
                JobWriter writer = new JobWriter();

                //// ** Careful !! **
                //// The profile of the resource that is running the simulation will be used for all the activities in the simulation run
                //// The resources are not being modified by each and every run so the effect on the reported times and the statistical
                //// significance would be negligeble.
                JobEvaluationInput evaluationInput = new JobEvaluationInput(
                    job,
                    job.ProcessIdentity,
                    lastExecutedActivity,
                    job.Creator,
                    createNewJob,
                    false,
                    useAdvancedWorkflowRules,
                    null /*Pass the activityEvaluation Data here*/);
                evaluationInput.PreviousJobStatus = JobStatus.NotSet;
                results = writer.EvaluateJob(evaluationInput, false);
            },
            RetryType.Database,
            ApplicationSettings.DatabaseRetryCount);

            return results;
        }

        /// <summary>
        /// Simulation only method
        /// Updates the given activity and all the immediate work items (that are dependent
        /// on location criteria) as complete in the database. Only activities of type Nodeapplier are updated in the DB. The 
        /// other activities will not be completed in DB, only the corresponding work queue items are updated as complete. 
        /// This method no way fits well into the proper layered design and should be branded as a design problem. But without any
        /// simple solution, we are forced to take this approach. Later it will be made into a proper call to the corresponding 
        /// BO method without any duplication of code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="resourceId">Logon user identifier</param>
        /// <param name="simulationId">Simulation id</param>
        /// <param name="useBusCalendar">if set to <c>true</c> [use business calendar].</param>
        /// <param name="simulationDelegations">The simulation delegations.</param>
        /// <param name="simulationTime">The simulation time.</param>
        /// <param name="noOfJobsToBeCreated">Number of sub jobs to be created as activity completion causes call activities</param>
        public void SimActivityComplete(string sessionId, string jobId, short embeddedProcessCount, short nodeId, string resourceId, string simulationId, bool useBusCalendar, SimDelegationCollection simulationDelegations, DateTime simulationTime, long noOfJobsToBeCreated)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateForNotNull("simulationDelegations", simulationDelegations);

            try
            {
                double cost = 0;
                SysActivityComplete(sessionId, jobId, embeddedProcessCount, nodeId, cost, simulationId, useBusCalendar, simulationDelegations, simulationTime, resourceId, noOfJobsToBeCreated);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Simulation only method
        /// Creates a new job for the specified business process and logon user. Instead of taking the current time and 
        /// date for som time values, it expects the parameter to take the values from the simulation. The job also may take 
        /// a user defined case Id and a case reference if the create job is called implicitly by a call activity in another job, 
        /// otherwise the variables are set to null.
        /// </summary>
        /// <param name="sessionId">The Id of the session. </param>
        /// <param name="businessProcessId">The business Process Id. </param>
        /// <param name="version">The version of the process.</param>
        /// <param name="resourceId">The logon user Id. </param>
        /// <param name="simulationId">Simulation id</param>
        /// <param name="simulationUseBusCal">if set to <c>true</c> the simulation is using a business calendar</param>
        /// <param name="simulationDelegations">Simulation delegations</param>
        /// <param name="simulationTime">current time</param>
        /// <param name="expectedDuration">expected duration of the job</param>
        /// <param name="ownerProcessId">The owner proces id.</param>
        /// <returns>Job Id </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1022:AvoidExcessiveParameters", Justification = "ported class")]
        public JobIdentity SimCreateNewJob(string sessionId, string businessProcessId, double version, string resourceId, string simulationId, bool simulationUseBusCal, SimDelegationCollection simulationDelegations, DateTime simulationTime, long expectedDuration, string ownerProcessId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessProcessId", businessProcessId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateForNotNull("simulationDelegations", simulationDelegations);

            JobIdentity jobIdentity = null;
            try
            {
                string caseReference = null;
                string caseId = null;
                VariableCollection initVars = new VariableCollection();

                bool simulationInitNodeWorkload = false; // false only creates the job, does not create the node workload, number is not used to increase performance

                jobIdentity = InternalCreateNewJob(sessionId, businessProcessId, version, initVars, simulationId, simulationInitNodeWorkload, simulationUseBusCal, simulationDelegations, resourceId, expectedDuration, simulationTime, caseReference, caseId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobIdentity;
        }

        /// <summary>
        /// Gets the simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        /// <returns>Simulation </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        public Core.Model.Simulation.Simulation GetSimulation(string sessionId, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            bool result = true;
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationReader reader = new SimulationReader();
                Core.Model.Simulation.Simulation simulation = reader.GetSimulation(simulationIdentity);
                if (!(simulation == null))
                {
                    ProcessIdentityCollection processesDeleted = new ProcessIdentityCollection();
                    foreach (SimProcessMap process in simulation.Processes)
                    {
                        try
                        {
                            ProcessReader processReader = new ProcessReader();
                            ProcessIdentity processIdentity = new ProcessIdentity { Id = process.Identity.Id, Version = process.Identity.Version == -1 ? 0 : process.Identity.Version };
                            process.Identity.Name = processReader.GetProcessNameForIdAndVersion(processIdentity);
                        }
                        catch
                        {
                            result = false;
                            processesDeleted.Add(process.Identity);
                        }
                    }

                    //// Remove all process maps where the process has been deleted
                    FilterProcessMaps(simulation, processesDeleted);

                    //// Remove all dynamic resources where the process has been deleted
                    FilterDynamicResources(simulation, processesDeleted);

                    //// Remove all dynamic service data where the process has been deleted
                    FilterDynamicServicesData(simulation, processesDeleted);

                    //// Remove all dynamic activation probabilities where the process has been deleted
                    FilterActivationProbabilities(simulation, processesDeleted);

                    //// Check all resources
                    result = PopulateSimulationResources(simulation, result);

                    //// Check all resources - only if sucess still true !
                    result = FilterAndPopulateSimualtionResources(simulation, result);

                    //// Populate simulation dynamic service data
                    result = PopulateDynamicServicesData(simulation, result);

                    //// Populate simulation category info
                    PopulateCategoryInfo(simulation);

                    //// Lock Simulation
                    PopulateLockBy(simulation, resource);

                    //// Set the result on the result
                    simulation.ProcessesResourcesRemoved = result;
                }

                return simulation;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Determines whether the specified simulation identity is locked.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        /// <returns>Resource Identity </returns>
        public ResourceIdentity IsLocked(string sessionId, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationReader reader = new SimulationReader();
                return reader.IsLockedBy(simulationIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Locks the simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        public void LockSimulation(string sessionId, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationWriter writer = new SimulationWriter();
                writer.LockSimulation(simulationIdentity, resource);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Check if simulation results exist.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        public void CheckSimulationResultsExist(string sessionId, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationReader reader = new SimulationReader();
                reader.DoesSimResultsExists(simulationIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Unlocks the simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        public void UnlockSimulation(string sessionId, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationWriter writer = new SimulationWriter();

                writer.UnlockSimulation(simulationIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the simulation results.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        /// <returns>SimulationResults</returns>
        public SimulationResults GetSimulationResults(string sessionId, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationReader reader = new SimulationReader();
                return reader.GetSimulationResults(simulationIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the recent simulations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="userId">The user id.</param>
        /// <returns>Simulation Summary Collection</returns>
        public SimSummaryCollection GetRecentSimulations(string sessionId, string userId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("userId", userId);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationReader reader = new SimulationReader();
                return reader.GetRecentSimulations(resource, userId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes the simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        public void DeleteSimulation(string sessionId, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                SimulationWriter writer = new SimulationWriter();
                writer.DeleteSimulation(resource, simulationIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Saves the simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulation">The simulation.</param>
        public void SaveSimulation(string sessionId, Core.Model.Simulation.Simulation simulation)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulation", simulation);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // Validate if the the user has write permissions on simulation object
                SessionValidator.Validate(ref sessionId, false, AclType.Simulation, PermissionType.WritePermission);

                SimulationWriter writer = new SimulationWriter();
                writer.SaveSimulation(resource, simulation);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the historical workloads.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationTimeframe">The simulation timeframe.</param>
        /// <param name="process">The process.</param>
        /// <param name="workloadStartTime">The workload start time.</param>
        /// <param name="workloadEndTime">The workload end time.</param>
        /// <param name="workloadPercent">The workload percent.</param>
        /// <returns>SimulationProcessMapWorkloadCollection</returns>
        public SimProcessMapWorkloadCollection GetHistoricalWorkloads(string sessionId, SimTimeframe simulationTimeframe, ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime, short workloadPercent)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationTimeframe", simulationTimeframe);
            ArgumentValidator.ValidateForNotNull("process", process);
            SimProcessMapWorkloadCollection simWorkload = new SimProcessMapWorkloadCollection();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ReportReader reader = new ReportReader();
                HistoricalWorkloadCollection workloadData = reader.GetHistoricalWorkloadData(process, workloadStartTime, workloadEndTime);
                simWorkload = PopulateHistoricalWorkloads(simulationTimeframe, process, workloadStartTime, workloadPercent, workloadData);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return simWorkload;
        }

        /// <summary>
        /// Gets the simulations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationFilter">The simulation filter.</param>
        /// <returns>SimulationIdentityCollection</returns>
        public SimulationIdentityCollection GetSimulations(string sessionId, SimulationFilter simulationFilter)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                if (simulationFilter != null)
                {
                    simulationFilter.Resource = resource;
                }

                SimulationReader reader = new SimulationReader();
                return reader.GetSimulations(simulationFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Runs the simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="simulationIdentity">The simulation identity.</param>
        /// <param name="deleteLiveDataAfterRun">if set to <c>true</c> [delete live data after run].</param>
        public void RunSimulation(string sessionId, SimulationIdentity simulationIdentity, bool deleteLiveDataAfterRun)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                //// Validate if the the user has write permissions on simulation object
                SessionValidator.Validate(ref sessionId, false, AclType.Simulation, PermissionType.WritePermission);

                SimulationWriter writer = new SimulationWriter();
                writer.ExecuteSimulation(simulationIdentity, deleteLiveDataAfterRun);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets dynamic data for simulation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>List of SimulationDynamicData</returns>
        public SimulationDynamicDataCollection GetSimulationDynamicDataForAssociatedProcesses(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            SimulationDynamicDataCollection dynamicDataResult = new SimulationDynamicDataCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ProcessReader reader = new ProcessReader();
                NodeReader nodeReader = new NodeReader();
                SimulationReader simReader = new SimulationReader();
                ProcessAssociationCollection processes = reader.GetAllAssociatedProcesses(processIdentity);

                foreach (ProcessAssociation item in processes)
                {
                    SimulationDynamicData dynamicData = new SimulationDynamicData();
                    dynamicData.AssociatedProcess = item.AssociatedProcess;
                    dynamicData.DynamicResourceAllocationNodes = nodeReader.RetrieveProcessNodesUsingDynamicResAllocation(item.AssociatedProcess);
                    dynamicData.DynamicServiceNodes = nodeReader.RetrieveProcessNodesUsingDynamicServiceStandards(item.AssociatedProcess);
                    if (reader.DoesMapUseDynamicServiceStandards(item.AssociatedProcess))
                    {
                        NodeIdentity nodeIdentity = new NodeIdentity();
                        nodeIdentity.Id = 0;
                        dynamicData.DynamicServiceNodes.Add(nodeIdentity);
                    }

                    dynamicData.ActivationProbabilities = simReader.GetDynamicActivationProbabilities(item);

                    dynamicDataResult.Add(dynamicData);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return dynamicDataResult;
        }

        /// <summary>
        /// Internals the create new job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessProcessId">The business process id.</param>
        /// <param name="version">The version of the business process.</param>
        /// <param name="initializationParameters">The collection of initialization parameters passed to the created job.</param>
        /// <param name="simulationId">Simulation id</param>
        /// <param name="simulationInitNodeWorkload">True indicates that the initial workload of the created job should be initialized</param>
        /// <param name="simulationUseBusCal">True indicates that a specified bus cal is used to calculate general path data for the simulation</param>
        /// <param name="simulationDelegations">Simulation delegations</param>
        /// <param name="resourceId">The resource identifier.</param>
        /// <param name="expectedDurationFromSim">The expected duration from sim.</param>
        /// <param name="simulationTime">The simulation time.</param>
        /// <param name="caseReference">The case reference.</param>   
        /// <param name="caseId">The CaseId to be used for the job, can be null</param>
        /// <returns>JobIdenityt</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ported class")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1022:AvoidExcessiveParameters", Justification = "ported class")]
        internal JobIdentity InternalCreateNewJob(string sessionId, string businessProcessId, double version, VariableCollection initializationParameters, string simulationId, bool simulationInitNodeWorkload, bool simulationUseBusCal, SimDelegationCollection simulationDelegations, string resourceId, long expectedDurationFromSim, DateTime simulationTime, string caseReference, string caseId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessProcessId", businessProcessId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);
            ArgumentValidator.ValidateForNotNull("simulationDelegations", simulationDelegations);
            ArgumentValidator.ValidateForNotNull("initializationParameters", initializationParameters);

            ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

            JobService jobService = new JobService();

            ProcessIdentity process = new ProcessIdentity();
            process.Id = businessProcessId;
            process.Version = version;

            ActivityExecutor activityExecutor = new ActivityExecutor();
            ProcessInitialization initVars = activityExecutor.ConvertVariableCollectionToInitVars(initializationParameters);
            CreateJobInput createJobInput = new CreateJobInput(process, initVars, Core.Model.Enumerations.DataFormat.Application, resource);
            createJobInput.SimulationId = simulationId;
            createJobInput.CaseReference = caseReference;
            createJobInput.CaseId = caseId;
            createJobInput.SimulationInitNodeWorkload = simulationInitNodeWorkload;
            createJobInput.SimulationUseBusCal = simulationUseBusCal;
            createJobInput.SimulationDelegations = simulationDelegations;
            createJobInput.ExpectedDurationFromSim = expectedDurationFromSim;
            createJobInput.SimulationTime = simulationTime;

            JobIdentity jobIdentity = jobService.InternalCreateJob(createJobInput, false);

            return jobIdentity;
        }

        /// <summary>
        /// Internals the take pending activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="resourceId">The logon user id.</param>
        /// <param name="simulationId">Simulation id for which the activity is being taken pending</param>
        /// <param name="simulationTime">The current time for which job activity is simulated</param>
        /// <returns>JobActivity</returns>
        internal JobActivity InternalTakePendingActivity(
            string sessionId,
            string jobId,
            short embeddedProcessCount,
            short nodeId,
            string resourceId,
            string simulationId,
            DateTime simulationTime)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            JobActivity jobActivity = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                if (embeddedProcessCount >= 0 && nodeId > 0)
                {
                    ResourceIdentity logonUser = new ResourceIdentity();
                    logonUser.Id = resourceId;

                    JobActivityIdentity jobActivityId = new JobActivityIdentity();
                    jobActivityId.EmbeddedProcessCount = embeddedProcessCount;
                    jobActivityId.JobId = jobId;
                    jobActivityId.NodeId = nodeId;
                    jobActivityId.SimulationId = simulationId;
                    jobActivityId.SimulationTime = simulationTime;

                    RetryHandler.ExecuteAction(
                    () =>
                    {
                        ActivityWriter writer = new ActivityWriter();
                        jobActivity = writer.InternalTakePendingActivity(
                            logonUser,
                            jobActivityId,
                            Core.Model.Enumerations.DataFormat.Application);
                    },
                    RetryType.Database,
                    ApplicationSettings.DatabaseRetryCount);

                    VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobActivity.InputOutputVariables.InputVariables, Core.Model.Enumerations.DataFormat.Application);
                    VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobActivity.InputOutputVariables.OutputVariables, Core.Model.Enumerations.DataFormat.Application);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(unchecked((ErrorCode)(-2147199921)), null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobActivity;
        }

        #endregion

        /// <summary>
        /// Converts time-frame information into a list of process map
        /// historical workloads for the given process identity.
        /// </summary>
        /// <param name="simulationTimeframe">The simulation timeframe.</param>
        /// <param name="process">The process.</param>
        /// <param name="workloadStartTime">The workload start time.</param>
        /// <param name="workloadPercent">The workload percent.</param>
        /// <param name="workloadData">Workload data collection</param>
        /// <returns>Simulation Process Map Workload Collection</returns>
        private SimProcessMapWorkloadCollection PopulateHistoricalWorkloads(SimTimeframe simulationTimeframe, ProcessIdentity process, DateTime workloadStartTime, short workloadPercent, HistoricalWorkloadCollection workloadData)
        {
            SimProcessMapWorkloadCollection simWorkload = new SimProcessMapWorkloadCollection();

            DateTime lastStart = workloadStartTime;
            TimeSpan ts = new TimeSpan(1, 0, 0);

            DateTime endTime = workloadStartTime + ts;
            int noOfJobsInHour = 0;

            foreach (HistoricalWorkload data in workloadData)
            {
                lastStart = data.Workload;

                if (lastStart < endTime)
                {
                    noOfJobsInHour++;
                }
                else
                {
                    // We need to add our hour to the simWorkload list
                    if (noOfJobsInHour > 0)
                    {
                        AddHistoricalWorkload(process, workloadStartTime, workloadPercent, endTime, noOfJobsInHour, simulationTimeframe, simWorkload);
                    }

                    noOfJobsInHour = 0;
                    while (noOfJobsInHour == 0)
                    {
                        endTime = endTime + ts;
                        if (lastStart < endTime)
                        {
                            noOfJobsInHour++;
                        }
                    }
                }
            }

            //// Add any remaining last hours
            if (noOfJobsInHour > 0)
            {
                AddHistoricalWorkload(process, workloadStartTime, workloadPercent, endTime, noOfJobsInHour, simulationTimeframe, simWorkload);
            }

            return simWorkload;
        }

        /// <summary>
        /// Adds the historical workload.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="workloadStartTime">The workload start time.</param>
        /// <param name="workloadPercent">The workload percent.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="noOfJobsInHour">The no of jobs in hour.</param>
        /// <param name="simulationTimeframe">The simulation timeframe.</param>
        /// <param name="simWorkload">The sim workload.</param>
        private void AddHistoricalWorkload(ProcessIdentity process, DateTime workloadStartTime, short workloadPercent, DateTime endTime, int noOfJobsInHour, SimTimeframe simulationTimeframe, SimProcessMapWorkloadCollection simWorkload)
        {
            SimProcessMapWorkload s = new SimProcessMapWorkload();
            s.ProcessIdentity = process;
            double d = noOfJobsInHour * (workloadPercent / (double)100);

            if (d > 0)
            {
                s.NoOfJobsToCreate = (int)d;
                s.Historical = true;
                s.NoOfOccurrences = 1;

                TimeSpan t = endTime - workloadStartTime;
                if (t.Days > 0 || t.Hours > 0)
                {
                    t -= new TimeSpan(1, 0, 0);
                }
                else
                {
                    t = new TimeSpan(0, 0, 0);
                }

                if (simulationTimeframe.UseStartTime)
                {
                    s.UseAbsoluteTime = true;
                    s.StartTime = simulationTimeframe.StartTime + t;
                }
                else
                {
                    s.UseAbsoluteTime = false;
                    s.TimeToStartInMins = (int)t.TotalMinutes;
                }

                simWorkload.Add(s);
            }
        }

        /// <summary>
        /// Filters the and populate simualtion resources.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <returns>True if success</returns>
        private bool FilterAndPopulateSimualtionResources(Core.Model.Simulation.Simulation simulation, bool result)
        {
            //// Need to remove all resources that are invalid
            SimResourceCollection resourcesToBeRemoved = new SimResourceCollection();
            ResourceIdentityCollection resourcesDeleted = new ResourceIdentityCollection();

            foreach (var simResource in simulation.Resources)
            {
                ResourceReader reader = new ResourceReader();
                ResourceSummary resourceSummary = reader.GetResourceSummary(simResource.Identity);
                if (string.IsNullOrEmpty(resourceSummary.Identity.Id))
                {
                    result = false;
                    resourcesDeleted.Add(simResource.Identity);
                }
                else
                {
                    simResource.Identity = resourceSummary.Identity;
                }
            }

            //// Remove all resources that have been deleted
            foreach (var simResource in simulation.Resources)
            {
                bool found = false;

                foreach (var resource in resourcesDeleted)
                {
                    if (simResource.Identity.Id == resource.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    resourcesToBeRemoved.Add(simResource);
                }
            }

            if (resourcesToBeRemoved.Count != simulation.Resources.Count)
            {
                simulation.Resources.Clear();
                simulation.Resources.AddRange(resourcesToBeRemoved);
            }

            return result;
        }

        /// <summary>
        /// Filters the process maps.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="processesDeleted">The processes deleted.</param>
        private void FilterProcessMaps(Core.Model.Simulation.Simulation simulation, ProcessIdentityCollection processesDeleted)
        {
            SimProcessMapCollection processesToBeRemoved = new SimProcessMapCollection();

            foreach (var processMap in simulation.Processes)
            {
                bool found = false;

                foreach (var process in processesDeleted)
                {
                    if (processMap.Identity.Id == process.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    processesToBeRemoved.Add(processMap);
                }
            }

            if (processesToBeRemoved.Count != simulation.Processes.Count)
            {
                simulation.Processes.Clear();
                simulation.Processes.AddRange(processesToBeRemoved);
            }
        }

        /// <summary>
        /// Filters the dynamic resources.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="processesDeleted">The processes deleted.</param>
        private void FilterDynamicResources(Core.Model.Simulation.Simulation simulation, ProcessIdentityCollection processesDeleted)
        {
            SimDynResourceCollection resourcesToBeRemoved = new SimDynResourceCollection();

            foreach (var dynResource in simulation.DynamicResources)
            {
                bool found = false;

                foreach (var process in processesDeleted)
                {
                    if (dynResource.Node.ProcessId == process.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    resourcesToBeRemoved.Add(dynResource);
                }
            }

            if (resourcesToBeRemoved.Count != simulation.DynamicResources.Count)
            {
                simulation.DynamicResources.Clear();
                simulation.DynamicResources.AddRange(resourcesToBeRemoved);
            }
        }

        /// <summary>
        /// Filters the dynamic resources for deleted nodes.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="nodesDeleted">The nodes deleted.</param>
        private void FilterDynamicResourcesForDeletedNodes(Core.Model.Simulation.Simulation simulation, NodeIdentityCollection nodesDeleted)
        {
            SimDynResourceCollection resourcesToBeRemoved = new SimDynResourceCollection();

            foreach (var dynResource in simulation.DynamicResources)
            {
                bool found = false;

                foreach (var node in nodesDeleted)
                {
                    if (dynResource.Node.NodeId == node.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    resourcesToBeRemoved.Add(dynResource);
                }
            }

            if (resourcesToBeRemoved.Count != simulation.DynamicResources.Count)
            {
                simulation.DynamicResources.Clear();
                simulation.DynamicResources.AddRange(resourcesToBeRemoved);
            }
        }

        /// <summary>
        /// Filters the dynamic services data.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="processesDeleted">The processes deleted.</param>
        private void FilterDynamicServicesData(Core.Model.Simulation.Simulation simulation, ProcessIdentityCollection processesDeleted)
        {
            SimDynServStandardCollection dynServicesToBeRemoved = new SimDynServStandardCollection();

            foreach (var dynSvcData in simulation.DynamicServiceStandards)
            {
                bool found = false;

                foreach (var process in processesDeleted)
                {
                    if (dynSvcData.Node.ProcessId == process.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    dynServicesToBeRemoved.Add(dynSvcData);
                }
            }

            if (dynServicesToBeRemoved.Count != simulation.DynamicServiceStandards.Count)
            {
                simulation.DynamicServiceStandards.Clear();
                simulation.DynamicServiceStandards.AddRange(dynServicesToBeRemoved);
            }
        }

        /// <summary>
        /// Filters the dynamic services data for deleted nodes.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="nodesDeleted">The nodes deleted.</param>
        private void FilterDynamicServicesDataForDeletedNodes(Core.Model.Simulation.Simulation simulation, NodeIdentityCollection nodesDeleted)
        {
            SimDynServStandardCollection dynServicesToBeRemoved = new SimDynServStandardCollection();

            foreach (var dynSvcData in simulation.DynamicServiceStandards)
            {
                bool found = false;

                foreach (var node in nodesDeleted)
                {
                    if (dynSvcData.Node.NodeId == node.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    dynServicesToBeRemoved.Add(dynSvcData);
                }
            }

            if (dynServicesToBeRemoved.Count != simulation.DynamicServiceStandards.Count)
            {
                simulation.DynamicServiceStandards.Clear();
                simulation.DynamicServiceStandards.AddRange(dynServicesToBeRemoved);
            }
        }

        /// <summary>
        /// Filters the activation probabilities.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="processesDeleted">The processes deleted.</param>
        private void FilterActivationProbabilities(Core.Model.Simulation.Simulation simulation, ProcessIdentityCollection processesDeleted)
        {
            SimActProbCollection activationProbsToBeRemoved = new SimActProbCollection();

            foreach (var actProb in simulation.ActivationProbabilities)
            {
                bool found = false;

                foreach (var process in processesDeleted)
                {
                    if (actProb.Node.ProcessId == process.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    activationProbsToBeRemoved.Add(actProb);
                }
            }

            if (activationProbsToBeRemoved.Count != simulation.ActivationProbabilities.Count)
            {
                simulation.ActivationProbabilities.Clear();
                simulation.ActivationProbabilities.AddRange(activationProbsToBeRemoved);
            }
        }

        /// <summary>
        /// Populates the simulation resources.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <returns>True if result is success</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        private bool PopulateSimulationResources(Core.Model.Simulation.Simulation simulation, bool result)
        {
            NodeIdentityCollection nodesDeleted = new NodeIdentityCollection();

            //// Check if dynamic resource still exists by checking if name can be completed
            if (simulation.DynamicResources != null)
            {
                foreach (SimDynResource dynResource in simulation.DynamicResources)
                {
                    ResourceReader reader = new ResourceReader();
                    ResourceSummary resourceSummary = reader.GetResourceSummary(dynResource.Resource);

                    if (string.IsNullOrEmpty(resourceSummary.Identity.Id))
                    {
                        dynResource.Resource = null;
                        result = false;
                    }
                    else
                    {
                        dynResource.Resource = resourceSummary.Identity;
                    }

                    SimProcessMap simProcMap = simulation.Processes.Find(
                        process =>
                        {
                            return process.Identity.Id == dynResource.Node.ProcessId;
                        });

                    ////
                    //// Check if node exists by checking if name can be completed
                    ////
                    try
                    {
                        ProcessIdentity procIdentity = new ProcessIdentity();
                        if (simProcMap != null)
                        {
                            procIdentity.Id = simProcMap.Identity.Id;
                            procIdentity.Version = (simProcMap.Identity.Version == -1) ? 0 : simProcMap.Identity.Version;
                        }
                        else
                        {
                            procIdentity.Id = dynResource.Node.ProcessId;
                            procIdentity.Version = (dynResource.Node.Version == -1) ? 0 : dynResource.Node.Version;
                        }

                        ProcessReader processReader = new ProcessReader();
                        dynResource.Node.NodeName = processReader.GetNodeName(procIdentity, NodeType.Process, dynResource.Node.NodeId);
                    }
                    catch
                    {
                        result = false;

                        NodeIdentity n = new NodeIdentity();
                        n.Id = dynResource.Node.NodeId;
                        nodesDeleted.Add(n);
                    }
                }
            }

            if (nodesDeleted.Count > 0)
            {
                FilterDynamicResourcesForDeletedNodes(simulation, nodesDeleted);
            }

            return result;
        }

        /// <summary>
        /// Populates the dynamic services data.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <returns>True if success</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        private bool PopulateDynamicServicesData(Core.Model.Simulation.Simulation simulation, bool result)
        {
            NodeIdentityCollection nodesDeleted = new NodeIdentityCollection();
            if (simulation.DynamicServiceStandards != null)
            {
                foreach (SimDynServStandard dynamicServiceData in simulation.DynamicServiceStandards)
                {
                    if (dynamicServiceData.Node.NodeId > 0)
                    {
                        SimProcessMap simProcMap = simulation.Processes.Find(
                            process =>
                            {
                                return process.Identity.Id == dynamicServiceData.Node.ProcessId;
                            });

                        ////
                        //// Check if node exists by checking if name can be completed
                        ////
                        try
                        {
                            ProcessIdentity procIdentity = new ProcessIdentity();
                            if (simProcMap != null)
                            {
                                procIdentity.Id = simProcMap.Identity.Id;
                                procIdentity.Version = (simProcMap.Identity.Version == -1) ? 0 : simProcMap.Identity.Version;
                            }
                            else
                            {
                                procIdentity.Id = dynamicServiceData.Node.ProcessId;
                                procIdentity.Version = (dynamicServiceData.Node.Version == -1) ? 0 : dynamicServiceData.Node.Version;
                            }

                            ProcessReader reader = new ProcessReader();
                            dynamicServiceData.Node.NodeName = reader.GetNodeName(procIdentity, NodeType.Process, dynamicServiceData.Node.NodeId);
                        }
                        catch
                        {
                            result = false;

                            NodeIdentity n = new NodeIdentity();
                            n.Id = dynamicServiceData.Node.NodeId;
                            nodesDeleted.Add(n);
                        }
                    }
                }
            }

            if (nodesDeleted.Count > 0)
            {
                FilterDynamicServicesDataForDeletedNodes(simulation, nodesDeleted);
            }

            return result;
        }

        /// <summary>
        /// Populates the category info.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        private void PopulateCategoryInfo(Core.Model.Simulation.Simulation simulation)
        {
            CategoryReader categoryReader = new CategoryReader();
            Category category = categoryReader.GetCategory(simulation.SimSummary.Category);

            if (category != null)
            {
                simulation.SimSummary.Category = category.Identity;
            }
        }

        /// <summary>
        /// Populates the lock by value.
        /// </summary>
        /// <param name="simulation">The simulation.</param>
        /// <param name="resource">The resource.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "absorb exception")]
        private void PopulateLockBy(Core.Model.Simulation.Simulation simulation, ResourceIdentity resource)
        {
            if (simulation.LockedBy == null || string.IsNullOrEmpty(simulation.LockedBy.Id))
            {
                try
                {
                    SimulationWriter writer = new SimulationWriter();
                    writer.LockSimulation(simulation.SimSummary.Identity, resource);
                    simulation.LockedBy = resource;
                }
                catch
                {
                    //// Absorb exception
                }
            }
        }
    }
}
