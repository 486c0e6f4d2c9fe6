/*
 * Creates jobs for a process, either on their own or inside an existing case, through a family of
 * public entry points that differ in how the process and the case are identified and in where the
 * caller's resource comes from. Overloads that take a session id check it with
 * SessionValidator.Validate2 for the startJob ACL and use the resource it returns; the other
 * overloads use the ResourceIdentity the caller passes in, as given. Each entry point validates
 * its identifying arguments and resolves a name or case reference to an id where needed. It then
 * packs everything into a CreateJobInput and hands that to InternalCreateJob, passing true only in
 * the case methods. Exceptions thrown inside each try block, including the version check, are
 * rethrown through ExceptionHandler.ProcessExceptionAsFault. The ArgumentValidator calls run
 * before the try, so their exceptions do not pass through that conversion.
 */
using System;
using System.ServiceModel.Activation;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Simple method happens to be highly coupled.")]
    public partial class JobService : DefaultServiceBehavior,  IJobService
    {
        #region Job Creation
        /// <summary>
        /// Creates a job outside any case for a process given by name and version, after checking
        /// the session. The name is resolved by the process reader before the input is built. The
        /// job evaluation type is forwarded to the five-argument CreateJobInput constructor, which
        /// the non-session overload does not use.
        /// </summary>
        public JobIdentity CreateNewJobUsingMapNameAndVersion(string sessionId,
            ProcessIdentity processIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat, JobEvaluationType
            jobEvaluationType)
        {
            // These checks sit before the try block, so a null identity or an empty name is not
            // converted by ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", processIdentity.Name);

            JobIdentity jobIdentity = null;
            try
            {
                // Validate2 is asked for the startJob ACL with create permission and returns the
                // resource the job is created for. Because it runs first, the version check and
                // process lookup only run once it has returned.
                var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);

                // A version of exactly 0.0, the default for double, counts as missing. For
                // example, a caller that never set Version reaches this throw, while 1.0 or 2.5
                // passes. The user exception is raised inside the try, so it is also converted by
                // ProcessExceptionAsFault.
                if (processIdentity.Version == default(double))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VersionNumberImproper, null);
                }
                var processReader = new ProcessReader();
                //to populate processid.
                processReader.GetProcessIdFromProcessNameAndVersion(processIdentity);

                // CreateJobInput is built from the same processIdentity instance that was just
                // passed to the lookup, so the Id it carries is whatever that object holds once
                // the lookup has run.
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity, jobEvaluationType);
                // false marks a job created outside any case; every method in the case region
                // below passes true instead.
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                // Every exception from the try block is converted and rethrown, so on failure the
                // method never reaches the return with a null jobIdentity.
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Follows the same steps as the session overload above, but uses the caller-supplied
        /// resourceIdentity with no session check. It also builds the input with the four-argument
        /// constructor, so no job evaluation type is supplied.
        /// </summary>
        public JobIdentity CreateNewJobUsingMapNameAndVersion(ProcessIdentity processIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat,ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", processIdentity.Name);

            JobIdentity jobIdentity = null;
            try
            {
                // Version 0.0 is rejected here as in the session overload; with no session step,
                // this is the first thing inside the try.
                if (processIdentity.Version == default(double))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VersionNumberImproper, null);
                }
                var processReader = new ProcessReader();
                //to populate processid.
                processReader.GetProcessIdFromProcessNameAndVersion(processIdentity);

                // The resource passed to CreateJobInput is the caller's own argument, not a value
                // derived from a session.
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Creates a job outside any case from a process id and version, after checking the
        /// session. No name lookup is done, so the Id the caller supplied is passed to
        /// CreateJobInput as it stands.
        /// </summary>
        public JobIdentity CreateNewJobUsingVersion(string sessionId,
                            ProcessIdentity processIdentity,
                            ProcessInitialization processInitialization,
                            DataFormat dataFormat,
                            JobEvaluationType jobEvaluationType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Id rather than Name is required here because nothing later resolves a name into an
            // id.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            JobIdentity jobIdentity = null;
            try
            {
                // The session is checked before the version, so an invalid session and a zero
                // version are reported in that order.
                var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);

                if (processIdentity.Version == default(double))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VersionNumberImproper, null);
                }
                // The job evaluation type reaches the input only through this five-argument
                // constructor.
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity, jobEvaluationType);
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Same as the session overload of CreateNewJobUsingVersion except that the resource comes
        /// from the caller and no evaluation type is passed.
        /// </summary>
        public JobIdentity CreateNewJobUsingVersion(ProcessIdentity processIdentity,
                                            ProcessInitialization processInitialization,
                                            DataFormat dataFormat,
                                            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            JobIdentity jobIdentity = null;
            try
            {
                // A zero version still stops job creation even though no session was checked.
                if (processIdentity.Version == default(double))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VersionNumberImproper, null);
                }
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// The body matches the session overload of CreateNewJobUsingVersion except that there is
        /// no job evaluation type parameter, so the four-argument CreateJobInput constructor is
        /// used. Only processIdentity and its Id are validated; processInitialization goes to
        /// CreateJobInput as given.
        /// </summary>
        public JobIdentity CreateNewJobUsingStartDateUsingVersion(string sessionId,
                                    ProcessIdentity processIdentity,
                                    ProcessInitialization processInitialization,
                                    DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            JobIdentity jobIdentity = null;
            try
            {
                // The session check is the first step in the try, so the version test below only
                // runs for a session that passed.
                var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);

                if (processIdentity.Version == default(double))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VersionNumberImproper, null);
                }
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Uses the caller's resourceIdentity as given and otherwise mirrors the session overload
        /// above: Id validation, the 0.0 version test, then InternalCreateJob with false.
        /// </summary>
        public JobIdentity CreateNewJobUsingStartDateUsingVersion(ProcessIdentity processIdentity,
                                                            ProcessInitialization processInitialization,
                                                            DataFormat dataFormat,
                                                            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            JobIdentity jobIdentity = null;
            try
            {
                if (processIdentity.Version == default(double))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VersionNumberImproper, null);
                }
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Unlike the methods above, this one requires a non-null ProcessInitialization but does no
        /// version check, so a Version of 0.0 is forwarded to CreateJobInput unchanged.
        /// </summary>
        public JobIdentity CreateNewJobUsingStartDate(string sessionId,
                                    ProcessIdentity processIdentity,
                                    ProcessInitialization processInitialization,
                                    DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The processInitialization check here is the only one in the job creation region; the
            // other overloads pass that argument through without validating it.
            ArgumentValidator.ValidateForNotNull("processInitialization", processInitialization);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            JobIdentity jobIdentity = null;
            try
            {
                var resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);

                // Only the session check sits between validation and job creation here; there is
                // no version test and no process lookup.
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Same as the session overload above, with the caller's resourceIdentity in place of a
        /// validated session; the steps are argument checks, then the input, then
        /// InternalCreateJob.
        /// </summary>
        public JobIdentity CreateNewJobUsingStartDate(ProcessIdentity processIdentity,
                                            ProcessInitialization processInitialization,
                                            DataFormat dataFormat,
                                            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processInitialization", processInitialization);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            JobIdentity jobIdentity = null;
            try
            {
                var createJobInput = new CreateJobInput(processIdentity, processInitialization, dataFormat, resourceIdentity);
                jobIdentity = InternalCreateJob(createJobInput, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        #endregion

        #region Create Job in case

        /// <summary>
        /// Creates a job inside an existing case given by CaseId, after checking the session. The
        /// case is read with a filter set to the live database. The job input then carries the
        /// caller's CaseId with CaseReference cleared, and InternalCreateJob is called with true.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public JobIdentity CreateJobInCase(string sessionId,
            ProcessIdentity caseProcessIdentity,
            CaseIdentity caseJobIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", caseProcessIdentity.Id);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseJobId", caseJobIdentity.CaseId);

            JobIdentity jobIdentity = null;
            ResourceIdentity resourceIdentity = null;
            try
            {
                resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);
                // AutomaticallyPopulate is switched off on both objects before the case reader is
                // given caseJobIdentity below.
                caseProcessIdentity.AutomaticallyPopulate = false;
                caseJobIdentity.AutomaticallyPopulate = false;
                var jobReader = new CaseReader();
                var dbFilter = new DBFilter();
                // Every case method in this region builds its filter the same way, with UseLiveDB
                // set to true before the reader call.
                dbFilter.UseLiveDB = true;
                var jobId = new JobIdentity();
                jobId.Id = caseJobIdentity.CaseId;
                // The return value is not kept, but any exception from this read stops job
                // creation and becomes a fault. CreateJobInput below takes CaseId straight from
                // caseJobIdentity, which was checked non-empty above.
                jobReader.GetCaseReference(caseJobIdentity, dbFilter);

                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                // Only the id links the job to its case: CaseId is copied onto the input and
                // CaseReference is then set to null, whatever the constructor left there.
                createJobInput.CaseId = caseJobIdentity.CaseId;
                createJobInput.CaseReference = null;
                // true selects the in-case handling in InternalCreateJob, as in every method of
                // this region.
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Same case flow as the session overload above, but the resource comes from the caller.
        /// AutomaticallyPopulate is not changed on either argument here.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "Required now")]
        public JobIdentity CreateJobInCase(ProcessIdentity caseProcessIdentity,
            CaseIdentity caseJobIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat,
            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", caseProcessIdentity.Id);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseJobId", caseJobIdentity.CaseId);

            JobIdentity jobIdentity = null;
            try
            {
                var jobReader = new CaseReader();
                var dbFilter = new DBFilter();
                dbFilter.UseLiveDB = true;
                var jobId = new JobIdentity();
                jobId.Id = caseJobIdentity.CaseId;
                // The case read runs before the input is built, so a failing read means
                // InternalCreateJob is never called.
                jobReader.GetCaseReference(caseJobIdentity, dbFilter);

                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseId = caseJobIdentity.CaseId;
                createJobInput.CaseReference = null;
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Like CreateJobInCase, but the process is given by name. After the case read, its id is
        /// looked up and written into caseProcessIdentity.Id, replacing any Id the caller set.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public JobIdentity CreateJobInCaseUsingMapName(string sessionId,
            ProcessIdentity caseProcessIdentity,
            CaseIdentity caseJobIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            // Name rather than Id is required because the Id is filled in later by the process
            // reader.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", caseProcessIdentity.Name);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseJobId", caseJobIdentity.CaseId);

            JobIdentity jobIdentity = null;
            ResourceIdentity resourceIdentity = null;
            try
            {
                resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);
                //Get Jobreader... Validate..if job exists from job identity....Then get Process ID from Process Name and Pass finvally to
                //CreateJobInput call InteranlCreateJob
                caseProcessIdentity.AutomaticallyPopulate = false;
                caseJobIdentity.AutomaticallyPopulate = false;
                var jobReader = new CaseReader();
                var dbFilter = new DBFilter();
                dbFilter.UseLiveDB = true;
                var jobId = new JobIdentity();
                jobId.Id = caseJobIdentity.CaseId;

                jobReader.GetCaseReference(caseJobIdentity, dbFilter);//We want to populate the caseIdentity
                var processReader = new ProcessReader();
                // This lookup uses the name alone, not the version as in the standalone map-name
                // methods. Its result is assigned to Id directly instead of relying on the reader
                // to fill the object in.
                caseProcessIdentity.Id = processReader.GetProcessIdFromProcessName(caseProcessIdentity.Name);
                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseId = caseJobIdentity.CaseId;
                createJobInput.CaseReference = null;
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Session-free form of CreateJobInCaseUsingMapName: case read first, then name-to-id
        /// lookup, then the in-case InternalCreateJob call, using the caller's resourceIdentity.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "Required now")]
        public JobIdentity CreateJobInCaseUsingMapName(ProcessIdentity caseProcessIdentity,
            CaseIdentity caseJobIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat,
            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", caseProcessIdentity.Name);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseJobId", caseJobIdentity.CaseId);

            JobIdentity jobIdentity = null;
            try
            {
                var jobReader = new CaseReader();
                var dbFilter = new DBFilter();
                dbFilter.UseLiveDB = true;
                var jobId = new JobIdentity();
                jobId.Id = caseJobIdentity.CaseId;
                jobReader.GetCaseReference(caseJobIdentity, dbFilter);
                var processReader = new ProcessReader();
                // The Id is assigned before CreateJobInput is constructed, so the input is built
                // with the resolved process id.
                caseProcessIdentity.Id = processReader.GetProcessIdFromProcessName(caseProcessIdentity.Name);
                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseId = caseJobIdentity.CaseId;
                createJobInput.CaseReference = null;
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Creates a job in a case given by its CaseReference instead of its CaseId. GetCaseJobId
        /// resolves the reference, and the Id it returns is written back into
        /// caseJobIdentity.CaseId before being copied onto the input.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public JobIdentity CreateJobInCaseUsingRef(string sessionId,
            ProcessIdentity caseProcessIdentity,
            CaseIdentity caseJobIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", caseProcessIdentity.Id);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            // The reference is required here instead of CaseId, because CaseId is produced by the
            // lookup below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseJobIdentity.CaseReference);
            JobIdentity jobIdentity = null;
            ResourceIdentity resourceIdentity = null;
            try
            {
                resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);
                var jobReader = new CaseReader();
                var dbFilter = new DBFilter();
                dbFilter.UseLiveDB = true;
                var caseIdentity = jobReader.GetCaseJobId(caseJobIdentity, dbFilter);//We want to populate the caseIdentity
                // If the reader returned null, reading Id would throw a NullReferenceException
                // inside the try, which ProcessExceptionAsFault then converts.
                caseJobIdentity.CaseId = caseIdentity.Id;
                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseId = caseJobIdentity.CaseId;
                // CaseReference is cleared on the input even though the case was found by
                // reference, so only the resolved CaseId goes on to InternalCreateJob.
                createJobInput.CaseReference = null;
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Session-free form of CreateJobInCaseUsingRef: the reference is resolved to a CaseId,
        /// which is copied onto caseJobIdentity and the input, with the caller's resourceIdentity.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "Required now")]
        public JobIdentity CreateJobInCaseUsingRef(ProcessIdentity caseProcessIdentity,
            CaseIdentity caseJobIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat,
            ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", caseProcessIdentity.Id);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseJobIdentity.CaseReference);
            JobIdentity jobIdentity = null;
            try
            {
                var jobReader = new CaseReader();
                var dbFilter = new DBFilter();
                dbFilter.UseLiveDB = true;
                // AutomaticallyPopulate is cleared after the filter is set up but still before the
                // case lookup that receives caseJobIdentity.
                caseProcessIdentity.AutomaticallyPopulate = false;
                caseJobIdentity.AutomaticallyPopulate = false;
                var caseIdentity = jobReader.GetCaseJobId(caseJobIdentity, dbFilter);//We want to populate the caseIdentity
                // Overwrites any CaseId the caller had set with the id found for the reference.
                caseJobIdentity.CaseId = caseIdentity.Id;
                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseId = caseJobIdentity.CaseId;
                createJobInput.CaseReference = null;
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        /// <summary>
        /// Combines both kinds of resolution: the case reference becomes a CaseId, then the process
        /// name becomes a process id. Both must succeed before InternalCreateJob is called.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public JobIdentity CreateJobInCaseUsingRefMapName(string sessionId,
            ProcessIdentity caseProcessIdentity,
            CaseIdentity caseJobIdentity,
            ProcessInitialization processInitialization,
            DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", caseProcessIdentity.Name);
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            // Both the process name and the case reference are required here, because both ids are
            // derived later in the try.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseJobIdentity.CaseReference);

            JobIdentity jobIdentity = null;
            ResourceIdentity resourceIdentity = null;
            try
            {
                resourceIdentity = SessionValidator.Validate2(new SessionSummary(sessionId), AclType.startJob, PermissionType.create);
                caseProcessIdentity.AutomaticallyPopulate = false;
                caseJobIdentity.AutomaticallyPopulate = false;
                var jobReader = new CaseReader();
                var dbFilter = new DBFilter();
                dbFilter.UseLiveDB = true;
                var caseIdentity = jobReader.GetCaseJobId(caseJobIdentity, dbFilter);//We want to populate the caseIdentity
                // The case is resolved before the process name, so a bad reference fails before
                // any process lookup runs.
                caseJobIdentity.CaseId = caseIdentity.Id;
                var processReader = new ProcessReader();
                // As in the other map-name case methods, only the name is used and the caller's Id
                // is replaced.
                caseProcessIdentity.Id = processReader.GetProcessIdFromProcessName(caseProcessIdentity.Name);
                var createJobInput = new CreateJobInput(caseProcessIdentity, processInitialization, dataFormat, resourceIdentity);
                createJobInput.CaseId = caseJobIdentity.CaseId;
                createJobInput.CaseReference = null;
                // The job input carries the resolved CaseId, and true is passed as the in-case
                // flag for this call.
                jobIdentity = InternalCreateJob(createJobInput, true);
            }
            catch (Exception exception)
            {
                // Failures from either lookup, or from job creation, are all rethrown here as
                // processed faults.
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobIdentity;
        }

        #endregion
    }
}
