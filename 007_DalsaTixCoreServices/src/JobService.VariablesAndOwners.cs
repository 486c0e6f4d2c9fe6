using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Threading;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.JobEvents;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// JobService Class implements the state of the inbound web methods associated with
    /// all the job operations.
    /// </summary>
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        #region IJobService Implementation

        /// <summary>
        /// UpdateVariables API will update the job variables. 
        /// </summary>
        /// <param name="sessionId">session with which the API has been invoked.</param>
        /// <param name="variableFilter">The VariableFilter object which conatins the varibles to be updated. </param>
        /// <param name="variables">Collection of the variables with values to be updated.</param>
        /// <returns>VariableValueCollection object which coniatines updated variables with their values </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required classes for this API")]
        public VariableValueCollection UpdateVariables(string sessionId, VariableFilter variableFilter, VariableCollection variables)
        {
            VariableValueCollection variableValues = new VariableValueCollection();
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                RetryHandler.ExecuteAction(
                    () =>
                {
                    VariableReader variableReader = new VariableReader();
                    
                    var docVariables = variables.Where(x => (x.VariableType == VariableType.Document || x.VariableType == VariableType.Folder) && x.Value is object[]);
                    if (docVariables != null && docVariables.Count() > 0)
                    {
                        foreach (Variable variable in docVariables)
                        {
                            VariableValue objVariableValue = new VariableValue();
                            object value = variable.Value;
                            variableReader.GetVariableValue(variable, variableFilter, true);
                            RuntimeDocumentCollection runtimeDocCollection = JobVariableProcessor.CreateDocumentFromStream(variable.VariableType, variable.Value as string, value);
                            JobVariable queuedVariable = new JobVariable(variable);
                            this.CreateDocumentAndFolder(sessionId, new JobVariableCollection(), ref queuedVariable, runtimeDocCollection);
                            variable.Value = queuedVariable.Value;
                            objVariableValue.Value = variable.Value;
                            objVariableValue.VarId = variable.Identity.Id;
                            variableValues.Add(objVariableValue);
                        }
                    }
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.UpdateVariables(variableFilter, variables, resource);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
            return variableValues;
        }

        /// <summary>
        /// Gets the Job Properties using Case Identity.
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="caseReference">CaseIdentity with job type and job identity are set.</param>
        /// <param name="filter">Filter controls the data returned.</param>
        /// <returns>JobProperties object for the case.</returns>
        public JobProperties GetJobPropsUsingRef(string sessionId, CaseIdentity caseReference, JobHistoryFilter filter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("filter", filter);

                var properties = new JobProperties();
                var loggedOnResource = SessionValidator.Validate(ref sessionId);
                var jobReader = new JobReader();
                var caseReader = new CaseReader();

                DBFilter dBFilter = new DBFilter();
                dBFilter.DatabaseConnectionType = DatabaseConnectionType.HistoryDB;

                var jobId = caseReader.GetCaseJobId(caseReference, dBFilter, false);

                // Set up the JobFilter variable, and get back a job.
                var liveDBFilter = true;

                if (!filter.DatabaseConnectionType.Equals(DatabaseConnectionType.Live))
                {
                    liveDBFilter = false;
                }

                filter.UseLiveDB = liveDBFilter;

                properties = jobReader.GetJobProperties(jobId, filter, loggedOnResource, false, false);

                if (filter.DatabaseConnectionType.Equals(DatabaseConnectionType.HistoryDB))
                {
                    liveDBFilter = false;
                    filter.UseLiveDB = liveDBFilter;
                    properties = jobReader.GetJobProperties(jobId, filter, loggedOnResource, false, false);
                }

                return properties;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// An API for a single operation to update the owner of the job.
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="jobIdentity">Job identity object. JobId is a mandatory field.</param>
        /// <param name="jobOwnerId">Job owner identifier</param>
        public void UpdateJobOwner(string sessionId, JobIdentity jobIdentity, string jobOwnerId)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobOwnerId", jobOwnerId);

            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                bool isSystemSession = false;

                if (string.Compare(sessionId, GlobalSettings.SystemSessionId, StringComparison.Ordinal) == 0)
                {
                    isSystemSession = true;
                }

                RetryHandler.ExecuteAction(
                () =>
                {
                    // Creates the jobWriter object & calles the method UpdateJobOwner
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.UpdateJobOwner(resourceIdentity, jobIdentity, jobOwnerId, isSystemSession);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// An API to update the job variable owner in bulk
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="jobIdentityCollection">List of JobIdentity</param>
        /// <param name="resourceIdentity">Value of Resource Identity as new Job Owner</param>
        public void UpdateJobOwners(string sessionId, JobIdentityCollection jobIdentityCollection, ResourceIdentity resourceIdentity)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                ResourceIdentity loggedOnResource = SessionValidator.Validate(ref sessionId);
                bool isSystemSession = false;

                if (string.Compare(sessionId, GlobalSettings.SystemSessionId, StringComparison.Ordinal) == 0)
                {
                    isSystemSession = true;
                }

                foreach (JobIdentity jobIdentity in jobIdentityCollection)
                {
                    RetryHandler.ExecuteAction(
                    () =>
                    {
                        // Creates the jobWriter object & calles the method UpdateJobOwner
                        JobWriter jobWriter = new JobWriter();
                        jobWriter.UpdateJobOwner(loggedOnResource, jobIdentity, resourceIdentity.Id, isSystemSession);
                    }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// This API will update teh variable with provided value.
        /// </summary>
        /// <param name="sessionId">session validation</param>
        /// <param name="variable">Variable whose value to be updated</param>
        public void UpdateSimpleVarValue(string sessionId, Variable variable)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("variable", variable);

            try
            {
                SessionValidator.Validate(ref sessionId);
                
                // check if the vars are owned by a local spindle
                ServerReader reader = new ServerReader();
                string serverId = reader.GetServerId();
                WorkQueueDefinitionIdentity queueIdentity = new WorkQueueDefinitionIdentity();
                if (serverId == variable.Identity.OwnerId)
                {
                    WorkQueueDefinitionService wqService = new WorkQueueDefinitionService();
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = variable.Identity.Id;
                    queueIdentity = wqService.GetDefinitionIdForJob(sessionId, jobIdentity);
                }
                RetryHandler.ExecuteAction(
                () =>
                {
                    // Creates the VarWriter object & invovkes the method UpdateSimpleVarValue
                    VariableWriter variableWriter = new VariableWriter();
                    variableWriter.UpdateSimpleVarValue(variable, queueIdentity);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// APIReEvaluateSkin Job would be imported into the skin system. This is useful when a skin has reference to the 
        /// job which is never imported into this system
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="jobIdentity">Job identity object. JobId is a mandatory field.</param>
        /// <param name="skinOptions">Options controls the behavior of the Skin evaluation</param>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ReEvaluateSkin(string sessionId, JobIdentity jobIdentity, SkinEvaluationOptions skinOptions)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("skinOptions", skinOptions);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                RetryHandler.ExecuteAction(
                () =>
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.ReevaluateSkin(jobIdentity, resource, skinOptions);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// An API to get the collection of simple jobs.
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="jobFilter">Job filter object which can used to add a row condition.</param>
        /// <returns>Returns collection of jobs with requested details</returns>
        public JobList GetJobs(string sessionId, JobFilter jobFilter)
        {
            JobList jobList = new JobList();
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);
                JobReader jobReader = new JobReader();

                if (jobFilter != null)
                {
                    if (jobFilter.Process != null)
                    {
                        jobFilter.Process.AutomaticallyPopulate = false;
                    }

                    if (jobFilter.Process != null)
                    {
                        if (string.IsNullOrEmpty(jobFilter.Process.Id) && (!string.IsNullOrEmpty(jobFilter.Process.Name) && jobFilter.Process.Version == 0))
                        {
                            jobFilter.UseProcessName = true;
                        }

                        jobFilter.Process.AutomaticallyPopulate = true;
                    }

                    // Validate the MaximumJobRows with the MaximumJobRows set in the Portal
                    if (jobFilter.MaxNumberToRetrieve > GlobalSettings.ServerSettings.ServerEntity.MaximumJobRows)
                    {
                        jobFilter.MaxNumberToRetrieve = (int)GlobalSettings.ServerSettings.ServerEntity.MaximumJobRows;
                    }

                    CheckSuspendReason(jobFilter);
                }

                jobList = jobReader.GetJobs(sessionData.ResourceIdentity, jobFilter);
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Kerberos && sessionData.LogOnProtocol != LogOnProtocol.KerberosToken)
                {
                    var wqIdentity = new WorkQueueDefinitionIdentity();
                    if (jobFilter != null && jobFilter.WorkQueueDefinition != null)
                    {
                        wqIdentity = new WorkQueueDefinitionIdentity();
                        wqIdentity = jobFilter.WorkQueueDefinition.Identity;
                    }
                    LocalizationHelper.LocalizeJobList(jobList, wqIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }

            return jobList;
        }

        /// <summary>
        /// Used to add on to a numeric var value
        /// </summary>
        /// <param name="sessionId">sessionId Id which will validate the secured web method.</param>
        /// <param name="variableIdentity">A VariableIdentity object. This needs TypeId, OwnerType, and OwnerId.</param>
        /// <param name="variableValueToAdd">The value to add to the current value of the varaible.</param>
        /// <param name="ownerId">The OwnerId of the Variable. This is used to determine what 
        ///                       database to write the variable too.</param>
        public void AddToNumericVarValue(
            string sessionId,
            VariableIdentity variableIdentity,
            object variableValueToAdd,
            string ownerId)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            ArgumentValidator.ValidateForNotNull("variableToAdd", variableValueToAdd);

            try
            {
                SessionValidator.Validate(ref sessionId);
                RetryHandler.ExecuteAction(
                () =>
                {
                    VariableWriter variableWriter = new VariableWriter();
                    variableWriter.AddToNumericVarValue(variableIdentity, variableValueToAdd, ownerId);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// Gets a collection of Roles for a job.
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="jobIdentity">Job identity object. JobId is a mandatory field.</param>
        /// <returns>Collection of roles</returns>
        public RoleCollection GetJobRolesInformation(string sessionId, JobIdentity jobIdentity)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            RoleCollection roleCollection = new RoleCollection();
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId);

                // Creates the JobReader object & calles the method GetJobRoleCollection
                JobReader jobReader = new JobReader();

                roleCollection = jobReader.GetJobRolesInformation(sessionData, jobIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }

            // Returning the RoleCollection
            return roleCollection;
        }

        /// <summary>
        /// An API for a bulk update of the job owner for jobs matching search criteria.
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="jobFilter">A JobFilter object use to select jobs</param>
        /// <param name="jobOwner">Job owner identifier</param>
        public void UpdateJobOwnerUsingSearchCriteria(string sessionId, JobFilter jobFilter, string jobOwner)
        {
            try
            {
                // Validating the parameters
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                var serverReader = new ServerReader();
                string systemSessionId = serverReader.GetSystemSessionId();
                bool isSystem = string.CompareOrdinal(sessionId, systemSessionId) == 0;

                JobReader jobReader = new JobReader();
                JobList jobList = jobReader.GetJobs(resource, jobFilter);
                foreach (JobSummary job in jobList.JobDetails)
                {
                    RetryHandler.ExecuteAction(
                    () =>
                    {
                        JobWriter jobWriter = new JobWriter();
                        JobIdentity jobIdentity = new JobIdentity();
                        jobIdentity.Id = job.Id;
                        jobWriter.UpdateJobOwner(resource, jobIdentity, jobOwner, isSystem);
                    }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// Resets job variables that currently reference a particular process ID
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="job">Job with value and process to use</param>
        /// <param name="subJobId">Subjob ID</param>
        /// <param name="useLatestHistory">Indicates whether the differences are to be undone</param>
        /// <param name="setTime">Original job acceptance time as provided by caller, in UTC format.</param>
        /// <param name="setMilliseconds">Original job acceptance time in milliseconds</param>
        public void ResetJobVariables(string sessionId, JobActivity job, JobIdentity subJobId, bool useLatestHistory, DateTime setTime, short setMilliseconds)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("subJobId", subJobId);

            try
            {
                // Validate the session
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(
                () =>
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.ResetJobVariables(job, subJobId, resource, useLatestHistory, setTime, setMilliseconds);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

        /// <summary>
        /// Gets the Job Properties using Job Id.
        /// </summary>
        /// <param name="sessionId">A session Id which will validate the secured web method.</param>
        /// <param name="jobIdentity">JobIdentity with jobid set</param>
        /// <param name="filter">Filter controls the data returned</param>
        /// <param name="maxWQFieldCount">no of max wq fields</param>
        /// <param name="dataFormat">Format in which the data will be returned to the user</param>
        /// <returns>JobProperties object for the case</returns>
        public JobProperties GetMinJobDetails(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter, short maxWQFieldCount, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobProperties jobProperties = new JobProperties();
            // Limit the number of workqueue fields.
            maxWQFieldCount = 10;

            ResourceIdentity resource = null;

            try
            {
                // Validate the session. 
                resource = SessionValidator.Validate2(new SessionSummary(sessionId, true));
                
                JobReader jobReader = new JobReader();

                if (filter != null && filter.DatabaseConnectionType == DatabaseConnectionType.Live)
                {
                    filter.UseLiveDB = false;
                }

                jobProperties = jobReader.GetMinJobDetails(resource, jobIdentity, filter, maxWQFieldCount);

                if (filter != null && filter.DatabaseConnectionType == DatabaseConnectionType.HistoryDB)
                {
                    filter.UseLiveDB = false;
                    jobProperties = jobReader.GetMinJobDetails(resource, jobIdentity, filter, maxWQFieldCount);
                }

                // convert
                if (jobProperties.Variables != null)
                {
                    VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobProperties.Variables, dataFormat);

					DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
					dataObjectProcessor.ConvertVariableValuesToJson(jobProperties.Variables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }

            return jobProperties;
        }
        #endregion

        #region RaiseEvent - Implementation
        /// <summary>
        /// Raises the event. And wakes up the job.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="jobEvent">Job Event.</param>
        public void RaiseEvent(string sessionId, JobEvent jobEvent)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("jobEvent", jobEvent);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Event", jobEvent.Event);

            try
            {
                // Validate the session
                SessionValidator.Validate(ref sessionId);

                RetryHandler.ExecuteAction(
                () =>
                {
                    JobEventsHelper jobEventHelper = new JobEventsHelper();
                    jobEventHelper.RaiseEvent(jobEvent, true);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }
        #endregion

        #region UpgradeJob - Implementation
        /// <summary>
        /// Upgrades the job version to the latest published version. Requires System Session.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="jobIdentity">Identity of the Job.</param>
        /// <param name="resourceId">resource Id</param>
        public void UpgradeJob(string sessionId, JobIdentity jobIdentity, ResourceIdentity resourceId)
        {
            // Validating the parameters
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            ResourceIdentity resourceIdentity = null;
			UpgradeJobDetailsForAudit upgradeJobVersionDetails = new UpgradeJobDetailsForAudit();

			try
            {
				// Validate the session
				resourceIdentity = SessionValidator.Validate(ref sessionId);

				if (resourceId != null && !string.IsNullOrEmpty(resourceId.Id))
				{
					resourceIdentity = resourceId;
				}

				upgradeJobVersionDetails.ResourceIdentity = resourceIdentity;

				RetryHandler.ExecuteAction(
                () =>
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.UpgradeJob(jobIdentity, resourceIdentity, ref upgradeJobVersionDetails);
                }, RetryType.VeryShortSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);

				AuditExecutor.AddJobUpgradeAuditLog(AuditEntryType.UpgradeJobVersion, upgradeJobVersionDetails, null);
			}
            catch (Exception ex)
            {
				if (ex is UserException)
				{
					AuditExecutor.AddJobUpgradeAuditLog(AuditEntryType.UpgradeJobVersionFailure, upgradeJobVersionDetails, ex.Message);
				}

				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally { }
        }

		#endregion

		#region Restart Job Evaluation - Implementation
		/// <summary>
		/// Do not externalize this method it is to be used internaly(called from restart job route)
		/// THIS API SHOULD RESTART ONLY THOSE JOBS, WHOSE CURRENT NODE ID IS GREATER THAN THE UPDATE NODE ID.
		/// FOR ALL OTHER CASES RESTART HAS TO BE DONE ON SUBJOB (ONLY IN TIGER).
		/// </summary>
		/// <param name="sessionId">Session Id</param>
		/// <param name="jobIdentity">Identity of the Job.</param>
		/// <param name="jobState">Expected Job State</param>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1026:DefaultParametersShouldNotBeUsed",
			Justification = "ok")]
		public void ChangeJobState(string sessionId, JobIdentity jobIdentity, string jobState, bool isTestMode = false, short epc = 0)
		{
			// Validating the parameters
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

			try
			{
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

				/* As AA might return without restarting the job so initializing this variable to string.Empty in case if it is never initialized */
				string nodeId = string.Empty;

				bool currentlyEvaluating = true;

				JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
				jobActivityIdentity.JobId = jobIdentity.Id;

				long maxRetriesCount = ApplicationSettings.MaxActivityRetryCount;

				if (string.IsNullOrEmpty(jobState))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ArgumentIsNull, null);
				}

				JobStatus jobStatus = JobStatus.Unknown;

				// if change from Waiting, Suspend is in progress, it may fail - and thus we need to retry
				while (maxRetriesCount > 0 && currentlyEvaluating)
				{
					try
					{
						ProcessIdentity process = new ProcessIdentity();
						RetryHandler.ExecuteAction(
						() =>
						{
							JobWriter jobWriter = new JobWriter();
							nodeId = jobWriter.ChangeJobState(jobIdentity, process, resourceIdentity, jobState, string.Empty, false, !isTestMode, ref jobStatus, epc);
							currentlyEvaluating = false;
						}, RetryType.MediumSleepEventuallyLongSleep, ApplicationSettings.DatabaseRetryCount);
					}
					catch (UserException exp)
					{
						// Because of the Embedded processes, evaluator can take time in evaluating the job. During that time if job is received in frame evaluate, Change job State will fail
						// When the prohbited state is Evaluating are we expecting Evaluating
						if ((ErrorCode)exp.ErrorCode == ErrorCode.JobIsEvaluating && jobStatus == JobStatus.Evaluating)
						{
							currentlyEvaluating = true;
							// we need to sleep and try again

							Thread.Sleep((int)ApplicationSettings.MaxActivityRetryIntervalInMilliseconds);
							maxRetriesCount--;

							// if the retries are used up we need to stop retrying.
							if (maxRetriesCount == 0)
							{
								throw;
							}
						}
						else
						{
							throw;
						}
					}
				}

				// Job state is successfully changed restart the job only if node Id is not blank
				if (!string.IsNullOrEmpty(nodeId))
				{
					ProcessActivityIdentityCollection embeddedProcessCollection = new ProcessActivityIdentityCollection();
					embeddedProcessCollection = this.GenerateNodeIDAndEPListForRestartJob(ref nodeId);

					jobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(embeddedProcessCollection.Count, CultureInfo.InvariantCulture);
					jobActivityIdentity.NodeId = Convert.ToInt16(nodeId, CultureInfo.InvariantCulture);

					// Restart the job
					this.RestartJob(sessionId, jobActivityIdentity, embeddedProcessCollection, 0);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			finally { }
		}
		#endregion
	}
}
