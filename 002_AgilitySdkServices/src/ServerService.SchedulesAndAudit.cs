#pragma warning disable 1591

namespace Agility.Sdk.Services
{
    using System;

    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.JobSchedulers;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Variables;

    using Audit = Agility.Sdk.Model.Audit;
    using BusinessCalendar = Agility.Sdk.Model.BusinessCalendars;
    using CategoryIdentity = Agility.Sdk.Model.Categories.CategoryIdentity;
    using ServerAdministration = Agility.Sdk.Model.Server;
    using SystemModel = System;

    public partial class ServerService : DefaultSdkServiceBehavior, IServerService
    {
        /// <summary>
        /// Creates a new job schedule. A job schedule is used to manage when and how a business process is executed.
        /// This operation will allow setting different properties of job schedule such as name of schedule service,
        /// if the schedule is enabled, what time category is to be set and what is the maximum retries allowed among others.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="jobSchedule">A job schedule with proper data; must have the associated business process identifier</param>
        /// <returns>Job schedule identity which holds jobScheduleId of the created job schedule. It can be used in GetJobSchedule and GetJobSchedules operations. </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public JobScheduleIdentity AddJobSchedule(string sessionId, JobSchedule jobSchedule)
        {
            // The return object is created up front and only populated on success. Any failure
            // path ends in a thrown fault, never a partially filled identity.
            JobScheduleIdentity jobScheduleIdentity = new JobScheduleIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobSchedule", jobSchedule);

                // A new channel factory is created for every call and disposed by the using block
                // when the call ends, so no channel is shared between requests.
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    // Conversion to the core model happens inside the try block, so conversion
                    // failures also become faults.
                    var jobScheduleModel = jobSchedule.ConvertToCoreModel();

                    var jobScheduleIdCreated = proxy.AddJobSchedule(sessionId, jobScheduleModel);

                    // The result is copied into the pre-built identity. If any earlier step
                    // throws, nothing is returned because the catch rethrows.
                    jobScheduleIdentity.ConvertFromCoreModel(jobScheduleIdCreated);
                }
            }
            catch (SystemModel.Exception ex)
            {
                // Every exception, including argument-validation failures, is converted into a
                // fault before leaving the service. This keeps raw .NET exceptions from crossing
                // the WCF boundary.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobScheduleIdentity;
        }

        /// <summary>
        /// Creates a new generic schedule.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="newSchedule">ScheduleSettings and settings for the schedule being created.</param>
        /// <returns>Identity of the newly created Schedule.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ScheduleIdentity AddSchedule(string sessionId, NewSchedule newSchedule)
        {
            ScheduleIdentity generalScheduleIdentity = new ScheduleIdentity();

            try
            {
                // Validation runs inside the try block, so a null NewSchedule is reported to the
                // caller as a fault like any other error.
                ArgumentValidator.ValidateForNotNull("NewSchedule", newSchedule);

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var scheduleModel = newSchedule.ConvertToCoreModel();

                    var general = proxy.AddSchedule(sessionId, scheduleModel);
                    // The core-side identity is copied into the public ScheduleIdentity type
                    // before the factory is disposed.
                    generalScheduleIdentity.ConvertFromCoreModel(general);
                }
            }
            catch (SystemModel.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return generalScheduleIdentity;
        }

        /// <summary>
        /// Gets all defined time categories.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <returns>A collection of time categories</returns>
        public BusinessCalendar::TimeCategoryCollection GetTimeCategories(string sessionId)
        {
            BusinessCalendar::TimeCategoryCollection timeCategories = new BusinessCalendar.TimeCategoryCollection();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    var timeCategoryCollection = proxy.GetTimeCategories(sessionId);

                    // The collection is created before the call, and its contents come from the
                    // core result.
                    timeCategories.ConvertFromCoreModel(timeCategoryCollection);
                }
            }
            catch (SystemModel.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return timeCategories;
        }

        /// <summary>
        /// Retrieves a list of machines that can play a special role in the processing of jobs.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <returns>A collection of machines</returns>
        public ServerAdministration::MachineCollection GetMachines(string sessionId)
        {
            ServerAdministration::MachineCollection machines = new ServerAdministration::MachineCollection();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    var machineCollection = proxy.GetMachines(sessionId);

                    machines.ConvertFromCoreModel(machineCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return machines;
        }

        /// <summary>
        /// Retrieves a collection of skill levels.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <returns>Skill level collection</returns>
        public ServerAdministration::SkillLevelCollection GetSkillLevels(string sessionId)
        {
            ServerAdministration::SkillLevelCollection skillLevels = new ServerAdministration::SkillLevelCollection();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var skillLeveCollection = proxy.GetSkillLevels(sessionId);

                    skillLevels.ConvertFromCoreModel(skillLeveCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return skillLevels;
        }

        /// <summary>
        /// Deletes a job schedule from the Job Scheduler, which means that the business process associated to this job schedule can't be scheduled anymore either,
        /// regarding as it is disabled.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="jobScheduleIdentity">Identity of JobSchedule to be deleted.</param>
        public void DeleteJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobScheduleIdentity", jobScheduleIdentity);

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var jobScheduleIdentityModel = jobScheduleIdentity.ConvertToCoreModel();

                    // The third argument is always false from this operation. Callers of the web
                    // service cannot choose it.
                    proxy.DeleteJobSchedule(sessionId, jobScheduleIdentityModel, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a general schedule from the Job Scheduler, which means that the business process (or deployable project) associated to this job schedule can't
        /// be scheduled anymore either, regarding as it is disabled.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="scheduleIdentity">Identity of schedule to be deleted.</param>
        public void DeleteSchedule(string sessionId, ScheduleIdentity scheduleIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("scheduleIdentity", scheduleIdentity);

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var scheduleIdentityModel = scheduleIdentity.ConvertToCoreModel();

                    proxy.DeleteSchedule(sessionId, scheduleIdentityModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Retrieves detailed information about a certain skill level.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="skillLevel">Skill level (use value from SkillLevel enum or 0-999)</param>
        /// <returns>Skill level</returns>
        public SkillLevel GetSkillLevel(string sessionId, short skillLevel)
        {
            SkillLevel skillLevelModel = new SkillLevel();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var skillLevelCore = proxy.GetSkillLevel(sessionId, skillLevel);

                    // The short is passed through unchanged, and any range handling is left to the
                    // core server.
                    skillLevelModel.ConvertFromCoreModel(skillLevelCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return skillLevelModel;
        }

        /// <summary>
        /// Deletes the previously failed non-system worker tasks by the given criteria. At least one work task type must be specified.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="nonSystemTasksFilter">Filter for failed worker tasks</param>
        public void DeleteFailedNonSystemWorkerTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter)
        {
            // A null filter or one with no worker task types is rejected before any channel is
            // opened. The check sits outside the try block, so this user exception reaches the
            // caller directly rather than being passed through ProcessExceptionAsFault.
            if (nonSystemTasksFilter == null ||
                nonSystemTasksFilter != null && nonSystemTasksFilter.WorkerTaskTypes.Count < 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ParametersNotSupplied, null);
            }

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    
                    var nonSystemTasksFilterModel = nonSystemTasksFilter.ConvertToCoreModel();

                    proxy.DeleteFailedNonSystemWorkerTasks(sessionId, nonSystemTasksFilterModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Retrieves previously failed non-system tasks.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <returns>Failed non-system tasks collection</returns>
        public FailedNonSystemTasksCollection GetFailedNonSystemTasks(string sessionId)
        {
            FailedNonSystemTasksCollection failedNonSystemTasksCollection = new FailedNonSystemTasksCollection();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    
                    DalsaTix.Core.Model.Server.FailedNonSystemTasksCollection failedNonSystemTasksCore = null;
                    failedNonSystemTasksCore = proxy.GetFailedNonSystemTasks(sessionId);

                    // Conversion runs only when the core server returns a non-null, non-empty
                    // collection. Otherwise the caller gets the empty collection created above,
                    // never null.
                    if (failedNonSystemTasksCore != null && failedNonSystemTasksCore.Count > 0)
                    {
                        failedNonSystemTasksCollection.ConvertFromCoreModel(failedNonSystemTasksCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return failedNonSystemTasksCollection;
        }

        /// <summary>
        /// Activates the previously failed non-system tasks by the given criteria. A minimum of one worker task type must be specified.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="nonSystemTasksFilter">Filter for failed worker tasks</param>
        public void ActivateFailedNonSystemTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter)
        {
            // This uses the same precondition as DeleteFailedNonSystemWorkerTasks. A null filter
            // or an empty WorkerTaskTypes set is thrown as ParametersNotSupplied before the try
            // block, so it is not wrapped as a fault.
            if (nonSystemTasksFilter == null ||
                nonSystemTasksFilter != null && nonSystemTasksFilter.WorkerTaskTypes.Count < 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ParametersNotSupplied, null);
            }

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var nonSystemTasksFilterModel = nonSystemTasksFilter.ConvertToCoreModel();

                    proxy.ActivateFailedNonSystemTasks(sessionId, nonSystemTasksFilterModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Retrieves all the note types in the system.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <returns>Note types collection</returns>
        public NoteTypeCollection GetNoteTypes(string sessionId)
        {
            NoteTypeCollection noteTypeCollection = new NoteTypeCollection();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    var noteTypesCore = proxy.GetAllNoteTypes(sessionId);

                    noteTypeCollection.ConvertFromCoreModel(noteTypesCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return noteTypeCollection;
        }

        /// <summary>
        /// Removes all the audit log entries, from all entry types, in the system database.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        public void RemoveAllAuditLogEntries(string sessionId)
        {
            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    // This takes no filter, so every audit log entry of every type is removed in a
                    // single call.
                    proxy.RemoveAllAuditLogEntries(sessionId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Removes all the completed jobs in the system.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        public void RemoveAllCompletedJobs(string sessionId)
        {
            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    // This takes no date range, so every completed job is removed.
                    proxy.RemoveAllCompletedJobs(sessionId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Removes the completed jobs in the given date range.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="dateFrom">Start date</param>
        /// <param name="dateTo">End date</param>
        public void RemoveCompletedJobs(string sessionId, DateTime dateFrom, DateTime dateTo)
        {
            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    // The dates are forwarded unchanged, and ordering or range checks are left to
                    // the core server.
                    proxy.RemoveCompletedJobs(sessionId, dateFrom, dateTo);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Removes the audit log entries, from the specified entry type, in the system database.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="auditType">Type of audit entry</param>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        public void RemoveAuditLogEntries(string sessionId, short auditType, DateTime fromDate, DateTime toDate)
        {
            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    // The public short is cast straight to the core AuditEntryType enum, so
                    // callers must use the core enum's numeric values.
                    proxy.RemoveAuditLogEntries(sessionId, (global::DalsaTix.Common.Audit.AuditEntryType)auditType, fromDate, toDate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Retrieves all the audit log entries in the system database.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="auditTypes">The collection of the different audit types</param>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <returns>Audit entry collection</returns>
        public Audit::AuditEntryCollection GetAuditEntries(
            string sessionId,
            Audit::AuditTypeCollection auditTypes,
            DateTime fromDate,
            DateTime toDate)
        {
            Audit::AuditEntryCollection auditEntryCollection = new Audit.AuditEntryCollection();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    // A null or empty auditTypes argument becomes an empty core collection rather
                    // than null, so the core call always receives a collection instance.
                    var auditTypesCoreModel = new DalsaTix.Core.Model.Audit.AuditTypeCollection();

                    if (auditTypes != null &&
                        auditTypes.Count > 0)
                    {
                        foreach (var auditType in auditTypes)
                        {
                            var coreModel = auditType.ConvertToCoreModel();
                            auditTypesCoreModel.Add(coreModel);
                        }
                    }

                    // The two trailing arguments are passed as fixed zeros here. The public
                    // operation exposes no way to set them.
                    var auditEntries = proxy.GetAuditEntries(sessionId, auditTypesCoreModel, fromDate, toDate, 0, 0);
                    auditEntryCollection.ConvertFromCoreModel(auditEntries);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return auditEntryCollection;
        }

        /// <summary>
        /// Retrieves the different types of audit entries that can be queried.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <returns>Audit type collection</returns>
        public Audit::AuditTypeCollection GetAuditEntryTypes(string sessionId)
        {
            Audit::AuditTypeCollection auditTypeCollection = new Audit.AuditTypeCollection();

            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var auditEntriesCollectionCore = proxy.GetAuditEntryTypes(sessionId);

                    auditTypeCollection.ConvertFromCoreModel(auditEntriesCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return auditTypeCollection;
        }

        /// <summary>
        /// Deletes the selected notes in the system database.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="noteIds">String array of note id's to delete</param>
        public void DeleteNotes(string sessionId, ServerAdministration::StringCollection noteIds)
        {
            try
            {
                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();
                    // The public StringCollection is passed to the core proxy as is, without a
                    // ConvertToCoreModel step.
                    proxy.DeleteNotes(sessionId, noteIds);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Modifies a job schedule.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="jobSchedule">Job schedule to be updated</param>
        public void UpdateJobSchedule(string sessionId, JobSchedule jobSchedule)
        {
            try
            {
                // This must run before the Identity check below, which dereferences jobSchedule.
                ArgumentValidator.ValidateForNotNull("jobScheduler", jobSchedule);

                // Process is mandatory only for business-process schedules. Other schedule types
                // may leave it null.
                if (jobSchedule.Identity.ScheduleType == (short)DalsaTix.Core.Model.Enumerations.ScheduleType.BusinessProcess)
                {
                    ArgumentValidator.ValidateForNotNull("Process", jobSchedule.Process);    
                }

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    // The whole public schedule is converted, and the core ModifySchedule
                    // operation receives the result.
                    var jobScheduleModel = jobSchedule.ConvertToCoreModel();

                    proxy.ModifySchedule(sessionId, jobScheduleModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates a schedule with any of its settings (exception when business process is deployment and settings hold the deployed Id).
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="updatedSchedule">JobSchedule that is being updated that contains updated scheduling information.</param>
        public void UpdateSchedule(string sessionId, UpdatedSchedule updatedSchedule)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("UpdatedSchedule", updatedSchedule);
                
                // Identity is read only after the null check on updatedSchedule. Business-process
                // schedules need a non-blank process id. Every other schedule type needs
                // deployment settings.
                if (updatedSchedule.Identity.ScheduleType == (short)DalsaTix.Core.Model.Enumerations.ScheduleType.BusinessProcess)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("ProcessId", updatedSchedule.BusinessProcessId);
                }
                else
                {
                    // ScheduleSettings must be checked first, because the next line dereferences
                    // it to reach DeploymentScheduleSettings.
                    ArgumentValidator.ValidateForNotNull("ScheduleSettings", updatedSchedule.ScheduleSettings);
                    ArgumentValidator.ValidateForNotNull("DeploymentScheduleSettings", updatedSchedule.ScheduleSettings.DeploymentScheduleSettings);
                }

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    // Conversion happens only after the type-specific checks above have passed.
                    var updatedScheduleModel = updatedSchedule.ConvertToCoreModel();

                    proxy.UpdateSchedule(sessionId, updatedScheduleModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Retrieves a list of job schedules available, depending on the parameters informed by the user.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="jobScheduleFilter">Data for filtering job schedules</param>
        /// <returns>JobScheduleCollection which has all collected job schedule data for the schedules searched.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Methed should return two primitive types")]
        public JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter)
        {
            JobScheduleSummaryCollection jobScheduleCollection = new JobScheduleSummaryCollection();

            try
            {
                // The filter is mandatory, since a null filter would fail during conversion
                // anyway. Checking it here reports the parameter by name.
                ArgumentValidator.ValidateForNotNull("jobScheduleFilter", jobScheduleFilter);

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var jobScheduleFilterModel = jobScheduleFilter.ConvertToCoreModel();

                    var jobScheduleCollectionCore = proxy.GetJobSchedules(sessionId, jobScheduleFilterModel);
                    jobScheduleCollection.ConvertFromCoreModel(jobScheduleCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobScheduleCollection;
        }

        /// <summary>
        /// Retrieves the detailed data for a a specific job schedule.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="jobScheduleIdentity">JobScheduleId of the job schedule to be retrieved. Not NULL ScheduleId mandatory</param>
        /// <returns>JobSchedule of the job schedule found for the provided ScheduleId. Will return null if non matching</returns>
        public JobSchedule GetJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity)
        {
            JobSchedule jobSchedule = new JobSchedule();

            try
            {
                // The identity is checked before its ScheduleId is read, so a null identity is
                // reported by name instead of failing on member access.
                ArgumentValidator.ValidateForNotNull("JobScheduleIdentity", jobScheduleIdentity);
                ArgumentValidator.ValidateForNotNull("JobScheduleIdentity.ScheduleId", jobScheduleIdentity.ScheduleId);

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var jobScheduleIdentityModel = jobScheduleIdentity.ConvertToCoreModel();

                    var jobScheduleCore = proxy.GetJobScheduleDetails(sessionId, jobScheduleIdentityModel);

                    // When the core server finds no schedule, this method returns null instead of
                    // an empty JobSchedule. That matches the documented "null if non matching"
                    // contract, so callers must check for null.
                    if (jobScheduleCore != null)
                    {
                        jobSchedule.ConvertFromCoreModel(jobScheduleCore);
                    }
                    else
                    {
                        // This replaces the pre-built empty instance so that a missing schedule
                        // and an empty one stay distinguishable.
                        jobSchedule = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobSchedule;
        }

        /// <summary>
        /// Retrieves the detailed schedule data for a specific schedule.
        /// </summary>
        /// <param name="sessionId">The proper session ID obtained by logging in. Is not a cookie!</param>
        /// <param name="scheduleIdentity">Identity of the schedule to be retrieved.</param>
        /// <param name="categoryIdentity">The category the schedule belongs to.</param>
        /// <returns>The schedule object for the provided Schedule Identity.</returns>
        public Schedule GetSchedule(string sessionId, ScheduleIdentity scheduleIdentity, CategoryIdentity categoryIdentity)
        {
            // Unlike the other getters, this one starts from null. A Schedule is built only when
            // the core server returns data, so a missing schedule reaches the caller as null.
            Schedule schedule = null;

            try
            {
                // Both identity objects are checked for null before their Id members are read. If
                // the order were swapped, a null argument would surface as a
                // NullReferenceException turned into a fault, not as a validation error.
                ArgumentValidator.ValidateForNotNull("ScheduleIdentity", scheduleIdentity);
                ArgumentValidator.ValidateForNotNull("CategoryIdentity", categoryIdentity);
                ArgumentValidator.ValidateForNotNull("ScheduleIdentity.Id", scheduleIdentity.Id);
                ArgumentValidator.ValidateForNotNull("CategoryId", categoryIdentity.Id);

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var scheduleIdentityModel = scheduleIdentity.ConvertToCoreModel();
                    var categoryIdentityModel = categoryIdentity.ConvertToCoreModel();

                    var scheduleCore = proxy.GetScheduleDetails(sessionId, scheduleIdentityModel, categoryIdentityModel);

                    if (scheduleCore != null)
                    {
                        schedule = new Schedule();
                        schedule.ConvertFromCoreModel(scheduleCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return schedule;
        }

        /// <summary>
        /// Updates a server variable.
        /// </summary>
        /// <param name="sessionId">Valid session id. Use Login operation to obtain valid session id</param>
        /// <param name="variableSummary">Variable summary</param>
        public void UpdateServerVariable(string sessionId, VariableSummary variableSummary)
        {
            try
            {
                // Checking for null first gives a named validation error instead of a failure
                // inside ConvertToCoreModel.
                ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);

                using (var scf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var proxy = scf.CreateChannel();

                    var variableSummaryCore = variableSummary.ConvertToCoreModel();

                    // The core server receives the converted summary, and no result is returned to
                    // the caller.
                    proxy.UpdateServerVariable(sessionId, variableSummaryCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}

#pragma warning restore 1591
