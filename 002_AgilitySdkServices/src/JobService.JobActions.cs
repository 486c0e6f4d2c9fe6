namespace Agility.Sdk.Services
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.ServiceModel;
    using System.ServiceModel.Activation;

    using Agility.Common;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Roles;
    using Agility.Sdk.Model.Search;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Skins;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;

    using Core = DalsaTix.Core.Model;
    using CoreActivity = DalsaTix.Core.Model.Activities;
    using CoreEnum = DalsaTix.Core.Model.Enumerations;
    using CoreInterface = DalsaTix.Core.Model.Interfaces.Services;
    using CoreJob = DalsaTix.Core.Model.Jobs;
    using CoreProc = DalsaTix.Core.Model.Processes;
    using CoreResource = DalsaTix.Core.Model.Resources;
    using CoreRole = DalsaTix.Core.Model.Roles;
    using CoreSearch = DalsaTix.Core.Model.Search;
    using CoreServer = DalsaTix.Core.Model.Server;
    using CoreSkin = DalsaTix.Core.Model.Skins;
    using CoreVariable = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Provides a means for a client application to act on the jobs registered in the system.
    /// </summary>
    public partial class JobService : DefaultSdkServiceBehavior, IJobService
    {
        #region IJobService Members

        /// <summary> 
        /// Create and assign a custom process for the given job. 
        /// </summary> 
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobId">The job for updating.</param> 
        /// <param name="categoryName">The process category name for the new process.</param> 
        /// <param name="newProcessName">The name of the new process.</param> 
        /// <returns>The identity of the newly created process instance.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public string CreateCustomProcessForJob(string sessionId, string jobId, string categoryName, string newProcessName)
        {
            string id = string.Empty;

            try
            {
                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();
                    id = jobServiceChannel.CreateCustomProcessForJob(sessionId, jobId, categoryName, newProcessName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return id;
        }

        /// <summary>
        /// Save note.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job to file.</param>
        /// <param name="noteInfo">Contains RTF note information to be associated with the job. 
        /// If noteInfo.TypeId is null then its going to be direct annotation else supporting document annotation
        /// </param>
        public void AddJobNote(string sessionId, JobIdentity jobIdentity, NoteInfo noteInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("NoteInfo", noteInfo);

                /* If note type id is not set then default type is direct */
                if (string.IsNullOrEmpty(noteInfo.TypeId))
                {
                    noteInfo.TypeId = "9E298F8BC47F49B3BAD91B852862B4D6";
                }

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    Core.Server.NoteInfo note = noteInfo.ConvertToCoreModel();

                    jobServiceChannel.AddJobNote(sessionId, job, note, true);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Replaces the members of a role on a job
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="roleIdentity">The unique identifier of the role.</param>
        /// <param name="resources">The identifiers of resources to be assigned to the role</param>
        public void ReplaceJobRoleMembers(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("resources", resources);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    Core.Roles.RoleIdentity role = roleIdentity.ConvertToCoreModel();
                    Core.Resources.ResourceIdentityCollection newJobRoleMembers = new Core.Resources.ResourceIdentityCollection();

                    foreach (ResourceIdentity resource in resources)
                    {
                        Core.Resources.ResourceIdentity res = resource.ConvertToCoreModel();
                        newJobRoleMembers.Add(res);
                    }

                    jobServiceChannel.ReplaceJobRoleMembers(sessionId, job, role, newJobRoleMembers);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Reevaluates the Skin for the specified job.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="skinOptions">Specify whether to update to the latest skin version and/or to only reevaluate for values that are blank and can be evaluated items.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ReEvaluateSkin(string sessionId, JobIdentity jobIdentity, SkinEvaluationOptions skinOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("skinOptions", skinOptions);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    CoreSkin.SkinEvaluationOptions skinEvalOptions = skinOptions.ConvertToCoreModel();

                    jobServiceChannel.ReEvaluateSkin(sessionId, job, skinEvalOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Suspends the specified job temporarily and save note in JobNote Table
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="jobNote">JobNote Information.</param>
        public void SuspendJob(string sessionId, JobIdentity jobIdentity, JobNote jobNote)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    const CoreEnum.AccessType Suspend = CoreEnum.AccessType.SuspendAccess;

                    jobServiceChannel.PerformAction(sessionId, job, Suspend);

                    if ((jobNote != null) && !string.IsNullOrEmpty(jobNote.NoteText))
                    {
                        Core.Server.NoteInfo noteInfo = new Core.Server.NoteInfo();
                        noteInfo.NoteText = jobNote.NoteText;
                        noteInfo.TypeId = jobNote.NoteTypeId;
                        jobServiceChannel.AddJobNote(sessionId, job, noteInfo, false);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

       
        /// <summary>
        /// Terminates the specified job.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        public void TerminateJob(string sessionId, JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    const CoreEnum.AccessType Terminated = CoreEnum.AccessType.Terminate;

                    jobServiceChannel.PerformAction(sessionId, job, Terminated);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Re-activates a suspended job.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        public void ActivateJob(string sessionId, JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    const CoreEnum.AccessType Activated = CoreEnum.AccessType.Activate;

                    jobServiceChannel.PerformAction(sessionId, job, Activated);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Place a job on Hold
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="onHoldOptions">Onhold options specifying how onhold will happen.</param>
        public void HoldJob(string sessionId, JobIdentity jobIdentity, OnHoldOptions onHoldOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("onHoldOptions", onHoldOptions);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    Core.Jobs.OnHoldOptions holdOptions = onHoldOptions.ConvertToCoreModel();
                    jobServiceChannel.PlaceJobOnHold(sessionId, job, holdOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Place a job on Hold
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="onHoldOptions">Onhold options specifying how onhold will happen.</param>
        public void HoldJob2(string sessionId, JobIdentity jobIdentity, OnHoldOptions2 onHoldOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("onHoldOptions", onHoldOptions);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();

                    Core.Jobs.JobIdentity job = jobIdentity.ConvertToCoreModel();
                    Core.Jobs.OnHoldOptions2 holdOptions = onHoldOptions.ConvertToCoreModel();
                    jobServiceChannel.HoldJob2(sessionId, job, holdOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the process details for this job in XML or JSON format, depending on the endpoint.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="associatedJobs">If true, also returns jobs started by this job with a conditional batch service through the now
        /// obsolete Capture Job Start node.</param>
        /// <returns>
        /// Process details for this job and, if associatedJobs is true, associated jobs
        /// with nodes that have not been executed yet.
        /// </returns>
        public ProcessViewerData GetJobViewerData(string sessionId, JobIdentity jobIdentity, bool associatedJobs)
        {
            ProcessViewerData results = new ProcessViewerData();
            Core.Jobs.JobIdentity job = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (var core = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    CoreInterface.IProcessService proc = core.CreateChannel();
                    job = jobIdentity.ConvertToCoreModel();

                    DataFormat format = DataFormat.Xml;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    CoreProc.ProcessViewerData processViewerData = proc.GetJobViewerData(sessionId, job, associatedJobs, debugJob: false, dataFormat: format);
                    results.ConvertFromCoreModel(processViewerData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return results;
        }

        /// <summary>
        /// Gets the process details for this job in XML or JSON format, depending on the endpoint.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="associatedJobs">If true, also returns jobs started by this job with a conditional batch service through the now
        /// obsolete Capture Job Start node.</param>
        /// <returns>
        /// Process details for this job and, if associatedJobs is true, associated jobs
        /// with nodes that have not been executed yet.
        /// </returns>
        public ProcessViewerData2 GetJobViewerData2(string sessionId, JobIdentity jobIdentity, bool associatedJobs)
        {
            ProcessViewerData2 results = new ProcessViewerData2();
            Core.Jobs.JobIdentity job = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (var core = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    CoreInterface.IProcessService proc = core.CreateChannel();
                    job = jobIdentity.ConvertToCoreModel();

                    DataFormat format = DataFormat.Xml;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }

                    bool replaceFieldValuesSpeciallyInLangServerDataCase = true;

                    CoreProc.ProcessViewerData processViewerData = proc.GetJobViewerData(sessionId, job, associatedJobs, debugJob: false, dataFormat: format);
                    results.ConvertFromCoreModel(processViewerData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return results;
        }

        /// <summary>
        /// Upgrades the specified job.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        public void UpgradeJob(string sessionId, JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (var job = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobChannel = job.CreateChannel();
                    Core.Jobs.JobIdentity jobId = jobIdentity.ConvertToCoreModel();
                    jobChannel.UpgradeJob(sessionId, jobId, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// This methods upgrades all the specified jobs and returns the count of jobs upgraded.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobsToUpgrade">A list of jobs to upgrade.</param>
        /// <returns>Total number of jobs upgraded.</returns>
        public string UpgradeJobs(string sessionId, JobIdentityCollection jobsToUpgrade)
        {
            int totalJobsUpgraded = 0;
            try
            {
                if (jobsToUpgrade != null)
                {
                    foreach (JobIdentity jobIdentity in jobsToUpgrade)
                    {
                        this.UpgradeJob(sessionId, jobIdentity);
                        totalJobsUpgraded++;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.TotalJobsUpgraded), totalJobsUpgraded);
        }

        /// <summary>
        /// Updates the total value in the spend field reference by the job.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="value">The value used to change the current value.</param>
        public void UpdateJobSpend(string sessionId, JobIdentity jobIdentity, double value)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (var job = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobChannel = job.CreateChannel();
                    Core.Jobs.JobIdentity jobId = jobIdentity.ConvertToCoreModel();
                    jobChannel.UpdateSpend(sessionId, jobId, value);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the note in the Documents Notes or Document Support Notes list.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="dateNoteEntered">The date the note was created.</param>
        /// <param name="noteInfo">The info for the new note. If NoteInfo.TypeId is null, this is the job-level note,
        /// and it will be updated. If not null, it will update a note in the Document Support Notes list.</param>
        public void UpdateJobNote(string sessionId, JobIdentity jobIdentity, DateTime dateNoteEntered, NoteInfo noteInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("jobNote", noteInfo);
                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService job = jobService.CreateChannel();

                    Core.Jobs.JobNote note = new Core.Jobs.JobNote();
                    note.JobId = jobIdentity.Id;
                    note.JobNoteText = noteInfo.NoteText;
                    note.NoteTypeId = noteInfo.TypeId;
                    note.CreationDate = dateNoteEntered;
                    job.UpdateNote(sessionId, note);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the job priority.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="jobPriority">The new job priority.</param>
        public void UpdateJobPriority(string sessionId, JobIdentity jobIdentity, short jobPriority)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService job = jobService.CreateChannel();
                    Core.Jobs.JobIdentity jobId = jobIdentity.ConvertToCoreModel();
                    job.UpdateJobPriority(sessionId, jobId, jobPriority);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the owner of each of the given jobs to a new job owner.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentityCollection">The unique identifiers of the jobs.</param>
        /// <param name="resourceIdentity">The unique identifier of the resource for the job owner.</param>
        public void UpdateJobOwners(string sessionId, JobIdentityCollection jobIdentityCollection, ResourceIdentity resourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService job = jobService.CreateChannel();
                    Core.Jobs.JobIdentityCollection jobIdCoreCollection = new Core.Jobs.JobIdentityCollection();
                    foreach (var jobId in jobIdentityCollection)
                    {
                        Core.Jobs.JobIdentity jobIdDatacontract = jobId.ConvertToCoreModel();
                        jobIdCoreCollection.Add(jobIdDatacontract);
                    }

                    Core.Resources.ResourceIdentity resourceIdDatacontract = resourceIdentity.ConvertToCoreModel();
                    job.UpdateJobOwners(sessionId, jobIdCoreCollection, resourceIdDatacontract);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates the job owner to a new job owner.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="jobOwner">The unique identifier of the resource for the job owner.</param>
        public void UpdateJobOwner(string sessionId, JobIdentity jobIdentity, ResourceIdentity jobOwner)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", jobOwner);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", jobOwner.Id);
                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService job = jobService.CreateChannel();
                    Core.Jobs.JobIdentity jobId = jobIdentity.ConvertToCoreModel();
                    Core.Resources.ResourceIdentity resourceId = jobOwner.ConvertToCoreModel();
                    job.UpdateJobOwner(sessionId, jobId, resourceId.Id);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Restarts the specified job. This may run the capture job session or other
        /// processes depending on the configuration of the job type and various flags in parameters.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobActivityIdentity">Activity or order in which the job should restart. If this is null, then job will
        /// be restarted at the beginning.</param>
        /// <param name="embeddedProcessList">List of embedded processes. Used to override the primary process (used to start embedded processes)
        /// or the customer service process (used to resume at a scanning customer service node).</param>
        /// <param name="restartType">Specifies how the specified activity should be interpreted.</param>
        /// <param name="subJobIdentity">Identifies a sub job for a job structure.</param>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1062:Validate Arguments Of Public Methods", 
            Justification = "Need method to allow build to succeed")]
        public void RestartJob(
            string sessionId, 
            JobActivityIdentity jobActivityIdentity, 
            ProcessActivityIdentityCollection embeddedProcessList, 
            short restartType, 
            JobIdentity subJobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
                bool isActivity = true;

                using (var job = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobChannel = job.CreateChannel();
                    CoreActivity.JobActivityIdentity jobActId = new CoreActivity.JobActivityIdentity();
                    if (restartType == (short)DalsaTix.Core.Model.Enumerations.RestartType.RestartAfter)
                    {
                        isActivity = false;
                        jobActId = jobActivityIdentity.ConvertToJobActivityIdentityCoreModel();
                    }
                    else
                    {
                        isActivity = true;
                        jobActId = jobActivityIdentity.ConvertToCoreModel();
                    }

                    if (subJobIdentity != null)
                    {
                        jobActId.SubJobId = subJobIdentity.Id;
                    }

                    CoreActivity.ProcessActivityIdentityCollection embeddedProcVars = new CoreActivity.ProcessActivityIdentityCollection();

                    if (embeddedProcessList != null)
                    {
                        foreach (ProcessActivityIdentity procVar in embeddedProcessList)
                        {
                            embeddedProcVars.Add(procVar.ConvertToCoreModel());
                        }
                    }

                    if (string.IsNullOrEmpty(jobActivityIdentity.ActivityName))
                    {
                        if (isActivity && (jobActivityIdentity.NodeId <= 0) && (restartType == 0))
                        {
                            throw ExceptionHandler.CreateSystemException(ErrorCode.UndefinedUniquedActivtyIdException);
                        }

                        jobChannel.RestartJob(sessionId, jobActId, embeddedProcVars, restartType);
                    }
                    else
                    {
                        jobChannel.RestartJobUsingNodeName(sessionId, jobActId, embeddedProcVars, restartType);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Raise the event and process state machine transitions.
        /// </summary>
        /// <param name="sessionId">A valid <see cref="DalsaTix.Core.Model.GlobalSettings.SessionId"/>.</param>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="eventName">The name of the event.</param>
        /// <param name="eventSource">The source of the event that invoked this method.</param>
        /// <param name="updatedVariables">Updated Variable Collection</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1030:Conseder making an event",
            Justification = "This should be a mathed")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void RaiseEvent(string sessionId, JobIdentity jobIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobEvent", eventName);
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

                using (var jobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    CoreInterface.IJobService jobServiceChannel = jobService.CreateChannel();
                    if (string.IsNullOrEmpty(eventName) || string.IsNullOrEmpty(eventSource))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.JobRaiseEventFailedInvalidArgument);
                    }

                    Core.Jobs.JobEvent jobEvent = new Core.Jobs.JobEvent();
                    jobEvent.Event = eventName;
                    jobEvent.Source = eventSource;
                    jobEvent.JobIdentity = jobIdentity.ConvertToCoreModel();

                    if (updatedVariables != null && updatedVariables.Count > 0)
                    {
                        CoreVariable.VariableCollection variColl = new CoreVariable.VariableCollection();

                        variColl = updatedVariables.ConvertToVariableCoreModel();

                        jobServiceChannel.RaiseEventUpdateVariables(sessionId, jobEvent, variColl);
                    }
                    else
                    {
                        jobServiceChannel.RaiseEvent(sessionId, jobEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Raises the event using the system session.
        /// </summary>
        /// <param name="jobIdentity">The unique identifier of the job.</param>
        /// <param name="eventName">Kind of event Name</param>
        /// <param name="eventSource">Source of the event adapter</param>
        /// <param name="updatedVariables">Updated Variable Collection</param> 
        [SuppressMessage(
            "Microsoft.Design",
            "CA1030:Conseder making an event",
            Justification = "This should be a mathed")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void RaiseAnonymousEvent(JobIdentity jobIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables)
        {
            this.RaiseEvent(Core.GlobalSettings.SystemSessionId, jobIdentity, eventName, eventSource, updatedVariables);            
        }
        #endregion
    }
}
