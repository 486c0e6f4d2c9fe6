/*
 * Reads job, sub-job, role, variable, milestone and history data for callers. Most public methods
 * follow one pattern: check arguments, open a TransactionScope from TransactionFactory, make one
 * or a few repository calls, call Complete, then return what was read. If an exception is thrown
 * before Complete, the scope is disposed uncompleted, so the caller gets the exception and never
 * the placeholder value the method set up first. EvaluateJob hands its evaluator outcome to the
 * private GetEvaluationResults, which turns nodes into live activities and activity summaries.
 * GetJobDetailsToMoveToHistory chains several reads in a fixed order, and it stops early while
 * history batches are not final. The class has no fields, so separate JobReader instances share no
 * state, and methods that call each other simply nest scopes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Activities;
using DalsaTix.Core.JobEvaluation;
using DalsaTix.Core.JobEvents;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Security;
using DalsaTix.Core.Variables;
using DalsaTix.Scripting;
using Microsoft.Data.SqlClient;

#endregion

namespace DalsaTix.Core.Jobs
{
    /// <summary>
    ///     Facade class containing methods required to administer SNP jobs.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Simple method happens to be highly coupled.")]
    public class JobReader
    {
        /// <summary>
        /// Runs the evaluator and maps its outcome inside one scope, so both steps read within the
        /// same transaction. Complete is reached only after GetEvaluationResults returns. An
        /// exception from either step leaves the scope uncompleted and is passed on to the caller.
        /// Only the input object and its Job are checked for null; other parts of the input are
        /// used as given.
        /// </summary>
        public JobEvaluationResults EvaluateJob(JobEvaluationInput jobEvaluationInput)
        {
            ArgumentValidator.ValidateForNotNull("jobEvaluationInput", jobEvaluationInput);
            ArgumentValidator.ValidateForNotNull("job", jobEvaluationInput.Job);

            JobEvaluationResults jobEvaluationResults;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // A new evaluator is built for each call. Its outcome supplies the next nodes, the
                // pending nodes to drop and to add, the embedded process collection and the job
                // status, and all of these are mapped below.
                var jobEvaluator = new JobEvaluator();
                JobEvaluationOutcome jobEvaluationOutcome = jobEvaluator.Evaluate(jobEvaluationInput);

                // The outcome's PendingNodesToAdd goes into the parameter that
                // GetEvaluationResults calls pendingNodesToUpdate. As a result, the nodes the
                // evaluator added as pending come back in JobActivitiesToUpdate.
                jobEvaluationResults = GetEvaluationResults(
                    jobEvaluationInput.Job,
                    jobEvaluationOutcome.NextNodes,
                    jobEvaluationOutcome.PendingNodesToRemove,
                    jobEvaluationOutcome.PendingNodesToAdd,
                    jobEvaluationOutcome.EmbeddedProcessCollection,
                    jobEvaluationOutcome.Status);

                // The raw outcome is attached after mapping, so callers can reach evaluator data
                // that the mapped lists do not carry. It is set before Complete, inside the same
                // scope.
                jobEvaluationResults.EvaluationData = jobEvaluationOutcome;

                transaction.Complete();
            }

            return jobEvaluationResults;
        }

        /// <summary>
        /// Both totals come back through the repository's out parameters inside the scope, and the
        /// call blocks until they are filled. C# requires both out values to be assigned before
        /// return, and here that happens only through the repository call. An empty or null jobId
        /// or subJobId is rejected before any transaction opens.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021", Justification = "Mathed should return two return types")]
        public void GetTotalsForSubJobAsync(string jobId, string subJobId, out double totalCost, out long totalWorkTime)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("subJobId", subJobId);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().GetTotalsForSubJobAsync(jobId, subJobId, out totalCost, out totalWorkTime);
                transaction.Complete();
            }
        }

        /// <summary>
        /// The connection type and the analytics flag are passed to the repository unchanged; only
        /// jobId is checked. GetAndReevaluateAwaitingEventActIfRequired calls this method with Live
        /// and true. GetJobEvents skips this wrapper and calls the repository's GetMinJobInfo
        /// directly, with Live and false.
        /// </summary>
        public JobSummary GetMinJobInfo(string jobId, DatabaseConnectionType connectionType, bool retrieveIncludeInAnalytics)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            JobSummary jobDetails = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetails = RepositoryFactory.CreateJobRepository().GetMinJobInfo(
                    jobId,
                    connectionType,
                    retrieveIncludeInAnalytics);

                transaction.Complete();
            }

            return jobDetails;
        }

        /// <summary>
        /// Returns the repository's Job for the identity. Only the identity object is checked for
        /// null, so an empty Id reaches the repository as it is.
        /// </summary>
        public Job GetLiveJobInfo(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            Job outJobInfo = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                outJobInfo = RepositoryFactory.CreateJobRepository().GetLiveJobInfo(jobIdentity);
                transaction.Complete();
            }

            return outJobInfo;
        }

        /// <summary>
        /// Two reads share one repository instance and one scope. First the job summary is read to
        /// learn whether the job is live. Then the map control XML is built from that live flag, a
        /// fixed true and the caller's processId. The id check runs before the scope opens, so an
        /// empty Id fails without starting a transaction.
        /// </summary>
        [SuppressMessage("Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "XML",
            Justification = "This is an already existing method")]
        public string GetMapControlXMLForSubJob(JobIdentity jobIdentity, string mapXml, string processId)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            string outputMapXml;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                var job = jobRepository.GetJobInformation(jobIdentity.Id);

                outputMapXml = jobRepository.GetMapControlXML(jobIdentity, mapXml, job.IsLive, true, processId);
                transaction.Complete();
            }

            return outputMapXml;
        }

        /// <summary>
        /// Two reads are chained in one scope. The job repository gives the job's process identity,
        /// and a new ProcessReader turns that identity into the process summary. jobIdentity is not
        /// checked here, so a null value goes straight to the repository.
        /// </summary>
        public ProcessSummary GetJobProcessSummary(JobIdentity jobIdentity)
        {
            ProcessSummary processSummary = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var jobProcess = RepositoryFactory.CreateJobRepository().GetJobProcess(jobIdentity);

                var processReader = new ProcessReader();
                processSummary = processReader.GetProcessSummary(jobProcess.ProcessIdentity);

                transaction.Complete();
            }

            return processSummary;
        }

        /// <summary>
        /// A single repository read. InternalGetJobRoles calls this method to find the process
        /// identity whose general roles it then collects.
        /// </summary>
        public JobProcess GetJobProcess(JobIdentity jobIdentity)
        {
            JobProcess jobProcess = null;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                jobProcess = RepositoryFactory.CreateJobRepository().GetJobProcess(jobIdentity);
                transactionScope.Complete();
            }

            return jobProcess;
        }

        /// <summary>
        /// Returns how often the path from the origin node to the destination node was taken, as
        /// the repository counts it. The starting 0 is never returned on failure, because a failing
        /// call throws out of the using block before the return.
        /// </summary>
        public int GetNoOfTimesDecisionPathExecuted(JobNodeIdentity originJobNodeIdentity, JobNodeIdentity destinationJobNodeIdentity)
        {
            int noOfTimesDecisionPathExecuted = 0;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                noOfTimesDecisionPathExecuted = RepositoryFactory.CreateJobRepository().GetNoOfTimesDecisionPathExecuted(originJobNodeIdentity, destinationJobNodeIdentity);
                transactionScope.Complete();
            }

            return noOfTimesDecisionPathExecuted;
        }

        /// <summary>
        /// Counts the history entries for one node through a single repository read. Neither this
        /// method nor GetNumberOfResourcesWhoCompletedActivity below checks its identity argument.
        /// </summary>
        public int GetNodeCountInJobHistory(JobNodeIdentity jobNodeIdentity)
        {
            int count = 0;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                count = RepositoryFactory.CreateJobRepository().GetNodeCountInJobHistory(jobNodeIdentity);
                transactionScope.Complete();
            }

            return count;
        }

        /// <summary>
        /// Has the same shape as GetNodeCountInJobHistory, but the repository counts the resources
        /// who completed the activity at that node.
        /// </summary>
        public int GetNumberOfResourcesWhoCompletedActivity(JobNodeIdentity jobNodeIdentity)
        {
            int count = 0;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                count = RepositoryFactory.CreateJobRepository().GetNumberOfResourcesWhoCompletedActivity(jobNodeIdentity);
                transactionScope.Complete();
            }

            return count;
        }

        /// <summary>
        /// Denied is only the starting value. The result is whatever the repository returns, and an
        /// exception from that lookup is passed on instead of being turned into Denied.
        /// InternalGetJobRoles calls this with a filter that holds the job id and the process id
        /// and version.
        /// </summary>
        public PermissionType GetJobViewAccess(JobFilter jobFilter, ResourceIdentity resourceIdentity)
        {
            var permissionType = PermissionType.Denied;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                permissionType = RepositoryFactory.CreateJobRepository().GetJobViewAccess(
                    jobFilter,
                    resourceIdentity);

                transaction.Complete();
            }

            return permissionType;
        }

        /// <summary>
        /// The null check on the source case runs before the scope opens, so a null argument fails
        /// without starting a transaction. The linked cases come from one repository read.
        /// </summary>
        public LinkedCaseCollection GetLinkedCasesForCase(CaseIdentity sourceCaseIdentity)
        {
            LinkedCaseCollection linkedCases = null;

            ArgumentValidator.ValidateForNotNull("sourceCaseIdentity", sourceCaseIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                linkedCases = RepositoryFactory.CreateJobRepository().GetLinkedCasesForCase(sourceCaseIdentity);

                transaction.Complete();
            }

            return linkedCases;
        }

        /// <summary>
        /// This entry point always passes false as the repository's third argument. Only
        /// jobIdentity is checked; jobNoteFilter is passed on as given, null included.
        /// </summary>
        public JobNoteCollection GetJobNotes(JobIdentity jobIdentity, JobNoteFilter jobNoteFilter)
        {
            JobNoteCollection retVal = null;

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                retVal = RepositoryFactory.CreateJobRepository().GetJobNotes(jobIdentity, jobNoteFilter, false);
                transaction.Complete();
            }

            return retVal;
        }

        /// <summary>
        /// Returns the job's roles of the given type, narrowed by roleIdentity in the repository.
        /// InternalGetJobRoles uses it with RoleType.Dynamic to append dynamic roles after the
        /// process's general roles.
        /// </summary>
        public RoleCollection GetJobRoles(JobIdentity jobIdentity, RoleType roleType, RoleIdentity roleIdentity)
        {
            RoleCollection jobRoles = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobRoles = RepositoryFactory.CreateJobRepository().GetJobRoles(jobIdentity, roleType, roleIdentity);

                transaction.Complete();
            }

            return jobRoles;
        }

        /// <summary>
        /// The state change history comes straight from the repository. No argument checks are made
        /// here.
        /// </summary>
        public StateHistoryCollection GetStateChangeHistory(JobIdentity jobIdentity)
        {
            StateHistoryCollection stateHistoryCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                stateHistoryCollection = RepositoryFactory.CreateJobRepository().GetStateChangeHistory(jobIdentity);

                transaction.Complete();
            }

            return stateHistoryCollection;
        }

        /// <summary>
        /// The repository's second argument is always false here. jobFilter is passed on without
        /// checks, and null is only the starting value of the result.
        /// </summary>
        public JobCostAndDuration GetJobCostAndDuration(JobFilter jobFilter)
        {
            JobCostAndDuration jobCostAndDuration = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobCostAndDuration = RepositoryFactory.CreateJobRepository().GetJobCostAndDuration(
                    jobFilter,
                    false);

                transaction.Complete();
            }

            return jobCostAndDuration;
        }

        /// <summary>
        /// The count filter goes to the repository unchanged. GetJobCountForWorkSummary below
        /// follows the same shape but returns a single JobCount instead of a collection.
        /// </summary>
        public JobCountCollection GetJobCountsUsingSearchCriteria(JobCountFilter jobCountFilter)
        {
            JobCountCollection jobCountCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobCountCollection = RepositoryFactory.CreateJobRepository().GetJobCountsUsingSearchCriteria(jobCountFilter);
                transaction.Complete();
            }

            return jobCountCollection;
        }

        public JobCount GetJobCountForWorkSummary(JobCountFilter jobCountFilter)
        {
            JobCount jobCount = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobCount = RepositoryFactory.CreateJobRepository().GetJobCountForWorkSummary(jobCountFilter);
                transaction.Complete();
            }

            return jobCount;
        }

        /// <summary>
        /// Returns the sub-job id for the identity. The string.Empty starting value is replaced by
        /// the repository's answer; a failing read throws instead of returning it.
        /// </summary>
        public string GetSubJobId(JobIdentity jobIdentity)
        {
            var subJobId = string.Empty;

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                subJobId = RepositoryFactory.CreateJobRepository().GetSubJobId(jobIdentity);

                transaction.Complete();
            }

            return subJobId;
        }

        /// <summary>
        /// Returns the sub-job id together with its process identity in one read, whereas
        /// GetSubJobId returns only the id. Only the identity object is checked for null.
        /// </summary>
        public JobIdentityAndProcess GetSubJobIdAndProcessIdentity(JobIdentity jobIdentity)
        {
            var subJobIdProcess = new JobIdentityAndProcess();

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                subJobIdProcess = RepositoryFactory.CreateJobRepository().GetSubJobIdAndProcessIdentity(jobIdentity);

                transaction.Complete();
            }

            return subJobIdProcess;
        }

        /// <summary>
        /// Only the caller's resource identity is checked for null. The repository receives its Id
        /// string, not the identity object, so an empty Id is passed on unchecked.
        /// </summary>
        public JobProperties GetSubJobDetails(JobFilter jobFilter, ResourceIdentity callerResourceId)
        {
            ArgumentValidator.ValidateForNotNull("callerResourceId", callerResourceId);

            var jobProperties = new JobProperties();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobProperties = RepositoryFactory.CreateJobRepository().GetSubJobDetails(jobFilter, callerResourceId.Id);

                transaction.Complete();
            }

            return jobProperties;
        }

        /// <summary>
        /// Returns the job's sampling and checking information from a single repository read, in
        /// one scope, with no argument checks.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public JobSamplingAndChecking GetJobSamplingAndChecklingInfo(JobIdentity jobIdentity)
        {
            var jobSamplingAndChecking = new JobSamplingAndChecking();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobSamplingAndChecking = RepositoryFactory.CreateJobRepository().GetJobSamplingAndChecklingInfo(jobIdentity);
                transaction.Complete();
            }

            return jobSamplingAndChecking;
        }

        /// <summary>
        /// Wraps the repository's GetJobInformation in a scope of its own.
        /// GetMapControlXMLForSubJob and GetRestartProcessIdAndVersion call the repository method
        /// directly inside their own scopes instead of going through this wrapper.
        /// </summary>
        public JobSummary GetJobInformation(string jobId)
        {
            var jobDetails = new JobSummary();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetails = RepositoryFactory.CreateJobRepository().GetJobInformation(jobId);
                transaction.Complete();
            }

            return jobDetails;
        }

        /// <summary>
        /// Returns the sub-job summary for the identity from one read; the argument is not checked.
        /// </summary>
        public JobSummary GetSubJobSummary(JobIdentity jobIdentity)
        {
            var jobDetails = new JobSummary();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetails = RepositoryFactory.CreateJobRepository().GetSubJobSummary(jobIdentity);
                transaction.Complete();
            }

            return jobDetails;
        }

        /// <summary>
        /// Looks the sub-job up by root job id plus sub-job id. GetRestartProcessIdAndVersion calls
        /// this method from inside its own scope, so the two scopes nest.
        /// </summary>
        public SubJobInfo GetSubJobInfo(string rootJobId, string subJobId)
        {
            var subJobInfo = new SubJobInfo();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                subJobInfo = RepositoryFactory.CreateJobRepository().GetSubJobInfo(rootJobId, subJobId);
                transaction.Complete();
            }

            return subJobInfo;
        }

        /// <summary>
        /// The repository's third argument is always true here, and isMapDelete defaults to false,
        /// so a plain call treats a missing job the normal way.
        /// </summary>
        public JobSummary GetJobInfo(string jobId, bool isMapDelete = false)
        {
            var jobDetails = new JobSummary();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                //bool isLive is false .when retrieveIncludeInAnalytics  is true
                jobDetails = RepositoryFactory.CreateJobRepository().GetJobInfo(jobId, isMapDelete, true);
                // The live and archive databases are read; with isMapDelete a missing job reads as null, not JobObjNotExists.
                transaction.Complete();
            }

            return jobDetails;
        }

        /// <summary>
        /// The starting -1 is never returned. The repository's answer replaces it, and a failing
        /// read throws out of the block. The type comes back as a short; ReadJobType below returns
        /// the JobType enum instead.
        /// </summary>
        public short GetJobType(JobIdentity jobIdentity)
        {
            short jobType = -1;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobType = RepositoryFactory.CreateJobRepository().GetJobType(jobIdentity);
                transaction.Complete();
            }

            return jobType;
        }

        /// <summary>
        /// Reads the job's events narrowed by the resource id. Both strings are passed on without
        /// checks, and one repository instance serves the call.
        /// </summary>
        public JobEventCollection GetEvents(string jobId, string resourceId)
        {
            JobEventCollection jobEventCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();

                jobEventCollection = jobRepository.GetEvents(jobId, resourceId);

                transaction.Complete();
            }

            return jobEventCollection;
        }

        /// <summary>
        /// Reads the job's process details. When the identity points inside an embedded process, it
        /// then replaces the parent process fields with those of the embedded level. With
        /// EmbeddedProcessCount 0 the repository's summary is returned unchanged. The embedded
        /// handling runs after the scope has completed and been disposed, so whatever GetData reads
        /// happens outside that scope.
        /// </summary>
        public JobSummary GetProcessDetails(JobIdentity jobIdentity, bool databaseErrorForNoRows)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobSummary jobProcessDetailsData = null;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                jobProcessDetailsData = RepositoryFactory.CreateJobRepository().GetProcessDetails(
                    jobIdentity,
                    databaseErrorForNoRows);

                transactionScope.Complete();
            }

            // Example: a count of 1 rewrites ParentProcessId, ParentProcessName and
            // ParentProcessVersion only. A count of 2 or more also rewrites SubJobId from the job
            // identity.
            if (jobIdentity.EmbeddedProcessCount > 0)
            {
                // The collection is keyed by the job id, built with EmbeddedProcessCount 0 and
                // filled by GetData before any lookup. GetDataOwnerIdUsingEmbeddedProcessCount
                // sets up its collection the same way.
                EmbeddedProcessCollection embeddedProcessCollection = new EmbeddedProcessCollection() { JobId = 
                    jobIdentity.Id, EmbeddedProcessCount = 0 };
                embeddedProcessCollection.GetData();

                // A Job is wrapped around the summary so the lookup has a job object to work on.
                // The starting process identity is assembled from the summary's ParentProcess id,
                // version and name.
                Job job = new Job(jobProcessDetailsData);
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = jobProcessDetailsData.ParentProcessId;
                processIdentity.Version = jobProcessDetailsData.ParentProcessVersion;
                processIdentity.Name = jobProcessDetailsData.ParentProcessName;
                // After this call, the job's sub-job id and DataProcess values are copied back
                // into the summary that this method returns.
                embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(job, processIdentity, jobIdentity.EmbeddedProcessCount);
                if (jobIdentity.EmbeddedProcessCount > 1)
                {
                    jobProcessDetailsData.SubJobId = job.JobIdentity.SubJobId;
                }
                jobProcessDetailsData.ParentProcessId = job.DataProcess.Id;
                jobProcessDetailsData.ParentProcessName = job.DataProcess.Name;
                jobProcessDetailsData.ParentProcessVersion = job.DataProcess.Version;
            }
            return jobProcessDetailsData;
        }

        /// <summary>
        /// When useJobType is false, the jobType argument is ignored and the job's type is first
        /// read from the live database. That read uses the same repository instance and scope as
        /// the event read. When useJobType is true, no extra read is made. Example: useJobType
        /// false for a case job means GetMinJobInfo with Live and false supplies the JobType that
        /// selects the events.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
            Justification = "EPC is a well known name in TA")]
        public JobEventCollection GetJobEvents(
            string jobId, string caseId, bool useJobType, JobType jobType)
        {
            JobEventCollection jobEventCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                JobType resultJobType = jobType;

                var jobRepository = RepositoryFactory.CreateJobRepository();

                if (!useJobType)
                {
                    JobSummary job = jobRepository.GetMinJobInfo(jobId, DatabaseConnectionType.Live, false);
                    resultJobType = job.JobType;
                }

                jobEventCollection = jobRepository.GetJobEvents(jobId, caseId, resultJobType);

                transaction.Complete();
            }

            return jobEventCollection;
        }

        /// <summary>
        /// Calls the repository's GetJobDetails with a fixed limit of 30 work queue fields.
        /// isDebugMode and notRetrieveVariables default to false. No argument is checked here.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification =
                "This is required to avoid too many changes in calling function code")]
        public JobProperties GetJobProperties(
            JobIdentity jobIdentity,
            JobHistoryFilter filter,
            ResourceIdentity resourceIdentity,
            bool isDebugMode = false,
            bool notRetrieveVariables = false)
        {
            JobProperties jobProperties = new JobProperties();

            // 30 is the same limit that GetJobs writes into JobFilter.MaxWQFieldCount. The two
            // values are separate, so changing one leaves the other as it is.
            short maxWQFieldCount = 30;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobProperties = RepositoryFactory.CreateJobRepository().GetJobDetails(
                    jobIdentity,
                    filter,
                    resourceIdentity,
                    maxWQFieldCount,
                    isDebugMode,
                    notRetrieveVariables);

                transaction.Complete();
            }

            return jobProperties;
        }

        /// <summary>
        /// Returns the job's variables as the repository reads them for the given resource, in one
        /// scope, with no argument checks.
        /// </summary>
        public VariableCollection GetJobVariables(JobIdentity jobIdentity, ResourceIdentity resourceIdentity)
        {
            VariableCollection jobVariables = new VariableCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobVariables = RepositoryFactory.CreateJobRepository().GetJobVariables(jobIdentity, resourceIdentity);
                transaction.Complete();
            }

            return jobVariables;
        }

        /// <summary>
        /// Makes the same kind of read as GetJobVariables, but through the repository method that
        /// returns a collection carrying a work queue id.
        /// </summary>
        public VariableCollectionWithWorkqueueId GetJobVariablesWithWorkqueueId(JobIdentity jobIdentity, ResourceIdentity resourceIdentity)
        {
            VariableCollectionWithWorkqueueId jobVariables = new VariableCollectionWithWorkqueueId();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobVariables = RepositoryFactory.CreateJobRepository().GetJobVariablesWithWorkqueueId(jobIdentity, resourceIdentity);
                transaction.Complete();
            }

            return jobVariables;
        }
        /// <summary>
        /// The sub-job counterpart of the history-filter GetJobProperties overload. It has no field
        /// limit and no debug or variable flags; all three arguments go to the repository
        /// unchanged.
        /// </summary>
        public SubJobProperties GetSubJobProperties(
            JobIdentity jobIdentity,
            JobHistoryFilter filter,
            ResourceIdentity resourceIdentity)

        {
            SubJobProperties subJobProperties = new SubJobProperties();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                subJobProperties = RepositoryFactory.CreateJobRepository().GetSubJobProperties(
                    jobIdentity,
                    filter,
                    resourceIdentity);

                transaction.Complete();
            }

            return subJobProperties;
        }

        /// <summary>
        /// This overload takes a JobPropertiesFilter and the caller's identity and calls the
        /// repository's GetJobProperties. The overload above calls GetJobDetails instead.
        /// </summary>
        public JobProperties GetJobProperties(JobIdentity jobIdentity, JobPropertiesFilter jobPropertiesFilter, ResourceIdentity callerResourceId)
        {
            JobProperties jobProperties = new JobProperties();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobProperties = RepositoryFactory.CreateJobRepository().GetJobProperties(jobIdentity, jobPropertiesFilter, callerResourceId);
                transaction.Complete();
            }

            return jobProperties;
        }

        /// <summary>
        /// Document set status, documents and document fields (below) are three separate reads, and
        /// each opens its own scope from the factory. None of them checks its identity argument.
        /// </summary>
        public JobDocumentSetStatus GetJobDocumentSetStatus(JobIdentity jobIdentity)
        {
            JobDocumentSetStatus jobDocumentSetStatus = new JobDocumentSetStatus();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDocumentSetStatus = RepositoryFactory.CreateJobRepository().GetJobDocumentSetStatus(jobIdentity);
                transaction.Complete();
            }

            return jobDocumentSetStatus;
        }

        public JobDocumentSetDocTypeCollection GetJobDocumentSetDocuments(JobIdentity jobIdentity)
        {
            JobDocumentSetDocTypeCollection jobDocumentSetDocumentCollection = new JobDocumentSetDocTypeCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDocumentSetDocumentCollection = RepositoryFactory.CreateJobRepository()
                    .GetJobDocumentSetDocuments(jobIdentity);
                transaction.Complete();
            }

            return jobDocumentSetDocumentCollection;
        }

        /// <summary>
        /// Get document set document field information
        /// </summary>
        public DocumentSetDocTypeFieldCollection GetJobDocumentFields(JobDocumentIdentity jobDocumentIdentity)
        {
            DocumentSetDocTypeFieldCollection documentSetDocTypeFieldCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                documentSetDocTypeFieldCollection = RepositoryFactory.CreateJobRepository()
                    .GetJobDocumentFields(jobDocumentIdentity);
                transaction.Complete();
            }

            return documentSetDocTypeFieldCollection;
        }

        /// <summary>
        /// Returns the RoleIdentity that the repository's GetDynamicRoleId yields for the job and
        /// role. Both identities go to the repository as given.
        /// </summary>
        public RoleIdentity GetDynamicRoleId(JobIdentity jobIdentity, RoleIdentity roleIdentity)
        {
            RoleIdentity dynamicRoleIdentity;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                dynamicRoleIdentity = RepositoryFactory.CreateJobRepository().GetDynamicRoleId(jobIdentity, roleIdentity);

                transaction.Complete();
            }

            return dynamicRoleIdentity;
        }

        /// <summary>
        /// Has no return value, so the repository call itself carries the outcome. That call
        /// receives the job id, resource id and process id strings plus false. A null
        /// processIdentity is replaced by a new empty one so that its Id can be read; that Id then
        /// reaches the repository at the default value a new ProcessIdentity has.
        /// </summary>
        public void CheckJobViewAccessForResource(JobIdentity jobIdentity, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            if (processIdentity == null)
            {
                processIdentity = new ProcessIdentity();
            }

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                //do not ignore the  lock
                RepositoryFactory.CreateJobRepository().CheckJobViewAccessForResource(jobIdentity.Id, resourceIdentity.Id, processIdentity.Id, false);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Both identities and both of their Ids are checked before the scope opens. The case
        /// reference lookup and the associated jobs read share one repository instance, and the
        /// lookup is made against live and archive together.
        /// </summary>
        public JobSummaryCollection GetJobsAssociatedWithCase(JobIdentity jobIdentity, ResourceIdentity callerResId)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("callerResId", callerResId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", callerResId.Id);

            JobSummaryCollection jobSummaryCollection = null;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();

                // get Work queue and case data
                jobRepository.GetCaseReference(jobIdentity.Id, DatabaseConnectionType.LiveAndArchive);
                jobSummaryCollection = jobRepository.GetJobsAssociatedWithCase(jobIdentity, callerResId);

                transactionScope.Complete();
            }

            return jobSummaryCollection;
        }

        /// <summary>
        /// Both identities must be non-null, and NodeId and EmbeddedProcessCount are passed through
        /// ValidateNumberForNegative before the scope opens. The history filter is passed on as
        /// given.
        /// </summary>
        public JobVariableHistoryCollection GetJobVariableHistory(
            JobNodeIdentity jobNodeIdentity,
            ResourceIdentity resourceIdentity,
            JobVariableHistoryFilter jobVariableHistoryFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobNodeIdentity.NodeId);
            ArgumentValidator.ValidateNumberForNegative(
                "EmbeddedProcessCount",
                jobNodeIdentity.EmbeddedProcessCount);

            JobVariableHistoryCollection retVal = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                retVal = RepositoryFactory.CreateJobRepository().GetJobVariableHistory(jobNodeIdentity, resourceIdentity, jobVariableHistoryFilter);

                transaction.Complete();
            }

            return retVal;
        }

        /// <summary>
        /// Both ids must be non-empty strings. The roles come from one repository read keyed by the
        /// job id and the caller's resource id.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "ok")]
        public RoleCollection GetRoles(string jobId, string callerResourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResourceId", callerResourceId);

            RoleCollection roles = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                roles = RepositoryFactory.CreateJobRepository().GetRoles(jobId, callerResourceId);

                transaction.Complete();
            }

            return roles;
        }

        /// <summary>
        /// Returns the identity that the repository's GetCreatorIdOfJob yields. It replaces the new
        /// ResourceIdentity created first, so callers get the repository's object.
        /// </summary>
        public ResourceIdentity GetJobCreator(JobIdentity jobIdentity)
        {
            var creatorIdentity = new ResourceIdentity();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                creatorIdentity = RepositoryFactory.CreateJobRepository().GetCreatorIdOfJob(jobIdentity);
                transaction.Complete();
            }

            return creatorIdentity;
        }

        /// <summary>
        /// Takes a bare id and wraps it in a new JobIdentity with only Id set before asking the
        /// repository for the job's state.
        /// </summary>
        public string GetJobState(string jobId)
        {
            string jobState = string.Empty;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = jobId;
                jobState = RepositoryFactory.CreateJobRepository().GetJobState(jobIdentity);
                transaction.Complete();
            }

            return jobState;
        }

        /// <summary>
        /// Unlike GetJobCreator, this method builds the ResourceIdentity itself and sets only its
        /// Id, from the repository's GetJobOwnerId; every other field keeps its default.
        /// </summary>
        public ResourceIdentity GetJobOwner(JobIdentity jobIdentity)
        {
            var ownerIdentity = new ResourceIdentity();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();

                ownerIdentity.Id = jobRepository.GetJobOwnerId(jobIdentity);
                transaction.Complete();
            }

            return ownerIdentity;
        }

        /// <summary>
        /// Language and source (below) are single-string reads keyed by the bare job id. Each
        /// starts from string.Empty, which the repository's answer replaces.
        /// </summary>
        public string GetJobLanguage(string jobId)
        {
            var jobLanguage = string.Empty;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobLanguage = RepositoryFactory.CreateJobRepository().GetJobLanguage(jobId);
                transaction.Complete();
            }

            return jobLanguage;
        }

        public string GetJobSource(string jobId)
        {
            var returnValue = string.Empty;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                returnValue = RepositoryFactory.CreateJobRepository().GetJobSource(jobId);
                transaction.Complete();
            }

            return returnValue;
        }

        /// <summary>
        /// Passes both the creator and the job identity to the repository; GetJobCreator can supply
        /// the creator. Neither argument is checked.
        /// </summary>
        public ResourceIdentity GetJobCreatorsSupervisor(ResourceIdentity creatorIdentity, JobIdentity jobIdentity)
        {
            var supervisorIdentity = new ResourceIdentity();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                supervisorIdentity = RepositoryFactory.CreateJobRepository().GetJobCreatorsSupervisor(creatorIdentity, jobIdentity);
                transaction.Complete();
            }

            return supervisorIdentity;
        }

        /// <summary>
        /// Reads the process id and version from the database that databaseConnectionType selects.
        /// The new ProcessIdentity is replaced by the repository's result.
        /// </summary>
        public ProcessIdentity ReadProcessIdAndVersion(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType)
        {
            var jobProcessIdentity = new ProcessIdentity();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobProcessIdentity = RepositoryFactory.CreateJobRepository().ReadProcessIdAndVersion(jobIdentity, databaseConnectionType);
                transaction.Complete();
            }

            return jobProcessIdentity;
        }

        /// <summary>
        /// Returns a JobProcess, as GetJobProcess does, but through the repository's
        /// details-and-status query.
        /// </summary>
        public JobProcess GetProcessDetailsAndStatusForJob(JobIdentity jobIdentity)
        {
            JobProcess jobProcess = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobProcess = RepositoryFactory.CreateJobRepository().GetProcessDetailsAndStatusForJob(jobIdentity);
                transaction.Complete();
            }

            return jobProcess;
        }

        /// <summary>
        /// Returns the identity that the repository's GetFloatingRoleIdForStaticRole yields for the
        /// job and static role; no argument checks are made.
        /// </summary>
        public RoleIdentity GetFloatingRoleIdForStaticRole(JobIdentity jobIdentity, RoleIdentity staticRoleIdentity)
        {
            var floatingRoleIdentity = new RoleIdentity();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                floatingRoleIdentity = RepositoryFactory.CreateJobRepository().GetFloatingRoleIdForStaticRole(jobIdentity, staticRoleIdentity);
                transaction.Complete();
            }

            return floatingRoleIdentity;
        }

        /// <summary>
        /// Both identities are required. The starting -1 is replaced by the repository's version;
        /// on failure the exception escapes and -1 is not returned.
        /// </summary>
        public double GetCompatibleVersionOfFragmentForCase(JobIdentity jobIdentity, ProcessIdentity caseFragment)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("caseFragment", caseFragment);

            double caseFragmentVersion = -1;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                caseFragmentVersion = RepositoryFactory.CreateJobRepository().GetCompatibleVersionOfFragmentForCase(jobIdentity, caseFragment);
                transaction.Complete();
            }

            return caseFragmentVersion;
        }

        /// <summary>
        /// Method to retrieve sub job ids (if any) of a given job
        /// </summary>
        /// <param name="jobIdentity">Base Job ID</param>
        /// <param name="ignoreBusinessRuleJobs">if true, business rule jobs are not considered</param>
        /// <returns></returns>
        public JobIdentityCollection GetJobSubJobIds(JobIdentity jobIdentity, bool ignoreBusinessRuleJobs)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobIdentityCollection jobIdentityCollection = new JobIdentityCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // ignoreBusinessRuleJobs is passed on unchanged, and the identity object is the
                // only argument checked.
                jobIdentityCollection = RepositoryFactory.CreateJobRepository().GetJobSubJobIds(
                    jobIdentity, ignoreBusinessRuleJobs);

                transaction.Complete();
            }

            return jobIdentityCollection;
        }

        /// <summary>
        /// The whole activity collection goes to the repository in one call, which yields a single
        /// TimePeriod. Only the collection itself is checked for null.
        /// </summary>
        public TimePeriod GetExpectedDurationForActivities(JobActivityIdentityCollection jobActivityIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentityCollection", jobActivityIdentityCollection);

            TimePeriod expectedDuration = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                expectedDuration = RepositoryFactory.CreateJobRepository().GetExpectedDurationForActivities(jobActivityIdentityCollection);

                transaction.Complete();
            }

            return expectedDuration;
        }

        /// <summary>
        /// The exception filter must be non-null. The collection returned is the repository's, not
        /// the empty one created first.
        /// </summary>
        public JobExceptionSummaryCollection GetExceptionMapsUsingSearchCriteria(JobExceptionFilter jobExceptionFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobExceptionFilter", jobExceptionFilter);

            var jobExceptionSummaryCollection = new JobExceptionSummaryCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobExceptionSummaryCollection = RepositoryFactory.CreateJobRepository().GetExceptionMapsUsingSearchCriteria(jobExceptionFilter);

                transaction.Complete();
            }

            return jobExceptionSummaryCollection;
        }

        /// <summary>
        /// Gathers a node's input and output variable definitions from the process, fetches all
        /// their runtime values in one batch, then copies those values back into both lists.
        /// Definitions are read before the scope opens. Value retrieval and system variable
        /// handling run inside the scope. Copy-back and array conversion run after it. If the
        /// process reader returns null, null is returned.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed")]
        public InputOutputVariables GetInputOutputVariables(
            VariableFilter variableFilter,
            short embeddedProcessCount,
            short nodeId,
            ActivityType activityType,
            VariableInputOutput variableInputOutput,
            DataFormat dataFormat,
            ResourceIdentity loggedOnResource,
            ResourceSummaryCollection associatedResourceGroups,
            ref ProcessIdentity caseProcessIdentity,
            bool jobLocked = false)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", variableFilter.ProcessIdentity);

            // The definitions come from the process, not the job. nodeId, activityType and
            // variableInputOutput decide which variables are returned; embeddedProcessCount is
            // used only for system variables later.
            var processReader = new ProcessReader();
            var inputOutputVariables = processReader.GetInputOutputVariables(
                variableFilter.ProcessIdentity, nodeId, activityType, variableInputOutput);

            var variablesToRetrieve = new VariableCollection();

            // Inputs are added as they are and outputs through AddUniqueRange, so one combined
            // collection serves both lists and a single repository call fills every value.
            if (inputOutputVariables != null && inputOutputVariables.InputVariables != null && inputOutputVariables.InputVariables.Count > 0
            ) 
            {
                variablesToRetrieve.AddRange(inputOutputVariables.InputVariables);
            }

            if (inputOutputVariables != null && inputOutputVariables.OutputVariables != null && inputOutputVariables.OutputVariables.Count > 0
            )
            {
                variablesToRetrieve.AddUniqueRange(inputOutputVariables.OutputVariables);
            }

            JobVariableCollection jobVariablesWithWorkqueueId = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var variableRepository = RepositoryFactory.CreateVariableRepository();

                // With nothing to fetch, the scope completes without a repository read, and the
                // system variable step is skipped as well.
                if (variablesToRetrieve.Count > 0)
                {
                    // The five true flags, dataFormat, the caller's resource and groups, jobLocked
                    // and caseProcessIdentity are passed on as given. inMemoryVars is passed by
                    // name and holds null at this point.
                    variableRepository.GetValuesForVariables(
                        variablesToRetrieve,
                        variableFilter,
                        true,
                        true,
                        true,
                        true,
                        true,
                        dataFormat,
                        loggedOnResource,
                        associatedResourceGroups,
                        jobLocked,
                        caseProcessIdentity, null, inMemoryVars: jobVariablesWithWorkqueueId);
                    SystemVariableProcessor systemVariableProcessor = new SystemVariableProcessor();
                    // System variables are processed after the repository fill, on the same
                    // combined collection, using the caller's embedded process count.
                    systemVariableProcessor.ProcessAnySystemVariables(embeddedProcessCount, variablesToRetrieve);
                }

                transaction.Complete();
            }

            // Values are copied back only into non-empty lists. Each list takes its values from
            // the combined collection through UpdateVariables.
            if (inputOutputVariables != null && inputOutputVariables.InputVariables != null && inputOutputVariables.InputVariables.Count > 0
            )
            {
                inputOutputVariables.InputVariables.UpdateVariables(variablesToRetrieve);
            }

            if (inputOutputVariables != null && inputOutputVariables.OutputVariables != null && inputOutputVariables.OutputVariables.Count > 0
            )
            {
                inputOutputVariables.OutputVariables.UpdateVariables(variablesToRetrieve);
            }

            // Conversion runs on any non-null list, empty ones included, and uses the same
            // dataFormat that the values were fetched in.
            if (inputOutputVariables != null && inputOutputVariables.InputVariables != null)
            {
                VariableConverter.ConvertDynamicComplexValueToRespectiveArray(inputOutputVariables.InputVariables, dataFormat);
            }

            if (inputOutputVariables != null && inputOutputVariables.OutputVariables != null)
            {
                VariableConverter.ConvertDynamicComplexValueToRespectiveArray(inputOutputVariables.OutputVariables, dataFormat);
            }

            return inputOutputVariables;
        }

        /// <summary>
        /// Both identities are required. The milestone comes from one repository read, replacing
        /// the new JobMilestone created first.
        /// </summary>
        public Model.Jobs.JobMilestone GetJobMilestone(JobIdentity jobIdentity, MilestoneIdentity milestoneIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneIdentity", milestoneIdentity);

            Model.Jobs.JobMilestone jobMilestone = new Model.Jobs.JobMilestone();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobMilestone = RepositoryFactory.CreateJobRepository().GetJobMilestone(jobIdentity, milestoneIdentity);

                transaction.Complete();
            }


            return jobMilestone;
        }

        /// <summary>
        /// The read goes through the case repository, which returns a Job. A null job gives a null
        /// result; otherwise the job's AssociatedCaseJob is returned.
        /// </summary>
        public CaseIdentity GetCaseIdForJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            CaseIdentity caseIdentity = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                Job job = RepositoryFactory.CreateCaseRepository().GetCaseIdForJob(jobIdentity);

                if (job != null)
                {
                    caseIdentity = job.AssociatedCaseJob;
                }

                transaction.Complete();
            }

            return caseIdentity;
        }

        /// <summary>
        /// The identity must be non-null. The summary is the repository's result, and null is only
        /// the starting value.
        /// </summary>
        public JobSummary GetJobSummary(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobSummary jobSummary = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobSummary = RepositoryFactory.CreateJobRepository().GetJobSummary(jobIdentity);

                transaction.Complete();
            }

            return jobSummary;
        }

        /// <summary>
        /// The status is a short read by the id string. The starting 0 is replaced by the
        /// repository's result, and an empty id fails before the scope opens.
        /// </summary>
        public short GetJobStatus(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            short jobStatus = 0;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobStatus = RepositoryFactory.CreateJobRepository().GetJobStatus(jobIdentity.Id);

                transaction.Complete();
            }

            return jobStatus;
        }

        /// <summary>
        /// When a filter is given, eight of its settings are overwritten before the read. Priority,
        /// advanced details, extra SLA data, due date, total count, score and owner details are
        /// always requested, and the work queue field limit is always 30. The caller's filter
        /// object is changed in place and keeps these values after the call. A null filter skips
        /// all of this and reaches the repository as null.
        /// </summary>
        public JobList GetJobs(ResourceIdentity resource, JobFilter jobFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);

            JobList jobList = new JobList();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

                if (jobFilter != null)
                {
                    jobFilter.MaxWQFieldCount = 30;
                    jobFilter.ReturnPriority = true;
                    jobFilter.ReturnAdvancedJobDetails = true;
                    jobFilter.ReturnExtraSlaData = true;
                    jobFilter.ReturnDueDate = true;
                    jobFilter.ReturnTotalJobCount = true;
                    jobFilter.ReturnScore = true;
                    jobFilter.ReturnOwnerDetails = true;

                    // The work queue definition and the field filter are checked together before
                    // any definition lookup.
                    ValidationExecutor.ValidateExtendWorkQueueParameters(
                        jobFilter.WorkQueueDefinition, 
                        jobFilter.FieldFilter);

                    // When the definition carries an id, it is replaced by the stored definition
                    // fetched by its Identity. Example: a definition with only Id set becomes the
                    // full stored definition for that identity, which the job query then receives.
                    if (jobFilter.WorkQueueDefinition != null && !
                        string.IsNullOrEmpty(jobFilter.WorkQueueDefinition.Id))
                    {
                        var wqDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                        jobFilter.WorkQueueDefinition = wqDefinitionRepository.GetWorkQueueDefinition(
                            jobFilter.WorkQueueDefinition.Identity);
                    }
                }

                jobList = jobRepository.GetJobs(resource, jobFilter);

                transaction.Complete();
            }

            return jobList;
        }

        /// <summary>
        /// The filter is passed on unchecked, and the repository's identity collection replaces the
        /// empty one created first.
        /// </summary>
        public JobIdentityCollection GetJobsForUpgrade(JobFilter jobFilter)
        {
            JobIdentityCollection jobIdentityCollection = new JobIdentityCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobIdentityCollection = RepositoryFactory.CreateJobRepository().GetJobsForUpgrade(jobFilter);

                transaction.Complete();
            }

            return jobIdentityCollection;
        }

        /// <summary>
        /// Uses CreateTransactionForUpgrade, so this scope takes its settings from that factory
        /// method. Every other method here uses a CreateTransaction overload.
        /// </summary>
        public JobIdentityCollection GetJobIdListWithStatus(JobStatus jobStatus)
        {
            JobIdentityCollection jobIdentityCollection = new JobIdentityCollection();

            using (var transaction = TransactionFactory.CreateTransactionForUpgrade())
            {
                jobIdentityCollection = RepositoryFactory.CreateJobRepository().GetJobIDListWithStatus(jobStatus);
                transaction.Complete();
            }

            return jobIdentityCollection;
        }

        /// <summary>
        /// Retrieves Job Status and archive status for single process. Hits Both Live and Arch
        /// </summary>
        /// <param name="jobId"></param>
        /// <returns></returns>
        public JobSummary GetJobStatusAndArchiveFinishedJobStatus(string jobId)
        {
            // An empty or null jobId fails before the scope opens. The summary comes from a single
            // repository call.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            JobSummary jobInfoReturn = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobInfoReturn = RepositoryFactory.CreateJobRepository().GetJobStatusAndArchiveFinishedJobStatus(jobId);

                transaction.Complete();
            }

            return jobInfoReturn;
        }

        /// <summary>
        /// Builds a job's role list from its process's case roles. When the process map has an
        /// associated case, that case's roles are added too. All five checks run before the scope
        /// opens. If the process lookup returns null, an empty collection is returned after the
        /// scope completes. The view access check runs before any role is read.
        /// </summary>
        public RoleCollection GetJobRolesInformation(SessionData sessionData, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("sessionData", sessionData);
            ArgumentValidator.ValidateForNotNull("resource", sessionData.ResourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", sessionData.ResourceIdentity.Id);

            RoleCollection roleCollection = new RoleCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

                // isLiveJob never changes, so both role reads always ask for live roles.
                bool isLiveJob = true;
                JobFilter jobFilter = jobRepository.GetProcessIdStatusAndVersionForJob(jobIdentity);

                if (jobFilter != null)
                {
                    jobRepository.CheckJobViewAccessForResource(jobIdentity.Id, sessionData.ResourceIdentity.Id, jobFilter.Process.Id);

                    var caseRepository = RepositoryFactory.CreateCaseRepository();
                    roleCollection.AddRange(
                        caseRepository.GetCaseRoles(
                            jobFilter.Process,
                            isLiveJob));

                    // Localization is skipped for the Refresh and WorkServices logon protocols;
                    // every other protocol gets localized role names.
                    if (sessionData != null
                        && sessionData.LogOnProtocol != LogOnProtocol.Refresh
                        && sessionData.LogOnProtocol != LogOnProtocol.WorkServices
                        )
                    {
                        LocalizationHelper.LocalizeRoleCollection(roleCollection, jobFilter.Process);
                    }

                    // The associated case is looked up from the job's process. Only a non-empty
                    // CaseId adds case roles, and they are appended after the process roles.
                    var associatedCaseIdentity = RepositoryFactory.CreateProcessRepository().GetAssociatedCaseIdAndVersionOfMap(jobFilter.Process);

                    if (associatedCaseIdentity != null && !string.IsNullOrEmpty(associatedCaseIdentity.CaseId))
                    {
                        roleCollection.AddRange(
                            caseRepository.GetCaseRoles(
                                associatedCaseIdentity.ConvertToProcessIdentity(),
                                isLiveJob));

                        if (sessionData != null
                            && sessionData.LogOnProtocol != LogOnProtocol.Refresh
                            && sessionData.LogOnProtocol != LogOnProtocol.WorkServices
                            )
                        {
                            // This second localization pass receives the whole collection, process
                            // roles included, together with the case's process identity.
                            LocalizationHelper.LocalizeRoleCollection(roleCollection, associatedCaseIdentity.ConvertToProcessIdentity());
                        }
                    }
                }

                transaction.Complete();
            }

            return roleCollection;
        }

        /// <summary>
        /// Unlike GetJobProperties, the caller supplies maxWQFieldCount, and no debug or variable
        /// flags are passed. After the details are read, the server name is filled in from the
        /// server repository when the details carry a server id. A null result or an empty id
        /// leaves ServerName as the repository set it.
        /// </summary>
        public JobProperties GetMinJobDetails(
            ResourceIdentity resource,
            JobIdentity jobIdentity,
            JobHistoryFilter filter,
            short maxWQFieldCount)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobProperties jobDetails = new JobProperties();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetails = RepositoryFactory.CreateJobRepository().GetJobDetails(
                    jobIdentity,
                    filter,
                    resource,
                    maxWQFieldCount);

                var serverRepository = RepositoryFactory.CreateServerRepository();
                if (jobDetails != null && !string.IsNullOrEmpty(jobDetails.SeverId))
                {
                    var server = serverRepository.GetServerDetails(jobDetails.SeverId);
                    jobDetails.ServerName = server.ServerName;
                }

                transaction.Complete();
            }

            return jobDetails;
        }

        /// <summary>
        /// finishedCase is passed to the case repository unchanged; only the case identity is
        /// checked.
        /// </summary>
        public JobSummaryCollection GetAssociatedJobsOfCase(CaseIdentity caseJobIdentity, bool finishedCase)
        {
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);

            JobSummaryCollection caseJobs = new JobSummaryCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                caseJobs = RepositoryFactory.CreateCaseRepository().GetAssociatedJobsOfCase(
                    caseJobIdentity, finishedCase);

                transaction.Complete();
            }

            return caseJobs;
        }

        /// <summary>
        /// Has no return value, so the repository's decision can reach the caller only through an
        /// exception or a side effect. Both identities are checked first.
        /// </summary>
        public void VerifyJobCanBeUpgraded(JobIdentity jobIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().VerifyJobCanBeUpgraded(jobIdentity, processIdentity);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Fills restartJobProcessDetails in place with the process, version and embedded process
        /// counts that a restart should use. PrimaryProcessId always takes the job's parent
        /// process. Then one of three cases applies: a non-empty embedded process list takes
        /// precedence, then a sub-job, and otherwise the job's parent process at level 0.
        /// </summary>
        public void GetRestartProcessIdAndVersion(
            JobActivityIdentity jobActivityIdentity,
            ProcessActivityIdentityCollection embeddedProcessList,
            RestartJobProcessDetails restartJobProcessDetails)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NodeName", jobActivityIdentity.NodeName);
            ArgumentValidator.ValidateForNotNull("embeddedProcessList", embeddedProcessList);
            ArgumentValidator.ValidateForNotNull("restartJobProcessDetails", restartJobProcessDetails);

            SubJobInfo subJobInfo = new SubJobInfo();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                JobSummary jobData = RepositoryFactory.CreateJobRepository().GetJobInformation(jobActivityIdentity.JobId);

                restartJobProcessDetails.PrimaryProcessId = jobData.ParentProcessId;

                // For a sub-job, the process, version, sub-job count and case id come from
                // GetSubJobInfo, which opens its own nested scope. The embedded list branch below
                // may overwrite process and version but leaves CaseId and
                // SubJobEmbeddedProcessCount as set here.
                if (!string.IsNullOrEmpty(jobActivityIdentity.SubJobId))
                {
                    subJobInfo = GetSubJobInfo(jobData.RootJobId, jobActivityIdentity.SubJobId);

                    restartJobProcessDetails.ProcessId = subJobInfo.ProcessIdentity.Id;
                    restartJobProcessDetails.Version = subJobInfo.ProcessIdentity.Version;
                    restartJobProcessDetails.SubJobEmbeddedProcessCount = subJobInfo.EmbeddedProcessCount;
                    restartJobProcessDetails.CaseId = jobData.AssociatedCaseId;
                }

                // The checked cast throws OverflowException when the list holds more than 32767
                // entries, instead of wrapping around to a negative count.
                short embeddedProcessCount = checked((short)embeddedProcessList.Count);
                if (embeddedProcessCount > 0)
                {
                    // The last list entry supplies the process and version. Example: a job count
                    // of 2 and a list of 3 give CurrentEmbeddedProcessCount 2 and
                    // EmbeddedProcessCount 5. A sum above 32767 throws from the checked cast.
                    ProcessActivityIdentity lastEmbeddedProcess = embeddedProcessList.Last();
                    restartJobProcessDetails.ProcessId = lastEmbeddedProcess.ProcessId;
                    restartJobProcessDetails.Version = lastEmbeddedProcess.Version;
                    restartJobProcessDetails.CurrentEmbeddedProcessCount = jobData.EmbeddedProcessCount;
                    restartJobProcessDetails.EmbeddedProcessCount = checked((short)(jobData.EmbeddedProcessCount + embeddedProcessCount));
                }
                else if (!string.IsNullOrEmpty(jobActivityIdentity.SubJobId))
                {
                    // For a sub-job with no embedded list, the current count is the job's and the
                    // target count is the sub-job's own; process and version were already set
                    // above.
                    restartJobProcessDetails.CurrentEmbeddedProcessCount = jobData.EmbeddedProcessCount;
                    restartJobProcessDetails.EmbeddedProcessCount = subJobInfo.EmbeddedProcessCount;
                }
                else // first node
                {
                    // With no sub-job and no embedded list, the restart starts at the parent
                    // process and both counts are reset to 0.
                    restartJobProcessDetails.ProcessId = jobData.ParentProcessId;
                    restartJobProcessDetails.Version = jobData.ParentProcessVersion;
                    restartJobProcessDetails.CurrentEmbeddedProcessCount = 0;
                    restartJobProcessDetails.EmbeddedProcessCount = 0;
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Finds the sub-job id for the given embedded level from history, by job id. The
        /// string.Empty starting value is replaced by the repository's result.
        /// </summary>
        public string GetSubJobIdUsingHistory(JobIdentity jobIdentity, short embeddedProcessCount)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            string subJodId = string.Empty;
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                subJodId = RepositoryFactory.CreateJobRepository().GetSubJobIdUsingHistory(jobIdentity.Id, embeddedProcessCount);
                transaction.Complete();
            }

            return subJodId;
        }

        /// <summary>
        /// Retrieves job summary with ArchiveFinishedJobStatus. Can archive status can be retrived from Live DB
        /// </summary>
        public JobSummary GetProcessIdVersionAndArchiveStatus(JobIdentity jobIdentity)
        {
            // Only the identity is checked. The returned summary is the repository's object, not
            // the empty one built first.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobSummary jobSummary = new JobSummary();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobSummary = RepositoryFactory.CreateJobRepository().GetProcessIdVersionAndArchiveStatus(jobIdentity);
                transaction.Complete();
            }

            return jobSummary;
        }

        /// <summary>
        /// Retrieves Current Step id, Current Step Name, Job Status and job Process ID
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <returns>Job Position Data</returns>
        public JobPositionDetails GetCurrentJobPosition(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobId", jobIdentity.Id);

            var jobPositionDetails = new JobPositionDetails();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobPositionDetails = RepositoryFactory.CreateJobRepository().GetCurrentJobPosition(jobIdentity);

                transaction.Complete();
            }

            return jobPositionDetails;
        }

        /// <summary>
        /// false is only the starting value; the repository decides the flag for the identity.
        /// </summary>
        public bool CanUpdateJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobId", jobIdentity.Id);

            bool updateFlag = false;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                updateFlag = RepositoryFactory.CreateJobRepository().CanUpdateJob(jobIdentity);
                transaction.Complete();
            }

            return updateFlag;
        }

        /// <summary>
        /// Extracts all the awaiting event activities for the job and re-evaluates them.
        /// </summary>
        /// <param name="jobIdentity">Identity of the job</param>
        /// <param name="recordActivityHistory">Used to ignore activity reassignment</param>
        /// <returns>Activities details</returns>
        public JobActivityIdentityCollection GetAndReevaluateAwaitingEventActIfRequired(
            JobIdentity jobIdentity, bool recordActivityHistory = true)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobActivityIdentityCollection jobActivityIdCollection =
                new JobActivityIdentityCollection();

            LiveActivityCollection activitiesToReassign = new LiveActivityCollection();

            // Required joins an ambient transaction when there is one and creates a new one
            // otherwise. A caller already inside a transaction therefore gets these reads and the
            // re-evaluation as part of its own transaction.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Calls this class's GetMinJobInfo, whose own scope nests inside this one, reading
                // from live with the analytics flag set.
                JobSummary jobDetails = GetMinJobInfo(jobIdentity.Id, DatabaseConnectionType.Live, true);

                JobEventsHelper jobEventHelper = new JobEventsHelper();

                // jobActivityIdCollection goes in empty, and it is what this method returns.
                // Anything the Find below matches was put there by the helper.
                List<LiveActivity> activitiesToBecomePending = jobEventHelper.GetAndReevaluateAwaitingEventActivities(jobDetails, jobActivityIdCollection, true);

                foreach (var awaitingActivity in activitiesToBecomePending)
                {
                    // An activity is kept for reassignment history only if it is automatic and its
                    // JobId, NodeId and EmbeddedProcessCount all match an identity in the
                    // collection. Example: an automatic activity at node 4 and level 0 is kept
                    // only if an identity for the same job, node 4 and level 0 is present; a
                    // manual one at that position is skipped.
                    if (jobActivityIdCollection.Find(i => i.JobId == awaitingActivity.Identity.JobId
                        && i.NodeId == awaitingActivity.Identity.NodeId
                        && i.EmbeddedProcessCount == awaitingActivity.Identity.EmbeddedProcessCount) != null && awaitingActivity.Automatic)
                    {
                        activitiesToReassign.Add(awaitingActivity);
                    }
                }

                transaction.Complete();
            }

            // History is written after the scope is disposed, and only when the global setting,
            // recordActivityHistory and a non-empty list all allow it. Passing false skips it even
            // when the setting is on.
            if (GlobalSettings.ShouldRecordActivityHistory() && recordActivityHistory && activitiesToReassign.Count > 0)
            {
                TenantActivityHistoryProcessor activityHistoryProcessor = new TenantActivityHistoryProcessor();
                activityHistoryProcessor.AddTenantActHistoryForActivities(activitiesToReassign, ApplicationSettings.TenantCode, GlobalSettings.MachineName, ApplicationSettings.DeploymentName, ApplicationSettings.EnvironmentName);
            }

            return jobActivityIdCollection;
        }

        public int GetItemCountInJobHistory(JobActivityIdentity activity)
        {
            // The activity identity must be non-null. The count comes from one repository read.
            ArgumentValidator.ValidateForNotNull("activity", activity);

            int itemCount = 0;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                itemCount = RepositoryFactory.CreateJobRepository().GetItemCountInJobHistory(activity);
                transactionScope.Complete();
            }

            return itemCount;
        }

        /// <summary>
        /// Checks the summary filter's grouping and aggregation settings, then reads the summary in
        /// one scope. A null filter means no checks and no read, and an empty collection is
        /// returned. Grouping and aggregation each need either a standard field or a metadata
        /// field.
        /// </summary>
        public JobsSummaryCollection GetJobsSummary(
            ResourceIdentity resource,
            JobSummaryFilter jobSummaryFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);

            JobsSummaryCollection jobsSummaryCollection = new JobsSummaryCollection();

            ValidationExecutor validationExecutor = new ValidationExecutor();

            if (jobSummaryFilter != null)
            {
                validationExecutor.ValidateJobStandardField(jobSummaryFilter.GroupByStandardField);

                // Example: GroupByStandardField equal to JobFieldNotUsed with no
                // GroupByMetadataField throws the missing-parameter user exception, while setting
                // either one passes. The aggregate check below follows the same rule.
                if (jobSummaryFilter.GroupByStandardField == (short)JobStandardField.JobFieldNotUsed &&
                    jobSummaryFilter.GroupByMetadataField == null)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.LocalizedOneOfRequiredParametersAreMissing, null);
                }

                validationExecutor.ValidateJobStandardField(jobSummaryFilter.AggregateStandardField);
                if (jobSummaryFilter.AggregateStandardField == (short)JobStandardField.JobFieldNotUsed &&
                    jobSummaryFilter.AggregateMetadataField == null)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.LocalizedOneOfRequiredParametersAreMissing, null);
                }

                validationExecutor.ValidateAggregateType(jobSummaryFilter.AggregateType);

                // The additional group-by field is checked only when
                // UseAdditionalGroupByStandardField is set. GetJobsSummaryForDashboard has no such
                // step.
                if (jobSummaryFilter.UseAdditionalGroupByStandardField)
                {
                    validationExecutor.ValidateJobStandardField(
                        jobSummaryFilter.AdditionalGroupByStandardField);
                }

                // jobSummaryFilter.JobFilter is read here, so a non-null summary filter must carry
                // a JobFilter.
                ValidationExecutor.ValidateExtendWorkQueueParameters(jobSummaryFilter.JobFilter.WorkQueueDefinition, jobSummaryFilter.JobFilter.FieldFilter);

                using (var transaction = TransactionFactory.CreateTransaction())
                {
                    jobsSummaryCollection = RepositoryFactory.CreateJobRepository().GetJobsSummary(resource, jobSummaryFilter);
                    transaction.Complete();
                }
            }

            return jobsSummaryCollection;
        }

        /// <summary>
        /// Returns the root job's move details. Through out parameters it also returns the
        /// comma-separated job list and the sub-job identities, which GetJobDetailsToMoveToHistory
        /// passes on to GetJobItems.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter",
            Justification = "Ok")]
        public JobDetailsToMoveTo GetJobDetailsAndSubJobs(JobIdentity jobIdentity, out string commaSeparatedJobs, out JobIdentityCollection subJobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("Job Identity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Identity Id", jobIdentity.Id);
            JobDetailsToMoveTo jobDetailsToMoveTo = new JobDetailsToMoveTo();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetailsToMoveTo = RepositoryFactory.CreateJobRepository().GetJobDetailsAndSubJobs(jobIdentity, out commaSeparatedJobs, out subJobIdentityCollection);
                transaction.Complete();
            };
            return jobDetailsToMoveTo;
        }

        /// <summary>
        /// Takes the details built so far and returns the object the repository gives back.
        /// GetJobDetailsToMoveToHistory replaces its own reference with that result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter",
            Justification = "Ok")]
        public JobDetailsToMoveTo GetCaseReferenceIfRequired(JobIdentity jobIdentity, JobDetailsToMoveTo jobDetailsToMoveToHistory)
        {

            ArgumentValidator.ValidateForNotNull("Job Identity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Identity Id", jobIdentity.Id);
            JobDetailsToMoveTo jobDetailsToMoveTo = new JobDetailsToMoveTo();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetailsToMoveTo = RepositoryFactory.CreateJobRepository().GetCaseReferenceIfRequired(jobIdentity, jobDetailsToMoveToHistory);
                transaction.Complete();
            };
            return jobDetailsToMoveTo;
        }

        /// <summary>
        /// isLive is passed on unchanged. The returned batch carries the FinalBatch flag that
        /// GetJobDetailsToMoveToHistory checks before reading any further.
        /// </summary>
        public JobHistoryTableType GetJobHistoryBatch(JobIdentity jobIdentity, bool isLive)
        {
            JobHistoryTableType jobHistoryType = new JobHistoryTableType();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobHistoryType = RepositoryFactory.CreateJobRepository().GetJobHistoryBatch(jobIdentity, isLive);
                transaction.Complete();
            };

            return jobHistoryType;
        }

        /// <summary>
        /// Method to get Get Job Variable History Batch 
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <param name="isLive"></param>
        /// <returns></returns>
        public JobVariableHistoryCollection GetJobVariableHistoryBatch(JobIdentity jobIdentity, bool isLive)
        {
            JobVariableHistoryCollection jobVariableHistoryCollection = new JobVariableHistoryCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // The variable history batch also carries a FinalBatch flag, and it is checked
                // together with the job history batch.
                jobVariableHistoryCollection = RepositoryFactory.CreateJobRepository().GetJobVariableHistoryBatch(jobIdentity, isLive);
                transaction.Complete();
            };

            return jobVariableHistoryCollection;
        }
    

        /// <summary>
        /// Reads the move details through the repository's GetJobDetailsToMoveToLive, in one scope,
        /// without checking the identity.
        /// </summary>
        public JobDetailsToMoveTo GetJobDetailsToMoveToLive(JobIdentity jobIdentity)
        {
            JobDetailsToMoveTo jobDetailsToMoveTo = new JobDetailsToMoveTo();
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetailsToMoveTo = RepositoryFactory.CreateJobRepository().GetJobDetailsToMoveToLive(jobIdentity);
                transaction.Complete();
            };
            return jobDetailsToMoveTo;

        }

        /// <summary>
        /// Assembles the data for moving a job to history as a chain of separate reads through a
        /// new JobReader, each read in its own scope. Root details and sub-jobs come first, then
        /// the case reference, then one batch each of job history and variable history. Variables
        /// and items are read only when both batches are final; otherwise the partly filled object
        /// is returned at once.
        /// </summary>
        public JobDetailsToMoveTo GetJobDetailsToMoveToHistory(JobIdentity jobId)
        {

            // JobReader has no fields, so this new instance behaves exactly as the current one
            // would; it only serves as the target of the calls below.
            JobReader jobReader = new JobReader();
            JobDetailsToMoveTo jobDetailsToMoveTo;
            string commaSeparatedJobs;
            JobIdentityCollection subJobIdentityCollection;

            // Get Root Job Details. Live By default
            jobDetailsToMoveTo = jobReader.GetJobDetailsAndSubJobs(jobId, out commaSeparatedJobs, out subJobIdentityCollection);

            //get Root Job Case Details. Live by default
            jobDetailsToMoveTo = jobReader.GetCaseReferenceIfRequired(jobId, jobDetailsToMoveTo);

            // Get Job History Batch 
            jobDetailsToMoveTo.JobHistoryType = jobReader.GetJobHistoryBatch(jobId, true);

            jobDetailsToMoveTo.VariableHistoryCollection = jobReader.GetJobVariableHistoryBatch(jobId, true);

            // Example: a final job history batch with a non-final variable history batch returns
            // early, with both batches attached and no variables or items.
            if (!jobDetailsToMoveTo.JobHistoryType.FinalBatch
                || !jobDetailsToMoveTo.VariableHistoryCollection.FinalBatch)
            {
                return jobDetailsToMoveTo;
            }

            // Get Job and Sub Job Variables
            jobDetailsToMoveTo = jobReader.GetJobAndSubJobVariables(jobId, jobDetailsToMoveTo);

            // Get Live job Items (URLs) for files, documents and webpage variables  - files of server type file /Bundle does not need to be archived
            jobDetailsToMoveTo = jobReader.GetJobItems(jobId, jobDetailsToMoveTo, commaSeparatedJobs, subJobIdentityCollection);

            return jobDetailsToMoveTo;

        }

        /// <summary>
        /// The repository builds its result from the details passed in, and
        /// GetJobDetailsToMoveToHistory uses the returned object from then on.
        /// </summary>
        public JobDetailsToMoveTo GetJobAndSubJobVariables(JobIdentity jobIdentity, JobDetailsToMoveTo jobDetailsToMoveToHistory)
        {
            ArgumentValidator.ValidateForNotNull("Job Identity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Identity Id", jobIdentity.Id);
            JobDetailsToMoveTo jobDetailsToMoveTo = new JobDetailsToMoveTo();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetailsToMoveTo = RepositoryFactory.CreateJobRepository().GetJobAndSubJobVariables(jobIdentity, jobDetailsToMoveToHistory);
                transaction.Complete();
            };
            return jobDetailsToMoveTo;
        }

        /// <summary>
        /// commaSeparatedJobs and subJobIdentityCollection come from GetJobDetailsAndSubJobs and
        /// are passed on unchanged.
        /// </summary>
        public JobDetailsToMoveTo GetJobItems(JobIdentity jobIdentity, JobDetailsToMoveTo jobDetailsToMoveToHistory, string commaSeparatedJobs, JobIdentityCollection subJobIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("Job Identity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Identity Id", jobIdentity.Id);
            JobDetailsToMoveTo jobDetailsToMoveTo = new JobDetailsToMoveTo();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobDetailsToMoveTo = RepositoryFactory.CreateJobRepository().GetJobItems(jobIdentity, jobDetailsToMoveToHistory, commaSeparatedJobs, subJobIdentityCollection);
                transaction.Complete();
            };
            return jobDetailsToMoveTo;
        }

        /// <summary>
        /// Finds the document or folder variable of a capture activity and fills in its value. For
        /// a sub-job, the value comes from jobVariables when any are given, otherwise from the
        /// store under the sub-job's id. For other jobs, the owner id is chosen by job type and the
        /// value is read from the store. All reads share one scope.
        /// </summary>
        public Variable GetDocOrFolderVariableForCaptureActivity(
            Job job,
            short nodeId,
            ProcessIdentity processIdentity,
            JobVariableCollection jobVariables)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", processIdentity.Id);

            var variable = new Variable();
            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                var activityRepository = RepositoryFactory.CreateActivityRepository();

                // The last argument is true exactly when the job identity's EmbeddedProcessCount
                // is above 0.
                variable = activityRepository.GetDocOrFolderVariableForCaptureActivity(
                job.JobType, nodeId, processIdentity, job.JobIdentity.EmbeddedProcessCount > 0);

                if (!string.IsNullOrEmpty(job.SubJobId))
                {
                    if (jobVariables != null && jobVariables.Count > 0)
                    {
                        // Variables are matched by id only. When no in-memory variable has that
                        // id, the value stays as the activity repository returned it.
                        var jobVariable = jobVariables.Find(item => item.Id == variable.Identity.Id);

                        if (jobVariable != null)
                        {
                            variable.Value = jobVariable.Value;

                            // convert DocumentId or FolderId to InstanceId if variable is folder or document

                            if (variable.VariableType == VariableType.Folder)
                            {
                                FolderVariableValue folderVariableValue = new FolderVariableValue();
                                // The copied value is cast to string and parsed as XML, then
                                // replaced by the instance id, so the returned Value holds that id
                                // and not the XML. The document branch below works the same way.
                                folderVariableValue.SetValue((string)variable.Value, DataFormat.XmlString);
                                variable.Value = folderVariableValue.InstanceId;
                            }
                            else if (variable.VariableType == VariableType.Document)
                            {
                                DocumentVariableValue documentVariableValue = new DocumentVariableValue();
                                documentVariableValue.SetValue((string)variable.Value, DataFormat.XmlString);
                                variable.Value = documentVariableValue.InstanceId;
                            }
                        }
                    }
                    else
                    {
                        // With no in-memory variables, a store read happens only when the sub-job
                        // id differs from the job id. When the two are equal, the value is left as
                        // the activity repository returned it.
                        if (job.SubJobId != job.Id)
                        {
                            variable.Identity.Version = 0;
                            variable.Identity.OwnerId = job.SubJobId;

                            GetCaptureVariableRuntimeValue(variable, job, processIdentity);
                        }
                    }
                }
                else
                {
                    if (job.JobType == JobType.BusinessRule)
                    {
                        // set the OwnerId to Job ID if the Business Rule Job has setup the activity
                        // if it is inherited from the Parent Case Process, keep the Parent Case ID
                        if (variable.Identity.OwnerId == processIdentity.Id)
                        {
                            variable.Identity.OwnerId = job.Id;
                        }
                        else
                        {
                            // job.AssociatedCaseJob must be non-null on this path, because its
                            // CaseId is read.
                            variable.Identity.OwnerId = job.AssociatedCaseJob.CaseId;
                        }
                    }
                    else
                    {
                        // Every job that is not a business rule job and has no sub-job id reads
                        // the value under its own job id.
                        variable.Identity.OwnerId = job.Id;
                    }

                    // Version 0 is set on the identity before the read, and
                    // GetCaptureVariableRuntimeValue also puts 0 into its filter.
                    variable.Identity.Version = 0;

                    GetCaptureVariableRuntimeValue(variable, job, processIdentity);
                }

                transactionScope.Complete();
            }

            return variable;
        }

        /// <summary>
        /// Runs the same checks as GetJobsSummary, minus the additional group-by check, then calls
        /// the repository's dashboard query. A null filter again returns an empty collection
        /// without any read.
        /// </summary>
        public JobsSummaryCollection GetJobsSummaryForDashboard(
        ResourceIdentity resource,
        JobSummaryFilter jobSummaryFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);

            JobsSummaryCollection jobsSummaryCollection = new JobsSummaryCollection();

            ValidationExecutor validationExecutor = new ValidationExecutor();

            if (jobSummaryFilter != null)
            {
                validationExecutor.ValidateJobStandardField(jobSummaryFilter.GroupByStandardField);

                if (jobSummaryFilter.GroupByStandardField == (short)JobStandardField.JobFieldNotUsed &&
                    jobSummaryFilter.GroupByMetadataField == null)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.LocalizedOneOfRequiredParametersAreMissing, null);
                }

                validationExecutor.ValidateJobStandardField(jobSummaryFilter.AggregateStandardField);
                if (jobSummaryFilter.AggregateStandardField == (short)JobStandardField.JobFieldNotUsed &&
                    jobSummaryFilter.AggregateMetadataField == null)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.LocalizedOneOfRequiredParametersAreMissing, null);
                }

                validationExecutor.ValidateAggregateType(jobSummaryFilter.AggregateType);

                ValidationExecutor.ValidateExtendWorkQueueParameters(jobSummaryFilter.JobFilter.WorkQueueDefinition, jobSummaryFilter.JobFilter.FieldFilter);

                using (var transaction = TransactionFactory.CreateTransaction())
                {
                    jobsSummaryCollection = RepositoryFactory.CreateJobRepository().GetJobsSummaryForDashboard(resource, jobSummaryFilter);
                    transaction.Complete();
                }
            }

            return jobsSummaryCollection;
        }

        /// <summary>
        /// The identity must be non-null. The resource comes from one repository read, and null is
        /// only the starting value.
        /// </summary>
        public ResourceIdentity GetResourceWhoPerformedLastManualActivity(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            ResourceIdentity resourceIdentity = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                resourceIdentity = RepositoryFactory.CreateJobRepository().GetResourceWhoPerformedLastManualActivity(jobIdentity);

                transaction.Complete();
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Reads through the activity repository instead of the job repository. liveActivityStatus
        /// is passed on unchanged to choose which of the job's activities come back.
        /// </summary>
        public LiveActivityCollection GetActivitiesForJobWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                liveActivityCollection = RepositoryFactory.CreateActivityRepository().GetActivitiesForJobWithStatus(jobIdentity, liveActivityStatus);
                transaction.Complete();
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// Writes the reference it finds into caseIdentity.CaseReference after the scope has
        /// completed. The repository is created before the scope opens. Nothing is returned, so
        /// callers read the result from the object they passed in.
        /// </summary>
        public void GetCaseReference(CaseIdentity caseIdentity, DatabaseConnectionType databaseConnectionType)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

            string caseReference;

            var jobRepository = RepositoryFactory.CreateJobRepository();

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                caseReference = jobRepository.GetCaseReference(caseIdentity.CaseId, databaseConnectionType);

                transactionScope.Complete();
            }

            caseIdentity.CaseReference = caseReference;
        }

        /// <summary>
        /// Both the identity and its Id are checked. The milestones are extracted for the job id
        /// together with the fixed wfId value, which is passed unchanged to ExtractMilestones.
        /// </summary>
        public JobMilestoneCollection GetMilestones(JobIdentity jobIdentity)
        {
            JobMilestoneCollection milestones = new JobMilestoneCollection();

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            string wfId = "7DF43CCDF24611D2804B00104B71BD10";
            string jobId = jobIdentity.Id;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                milestones = RepositoryFactory.CreateJobRepository().ExtractMilestones(jobId, wfId);

                transaction.Complete();
            }

            return milestones;
        }

        /// <summary>
        /// Reads milestones for the job and the given sub-jobs in one call; the sub-job collection
        /// is passed on without checks.
        /// </summary>
        public JobMilestoneCollection GetJobMilestonesData(JobIdentity jobIdentity, JobIdentityCollection subJobIdentityCollection)
        {
            JobMilestoneCollection milestones = new JobMilestoneCollection();

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                milestones = RepositoryFactory.CreateJobRepository().GetJobMilestonesData(jobIdentity, subJobIdentityCollection);

                transaction.Complete();
            }

            return milestones;
        }

        /// <summary>
        /// The process repository assigns createCloseEvent and jobType inside the scope, together
        /// with the ProcessData it returns.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter",
            Justification = "method should return two differnt types")]
        public ProcessData GetPrimaryProcessInformation(JobIdentity jobIdentity, out bool createCloseEvent, out short jobType)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);

            ProcessData processMapData = new ProcessData();
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var processRepository = RepositoryFactory.CreateProcessRepository();

                processMapData = processRepository.GetPrimaryProcessInformation(jobIdentity, out createCloseEvent, out jobType);

                transaction.Complete();
            }
            return processMapData;
        }

        /// <summary>
        /// lastUpdatedDateTime and the connection type are passed on unchanged, and the collection
        /// returned is the repository's.
        /// </summary>
        public JobMilestoneCollection GetUpdatedMilestones(DateTime lastUpdatedDateTime, DatabaseConnectionType databaseConnectionType)
        {
            JobMilestoneCollection jobMilestoneCollection = new JobMilestoneCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobMilestoneCollection = RepositoryFactory.CreateJobRepository().GetUpdatedMilestones(lastUpdatedDateTime, databaseConnectionType);
                transaction.Complete();
            }

            return jobMilestoneCollection;
        }

        /// <summary>
        /// Picks one role of a job by id or, failing that, by name, from the merged general and
        /// dynamic roles that InternalGetJobRoles returns. An empty merged list throws the
        /// mismatched-job exception, and a role identity with neither id nor name throws too. Both
        /// throws happen inside the scope, so it is not completed. When nothing matches, RoleData
        /// is null while OwnerId is already set.
        /// </summary>
        public JobRole GetJobRole(JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

            JobRole jobRole = new JobRole();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                DBFilter filter = new DBFilter();
                filter.DatabaseConnectionType = DatabaseConnectionType.LiveAndArchive;
                // InternalGetJobRoles also requires resourceIdentity to be non-null; this method
                // does not check it itself.
                RoleCollection jobRoles = InternalGetJobRoles(jobIdentity, roleIdentity, resourceIdentity);
                if (jobRoles.Count > 0)
                {
                    jobRole.OwnerId = jobIdentity.Id;
                    // The id takes precedence: when both Id and Name are set, only Id is matched.
                    // Example: an Id with no matching role gives RoleData null, even if a role has
                    // the given name.
                    if (!string.IsNullOrEmpty(roleIdentity.Id))
                    {
                        jobRole.RoleData = jobRoles.Where(role => role.Identity.Id == roleIdentity.Id).FirstOrDefault();
                    }
                    else if (!string.IsNullOrEmpty(roleIdentity.Name))
                    {
                        jobRole.RoleData = jobRoles.Where(role => role.Identity.Name == roleIdentity.Name).FirstOrDefault();
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.LocalizedJobRoleHasNoIdOrName);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LocalizedJobRoleMismathedJobId);
                }

                transaction.Complete();
            }

            return jobRole;
        }

        /// <summary>
        /// Normal is only the starting value; the repository's result replaces it, and an empty id
        /// fails before the scope opens.
        /// </summary>
        public JobType ReadJobType(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            var jobType = JobType.Normal;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                jobType = RepositoryFactory.CreateJobRepository().ReadJobType(jobId);

                transactionScope.Complete();
            }

            return jobType;
        }

        /// <summary>
        /// The job data comes from the database that databaseConnectionType selects, and an empty
        /// jobId fails before the scope opens.
        /// </summary>
        public JobData ReadJobDetails(string jobId, DatabaseConnectionType databaseConnectionType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            JobData jobData = null;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                jobData = RepositoryFactory.CreateJobRepository().ReadJobDetails(jobId, databaseConnectionType);

                transactionScope.Complete();
            }

            return jobData;
        }

        /// <summary>
        /// Counts the active jobs associated with the case id; an empty id fails before the scope
        /// opens.
        /// </summary>
        public int GetNumberOfActiveAssociatedJobs(string caseId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", caseId);

            var number = 0;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                number = RepositoryFactory.CreateJobRepository().GetNumberOfActiveAssociatedJobs(caseId);

                transactionScope.Complete();
            }

            return number;
        }

        /// <summary>
        /// The repository's second argument is always false here, and the filter must be non-null.
        /// </summary>
        public Job ReadJob(JobFilter jobFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

            Job job;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                job = RepositoryFactory.CreateJobRepository().ReadJob(jobFilter, false);

                transactionScope.Complete();
            }

            return job;
        }

        /// <summary>
        /// Returns the same instance it received, after passing it to the repository's
        /// GetJobNodeIdentity. Whatever that call changes on the object is what the caller sees.
        /// </summary>
        public JobNodeIdentity GetJobNodeIdentity(JobNodeIdentity jobNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().GetJobNodeIdentity(jobNodeIdentity);

                transactionScope.Complete();
            }

            return jobNodeIdentity;
        }

        /// <summary>
        /// Has no return value. The supportSkinning flag goes to the repository together with the
        /// job id, and an empty id fails first.
        /// </summary>
        public void VerifyJobSkinCanBeReevaluated(string jobId, bool supportSkinning)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().VerifyJobSkinCanBeReevaluated(jobId, supportSkinning);
                transaction.Complete();
            }
        }

        /// <summary>
        /// The repository's third argument is always true here, and only the identity is checked.
        /// </summary>
        public JobHistoryCollection GetJobHistory(
            JobIdentity jobIdentity,
            JobHistoryFilter jobHistoryFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobHistoryCollection jobHistoryCollection = new JobHistoryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                jobHistoryCollection = RepositoryFactory.CreateJobRepository().GetJobHistory(jobIdentity, jobHistoryFilter, true);

                transactionScope.Complete();
            }

            return jobHistoryCollection;
        }

        /// <summary>
        /// useDate and activationDate are passed on together with the job id, and the scope
        /// completes before the collection is returned.
        /// </summary>
        public JobCollection GetHoldJobsList(string jobId, bool useDate, DateTime activationDate)
        {
            JobCollection jobCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobCollection = RepositoryFactory.CreateJobRepository().GetHoldJobsList(jobId, useDate, activationDate);

                transaction.Complete();
            }

            return jobCollection;
        }

        /// <summary>
        /// The current time is taken as a parameter instead of being read from the clock here, so
        /// the caller decides which instant is used together with the retention policy data.
        /// </summary>
        public JobIdentityAndTypeCollection GetJobsToDelete(
            DateTime currentDateTime,
            RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerData)
        {
            JobIdentityAndTypeCollection jobIdentityAndTypeCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobIdentityAndTypeCollection =
                    RepositoryFactory.CreateJobRepository().GetJobsToDelete(
                        currentDateTime, retentionPolicyWorkerData);

                transaction.Complete();
            }

            return jobIdentityAndTypeCollection;
        }

        /// <summary>
        /// The identity must be non-null. The process identity is read from the database that the
        /// connection type selects.
        /// </summary>
        public JobProcessIdentity ReadJobProcessIdentity(JobIdentity jobIdentity, DatabaseConnectionType databaseConnectionType)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            var jobProcessIdentity = new JobProcessIdentity();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobProcessIdentity = RepositoryFactory.CreateJobRepository().ReadJobProcessIdentity(jobIdentity, databaseConnectionType);

                transaction.Complete();
            }

            return jobProcessIdentity;
        }

        /// <summary>
        /// false is only the starting value; the result is the repository's answer for the live
        /// database.
        /// </summary>
        public bool IsJobIdExistsInLiveDB(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            bool flag = false;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                flag = RepositoryFactory.CreateJobRepository().IsJobIdExistsInLiveDB(jobIdentity);

                transaction.Complete();
            }

            return flag;
        }

        /// <summary>
        /// Takes no arguments; the job list comes entirely from the repository's own selection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be method")]
        public JobCollection GetJobsToArchive()
        {
            JobCollection jobCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobCollection = RepositoryFactory.CreateJobRepository().GetJobsToArchive();

                transaction.Complete();
            }

            return jobCollection;
        }

        /// <summary>
        /// Returns the JobFilter the repository fills for the job. GetJobRolesInformation calls the
        /// same repository method and reads Process from it.
        /// </summary>
        public JobFilter GetProcessIdStatusAndVersionForJob(JobIdentity jobIdentity)
        {
            var jobFilter = new JobFilter();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobFilter = RepositoryFactory.CreateJobRepository().GetProcessIdStatusAndVersionForJob(
                    jobIdentity);

                transaction.Complete();
            }

            return jobFilter;
        }

        /// <summary>
        /// The repository method it calls is named GetChildEmbeddedNodeSummary, and all three
        /// arguments are passed on in the same order.
        /// </summary>
        public JobActivityIdentity GetChildEmbeddedNodeIdentity(
            string jobId,
            short nodeId,
            short parentEmbeddedProcessCount)
        {
            JobActivityIdentity jobActivityIdentity = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobActivityIdentity = RepositoryFactory.CreateJobRepository().GetChildEmbeddedNodeSummary(
                    jobId, nodeId, parentEmbeddedProcessCount);

                transaction.Complete();
            }

            return jobActivityIdentity;
        }

        /// <summary>
        /// The process and the start and end times go to the repository unchanged, with no checks.
        /// </summary>
        public HistoricalWorkloadCollection GetHistoricalWorkloadData(ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime)
        {
            HistoricalWorkloadCollection historicalWorkloadCollection = new HistoricalWorkloadCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                historicalWorkloadCollection = RepositoryFactory.CreateJobRepository().GetHistoricalWorkloadData(process, workloadStartTime, workloadEndTime);

                transaction.Complete();
            }

            return historicalWorkloadCollection;
        }

        /// <summary>
        /// Reads the job's breakpoints with the given status through one repository instance.
        /// </summary>
        public JobBreakpointCollection GetBreakpoints(JobIdentity jobIdentity, DebugBreakpointStatus debugBreakpointStatus)
        {
            JobBreakpointCollection jobBreakpointCollection = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                jobBreakpointCollection = jobRepository.GetBreakpoints(jobIdentity, debugBreakpointStatus);

                transaction.Complete();
            }

            return jobBreakpointCollection;
        }

        /// <summary>
        /// isSolutionRollback defaults to false here, whereas IsMapInvolvedInFinishedJobs requires
        /// it explicitly. Both methods require a process identity with a non-empty id.
        /// </summary>
        public bool IsMapInvolvedInJobs(ProcessIdentity processIdentity, bool isSolutionRollback = false)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            var isMapInvolvedInJobs = false;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                isMapInvolvedInJobs =
                    RepositoryFactory.CreateJobRepository().IsMapInvolvedInJobs(processIdentity, isSolutionRollback);
                transaction.Complete();
            }

            return isMapInvolvedInJobs;
        }

        public bool IsMapInvolvedInFinishedJobs(ProcessIdentity processIdentity, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            var isMapInvolvedInJobs = false;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                isMapInvolvedInJobs =
                    RepositoryFactory.CreateJobRepository().IsMapInvolvedInFinishedJobs(processIdentity, isSolutionRollback);
                transaction.Complete();
            }

            return isMapInvolvedInJobs;
        }

        /// <summary>
        /// Counts the history entries for a node of the given process under the root job; the
        /// arguments are not checked.
        /// </summary>
        public int GetProcessNodeCountInJobHistory(string rootJobId, string nodeProcessId, short nodeId)
        {
            int count = 0;

            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                count = RepositoryFactory.CreateJobRepository().GetProcessNodeCountInJobHistory(rootJobId, nodeProcessId, nodeId);
                transactionScope.Complete();
            }

            return count;
        }

        /// <summary>
        /// The repository takes nodeId before nodeProcessId, the reverse of this method's parameter
        /// order. Keep that swap when editing either side.
        /// </summary>
        public short GetEmbeddedProcessCount(string rootJobId, string nodeProcessId, short nodeId)
        {
            short epc = 0;

            using(var transactionScope = TransactionFactory.CreateTransaction())
            {
                epc = RepositoryFactory.CreateJobRepository().GetEmbeddedProcessCount(rootJobId, nodeId, nodeProcessId);

                transactionScope.Complete();
            }

            return epc;
        }

        /// <summary>
        /// Finds which id owns the job's variables at an embedded level, without opening a scope of
        /// its own. An epc of zero or below returns job.Id with no reads. A positive epc builds an
        /// embedded process collection for the job, fills it with GetData and asks it for the owner
        /// at that level. Example: epc 0 gives job.Id, and epc 2 gives the owner the collection
        /// finds for level 2.
        /// </summary>
        public string GetDataOwnerIdUsingEmbeddedProcessCount(Job job, short epc)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            string ownerId = string.Empty;

            if (epc > 0)
            {

                EmbeddedProcessCollection epcCollection = new EmbeddedProcessCollection()
                { JobId= job.JobIdentity.Id, EmbeddedProcessCount=0};
                epcCollection.GetData();

                ownerId = epcCollection.GetVariablesOwnerIdUsingEPC(epc, job.JobIdentity);
            }
            else
            {
                ownerId = job.Id;
            }

            return ownerId;
        }


        /// <summary>
        /// Get count of the number of jobs created between a period.
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns>Number of jobs created.</returns>
        public int GetNumberOfJobsCreatedBetweenDates(DateTime fromDate, DateTime toDate)
        {
            // The count is returned from inside the using block after Complete, so leaving the
            // block through the return still disposes a completed scope.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                int retVal = RepositoryFactory.CreateJobRepository().GetNumberOfJobsCreatedBetweenDates(fromDate, toDate);
                transaction.Complete();
                return retVal;
            }
        }

        /// <summary>
        /// Get count of the number of jobs created between a period for the specified quick app type.
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="appType"></param>
        /// <returns>Number of jobs created.</returns>
        public int GetNumberOfJobsForProcessesBetweenDates(DateTime fromDate, DateTime toDate, QuickAppType appType)
        {
            // appType is passed on with the date range. The method returns from inside the
            // completed scope, just as the method above does.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction())
            {
                int retVal = RepositoryFactory.CreateJobRepository().GetNumberOfJobsForProcessesBetweenDates(fromDate, toDate, appType);
                transaction.Complete();
                return retVal;
            }
        }

        /// <summary>
        /// Turns the evaluator's node lists into the results object. Nodes that become pending turn
        /// into LiveActivity entries, pending nodes to remove or update turn into activity
        /// summaries, and new and modified job variables are copied in. Cost and duration overrun
        /// flags are set only for a completed job.
        /// </summary>
        private JobEvaluationResults GetEvaluationResults(
          Job job,
          NodeCollection nodesToBecomePending,
          NodeCollection pendingNodesToRemove,
          NodeCollection pendingNodesToUpdate,
          EmbeddedProcessCollection embeddedProcessCollection,
          JobStatus jobStatus)
        {
            var evalutionResults = new JobEvaluationResults();

            LiveActivityCollection activitiesToBecomePending = new LiveActivityCollection();

            var nodeReader = new NodeReader();
            foreach (Node nodeToBecomePending in nodesToBecomePending)
            {
                // Nodes that are not ActivityNode get a new ActivityNode copied from their data.
                // Activity nodes use the ActivityNode held in their RuntimeData, not the node
                // object itself.
                ActivityNode activityNode = nodeToBecomePending as ActivityNode;

                if (activityNode == null)
                {
                    activityNode = new ActivityNode();

                    activityNode.CopyNodeData(nodeToBecomePending);
                }
                else
                {
                    activityNode = nodeToBecomePending.RuntimeData.ActivityNode;
                }

                // The evaluated TargetDuration is saved before GetActivityNode reloads the node
                // and is written back afterwards, so it survives whatever the reload sets.
                Duration targetDurationInNode = activityNode.TargetDuration;

                nodeReader.GetActivityNode(activityNode, activityNode.SkinIdentity, true);
                activityNode.TargetDuration = targetDurationInNode;

                // The owner id is the job id at level 0 or when no embedded process collection was
                // supplied; otherwise it is the collection's owner for that level. Example: a
                // level 0 node gives job.Id, and a level 2 node with a collection gives the id the
                // collection returns for level 2.
                string ownerId = activityNode.EmbeddedProcessCount == 0 || embeddedProcessCollection == null ?
                    job.Id : embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(activityNode.EmbeddedProcessCount, job.JobIdentity);

                // processing will be done on the LiveActivityTable data 
                var liveActivity = new LiveActivity(activityNode, ownerId, job);

                activitiesToBecomePending.Add(liveActivity);
            }
            evalutionResults.LiveActivitiesToBecomePending = activitiesToBecomePending;

            // Create JobActivitySummaryCollections containing activity identities of the nodes
            // that just left the Pending state i.e. removed or to be removed from the LiveActivity table.
            var jobActivitiesToRemove = new JobActivitySummaryCollection();
            // A null removal list still yields an empty collection, so JobActivitiesToRemove is
            // never null; the same holds for JobActivitiesToUpdate below.
            if (pendingNodesToRemove != null)
            {
                foreach (Node pendingNodeToRemove in pendingNodesToRemove)
                {
                    var activitySummary = new JobActivitySummary
                    {
                        NodeId = pendingNodeToRemove.Identity.Id, SubNodeId = pendingNodeToRemove.Identity.SubNodeId,
                        EmbeddedProcessCount = pendingNodeToRemove.EmbeddedProcessCount
                    };

                    jobActivitiesToRemove.Add(activitySummary);
                }
            }

            var jobActivitiesToUpdate = new JobActivitySummaryCollection();
            if (pendingNodesToUpdate != null)
            {
                foreach (Node pendingNodeToUpdate in pendingNodesToUpdate)
                {
                    var activitySummary = new JobActivitySummary
                    {
                        NodeId = pendingNodeToUpdate.Identity.Id, 
                        SubNodeId = pendingNodeToUpdate.Identity.SubNodeId,
                        EmbeddedProcessCount = pendingNodeToUpdate.EmbeddedProcessCount
                    };

                    jobActivitiesToUpdate.Add(activitySummary);
                }
            }

            // Only new and modified job variables are reported. Each result collection is created
            // here only when its retrieval returned non-null and the collection is still null.
            if (job.JobVariables != null && job.JobVariables.Count > 0)
            {
                JobVariableCollection newJobVariablesCollection = new JobVariableCollection();

                newJobVariablesCollection = job.JobVariables.RetrieveVariablesOfChangeStatusType(JobVariableChangeControl.New, false);
                if (newJobVariablesCollection != null)
                {
                    if (evalutionResults.NewJobVariables == null)
                        evalutionResults.NewJobVariables = new JobVariableCollection();

                    evalutionResults.NewJobVariables.AddNewJobVariables(newJobVariablesCollection);
                }

                JobVariableCollection updatedJobVariablesCollection = new JobVariableCollection();
                updatedJobVariablesCollection = job.JobVariables.RetrieveVariablesOfChangeStatusType(JobVariableChangeControl.Modified, false);
                if (updatedJobVariablesCollection != null)
                {
                    if (evalutionResults.UpdatedJobVariables == null)
                        evalutionResults.UpdatedJobVariables = new JobVariableCollection();

                    evalutionResults.UpdatedJobVariables.AddNewJobVariables(updatedJobVariablesCollection);
                }
            }

            evalutionResults.JobActivitiesToRemove = jobActivitiesToRemove;
            evalutionResults.JobActivitiesToUpdate = jobActivitiesToUpdate;

            evalutionResults.JobStatus = jobStatus;

            // CostOverrun and DurationOverrun are only returned for a completed job
            if (DalsaTix.Core.Model.Enumerations.Enums.IsJobComplete(evalutionResults.JobStatus))
            {
                // Determine Cost and Duration over runs
                if (job.CostOver == 0 && job.Spend > job.ExpectedCost)
                {
                    // Example: a completed job with Spend 120, ExpectedCost 100 and CostOver 0 is
                    // flagged. With a non-zero CostOver the flag is left unset.
                    evalutionResults.CostOverrun = true;
                }
                if (job.DurationOverrun == 0 && job.ExpFinishTime < DateTime.Now)
                {
                    // Compares against local DateTime.Now. A completed job whose ExpFinishTime has
                    // passed and whose DurationOverrun is 0 is flagged.
                    evalutionResults.DurationOverrun = true;
                }
            }

            return evalutionResults;
        }

        /// <summary>
        /// Merges a job's general process roles with its dynamic job roles after a view access
        /// lookup. It opens its own scope and calls three other JobReader methods, each of which
        /// opens a nested scope. General roles come first in the result, dynamic roles after them.
        /// </summary>
        private RoleCollection InternalGetJobRoles(JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity callingResource)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("callingResource", callingResource);
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

            var jobRoles = new RoleCollection();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var jobReader = new JobReader();

                var processIdentity = jobReader.GetJobProcess(jobIdentity).ProcessIdentity; 

                var jobFilter = new JobFilter();
                jobFilter.Id = jobIdentity.Id;
                jobFilter.Process.Id = processIdentity.Id;
                jobFilter.Process.Version = processIdentity.Version;

                jobReader.GetJobViewAccess(jobFilter, callingResource);

                var processReader = new ProcessReader();
                jobRoles.AddRange(processReader.GetProcessRoles(processIdentity, RoleType.General, roleIdentity));
                // Get Dynamic Roles for the job
                jobRoles.AddRange(jobReader.GetJobRoles(jobIdentity, RoleType.Dynamic, roleIdentity));

                transaction.Complete();
            }

            return jobRoles;
        }

        /// <summary>
        /// Reads one variable's runtime value by wrapping it in a one-item collection and a filter.
        /// The filter is built from the variable's owner id, version 0, the process and this
        /// server's id. Case and business rule jobs also add the associated case id, so
        /// job.AssociatedCaseJob must be non-null for them. The method opens no scope;
        /// GetDocOrFolderVariableForCaptureActivity calls it inside its own.
        /// </summary>
        private void GetCaptureVariableRuntimeValue(Variable variable, Job job, ProcessIdentity processIdentity)
        {
            VariableFilter variableFilter = new VariableFilter();
            variableFilter.VariableIdentity = new VariableIdentity();
            variableFilter.VariableIdentity.OwnerId = variable.Identity.OwnerId;
            variableFilter.VariableIdentity.Version = 0;

            variableFilter.ProcessIdentity = processIdentity;
            variableFilter.ServerId = GlobalSettings.ServerId;

            if (job.JobType == JobType.Case || job.JobType == JobType.BusinessRule)
            {
                variableFilter.AssociatedCase = new CaseIdentity();
                variableFilter.AssociatedCase.CaseId = job.AssociatedCaseJob.CaseId;
            }

            VariableCollection variables = new VariableCollection();
            variables.Add(variable);

            // The boolean flags, the Xml format and the two null resource arguments are fixed for
            // this lookup. The fetched value is then copied from variables[0] back onto the
            // variable that was passed in.
            RepositoryFactory.CreateVariableRepository().GetValuesForVariables(
                variables, variableFilter, false, true, false, true, false, DataFormat.Xml, null, null);

            variable.Value = variables[0].Value;
        }

    }
}
