/*
 * Serves job and sub-job reads and updates, each call first validating its session and then
 * handing the work to the job, case, process and server readers and writers. Methods that return
 * data localize it unless the session logged on through CSF or CMIS, and they resolve process id
 * and version first when localization needs them. Methods that write run their writer call inside
 * RetryHandler.ExecuteAction with the configured database retry count. Every method catches any
 * exception thrown inside its try block and rethrows the result of
 * ExceptionHandler.ProcessExceptionAsFault. GetSubJobXmlMapControlData builds a mapcontrolinfo XML
 * string for a sub job, can convert it to JSON, and can add sub-job properties and access flags.
 * The CODE_ANALYSIS symbol is defined so that the SuppressMessage attributes, which are
 * conditional on it, stay in the build.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Localization;

namespace DalsaTix.Core.Services
{
    using JobMilestone = DalsaTix.Core.Model.Jobs.JobMilestone;
    using Exception = System.Exception;
    /// <summary>
    /// The Agility Core Job Service is responsible for providing job related information.
    /// </summary>
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        #region Public Methods

        #region GetSubJobXmlMapControlData

        /// <summary>
        /// Gets the Sub job XML map control data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="dataFormat">JSON or XML</param>
        /// <param name="getSubJobProperties">true - Retrieve SubJob Properties, false - Don't retrieve sub job properties</param>
        /// <returns>
        /// Process viewer data.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public ProcessViewerData GetSubJobXmlMapControlData(string sessionId, JobIdentity jobIdentity, ProcessIdentity processIdentity, DataFormat dataFormat, bool getSubJobProperties)
        {
            // Both identity checks run before the try block, so a null argument is raised as is
            // and never goes through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The map data is built by plain string concatenation, starting from empty, and it
            // becomes the whole MapData value.
            string xmlMapData = string.Empty;
            // The result object is created before the try block so that the return after the catch
            // always has an instance to return.
            ProcessViewerData datamodel = new ProcessViewerData();
            try
            {
                // Validate3 returns the session data that gives the caller's resource and logon
                // protocol. It may also rewrite sessionId by ref, and that value is what later
                // goes to GetAccessPermission and AccessPermitted.
                var sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);
                var resourceIdentity = sessionData.ResourceIdentity;

                // This opens the root element, which is closed only after every fragment is
                // appended. The fragments come in this order: process map, ep count, subjobid,
                // then the sub-job map data with its optional isActive element.
                xmlMapData += "<mapcontrolinfo xmlns=\"x-schema:#mapcontrolschema\">";

                JobReader jobReader = new JobReader();
                JobFilter jobFilter = new JobFilter();

                // Get the RootJobId for the current subjob to apply the filter.
                JobSummary subJobSummary = jobReader.GetSubJobSummary(jobIdentity);
                // View access is checked against the root job id rather than the sub job, so the
                // filter is set to the root job before the check.
                jobFilter.Id = subJobSummary.RootJobId;
                // This checks the caller's view access on the root job before any map data is
                // read; anything it raises ends in the catch block below.
                jobReader.GetJobViewAccess(jobFilter, resourceIdentity);

                // Gets the sub job info.
                SubJobInfo subJobInfo = new SubJobInfo();
                if (!String.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    // The sub job is looked up by the root job id together with its own sub-job
                    // id.
                    subJobInfo = jobReader.GetSubJobInfo(subJobSummary.RootJobId, jobIdentity.SubJobId);
                }

                ProcessReader processReader = new ProcessReader();
                double processVersion = processIdentity.Version;
                string procMapData = string.Empty;
                XmlDocument xmldoc = new XmlDocument();

                // A version of 0 means no version was given, so the latest version with Modified
                // status is used instead.
                if (processVersion == 0)
                {
                    processVersion = processReader.GetLatestProcessVersion(processIdentity, ProcessStatusType.Modified, false).LatestVersion;
                }
                // The cached map control XML for the resolved version is read, with the sub job's
                // test/debug flag. The same string is reused below to build the sub-job map data
                // and the job variables.
                procMapData = processReader.RetrieveCachedMapControlXml(processIdentity.Id, String.Empty, processVersion, subJobSummary.TestDebugMode.IsTestDebugJob());
                xmlMapData += procMapData;

                // The XmlDocument only serves to create elements, so that InnerText values are
                // escaped when OuterXml is appended to the string.
                XmlElement epCountElem = xmldoc.CreateElement("ep");

                // An inactive sub job with no embedded processes is reported as -1 instead of 0.
                // For example, IsActive false with a count of 0 produces <ep>-1</ep>, while
                // IsActive true with a count of 0 still produces <ep>0</ep>.
                if (!subJobInfo.IsActive && subJobInfo.EmbeddedProcessCount == 0)
                {
                    subJobInfo.EmbeddedProcessCount = -1;
                }

                // The invariant culture keeps the number's text, including a leading minus sign,
                // the same on every server culture.
                epCountElem.InnerText = Convert.ToString(subJobInfo.EmbeddedProcessCount, CultureInfo.InvariantCulture);
                xmlMapData += epCountElem.OuterXml;
                XmlElement subjobIdElem = xmldoc.CreateElement("subjobid");
                subjobIdElem.InnerText = jobIdentity.SubJobId;
                string subJobData = subjobIdElem.OuterXml;
                xmlMapData += subJobData;

                // The sub-job map fragment is derived from the job identity and the process map
                // read above, and it is appended after the subjobid element.
                string subJobXmlMapData = jobReader.GetMapControlXMLForSubJob(jobIdentity, procMapData, String.Empty);

                // The isActive flag is added to the sub-job fragment only when a sub-job id was
                // given. It is written as bool.TrueString or bool.FalseString, that is "True" or
                // "False".
                if (!String.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    XmlElement isActiveElem = xmldoc.CreateElement("isActive");
                    isActiveElem.InnerText = subJobInfo.IsActive ? bool.TrueString : bool.FalseString;
                    subJobXmlMapData += isActiveElem.OuterXml;
                }

                xmlMapData += subJobXmlMapData;

                // The closing tag must come last, because the JSON conversion below works on the
                // complete document.
                xmlMapData += "</mapcontrolinfo>";

                if (dataFormat == DataFormat.Json)
                {
                    // The conversion replaces the XML string, so MapData holds either XML or JSON,
                    // never both.
                    xmlMapData = JsonConverter.ConvertToJson(xmlMapData);
                }

                datamodel.MapData = xmlMapData;
                // Both access flags start as true and are only recomputed inside the sub-job
                // properties branch. When properties are not fetched, the caller sees true for
                // both.
                datamodel.HasCustomizeAccess = true;
                datamodel.HasRestartAccess = true;

                // This history filter reads on the session's database connection for the caller's
                // resource, and it is used only when sub-job properties are fetched.
                JobHistoryFilter filter = new JobHistoryFilter();
                filter.Resource = resourceIdentity;
                filter.DatabaseConnectionType = DatabaseConnectionType.Session;

                // Test/debug jobs always get their properties, whatever the caller passed.
                if (subJobSummary.TestDebugMode.IsTestDebugJob())
                    getSubJobProperties = true;

                // Properties need both the flag and a sub-job id. If either is missing,
                // SubJobProperties is left as the new ProcessViewerData set it.
                if (getSubJobProperties && !String.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    // The sub-job id is passed as the Id of a new identity, so the reader looks up
                    // the sub job as if it were a job.
                    JobIdentity subJobIdentity = new JobIdentity { Id = jobIdentity.SubJobId };
                    datamodel.SubJobProperties = jobReader.GetSubJobProperties(subJobIdentity, filter, resourceIdentity);
                    // JobProperties is cleared so that only sub-job properties are returned.
                    datamodel.JobProperties = null;
                    ProcessService processService = new ProcessService();
                    // Customize access is denied only when the permission check on the sub job's
                    // process returns NoAccess; any other result counts as granted.
                    if (processService.GetAccessPermission(sessionId, datamodel.SubJobProperties.Process, resourceIdentity.Id, (int)AccessType.CustomizeAccess) == (int)PermissionType.NoAccess)
                        datamodel.HasCustomizeAccess = false;
                    else
                        datamodel.HasCustomizeAccess = true;
                    // Restart access is checked against the identity the caller passed, not
                    // against the sub-job identity built above.
                    datamodel.HasRestartAccess = AccessPermitted(sessionId, jobIdentity, AccessType.RestartAccess);

                    //Retrieve all Job Variables used in the Job
                    if (subJobSummary.TestDebugMode.IsTestDebugJob())
                    {
                        JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                        // For test/debug jobs, the variables used in the job are added onto the
                        // data model, using the same process map XML that was read earlier.
                        jobVariableProcessor.AddVariablesUsedInJob(jobIdentity, datamodel, procMapData);
                    }

                    if (sessionData.LogOnProtocol != LogOnProtocol.CSF && sessionData.LogOnProtocol != LogOnProtocol.CMIS)
                    {
                        // Localization is skipped for CSF and CMIS logons, so those callers get
                        // the stored property text unchanged.
                        LocalizationHelper.LocalizeSubJobProperties(datamodel.SubJobProperties);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure in the steps above, including the access checks, reaches the caller
                // as a processed fault. No partly built data model is returned.
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return datamodel;
        }

        #endregion GetSubJobXmlMapControlData

        #region GetJobCountsUsingFilterCriteria

        /// <summary>
        /// Gets the job counts using job filter criteria.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobCountFilter">The job count filter.</param>
        /// <returns>
        /// A collection with attributes each containing a count of jobs in each of the state
        /// </returns>
        public JobCountCollection GetJobCountsUsingFilterCriteria(string sessionId, JobCountFilter jobCountFilter)
        {
            // The collection stays null until the reader returns, and it is only returned when no
            // exception is thrown.
            JobCountCollection jobCounts = null;
            try
            {
                //Validate the session id before checking the resources
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                JobReader jobReader = new JobReader();
                // The filter is passed to the reader without any checks, so null or invalid
                // criteria are handled there.
                jobCounts = jobReader.GetJobCountsUsingSearchCriteria(jobCountFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return jobCounts;
        }

        #endregion GetJobCountsUsingFilterCriteria

        #region GetStateChangeHistory

        /// <summary>
        /// Gets the state change history.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>
        /// A collection of objects containing state change history for the associated processes
        /// </returns>
        public StateHistoryCollection GetStateChangeHistory(string sessionId, JobIdentity jobIdentity)
        {
            StateHistoryCollection stateHistoryCollection = null;
            try
            {
                // The session data is kept because its logon protocol decides below whether
                // localization runs.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);

                JobReader jobReader = new JobReader();
                stateHistoryCollection = jobReader.GetStateChangeHistory(jobIdentity);
                // The process id and version are read on every call, even when localization is
                // then skipped. Localization needs them to find the right process's texts.
                JobSummary jobSummary = jobReader.GetProcessIdVersionAndArchiveStatus(jobIdentity);

                // The null check on sessionData means a null return from Validate3 skips
                // localization instead of failing.
                if ((sessionData != null) && (sessionData.LogOnProtocol != LogOnProtocol.CMIS && sessionData.LogOnProtocol != LogOnProtocol.CSF))
                {
                    LocalizationHelper.LocalizeStateHistoryCollection(stateHistoryCollection, new ProcessIdentity { Id = jobSummary.ProcessId, Version = jobSummary.ProcessVersion });
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return stateHistoryCollection;
        }

        #endregion GetStateChangeHistory

        #region GetJobState

        /// <summary>
        /// Gets the Job State information.
        /// </summary>
        /// <param name="sessionId">Session identity</param>
        /// <param name="jobIdentity">Job identity</param>
        /// <returns>
        /// State of the Job specified by the Job Id.
        /// </returns>
        public string GetJobState(string sessionId, JobIdentity jobIdentity)
        {
            // Only the identity object is checked here. Its Id is not, and the reader receives the
            // Id alone, so any sub-job id is ignored.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            string jobState = string.Empty;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                JobReader jobReader = new JobReader();
                jobState = jobReader.GetJobState(jobIdentity.Id);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobState;
        }

        #endregion GetJobState

        #region UpgradeFinishedJobsExpectedCost

        /// <summary>
        /// Updates the finished jobs cost target column to new value from config.
        /// </summary>
        /// <param name="sessionId">The sessionId.</param>
        public void UpgradeFinishedJobsExpectedCost(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                ServerReader serverReader = new ServerReader();
                JobWriter jobWriter = new JobWriter();
                // Expected cost is recalculated once for each activity variable that the server
                // reader returns.
                ActivityVariableEntityCollection activityVariables = serverReader.GetProcessActivityVariables();

                foreach (ActivityVariable activityVariable in activityVariables)
                {
                    // Each update runs without the retry wrapper. A failure stops the loop, and
                    // the remaining variables are not processed in this call.
                    jobWriter.UpdateFinishedJobsExpectedCost(activityVariable);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion UpgradeFinishedJobsExpectedCost

        #region UpdateJobExpectedFinishTime

        /// <summary>
        /// Updates the job expected finish time.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="expectedFinishTime">The expected finish time.</param>
        /// <param name="resetException">if set to <c>true</c> [reset exception].</param>
        public void UpdateJobExpectedFinishTime(string sessionId, JobIdentity jobIdentity, DateTime expectedFinishTime, bool resetException)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // The delegate is run again on database failures, up to DatabaseRetryCount times.
                // The writer and the Job are built inside it, so each attempt starts from fresh
                // objects.
                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    // Only id, sub-job id, embedded process count and expected finish time are set
                    // on the Job; UpdateJobFinishTime gets these together with resetException.
                    Job job = new Job();

                    job.Id = jobIdentity.Id;
                    job.SubJobId = jobIdentity.SubJobId;
                    job.EmbeddedProcessCount = jobIdentity.EmbeddedProcessCount;
                    job.ExpFinishTime = expectedFinishTime;
                    jobWriter.UpdateJobFinishTime(job, resetException);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion UpdateJobExpectedFinishTime

        #region UpdateSpend

        /// <summary>
        /// Updates the spend.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="value">The value.</param>
        public void UpdateSpend(string sessionId, JobIdentity jobIdentity, double value)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // The spend value goes to the writer unchanged; no range check happens in this
                // method.
                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.UpdateSpend(jobIdentity, value);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion UpdateSpend

        #region UpdateSpendUsingRef

        /// <summary>
        /// Updates the spend with help of Reference.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="newSpendValue">The new spend value.</param>
        public void UpdateSpendUsingRef(string sessionId, CaseIdentity caseIdentity, double newSpendValue)
        {
            // The case identity and its reference are checked before the try block, so these
            // argument errors are not passed through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseIdentity.CaseReference);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                CaseReader caseReader = new CaseReader();
                DBFilter filter = new DBFilter();
                filter.DatabaseConnectionType = DatabaseConnectionType.Session;
                // The case reference is resolved to its job identity on the session's database
                // connection before the job type is checked.
                JobIdentity jobIdentity = caseReader.GetCaseJobId(caseIdentity, filter, false);

                JobReader jobReader = new JobReader();

                // Spend is only written when the resolved job is a case instance.
                if (jobReader.GetJobType(jobIdentity) == (int)JobType.CaseInstance)
                {
                    RetryHandler.ExecuteAction(delegate
                    {
                        JobWriter jobWriter = new JobWriter();
                        jobWriter.UpdateSpend(jobIdentity, newSpendValue);
                    }
                    , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
                }
                else
                {
                    // Any other job type produces an InvalidCaseRef user exception. The catch
                    // below still passes it through ProcessExceptionAsFault.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCaseRef, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion UpdateSpendUsingRef

        #region GetJobProperties

        /// <summary>
        /// Gets the job properties contract.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public JobProperties GetJobProperties(string sessionId, JobIdentity jobIdentity, JobHistoryFilter filter, DataFormat dataFormat)
        {
            JobProperties jobProperties = new JobProperties();
            try
            {
                // Validate4 is called with true and, unlike the other methods, takes no ACL or
                // permission arguments. Its session data supplies the resource and logon protocol.
                SessionData sessionData = SessionValidator.Validate4(ref sessionId, true);

                JobReader jobReader = new JobReader();
                // A missing filter is replaced by a default one, so callers may pass null.
                if (filter == null)
                {
                    filter = new JobHistoryFilter();
                }
                else if((filter.ActivityType != (int)ActivityType.None) && (!Enums.IsValidActivityType(filter.ActivityType)))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidActivityType, null);
                }

                // The reader gets the caller's resource from the session, with both of its
                // trailing options set to false.
                jobProperties = jobReader.GetJobProperties(jobIdentity, filter, sessionData.ResourceIdentity, false, false);

                // A result with no JobIdentity is treated as a job that does not exist and is
                // reported as JobNotFound.
                if(jobProperties.JobIdentity==null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobNotFound, null);
                }

                // Dynamic complex variable values are converted to arrays for the requested format
                // before localization runs.
                VariableConverter.ConvertDynamicComplexValueToRespectiveArray(jobProperties.Variables, dataFormat);

                if ((sessionData != null) && (sessionData.LogOnProtocol != LogOnProtocol.CMIS && sessionData.LogOnProtocol != LogOnProtocol.CSF))
                {
                    LocalizationHelper.LocalizeJobProperties(jobProperties);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobProperties;
        }

        #endregion GetJobProperties

        #region UpdateNote

        /// <summary>
        /// Updates the job note.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="jobNote"></param>
        public void UpdateNote(string sessionId, JobNote jobNote)
        {
            try
            {
                // These checks run inside the try block, so a null note, empty job id or text, or
                // null creation date reaches the caller as a processed fault.
                ArgumentValidator.ValidateForNotNull("jobNote", jobNote);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobNote.JobId);
                ArgumentValidator.ValidateForNotNull("CreationDate", jobNote.CreationDate);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobNoteText", jobNote.JobNoteText);

                // This method uses ValidateSession rather than Validate, with the same ACL and
                // permission arguments.
                SessionValidator.ValidateSession(ref sessionId, false, AclType.None, PermissionType.None);

                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    // The writer receives sessionId as it was left by validation, which may have
                    // been rewritten by ref.
                    jobWriter.UpdateNote(sessionId, jobNote);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion UpdateNote

        #region UpdateJobPriority

        /// <summary>
        /// Updates the job priority.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The Job Identity</param>
        /// <param name="jobPriority">The Job Priority</param>
        public void UpdateJobPriority(string sessionId, JobIdentity jobIdentity, short jobPriority)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                // Priority must lie between 1 and 100 inclusive. For example, 0 or 101 is rejected
                // with InvalidJobPriorityValue and 100 is accepted. This check runs before the
                // session is validated.
                if (jobPriority < 1 || jobPriority > 100)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobPriorityValue, null);
                }

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    // The priority update also receives the validated sessionId.
                    jobWriter.UpdateJobPriority(jobIdentity, jobPriority, sessionId);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion UpdateJobPriority

        #region AddRoleMember

        /// <summary>
        /// Adds the role member.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void AddRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            try
            {
                // All three identities and the job id are required before the session is checked
                // and anything is written.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.AddRoleMember(roleIdentity, jobIdentity, resourceIdentity);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion AddRoleMember

        #region DeleteRoleMember

        /// <summary>
        /// Deletes the role member.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void DeleteRoleMember(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            try
            {
                // No arguments are checked here; the identities go straight to the writer inside
                // the retry.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.DeleteRoleMember(roleIdentity, jobIdentity, resourceIdentity);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion DeleteRoleMember

        #region DeleteRoleMemberUsingRefRoleName

        /// <summary>
        /// Deletes the role member using ref role name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="caseIdentity">The case identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void DeleteRoleMemberUsingRefRoleName(string sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    // Resolving the case reference is left to the writer here, which also receives
                    // the session id. The by-reference variant below resolves the job first
                    // instead.
                    jobWriter.DeleteRoleMemberUsingRefRoleName(sessionId, caseIdentity, roleIdentity, resourceIdentity);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion DeleteRoleMemberUsingRefRoleName

        #region GetAssociatedJobs

        /// <summary>
        /// Gets the associated jobs.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns></returns>
        public JobSummaryCollection GetAssociatedJobs(string sessionId, JobIdentity jobIdentity)
        {
            JobSummaryCollection jobSummaryCollection = null;

            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            try
            {
                // Validate returns the session's resource identity, and the query is scoped to
                // that resource.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                JobReader jobReader = new JobReader();
                jobSummaryCollection = jobReader.GetJobsAssociatedWithCase(jobIdentity, resourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobSummaryCollection;
        }

        #endregion GetAssociatedJobs

        #region ModifyMilestoneActualDateUsingRef

        /// <summary>
        /// Modifies the milestone actual date using ref.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="caseReference">The case reference.</param>
        /// <param name="jobMilestone">The job milestone.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void ModifyMilestoneActualDateUsingRef(string sessionId, CaseIdentity caseReference, JobMilestone jobMilestone, ResourceIdentity resourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("caseReference", caseReference);
                ArgumentValidator.ValidateForNotNull("milestone", jobMilestone);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseReference.CaseReference);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("milestoneName", jobMilestone.Name);
                // The checks require the case reference, the milestone, the milestone name and the
                // actual date before any lookup.
                ArgumentValidator.ValidateForNotNull("ActualDate", jobMilestone.ActualDate);

                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                CaseReader caseReader = new CaseReader();
                DBFilter filter = new DBFilter();
                filter.DatabaseConnectionType = DatabaseConnectionType.Session;
                // The case reference is resolved to its job on the session's database connection.
                JobIdentity jobIdentity = caseReader.GetCaseJobId(caseReference, filter, false);
                // The resolved job id is written into the caller's milestone object, which is then
                // passed to the writer.
                jobMilestone.JobId = jobIdentity.Id;

                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    // The writer receives the milestone, the given resource and a true flag,
                    // inside the database retry.
                    jobWriter.ModifyMilestoneActualDate(jobMilestone, resourceIdentity, true);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion ModifyMilestoneActualDateUsingRef

        #region DeleteRoleMemberUsingRef

        /// <summary>
        /// Deletes the role member using reference.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="caseReference">The case reference.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void DeleteRoleMemberUsingRef(string sessionId, CaseIdentity caseReference, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                CaseReader caseReader = new CaseReader();
                DBFilter filter = new DBFilter();
                filter.DatabaseConnectionType = DatabaseConnectionType.Session;
                // Once the case reference is resolved to a job identity, deletion uses the same
                // writer call as DeleteRoleMember.
                JobIdentity jobIdentity = caseReader.GetCaseJobId(caseReference, filter, false);

                RetryHandler.ExecuteAction(delegate
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.DeleteRoleMember(roleIdentity, jobIdentity, resourceIdentity);
                }
                , RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion DeleteRoleMemberUsingRef

        #region GetMilestones

        /// <summary>
        /// Gets the milestones.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns></returns>
        public JobMilestoneCollection GetMilestones(string sessionId, JobIdentity jobIdentity)
        {
            // This empty collection is replaced by the reader's result when the read succeeds.
            JobMilestoneCollection jobMilestoneCollection = new JobMilestoneCollection();
            try
            {
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.None);

                JobReader jobReader = new JobReader();
                jobMilestoneCollection = jobReader.GetMilestones(jobIdentity);
                // The process id and version are read so that milestone names can be localized
                // against the job's own process version.
                JobSummary jobSummary = jobReader.GetProcessIdVersionAndArchiveStatus(jobIdentity);

                // As in the other reads, localization runs only when session data exists and the
                // logon is neither CMIS nor CSF.
                if ((sessionData != null) && (sessionData.LogOnProtocol != LogOnProtocol.CMIS && sessionData.LogOnProtocol != LogOnProtocol.CSF))
                {
                    LocalizationHelper.LocalizeMilestones(jobMilestoneCollection, new ProcessIdentity { Id = jobSummary.ProcessId, Version = jobSummary.ProcessVersion });
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobMilestoneCollection;
        }

        #endregion GetMilestones

        #region GetJobsAssociatedWithCase

        /// <summary>
        /// Gets the jobs associated with case.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="callerResId">The caller res id.</param>
        /// <returns></returns>
        public JobSummaryCollection GetJobsAssociatedWithCase(string sessionId, JobIdentity jobIdentity, ResourceIdentity callerResId)
        {
            JobSummaryCollection jobSummaryCollection = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                // The callerResId and its Id are checked for presence here. The query below uses
                // the resource identity returned by session validation instead.
                ArgumentValidator.ValidateForNotNull("callerResId", callerResId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", callerResId.Id);

                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                JobReader jobReader = new JobReader();
                // This makes the same reader call as GetAssociatedJobs, scoped to the session's
                // resource.
                jobSummaryCollection = jobReader.GetJobsAssociatedWithCase(jobIdentity, resourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return jobSummaryCollection;
        }

        #endregion GetJobsAssociatedWithCase

        #endregion Public Methods
    }
}
