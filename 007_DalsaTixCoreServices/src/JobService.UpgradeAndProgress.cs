using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CustomProcess;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Xml;
using System.ComponentModel;
using System.Net.Mail;
using WorkerTask = DalsaTix.Core.Model.Server.WorkerTask;
using System.Diagnostics;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Main service class for job operations.
    /// </summary>
#pragma warning disable 1591
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        #region IJobService Members

        /// <summary>
        /// Return the counts of jobs by a specific job field (filtered by a query).
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="queryIdentity">Identity of query containing filter</param>
        /// <param name="groupByField">The job field to use to group by or aggregate on (with the job field filter applied).</param>
        /// <returns>JobsSummaryResults contains the aggregate value of the bucketing values (groupbyValues) and the total amount</returns>
        public JobsSummaryResults GetJobsSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, JobField groupByField)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            ArgumentValidator.ValidateForNotNull("groupByField", groupByField);
            var jobsSummaryCollection = new JobsSummary2Collection();

            try
            {
                // validate session
                SessionData resource = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Unknown);

                // ---- Query specific logic ----
                var queryReader = new QueryReader();
                // retrieve query
                Query query = queryReader.GetQuery(queryIdentity, true);

                // The job filter is read before the query type is checked. The group-by field is
                // then validated against this filter.
                JobFilter jobFilter = query.Data.JobFilter;
                // validate is a case or job query
                if (query.QueryType != QueryType.JobQuery)
                {
                    // throw queryTypeInvalid
                    throw ExceptionHandler.CreateUserException(ErrorCode.QueryTypeInvalid, null);
                }

                // validate permissions (throws exceptions)
                GetQueryPermissionTypeForResource(sessionId, resource.ResourceIdentity, query);

                // validate groupByField not in jobfilter and within allowable fields
                ValidateQueryGroupByField(groupByField, jobFilter);

                // Convert jobfilter into JobSummaryFilter that can be used in the GetJobsSummary().
                JobSummaryFilter jobSummaryFilter = ConvertJobFilterToJobSummaryFilter(groupByField, jobFilter);

                // use that job filter to call GetJobsSummary()
                JobsSummaryCollection jobsSummaryCollection1 = GetJobsSummary(sessionId, jobSummaryFilter);

                // localize as needed
                if (resource != null && resource.LogOnProtocol != LogOnProtocol.Capture && resource.LogOnProtocol != LogOnProtocol.LiveCapture)
                {
                    //do not localize summary value for below grouping fields. The localization for those are eventually handled in the UI.
                    //for all other case, localize grouping value if case or job is selected as groupByField
                    LocalizationHelper.LocalizeJobsSummaryCollection(jobsSummaryCollection1, groupByField);
                }

                //clone JobSummarycollection to JobSummaryCollection2, no chnage made on JobSummaryCollection2
                foreach (var jobSummary in (List<JobsSummary>)jobsSummaryCollection1)
                {
                    // Each entry is copied field by field into a JobsSummary2, including
                    // GroupByHiddenValue. The values are not changed in the copy.
                    var jobSummary2 = new JobsSummary2();
                    jobSummary2.GroupByValue = jobSummary.GroupByValue;
                    jobSummary2.AggregateValue = jobSummary.AggregateValue;
                    jobSummary2.GroupByHiddenValue = jobSummary.GroupByHiddenValue;

                    jobsSummaryCollection.Add(jobSummary2);
                }
            }
            

            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            // The total is the sum of the AggregateValue of each group, read as an Int32 under
            // invariant culture. For example, groups of "12" and "30" give 42. This loop runs
            // after the try block, so a conversion error here is not passed through
            // ExceptionHandler.
            int totalCount = 0;
            foreach (JobsSummary2 jobsSummary2 in jobsSummaryCollection)
            {
                totalCount += Convert.ToInt32(jobsSummary2.AggregateValue, CultureInfo.InvariantCulture);
            }

            return new JobsSummaryResults
            {
                QueryResults = jobsSummaryCollection,
                TotalCount = totalCount
            };
        }

        /// <summary>
        /// Evaluate the job score
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="job"> Job Identity </param>
        /// <returns>Job Score</returns>
        public int EvaluateScore(string sessionId, JobIdentity job)
        {
            ResourceIdentity resource;

            // These argument checks run before the try block, so their exceptions are not
            // converted by ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("JobIdentity", job);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", job.Id);

            int jobscore = 0;

            try
            {
                resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                // The action may be retried, so a new JobWriter is created on each try. jobscore
                // keeps the value from the last run that completed.
                RetryHandler.ExecuteAction(() =>
                {
                    var jobWriter = new JobWriter();
                    jobscore = jobWriter.EvaluateScore(resource, job);

                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return jobscore;
        }

        /// <summary>
        /// Create a new job synchronously
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="createJobSyncInput"> Input to create job </param>
        /// <param name="dataFormat">The format for returning the data</param>
        /// <returns>SyncJob</returns>
        public SyncJob CreateJobSync(string sessionId, CreateJobSyncInput createJobSyncInput, DataFormat dataFormat)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("createJobSyncInput", createJobSyncInput);

            SyncJob syncJob = null;
            try
            {
                // All validation beyond the null check on the input is left to
                // InternalCreateNewJobST, inside the try block.
                syncJob = InternalCreateNewJobST(sessionId, createJobSyncInput, dataFormat);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return syncJob;
        }

        /// <summary>
        /// Create a new job for an Exception process.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="ownerProcess">Identity of the parent process, null Id and Version for standalone exceptions</param>
        /// <param name="isServerException">Defines if it is a Server or a client Exception</param>
        /// <param name="exceptionID">The id of the exception to be rolled upon creation of the Job.</param>
        /// <param name="initializationVariables">Variables to be passed to raised process for initialization.</param>        
        /// <param name="simulationId">Simulation ID.</param>
        /// <param name="raisedBy">Raised By User:client passed the user who's impersonation the server agent is doing.</param>
        public void CreateNewJobForException(string sessionId, ProcessIdentity processIdentity, ProcessIdentity ownerProcess, bool isServerException, string exceptionID, VariableCollection initializationVariables, string simulationId, JobRaisedBy raisedBy)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity id", processIdentity.Id);
            try
            {
                var sessionSummaryObj = new SessionSummary(sessionId, true);
                // The session is validated through a SessionSummary built from the id, rather than
                // by reference as in the other methods, so sessionId is not updated here.
                ResourceIdentity resoureIdentity = SessionValidator.Validate2(sessionSummaryObj, AclType.None, PermissionType.Unknown);

                var processInitialization = new ProcessInitialization();
                // Input variables are set only for a non-empty collection. Null and empty both
                // leave ProcessInitialization with its default variables.
                if (initializationVariables != null && initializationVariables.Count > 0)
                {
                    processInitialization.InputVariables = new JobVariableCollection(initializationVariables);                    
                }

                // Exception jobs are always created with Xml data format. Case id and case
                // reference are cleared so the job is not linked to a case.
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, DataFormat.Xml, resoureIdentity);
                createJobInput.CaseId = null;
                createJobInput.CaseReference = null;
                createJobInput.IsServerException = isServerException;
                createJobInput.ExceptionId = exceptionID;
                // A null Id and Version on ownerProcess mark a standalone exception, as described
                // in the parameter notes.
                createJobInput.OwnerProcessId = ownerProcess == null ? null : ownerProcess.Id;
                createJobInput.RaisedBy = raisedBy;
                InternalCreateJob(createJobInput, false);
                
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Restart a job and update CompleteOnCheckin and TransferFailed status
        /// </summary>
        /// <param name="sessionId">the session id of this session</param>
        /// <param name="jobActivityIdentity">Job Activity Identity</param>
        /// <param name="embeddedProcessList">List of restart embedded processes</param>
        /// <param name="restartType">Restart Type</param>
        public void RestartJob(string sessionId, JobActivityIdentity jobActivityIdentity, ProcessActivityIdentityCollection embeddedProcessList, short restartType)
        {
            try
            {
                // validate input
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                // authentication check and get the current session info                
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                // restartType and embeddedProcessList are passed through unchecked. A null list is
                // left for InternalRestartJob to handle.
                InternalRestartJob(sessionId, jobActivityIdentity, embeddedProcessList, restartType);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Create a new process and Associate it current job.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="jobId">Job Id.</param>
        /// <param name="categoryName">category name under which custom process will be created</param>
        /// <param name="newProcessName">Custom process name</param>
        /// <returns>Custom process name, if custom process created successfully.</returns>
        public string CreateCustomProcessForJob(string sessionId, string jobId, string categoryName, string newProcessName)
        {
            string customProcessName = string.Empty;
            bool isImportExport = true;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);
                MapXml mapXml = new MapXml();

                // A null name is passed on as an empty string, and any other name is trimmed.
                // VerifyInputs therefore never receives null.
                if (newProcessName == null)
                {
                    customProcessName = string.Empty;
                }
                else
                {
                    customProcessName = newProcessName.Trim();
                }

                // customProcessName is passed by reference, so the value returned to the caller is
                // whatever VerifyInputs leaves in it. The caller's input is not returned as sent.
                if (mapXml.VerifyInputs(sessionId, jobId, categoryName, isImportExport, ref customProcessName))
                {
                    string xml = mapXml.ConvertToMapXml(sessionId);

                    XmlDocument xmlDoc = global::DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(xml);

                    // Every creationaccess element under procdata is emptied of its children and
                    // attributes. The element itself is kept. Because RemoveAll acts on the child
                    // node, the ChildNodes list being walked is not changed.
                    foreach (XmlNode node in xmlDoc.SelectNodes("processmaps/processmap/procdata"))
                    {
                        foreach (XmlNode tempNode in node.ChildNodes)
                        {
                            if (tempNode.Name.Equals("creationaccess", StringComparison.OrdinalIgnoreCase))
                            {
                                tempNode.RemoveAll();
                            }
                        }
                    }
                    // The XML is taken again after the edit. Edits made to xmlDoc do not reach the
                    // xml string on their own.
                    xml = xmlDoc.OuterXml;

                    // regenerate role ids to avoid role id duplication
                    XmlNodeList nodesRole = xmlDoc.SelectNodes("processmaps/processmap/roleslist/role");

                    // Each role element must have a roleid child, because SelectSingleNode returns
                    // null when it is absent. Every role gets a new id so the imported copy does
                    // not reuse the source map's role ids.
                    if (nodesRole.Count > 0)
                    {
                        foreach (XmlNode nodeRole in nodesRole)
                        {
                            nodeRole.SelectSingleNode("roleid").InnerText = BinaryConverter.GenerateGuid();
                        }

                        // The XML is captured a second time so the new role ids are part of the
                        // imported map.
                        xml = xmlDoc.OuterXml;
                    }

                    var exportedProcess = new ExportedProcess();
                    exportedProcess.Xml = xml;

                    var importOptions = new ProcessImportOptions();

                    ProcessImportError results = null;
                    // The using block disposes the channel factory once the import call returns.
                    using (var proxy = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {
                        results = proxy.CreateChannel().ImportProcess(sessionId, exportedProcess, importOptions);
                    }

                    bool isFailed = false;
                    // Only Conflict and Duplicate import errors fail the request. Any other
                    // reported error type lets the method go on and associate the job with the new
                    // map version.
                    if(results != null && results.Errors != null && results.Errors.Count > 0)
                    {
                        foreach (ImportErrorsInfo errorref in results.Errors)
                        {
                            if (errorref.ImportErrorType == ImportErrorType.Conflict || errorref.ImportErrorType == ImportErrorType.Duplicate)
                            {
                                isFailed = true;
                            }
                        }
                    }

                    if (isFailed)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CustomProcessCreationFailed, null);
                    }

                    var jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobId;
                    // This runs only after a successful import. The action may run more than once
                    // under RetryHandler, so a new JobWriter is made on each try.
                    RetryHandler.ExecuteAction(() =>
                    {
                        var jobWriter = new JobWriter();
                        jobWriter.AssociateJobWithNewMapVersion(jobIdentity, null);

                    }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CustomProcessCreationInputsInvalid, null);

                }
            }            
            catch (COMException ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CustomProcessCreationFailure, ex);
            }
            return customProcessName;
        }

        /// <summary>
        /// Get the job role for the Job and the Role.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="roleIdentity">Role identity</param>
        /// <returns>JobRole document</returns>
        public JobRole GetJobRole(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity)
        {
            var jobRole = new JobRole();

            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Unknown);

                JobReader jobReader = new JobReader();
                jobRole = jobReader.GetJobRole(jobIdentity, roleIdentity, sessionData.ResourceIdentity);

                // get process id and version using the
                JobSummary jobSummary = jobReader.GetProcessIdVersionAndArchiveStatus(jobIdentity);

                // Localization is skipped for Capture and LiveCapture logons. It uses the job's
                // own process id and version rather than the latest version of the process.
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Capture && sessionData.LogOnProtocol != LogOnProtocol.LiveCapture)
                {
                    LocalizationHelper.LocalizeJobRole(jobRole, new ProcessIdentity
                    {
                        Id = jobSummary.ProcessId,
                        Version = jobSummary.ProcessVersion
                    });
                }
            }            
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return jobRole;
        }

        /// <summary>
        /// Upgrade Jobs that match Filter criteria.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="upgradeJobFilter">Search filter - Catagory name, Process name, StartTimeFrom, optional StartTimeTo</param>
        /// <returns>number of jobs updated</returns>
        public int UpgradeJobs2(string sessionId, UpgradeJobFilter upgradeJobFilter)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("UpgradeJobFilter", upgradeJobFilter);
            int countJobs = 0;

            try
            {
                // authentication check and get the current session info
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                JobReader reader = new JobReader();
                var filter = new JobFilter();
                var jobList = new JobList();

                // 1. Gather Job Criteria for selecting jobs to process
                filter.Category = upgradeJobFilter.Category;
                filter.Process = upgradeJobFilter.Process;
                filter.StartTimeFrom = upgradeJobFilter.StartTimeFrom;
                // startTimeTo should be start of day + 1 day minus 1 second
                if (upgradeJobFilter.StartTimeTo.HasValue)
                {
                    // Only the date part of StartTimeTo is kept, and the bound is pushed to the
                    // last whole second of that day. For example, a value of 09:15 on some day
                    // becomes 23:59:59 on that same day, so jobs started later that day still
                    // match. The DateTime constructor used here gives a value with Kind
                    // Unspecified, whatever Kind the caller sent.
                    filter.StartTimeTo = new DateTime(upgradeJobFilter.StartTimeTo.Value.Year, 
                        upgradeJobFilter.StartTimeTo.Value.Month, 
                        upgradeJobFilter.StartTimeTo.Value.Day, 
                        23, 
                        59, 
                        59);
                }
                else
                {
                    filter.StartTimeTo = upgradeJobFilter.StartTimeTo;
                }
                filter.UseLiveDB = upgradeJobFilter.UseLiveDB;
                filter.DatabaseConnectionType = upgradeJobFilter.DatabaseConnectionType;
                // Jobs are read in batches of at most 200 rather than all at once. The Pending and
                // Active status filter limits the batches to jobs still in flight.
                filter.MaxNumberToRetrieve = 200; // get a group of jobs at a  time
                filter.JobStatusFilter = JobCriteriaStatus.Pending | JobCriteriaStatus.Active;  // only in flight jobs since they are the only ones that can change map versions
                // A version of 0 stands for the latest published version. Jobs already on that
                // version are excluded so they are not upgraded again. With any other version,
                // ExcludedVersion is left unset.
                if (upgradeJobFilter.Process.Version == 0)
                {
                    // if version is 0, don't re upgrade ones that were already upgraded to the latest version
                    ProcessVersion processVersion = new ProcessReader().GetLatestProcessVersion(upgradeJobFilter.Process, ProcessStatusType.Published, false);
                    filter.ExcludedVersion = processVersion.LatestVersion;
                }

                // The loop ends only when GetJobs returns an empty batch. The filter is never
                // advanced between reads, so the loop relies on each handled job no longer
                // matching the filter on the next read. countJobs counts every job returned, so a
                // job that came back in two batches would be counted twice.
                do
                {
                    // retrieve the process summary of the top set of jobs based on the filter criteria
                    jobList = reader.GetJobs(resource, filter);

                    if (jobList.JobCount > 0) // make sure we have something to process
                    {
                        // Query for the process summary for each job and update the status based on
                        // the status and other control variables (date, time, etc.)
                        foreach (JobSummary jobSummary in (List<JobSummary>)jobList.JobDetails)
                        {
                            countJobs++;
                            var jobIdentity = new JobIdentity();

                            jobIdentity.Id = jobSummary.Id;
                            jobIdentity.EmbeddedProcessCount = jobSummary.EmbeddedProcessCount;
                            jobIdentity.SubJobId = jobSummary.SubJobId;

                            // Each job is upgraded through UpgradeJob, which validates the session
                            // again for every job. The embedded process count and sub-job id from
                            // the summary are carried into the identity.
                            UpgradeJob(sessionId, jobIdentity, null);
                        }
                    }
                }
                while (jobList.JobCount > 0);
            }
            
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return countJobs;
        }

        /// <summary>
        /// Setup a task(async) to upgrade jobs.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="upgradeJobFilter">Search filter - Catagory name, Process name, StartTimeFrom, optional StartTimeTo</param>
        public void UpgradeJobsAsync(string sessionId, UpgradeJobFilter upgradeJobFilter)
        {
            // validate inputs
            ArgumentValidator.ValidateForNotNull("upgradeJobFilter", upgradeJobFilter);
            try
            {
                // authentication check and get the current session info
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                // setup the input object
                var taskData = new UpgradeJobTaskData();

                taskData.UpgradeJobFilter = upgradeJobFilter;
                // The validated resource is stored with the task, so the upgrade runs for the
                // resource behind this session.
                taskData.ResourceId = resource;

                // Setup the worker task
                var workerTask = new WorkerTask(WorkerTaskType.UpgradeJobsTask, taskData);
                // The task is queued and this method returns before any job is upgraded. No count
                // reaches the caller, unlike UpgradeJobs2.
                workerTask.SystemLevel = false;

                // add worker task to the list
                ServerWriter serverWriter = new ServerWriter();
                serverWriter.AddWorkerTask(workerTask, false, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets JobNodeIdentity - Job node identity includes the jobid, subjobid and node id
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="jobNodeIdentity">job's node identity</param>
        /// <returns> job node identity</returns>
        public JobNodeIdentity GetJobNodeIdentity(string sessionId, JobNodeIdentity jobNodeIdentity)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            try
            {
                // validate the session
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                JobReader jobReader = new JobReader();
                // The reader fills in the passed object itself, and that same instance is
                // returned.
                jobReader.GetJobNodeIdentity(jobNodeIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return jobNodeIdentity;
        }

        /// <summary>
        /// Gets the process identity for the specified job, including the process version (spock specific as current version is not always good(for archived jobs, etc.)).
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="jobIdentity">Job's Identity</param>
        /// <returns>The Process Identity for the Job.</returns>
        public ProcessIdentity GetJobProcessIdentity2(string sessionId, JobIdentity jobIdentity)
        {
            try
            {
                // validate input
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                // validate session
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Unknown);

                // getting the job's process id and version is like getting job summary, so the
                // database connection type is fixed here rather than taken from the caller.

                JobReader jobReader = new JobReader();
                // The connection type is fixed to Auto here rather than taken from the caller.
                ProcessIdentity processIdentity = jobReader.ReadProcessIdAndVersion(jobIdentity, DatabaseConnectionType.Auto);

                //localize the process identity
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Capture && sessionData.LogOnProtocol != LogOnProtocol.LiveCapture)
                {
                    LocalizationHelper.LocalizeProcessIdentity(processIdentity);
                }

                return processIdentity;
            }            
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the Process(s) Map with Exception point(s) and Jobport(s) attached to it that match the exception criteria. 
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="jobExceptionFilter">Filter to select job activity list by.</param>
        /// <returns>
        /// Collection of the Process(s) Map with Exception point(s) and Jobport(s) attached to it that match the exception criteria. 
        /// </returns>
        public JobExceptionSummaryCollection GetExceptionMaps(string sessionId, JobExceptionFilter jobExceptionFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);
                var reader = new JobReader();
                return reader.GetExceptionMapsUsingSearchCriteria(jobExceptionFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }
#pragma warning restore 1591

        /// <summary>
        /// Create a job with value having same name to process document fields and return the progress for the create job request. 
        /// </summary>        
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="processIdentity"> The identity of the process to create the job from.</param>
        /// <param name="processWithDocumentsInitialization"> Object containing document and fields with value and other details.</param>
        /// <param name="returnDocumentFields">If true returns the document fields.</param>
        /// <param name="variablesToReturn"> List of variables to return with job progress. If null do not return variables.</param>
        /// <param name="returnVariables">If true return job variables</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>Create job progress output having job, document, document fields and variables.</returns>        
        public JobWithDocumentsProgressOutput CreateJobWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization,
                               bool returnDocumentFields, VariableIdentityCollection variablesToReturn, bool returnVariables, DataFormat dataFormat)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processWithDocumentsInitialization", processWithDocumentsInitialization);


            var output = new JobWithDocumentsProgressOutput();

            try
            {
                output = InternalCreateJobWithDocumentsAndProgress(sessionId, processIdentity, processWithDocumentsInitialization,
                    returnDocumentFields, variablesToReturn, returnVariables, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return output;
        }

        /// <summary>
        /// Async Create job with value having same name to process document fields and return the progress for the create job request in a case.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="processIdentity">The process ID.</param>        
        /// <param name="caseIdentity">The identity of the cases to link the job to, null if new case.</param>
        /// <param name="processWithDocumentsInitialization"> Object containing document and fields with value and other details.</param>
        /// <param name="returnDocumentFields">If true returns the document fields.</param>
        /// <param name="variablesToReturn">List of variables to return with job progress.</param>
        /// <param name="returnVariables">Boolean indicating whether job variables should be returned in job progress output or not.</param>
        /// <param name="dataFormat">The format for returning the data.</param>
        /// <returns>Create job progress output having job, document, document fields and variables.</returns>        
        public JobWithDocumentsProgressOutput CreateJobInCaseWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, CaseIdentity caseIdentity,
                               ProcessWithDocumentsInitialization processWithDocumentsInitialization, bool returnDocumentFields, VariableIdentityCollection variablesToReturn,
                               bool returnVariables, DataFormat dataFormat)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // A case identity is required here, unlike CreateCaseWithDocumentsAndProgress, where a
            // case reference is passed and not checked.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull("processWithDocumentsInitialization", processWithDocumentsInitialization);


            var output = new JobWithDocumentsProgressOutput();

            try
            {
                output = InternalCreateJobInCaseWithDocumentsAndProgress(sessionId, processIdentity, caseIdentity, processWithDocumentsInitialization,
                    returnDocumentFields, variablesToReturn, returnVariables, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return output;
        }


        /// <summary>
        /// Create case with value having same name to process document fields and return the progress for the create job request in a case.
        /// </summary>        
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="processIdentity"> The identity of the process to create the job from.</param>
        /// <param name="caseReference">The case reference to use when creating the case.</param>
        /// <param name="processWithDocumentsInitialization"> Object containing document and fields with value and other details.</param>
        /// <param name="returnDocumentFields">If true returns the document fields.</param>
        /// <param name="variablesToReturn"> List of variables to return with job progress.</param>
        /// <param name="returnVariables">If true return job variables</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>Create job progress output having job, document, document fields and variables.</returns>        
        public JobWithDocumentsProgressOutput CreateCaseWithDocumentsAndProgress(string sessionId, ProcessIdentity processIdentity, string caseReference,
                               ProcessWithDocumentsInitialization processWithDocumentsInitialization, bool returnDocumentFields, VariableIdentityCollection variablesToReturn,
                               bool returnVariables, DataFormat dataFormat)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // caseReference is not validated here and is passed on as given, including null.
            ArgumentValidator.ValidateForNotNull("processWithDocumentsInitialization", processWithDocumentsInitialization);


            var output = new JobWithDocumentsProgressOutput();

            try
            {
                output = InternalCreateCaseWithDocumentsAndProgress(sessionId, processIdentity, caseReference, processWithDocumentsInitialization,
                    returnDocumentFields, variablesToReturn, returnVariables, dataFormat);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return output;
        }


        /// <summary>
        /// Async Create case with document and return the progress for the create job request.
        /// Job is created only if there is no caseId or caseReference inside CreateJobInput. This api will be used when processIdentity is case process,
        /// otherwise existing api CreateJobAndProgress will be used. 
        /// Failed if there is no caseId inside CreateJobInput and case already exist with current case reference.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="createJobAndProgressInput">Input to create job and document.</param>
        /// <param name="dataFormat">The format for returning the data.</param>
        /// <returns>Create job progress output having job, document and variables.</returns>        
        public JobProgressOutput CreateCaseAndProgress(string sessionId, CreateJobAndProgressInput createJobAndProgressInput, DataFormat dataFormat)
        {
            // validate input
            ArgumentValidator.ValidateForNotNull("createJobAndProgressInput", createJobAndProgressInput);
            ArgumentValidator.ValidateForNotNull("processIdentity", createJobAndProgressInput.ProcessIdentity);
            // Process Id must be non-empty unless UsingName is set. This check runs before the
            // name lookup, which then overwrites the Id on the caller's own input object.
            if (!createJobAndProgressInput.UsingName)
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", createJobAndProgressInput.ProcessIdentity.Id);
            }

            JobProgressOutput output = new JobProgressOutput();


            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Unknown);

                // Case-reference uniqueness is checked before the process Id is resolved from its
                // name. A duplicate reference therefore fails without a process lookup.
                CheckAndRaiseExceptionIfCaseReferenceExists(createJobAndProgressInput.CaseIdentity);

                if (createJobAndProgressInput.UsingName)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", createJobAndProgressInput.ProcessIdentity.Name);

                    // Get process Id From Name
                    ProcessReader processReader = new ProcessReader();
                    createJobAndProgressInput.ProcessIdentity.Id = processReader.GetProcessIdFromProcessName(createJobAndProgressInput.ProcessIdentity.Name);
                }

                output = InternalCreateCaseAndProgress(sessionId, createJobAndProgressInput, dataFormat);

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return output;
        }

        /// <summary>
        /// Retrieves a collection of variables associated with a specific job, defined by its identity, with support for nested variable data.
        /// </summary>
        /// <param name="sessionId">The id of the session in which this operation is to be executed.</param>
        /// <param name="jobIdentity">The identity of the job for which variables are being fetched.</param>
        /// <param name="dataFormat">Specifies the data format for the returned variable values.</param>        
        /// <param name="convertDataObjectVariableValuesToJson">True: the complex variable values will be converted to JSON.</param>
        /// <returns>A <see cref="VariableCollection"/> containing the requested variables with their data and metadata.</returns>
        public VariableCollection GetJobVariables(string sessionId, JobIdentity jobIdentity, DataFormat dataFormat, bool convertDataObjectVariableValuesToJson)
        {
            // Validate input parameters
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            VariableCollection variables = new VariableCollection();
            ResourceIdentity resourceIdentity = null;

            try
            {
                // Validate session and obtain the resource identity
                resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId, true), AclType.None, PermissionType.Unknown);

                // Retrieve variables associated with the specified job
                variables = new JobReader().GetJobVariables(jobIdentity, resourceIdentity);

                // Convert variables to the specified format
                VariableConverter.ConvertDynamicComplexValueToRespectiveArray(variables, dataFormat);

                // JSON conversion runs after the array conversion, so it works on the already
                // converted values. It covers Data Object variables only.
                if (convertDataObjectVariableValuesToJson) {
                    // Convert Data Object variables' XML values to JSON
                    var dataObjectProcessor = new DataObjectProcessor();
                    dataObjectProcessor.ConvertVariableValuesToJson(variables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return variables;
        }

        #endregion
    }
}
