using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Archive;
using DalsaTix.Core.JobEvents;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Jobs
{
    /// <summary>
    /// Manipulates with JobData, writes data into DataBase
    /// </summary>
    public partial class JobWriter
    {
        /// <summary>
        /// Sets the Samples Collection into Jobs Table
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="selectedForSampling"></param>
        public void SetJobSelectedForSampling(JobIdentity jobIdentity, short selectedForSampling)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().SetJobSelectedForSampling(jobIdentity, selectedForSampling);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Sets the selected for checking into Jobs Table
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="selectedForChecking"></param>
        public void SetJobSelectedForChecking(JobIdentity jobIdentity, short selectedForChecking)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().SetJobSelectedForChecking(jobIdentity, selectedForChecking);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates both Pending and Saved Activity Status
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity of the PendingActivity</param>
        /// <param name="resourceIdentity">Receiving Resource Identity</param>
        /// <returns>Latest version of the LiveActivity after update</returns>
        public LiveActivityExtraData UpdatePendingAndSavedActivityStatus(JobActivityIdentity jobActivityIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The JobId and resource Id strings are checked as well as the objects, so empty ids
            // are rejected before any repository call.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            LiveActivityExtraData liveActivityExtraData = null;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // The result is assigned inside the scope and returned only after Complete, so a
                // throw returns nothing.
                liveActivityExtraData = activityRepository.UpdatePendingAndSavedActivityStatus(jobActivityIdentity, resourceIdentity);
                transaction.Complete();
            }

            return liveActivityExtraData;
        }

        /// <summary>
        /// Gets the Milestone details from the given Job Identity and for the reqired milestone
        /// </summary>
        /// <param name="jobIdentity"></param>
        /// <returns>List of Jobmilestone</returns>
        public JobMilestoneCollection GetMilestones(JobIdentity jobIdentity)
        {
            // This empty instance is always replaced by the repository result, including when that
            // result is null.
            JobMilestoneCollection jobMilestoneCollection = new JobMilestoneCollection();
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            // This fixed scope id is always passed, so the caller cannot choose another scope.
            const string milestoneScope = "7DF43CCDF24611D2804B00104B71BD10";
            string jobId = jobIdentity.Id;

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobMilestoneCollection = RepositoryFactory.CreateJobRepository().ExtractMilestones(jobId, milestoneScope);
                transaction.Complete();
            }

            return jobMilestoneCollection;
        }

        /// <summary>
        /// Inserts Variables which are no longer used for future reference
        /// </summary>
        /// <param name="jobVariableHistoryCollection">Collection of Variables</param>
        public void AddJobVariablesHistory(Model.Variables.JobVariableHistoryCollection jobVariableHistoryCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobVariableHistoryCollection", jobVariableHistoryCollection);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().AddJobVariablesHistory(jobVariableHistoryCollection);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Gets the SubJobId for the given jobId
        /// </summary>
        /// <param name="jobIdentity">Job Identity of the job</param>
        /// <returns>JobIdentity with SubJobId added</returns>
        public JobIdentity GetSubJobId(JobIdentity jobIdentity)
        {
            string subJobId = string.Empty;
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                subJobId = RepositoryFactory.CreateJobRepository().GetSubJobId(jobIdentity);
                transaction.Complete();
            }

            // The caller's identity object is changed in place and also returned.
            jobIdentity.SubJobId = subJobId;
            return jobIdentity;
        }

        /// <summary>
        /// Modified milestone actual date
        /// </summary>
        /// <param name="jobMilestone">Job Milestone to be modified</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <param name="getMilestoneScope">Should use scope from the server in calculation</param>
        public void ModifyMilestoneActualDate(Model.Jobs.JobMilestone jobMilestone, ResourceIdentity resourceIdentity, bool getMilestoneScope)
        {
            ArgumentValidator.ValidateForNotNull("milestone", jobMilestone);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("milestoneName", jobMilestone.Name);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            var resourceId = resourceIdentity.Id;
            var milestoneName = jobMilestone.Name;
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().ModifyMilestoneActualDate(jobMilestone.JobId, milestoneName, resourceId, jobMilestone.ActualDate, getMilestoneScope, jobMilestone.Scope);
                // Dependent milestones are read and updated inside the same transaction, so they
                // roll back together with the actual-date change.
                JobMilestoneCollection dependantMilestones = GetDependantMilestones(jobMilestone.JobId);
                if (dependantMilestones != null && dependantMilestones.Count > 0)
                    UpdateDependantMilestones(dependantMilestones);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Modify Job Milestone
        /// </summary>
        /// <param name="jobMilestone">Job Milestone to be modified</param>
        public void ModifyMilestone(Model.Jobs.JobMilestone jobMilestone)
        {
            ArgumentValidator.ValidateForNotNull("milestone", jobMilestone);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("milestone", jobMilestone.Name);
            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
            string jobId = jobMilestone.JobId;
            string milestoneName = jobMilestone.Name;
            // This uses invariant culture, so a string TargetFinishTime must be in an invariant
            // format, for example "01/31/2020 10:00:00"; otherwise the conversion throws before
            // the transaction opens.
            System.DateTime DueDate = Convert.ToDateTime(jobMilestone.TargetFinishTime, System.Globalization.CultureInfo.InvariantCulture);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobRepository.ModifyMilestone(jobId, milestoneName, DueDate);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Gets the Jobtype for a particular jobId
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <returns></returns>
        public short GetJobType(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
            short jobType;
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                jobType = jobRepository.GetJobType(jobIdentity);
                transaction.Complete();
            }

            return jobType;
        }

        /// <summary>
        /// Gets the Case Reference for the given CaseId
        /// </summary>
        /// <param name="caseIdentity">Case identity to be updated, found using GetLiveCases</param>
        /// <param name="databaseConnectionType">One of: Started, Notify, Completed</param>
        public void GetCaseReference(CaseIdentity caseIdentity, DatabaseConnectionType databaseConnectionType)
        {
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            string caseReference;
            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                caseReference = jobRepository.GetCaseReference(caseIdentity.CaseId, databaseConnectionType);
                transaction.Complete();
            }

            // Despite the Get prefix, the result is written into caseIdentity rather than
            // returned.
            caseIdentity.CaseReference = caseReference;
        }

        /// <summary>
        /// Makes sure any published role capabilities mapped roles are replaced to their capabilities, else mapped role is replaced with supplied resource userId.
        /// This only happens at activity generation time.
        /// Does not add the resource userId if an activity is published for the role, only in terms of a preview. 
        /// In order to have the current activity have the above resource userId, it needs to be regenerated after setting the resource as an override person
        /// </summary>
        /// <param name="jobActivityIdentity">The process activity identity to be replaced resource</param>
        /// <param name="resource">The resource which replaces the role or published resource roles</param>
        /// <param name="processIdentity"> The Process Identity of the job being examined</param>
        public void ReplaceLiveActivityResourceUsingRoleName(JobActivityIdentity jobActivityIdentity,
                                                   ResourceIdentity resource, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ICaseRepository caseRepository = RepositoryFactory.CreateCaseRepository();

            // The role lookup and the resource replacement commit together when this scope
            // completes.
            using (var txnScope = TransactionFactory.CreateTransaction())
            {
                ResourceIdentityCollection resourceCollection = new ResourceIdentityCollection();

                //Rollback, Migrate, Update Case - Get Published Roles Only for prevProcessIdentity
                RoleCollection roles = caseRepository.GetCaseRoles(processIdentity, true);

                // Published roles are preferred. When there are none, the roles are read for the
                // definition id and version recorded on the job itself.
                if (roles.Count > 0)
                {
                    // change roleIdentity to resourceIdentity
                    resourceCollection = GetResourcesForRoleName(roles, resource.Name);
                }
                else
                {
                    //For jobs in definitions that are no longer published - Get Case roles for the current definition Id and definition version being the id and version numbers for the job
                    IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
                    // Only the id and embedded process count are set, which is enough for
                    // ReadProcessIdAndVersion to locate the job's started record.
                    JobIdentity job = new JobIdentity();
                    job.Id = jobActivityIdentity.JobId;
                    job.EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;
                    ProcessIdentity intermediateProcessIdentity = jobRepository.ReadProcessIdAndVersion(job, DatabaseConnectionType.Started);

                    //Get the roles supplied for the intermediateProcessIdentity, definitionId and definition Version of the job at hand
                    roles = caseRepository.GetCaseRoles(intermediateProcessIdentity, true);

                    resourceCollection = GetResourcesForRoleName(roles, resource.Name);
                }

                //Now assign resources to tasks
                ReplaceLiveActivityResources(jobActivityIdentity, resourceCollection);
                txnScope.Complete();
            }
        }

        /// <summary>
        /// Updates the variables.
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="loggedOnResource">The logged on resource.</param>
        public void UpdateVariables(VariableFilter variableFilter, VariableCollection variables, ResourceIdentity loggedOnResource)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            ArgumentValidator.ValidateForNotNull("variables", variables);
            IVariableRepository repository = RepositoryFactory.CreateVariableRepository();
            string serverId = GlobalSettings.ServerId;
            WorkQueueDefinitionIdentity wqdId = null;

            // A variable owned by the server itself has no work queue definition, so wqdId stays
            // null and the lookup is skipped.
            if (serverId != variableFilter.VariableIdentity.OwnerId)
            {
                IWorkQueueDefinitionRepository wqdRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                JobIdentity jobIdentity = new JobIdentity();
                jobIdentity.Id = variableFilter.VariableIdentity.OwnerId;

                try
                {
                    wqdId = wqdRepository.GetDefinitionIdForJob(jobIdentity);
                }
                catch (UserException ex)
                {
                    ErrorCode eCode = ex.ErrorCode;
                    // A NotValidData error means the job has no definition, and wqdId stays null.
                    // Any other UserException is also swallowed here, leaving wqdId null as well.
                    if (eCode.Equals(ErrorHandlingConstants.NotValidData))
                    {
                        //This means the definition Id does not exist for this job, happens when definition does not exist
                        wqdId = null;
                    }
                }
            }

            VariableCollection additionalVariables = new VariableCollection();

            foreach (Variable var in variables)
            {
                // Image-type values are stored as given; all other types are converted before
                // writing.
                if (var.VariableType != VariableType.Image && var.VariableType != VariableType.ImageFile && var.VariableType != VariableType.ClientImage)
                {
                    // The display name is preferred for the conversion message, falling back to
                    // the id when it is null or empty.
                    string name = !string.IsNullOrEmpty(var.Identity.DisplayName) ? var.Identity.DisplayName : var.Identity.Id;
                    var.Value = VariableConverter.ConvertVariableValue(var.Value, var.VariableType, variableFilter.ProcessIdentity.Name, name, false, false, false, true, false, false, false);
                }
                // The owner is overwritten with the filter's job id, whatever owner the variable
                // arrived with.
                var.Identity.OwnerId = variableFilter.JobIdentity.Id;
                // The repository may append variables it could not update to additionalVariables;
                // those are retried below with types read from the server.
                repository.UpdateAWFVariable(variableFilter, var, wqdId, loggedOnResource, additionalVariables);
            }

            if (additionalVariables.Count > 0)
            {
                foreach (Variable var in additionalVariables)
                {
                    //Get the variable type from the server
                    var.Identity.OwnerId = variableFilter.JobIdentity.Id;
                    VariableIdentity variableId = var.Identity;
                    VariableSummary variableSummary = repository.GetVariableValueAndType(variableId, false);

                    // Variables unknown to the server return null and are skipped silently.
                    if (variableSummary != null)
                    {
                        var.VariableType = variableSummary.VariableType;
                        //Convert the values
                        var.Value = VariableConverter.ConvertVariableValue(var.Value, var.VariableType, string.Empty, var.Identity.Name);

                        //Try to update this value
                        repository.UpdateAWFVariable(variableFilter, var, wqdId, loggedOnResource, null);
                    }
                }
            }
        }

        /// <summary>
        /// Updates a complex job variable and sets the owner.
        /// Assume the value has already been converted to the correct variable type
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="variable">The variable.</param>
        /// <param name = "resourceIdentity"></param>
        public void UpdateJobComplexVariable(VariableFilter variableFilter, Variable variable, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            ArgumentValidator.ValidateForNotNull("variable", variable);
            ArgumentValidator.ValidateForNotNull("variable", variable.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variable", variable.Identity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variable", variable.Identity.OwnerId);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            // The value is converted here even though the summary says it is already converted, so
            // it must be convertible twice.
            variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, variableFilter.ProcessIdentity.Name, variable.Identity.DisplayName);
            variable.Identity.OwnerId = variableFilter.JobIdentity.Id;
            IVariableRepository repository = RepositoryFactory.CreateVariableRepository();
            // No transaction is created here, so this write enlists in whatever ambient
            // transaction the caller has, or none.
            repository.UpdateAWFVariable(variableFilter, variable, null, resourceIdentity, null);
        }

        /// <summary>
        /// Changes the job owner.
        /// </summary>
        /// <param name="logOnUser">LogOnUser identity</param>
        /// <param name="jobIdentity">Job Identity of the job to add remark</param>
        /// <param name="jobOwner">JobOwner of the job to be updated</param>
        /// <param name = "isSystemSession">True if reason comes from system, False if it comes from a user.</param>
        public void UpdateJobOwner(ResourceIdentity logOnUser, JobIdentity jobIdentity, string jobOwner, bool isSystemSession)
        {
            ArgumentValidator.ValidateForNotNull("logonUser", logOnUser);
            ArgumentValidator.ValidateForNotNull("jodIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobOwner", jobOwner);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().UpdateJobOwner(isSystemSession, logOnUser.Id, jobIdentity.Id, jobOwner);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Purges Live & Finished Jobs Data. Filters by CompletedDate.
        /// </summary>
        /// <param name="useFromDate">True to compare From date</param>
        /// <param name="fromDate">From date</param>
        /// <param name="useToDate">True to compare To date</param>
        /// <param name="toDate">To date</param>
        /// <param name="purgeLiveData">If the PurgeLiveData is true,Purge Live & Finished Jobs Data else Finished Jobs Data will be purged.</param>
        /// <param name="purgeFinishedData">If the PurgeFinishedData is true, Finished jobs Data will be purged.</param>
        public void PurgeJobs(bool useFromDate, DateTime fromDate, bool useToDate, DateTime toDate, bool purgeLiveData, bool purgeFinishedData)
        {
            // Suppress runs this block outside any ambient transaction, so the live and finished
            // purges are not rolled back together with a caller's transaction, and Complete here
            // does not enlist in one.
            using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                if (purgeLiveData)
                {
                    RepositoryFactory.CreateJobRepository().PurgeLiveJobs(useFromDate, fromDate, useToDate, toDate);
                }
                //Purge the rows in the finished tables if purgeFinishedData is true.
                if (purgeFinishedData)
                {
                    RepositoryFactory.CreateJobRepository().PurgeFinishedJobs(useFromDate, fromDate, useToDate, toDate, null);
                }
                transaction.Complete();
            }


            //Finally open a new transaction for archive
            if (purgeFinishedData)
            {
                ArchiveWriter archiveWriter = new ArchiveWriter();
                archiveWriter.PurgeArchivedJobs(useFromDate, fromDate, useToDate, toDate);
            }
        }

        /// <summary>
        /// Purges Live & Finished Jobs Data. Filters by jobId.
        /// Added This method as per u.s #18950-MoveCaseJob-Livedata and Archivedata should be removed from server to archiveserver
        /// </summary>
        /// <param name="jobIds">Collection of jobIds present in archive data db</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="ID", Justification = "Method named as per the story requirement")]
        public void PurgeJobsByID(StringCollection jobIds)
        {
            string finishedJobIds = string.Empty;
            string jobIdsAsXml = string.Empty;
            //Purge the rows in the archive tables
            using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                //Convert the job ids to the format acceptable by stored procedure
                jobIdsAsXml = ConvertJobIdsToXml(jobIds);
                // The date flags are false, so the DateTime.Now values pass through unused and
                // only the XML id list selects rows. The returned string lists finished job ids,
                // which the second step purges.
                finishedJobIds = RepositoryFactory.CreateJobRepository().PurgeArchivedJobs(false, DateTime.Now, false, DateTime.Now, jobIdsAsXml);
                transaction.Complete();
            }

            //Close the older transaction and open a new transaction
            if (!string.IsNullOrEmpty(finishedJobIds))
            {
                using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
                {
                    // This is a separate suppressed scope, so a failure here leaves the archived
                    // rows from the first step already purged.
                    RepositoryFactory.CreateJobRepository().PurgeFinishedJobs(false, DateTime.Now, false, DateTime.Now, finishedJobIds);
                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// The Xml will be as follows,
        /// <jobids>
        /// <jobid>JobId1</jobid>
        /// <jobid>JobId2</jobid>
        /// <jobid>JobId3</jobid>
        /// </jobids>
        /// </summary>
        /// <param name="jobIds"></param>
        /// <returns></returns>
        public string ConvertJobIdsToXml(StringCollection jobIds)
        {
            ArgumentValidator.ValidateForNotNull("stringCollection", jobIds);
            StringBuilder sb = new StringBuilder();

            // XmlWriter escapes element text, but each id is first checked to be a GUID, so only
            // well-formed ids reach the stored procedure. An empty collection yields just an empty
            // jobids element.
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("jobids");

                foreach (string jobId in jobIds)
                {
                    // One invalid id throws before anything is returned, so the whole batch is
                    // rejected rather than partly written.
                    if (!BinaryConverter.IsValidGuid(jobId))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorHandlingConstants.InvalidJobID, null);
                    }
                    writer.WriteElementString("jobid", jobId);
                }

                writer.WriteEndElement();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reevaluates the skin.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="skinOptions">The skin options.</param>
        public void ReevaluateSkin(JobIdentity jobIdentity, ResourceIdentity resource, SkinEvaluationOptions skinOptions)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("skinOptions", skinOptions);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                //Update the skin information
                JobSkinProcessor skinProcessor = new JobSkinProcessor();
                skinProcessor.ReevaluateSkin(jobIdentity, resource, skinOptions);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Remove the completed jobs for the given range
        /// </summary>
        /// <param name="dateFrom">From date</param>
        /// <param name="dateTo">To date</param>
        public void RemoveCompletedJobs(DateTime dateFrom, DateTime dateTo)
        {
            // Like PurgeJobs, this scope is suppressed and does not join a caller's transaction.
            using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                // Both flags are true, so dateFrom and dateTo bound the finished purge the same
                // way they bound RemoveCompletedJobs.
                jobRepository.PurgeFinishedJobs(true, dateFrom, true, dateTo, null);
                jobRepository.RemoveCompletedJobs(dateFrom, dateTo);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Remove all the completed jobs from completed jobs table, in given range.
        /// Timespan will be Zero
        /// </summary>
        public void RemoveAllCompletedJobs()
        {
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                var jobRepository = RepositoryFactory.CreateJobRepository();
                // Tick zero is passed only because the signature needs dates; with both flags
                // false the dates are not compared.
                var fromDate = new DateTime(0);
                var toDate = new DateTime(0);
                // Finished data is purged before the completed-jobs rows are removed, and both
                // calls share this one transaction.
                jobRepository.PurgeFinishedJobs(false, fromDate, false, toDate, null);
                jobRepository.RemoveAllCompletedJobs();
                transaction.Complete();
            }
        }

        /// <summary>
        /// Reset Job variables with current time, and reevaluate skin.
        /// For subJobId in jobActivityIdentity this method set the Start Time of the SubJob with the Modified Time. 
        /// Reset Job Variables Of SubJob with ModifiedTime. If there are more than one subJob then 
        /// other subjob which are created are resetted usingCreated time which equals to the root job modified time. 
        /// If there are no other Sub Jobs, Only root job variables are resetted usingModified Time which equals to the createdtime.
        /// The skin for the job is also reevaluated.
        /// </summary>
        /// <param name="jobActivityIdentity">JobActivity identity of the job</param>
        /// <param name="subJobId">SubJobId to reset variables for</param>
        /// <param name="resource">Logged on Resource</param> 
        /// <param name="useLatestHistory">Use history before reset was performed</param>
        /// <param name="setTime">Used for starttime</param>
        /// <param name="setMilliseconds">Used for milliseconds in starttime, so we know wich record to fetch</param>
        public void ResetJobVariables(JobActivity jobActivityIdentity, JobIdentity subJobId, ResourceIdentity resource, bool useLatestHistory, DateTime setTime, short setMilliseconds)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateJobRepository().ResetJobVariables(jobActivityIdentity, subJobId, resource, useLatestHistory, setTime, setMilliseconds);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds the Event and Updates Variables for a Job instance
        /// </summary>
        /// <param name="jobEvent">The job event.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="loggedOnResource">The logged on resource.</param>
        /// <param name="workqueueId">The job's definition Id wqdId</param>
        [SuppressMessage("Microsoft.Design", "CA1030", Justification = "This is an api, not an event")]
        public void AddEventAndUpdateVars(JobEvent jobEvent, VariableCollection variables, ResourceIdentity loggedOnResource, string workqueueId)
        {
            ArgumentValidator.ValidateForNotNull("jobEvent", jobEvent);
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobEvent.JobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentity", jobEvent.JobIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Event", jobEvent.Event);
            ArgumentValidator.ValidateForNotNull("Source", jobEvent.Source);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                JobEventsHelper jobEventsHelper = new JobEventsHelper();
                // The event is raised before the variables are written, and both share one
                // transaction, so a failed variable update also rolls back the event.
                jobEventsHelper.RaiseEvent(jobEvent, false);
                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.JobIdentity = jobEvent.JobIdentity;
                variableFilter.ProcessIdentity = new ProcessIdentity();
                // The process id is set to the job id, and no process name is given.
                variableFilter.ProcessIdentity.Id = jobEvent.JobIdentity.Id;
                WorkQueueDefinitionIdentity wqdId = new WorkQueueDefinitionIdentity();
                wqdId.Id = workqueueId;
                
                foreach (Variable variable in variables)
                {
                    // JobIdentity was already validated not null above, so this test always
                    // passes.
                    if (jobEvent.JobIdentity != null) 
                        variable.Identity.OwnerId = jobEvent.JobIdentity.Id;
                    
                    variableRepository.UpdateAWFVariable(variableFilter, variable, wqdId, loggedOnResource, null);
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Method is used to Decline AWF Offered activity.
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity object</param>
        /// <param name="processIdentity">Represents the current job's process identity</param>
        /// <param name="resource">Receiving resource</param>
        /// <param name="serverIdentity">Identifies the server which is declining the acivity,the job has to be resumed here</param>
        public void DeclineOfferedActivity(JobActivityIdentity jobActivityIdentity, ProcessIdentity processIdentity, ResourceIdentity resource, ServerIdentity serverIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobActivityIdentity", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            IJobRepository jobRepository = RepositoryFactory.CreateJobRepository();
            IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();

            // The status change and last-active-time update commit together when this scope
            // completes.
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // The job is suspended first, whether or not the resource is the logged-on user.
                jobRepository.ChangeStatus(jobActivityIdentity.JobId, JobStatus.Suspended);

                // Only a logged-on resource updates its last active time and triggers the
                // all-declined check.
                if (IsLoggedOnUser(resource.Id))   //this part is added to update the resources last active time
                {
                    resourceRepository.UpdateLastActiveTime(resource, DateTime.Now);

                    //Work queue will be removed if all users for the WQD which have roleCapabilities
                    //for the activity have declined the activity.
                    HaveAllUsableResourcesDeclinedActivity(jobActivityIdentity, processIdentity);
                }

                transaction.Complete();
            }
        }
    }
}
