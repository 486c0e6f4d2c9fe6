/*
 * Read-only query methods of ProcessReader that pass lookups for processes, cases, jobs, skins,
 * roles and settings to repositories obtained from RepositoryFactory. Most methods follow one
 * shape: optional argument checks, a TransactionScope requested with
 * TransactionScopeOption.Suppress, one repository call, Complete, then return the repository's
 * result unchanged. The methods use no fields of the class, and each creates its own repository
 * inside the call, so they can be called in any order. GetJobViewerDataAsXml does more: it checks
 * job view access and joins cached and live map-control XML into one element. GetCasesForUser
 * filters a user's maps down to case maps in memory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Common;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Factories;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using System.Transactions;
using Trigger = DalsaTix.Core.Model.Triggers.Trigger;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Entities;
#pragma warning disable 612

namespace DalsaTix.Core.Processes
{
    public partial class ProcessReader
    {
        #region Public Methods

        /// <summary>
        /// Check whether given Variable is used by any other processes
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="processType"></param>
        /// <param name="variableIdentity">VariableIdentity</param>
        /// <returns>bool</returns>
        public bool IsVariableInUseAssocProcesses(ProcessIdentity processIdentity, ProcessType processType, VariableIdentity variableIdentity)
        {
            // The caller gets exactly the repository's answer; the starting false is replaced on
            // every normal return.
            bool bVariableUsed = false;
            // Suppress asks System.Transactions to run the enclosed call outside any ambient
            // transaction the caller holds, so this read neither joins nor rolls back with the
            // caller's work; most methods below repeat this shape.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // The repository decides from the process, its type and the variable together; no
                // checks run here, so null or unknown identities reach the repository as given.
                bVariableUsed = connection.IsVariableInUseAssocProcesses(processIdentity, processType, variableIdentity);
                // Complete runs only after the query returns; if the call throws, the using block
                // disposes the scope without it and the exception passes to the caller.
                transaction.Complete();
            }
            return (bVariableUsed);

        }

        /// <summary>
        /// Check whether MAP/CASE Template is exists
        /// </summary>
        /// <param name="processTemplate">ProcessTemplate</param>
        /// <returns>bool</returns>
        public bool IsProcessTemplateExists(ProcessTemplate processTemplate)
        {

            bool bResult = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // Whether the template exists is decided entirely by the repository from the
                // template object; no argument check runs first, so a null template is passed
                // straight through.
                bResult = connection.IsProcessTemplateExists(processTemplate);
                transaction.Complete();
            }
            return bResult;
        }

        /// <summary>
        /// Retrieves Solution Map Summary
        /// </summary>
        /// <param name="processId"></param>
        /// <returns>ProcessSummary</returns>
        public ProcessSummary GetSolutionProcessSummary(string processId)
        {
            ProcessSummary psSummary = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // The process id goes through as a plain string without validation, and a null
                // summary from the repository is returned to the caller as is.
                psSummary = connection.GetSolutionProcessSummary(processId);
                transaction.Complete();
            }
            return psSummary;
        }

        /// <summary>
        /// Check If Object contains duplicate name of same Process Type
        /// </summary>
        /// <param name="processData"></param>
        /// <param name="ignoreError"></param>
        /// <returns>true if it has duplicate entry</returns>	
        public bool ProcessDuplicateProcessNames(ProcessData processData, bool ignoreError)
        {
            bool success = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // Whatever the local's name suggests, the value returned is the repository's
                // answer, which the summary describes as true when a duplicate name exists;
                // ignoreError is passed on untouched.
                success = connection.ProcessDuplicateProcessNames(processData, ignoreError);
                transaction.Complete();
            }
            return success;
        }

        /// <summary>
        /// Method to check whether all the validation criteria have been met or not.
        /// True, if all the criteria have been met successfully,
        /// else - False
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool ValidateCaseDefinitionCanBeCopied(ProcessIdentity processIdentity)
        {
            bool valid = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // Every copy criterion is evaluated by the repository; false comes back whenever
                // it reports any criterion unmet.
                valid = connection.ValidateCaseDefinitionCanBeCopied(processIdentity);
                transaction.Complete();
            }
            return valid;
        }

        /// <summary>
        /// Gets the Maps a User has access to
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="accessType"></param>
        /// <param name="allVersions"></param>
        public ProcessDataCollection GetMapsForUser(string resourceId, AccessType accessType, bool allVersions)
        {
            ProcessDataCollection processDataCollection = new ProcessDataCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // resourceId, accessType and allVersions go through unvalidated, unlike
                // GetMapsForUserUsingCategory and GetMapsForUserBasedOnType, which reject a null
                // or empty resource id before opening a scope.
                processDataCollection = connection.GetMapsForUser(resourceId, accessType, allVersions);
                transaction.Complete();
            }
            return processDataCollection;
        }

        /// <summary>
        /// Retrieves the skin summary for all the skins in a process..
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>The skin summary for a process.</returns>
        public SkinSummary2Collection GetSkinsSummary(ProcessIdentity processIdentity)
        {
            SkinSummary2Collection skinsummary = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // Validation runs inside the scope but before the query; if
                // ValidateProcessIfNameSpecified throws, the repository is never asked and the
                // exception leaves through the using block without Complete.
                ValidationExecutor validationExecutor = new ValidationExecutor();
                validationExecutor.ValidateProcessIfNameSpecified(processIdentity);

                skinsummary = new SkinSummary2Collection();

                // The caller receives exactly the collection the repository returns for the
                // identity.
                skinsummary = connection.GetSkinsSummary(processIdentity);
                transaction.Complete();
            }
            return skinsummary;
        }

        /// <summary>
        /// Retrieves the system settings.
        /// </summary>
        /// <returns>SystemSettings</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public SystemSettings GetSystemSettings()
        {
            SystemSettings systemSettings = null;
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Settings come from the server repository rather than the process repository;
                // this is the only method here that uses it.
                IServerRepository connection =
                    RepositoryFactory.CreateServerRepository(
                    );
                systemSettings = connection.GetSystemSettings();
                transaction.Complete();
            }
            return systemSettings;
        }

        /// <summary>
        /// Get the XML image file of the map.
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="jobIdentity"></param>
        /// <param name="cachedMapControlXml"></param>
        /// <param name="isTestDebugMode"></param>
        /// <returns></returns>
        /// <Remarks>Job test/debug mode is returned back as output verified with auth object permissions</Remarks>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#",
            Justification = "required to get the debug mode and pass it to further jobproperties API")]
        [SuppressMessage("Microsoft.Design", @"CA1045:DoNotPassTypesByReference", MessageId = "2#",
            Justification = "required cached xml also")]
        public string GetJobViewerDataAsXml(string resourceId, JobIdentity jobIdentity, ref string cachedMapControlXml, ref bool isTestDebugMode)
        {
            // Both checks run before any scope or repository is created, so a null identity or an
            // empty job id fails without any repository call.
            ArgumentValidator.ValidateForNotNull(@"jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"jobId", jobIdentity.Id);

            string dataAsXml = string.Empty;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                // The job repository is asked first for the job's summary; its ParentProcessId,
                // SkinId, ParentProcessVersion, TestDebugMode and IsLive values drive every later
                // step.
                IJobRepository jobConnection = RepositoryFactory.CreateJobRepository();
                // Check access

                JobSummary jobSummary = jobConnection.GetJobInformation(jobIdentity.Id);

                // A missing job ends in the else branch with a user exception carrying
                // ErrorCode.UserProcedureFault, so an unknown job id never yields an empty string.
                if (jobSummary != null)
                {
                    // The ref flag is written before the access check, so if that check throws,
                    // the caller's variable already holds this job's test/debug value.
                    isTestDebugMode = jobSummary.TestDebugMode.IsTestDebugJob();
                    // The view-access check gets the job id, the resource id, the job's parent
                    // process and its debug flag, and runs before any map XML is read.
                    jobConnection.CheckJobViewAccessForResource(jobIdentity.Id, resourceId, jobSummary.ParentProcessId, isTestDebugMode);
                    IProcessRepository processConnection = RepositoryFactory.CreateProcessRepository();
                    // The incoming value of cachedMapControlXml is discarded here: the ref
                    // parameter is overwritten with cached XML for the job's parent process, skin
                    // and version, chosen with the same test/debug test used for isTestDebugMode.
                    cachedMapControlXml = processConnection.RetrieveCachedMapControlXml(jobSummary.ParentProcessId, jobSummary.SkinId, jobSummary.ParentProcessVersion, jobSummary.TestDebugMode.IsTestDebugJob());

                    // Live XML is built from the job and the cached XML just fetched, together
                    // with the job's IsLive flag; the two trailing arguments are fixed at false
                    // and an empty string for every caller.
                    string liveMapControlXml = jobConnection.GetMapControlXML(jobIdentity, cachedMapControlXml, jobSummary.IsLive, false, string.Empty);

                    // UpdateEmbeddedProcessName receives both parts and its result replaces the
                    // cached part, so the caller's ref string ends up holding the updated cached
                    // XML rather than the raw repository copy.
                    cachedMapControlXml = UpdateEmbeddedProcessName(cachedMapControlXml, liveMapControlXml);
                    // Cached XML is placed before live XML inside one mapcontrolinfo element: for
                    // cached "<a/>" and live "<b/>" the result is <mapcontrolinfo
                    // xmlns="x-schema:#mapcontrolschema"><a/><b/></mapcontrolinfo>. The parts are
                    // joined as raw strings, without parsing or escaping.
                    dataAsXml = @"<mapcontrolinfo xmlns=""x-schema:#mapcontrolschema"">" + cachedMapControlXml + liveMapControlXml + @"</mapcontrolinfo>";
                }
                else
                {
                    // Thrown inside the using block, so the scope is disposed without Complete and
                    // no XML is returned.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserProcedureFault, null);
                }
                transaction.Complete();
            }
            return dataAsXml;
        }

        /// <summary>
        /// Method to get the process viewer data in Xml form
        /// </summary>
        /// <param name="processIdentity">process identity object</param>
        /// <returns>xml data</returns>
        public string GetProcessViewerDataAsXml(ProcessIdentity processIdentity)
        {
            // The same fail-fast checks as in the job viewer, applied to the process identity and
            // its id before any repository is created.
            ArgumentValidator.ValidateForNotNull(@"processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"processId", processIdentity.Id);

            string dataAsXml = string.Empty;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // An empty skin id and a false test/debug flag ask for the plain cached map of the
                // given version; no live job XML is fetched for this view.
                string cachedMapControlXml = connection.RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, processIdentity.Version, false);
                // Produces the same wrapper element as GetJobViewerDataAsXml but with the cached
                // part only; for cached "<a/>" it yields <mapcontrolinfo
                // xmlns="x-schema:#mapcontrolschema"><a/></mapcontrolinfo>.
                dataAsXml = @"<mapcontrolinfo xmlns=""x-schema:#mapcontrolschema"">" + cachedMapControlXml + @"</mapcontrolinfo>";
            }
            return dataAsXml;
        }

        /// <summary>
        /// GetAssociatedProcesses Method
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>ProcessAssociationCollection</returns>
        public ProcessAssociationCollection GetAllAssociatedProcesses(ProcessIdentity processIdentity)
        {
            ProcessAssociationCollection processAssociationCollection =
                       new ProcessAssociationCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.
                    CreateProcessRepository();

                // Returns whatever association collection the repository builds for the identity;
                // no argument check runs first.
                processAssociationCollection = connection.GetAllAssociatedProcesses(
                    processIdentity);
                transaction.Complete();
            }
            return processAssociationCollection;
        }

        /// <summary>
        /// GetMapsForUserUsingCategory Method
        /// </summary>
        /// <param name="resourceId">resourceId</param>
        /// <param name="accessType">AccessType</param>
        /// <param name="allVersions">allVersions</param>
        /// <param name="categoryId">categoryId</param>
        /// <returns>ProcessDataCollection</returns>
        public ProcessDataCollection GetMapsForUserUsingCategory(string resourceId,
            AccessType accessType, bool allVersions, string categoryId)
        {
            ProcessDataCollection processDataCollection = new ProcessDataCollection();
            // Both ids must be non-null and non-empty; the checks run before the scope opens, so a
            // bad id never reaches the repository.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"categoryId", categoryId);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.
                    CreateProcessRepository();

                // accessType and allVersions pass through unchecked; only the two string ids were
                // validated above.
                processDataCollection = connection.GetMapsForUserUsingCategory
                                    (resourceId, accessType, allVersions,
                                    categoryId);
                transaction.Complete();
            }
            return processDataCollection;
        }

        /// <summary>
        /// Method to get the Process for the User based on processType
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="accessType">AccessType</param>
        /// <param name="processType"></param>
        /// <param name="allVersions">allVersions</param>
        /// <returns></returns>
        public ProcessDataCollection GetMapsForUserBasedOnType(string resourceId, AccessType accessType,
                                                               ProcessType processType, bool allVersions)
        {
            ProcessDataCollection processDataCollection = null;

            // Only the resource id is checked; accessType, processType and allVersions go to the
            // repository as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"resourceId", resourceId);

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.
                    CreateProcessRepository();

                processDataCollection = connection.GetMapsForUserBasedOnType(resourceId, accessType, processType,
                                                                   allVersions);
                transaction.Complete();

            }
            // A null returned by the repository reaches the caller unchanged, the same as the
            // initial value of the local.
            return processDataCollection;
        }

        /// <summary>
        /// Gets the collection of process details which are associated with the selected
        /// case definition
        /// </summary>
        /// <param name="caseIdentity">case identity</param>
        /// <returns>container having details of processes associated with the case</returns>
        public ProcessIdentityCollection GetProcessesAssociatedWithCaseDefinition(CaseIdentity caseIdentity)
        {
            ProcessIdentityCollection processIdentityCollection =
                       new ProcessIdentityCollection();
            // The identity is checked for null before its CaseId is read, so the second check
            // cannot trip over a null object; CaseId uses ValidateForNotNull, not the string empty
            // check used elsewhere.
            ArgumentValidator.ValidateForNotNull(@"caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull(@"caseId", caseIdentity.CaseId);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.
                    CreateProcessRepository();

                processIdentityCollection = connection.GetProcessesAssociatedWithCaseDefinition(
                    caseIdentity);
                transaction.Complete();
            }
            return processIdentityCollection;
        }

        /// <summary>
        /// Gets the process definition details which are associated with the
        /// latest case definition version
        /// </summary>
        /// <param name="caseIdentity">case identity</param>
        /// <returns>container having process definition details </returns>
        public ProcessIdentityCollection GetLatestProcessesAssociatedWithCaseDefinition(ProcessIdentity caseIdentity)
        {
            ProcessIdentityCollection processIdentityCollection = null;

            // Although named caseIdentity, the argument is a ProcessIdentity; it and its Id are
            // checked in that order before any repository call.
            ArgumentValidator.ValidateForNotNull(@"caseIdentity", caseIdentity);
            ArgumentValidator.ValidateForNotNull(@"CaseId", caseIdentity.Id);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.
                    CreateProcessRepository();

                processIdentityCollection = connection.GetLatestProcessesAssociatedWithCaseDefinition(
                    caseIdentity);
                transaction.Complete();
            }
            return processIdentityCollection;
        }

        /// <summary>
        /// GetProcessPerformanceDetails method.
        /// </summary>
        /// <param name="performanceDetails">PerformanceDetails</param>
        /// <param name="storedProcName">StoredProcName</param>
        /// <returns>PerformanceDetails</returns>
        public PerformanceDetails GetProcessPerformanceStats(PerformanceDetails performanceDetails, string storedProcName)
        {
            PerformanceDetails processPerformanceDetails = new PerformanceDetails();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

                // Neither performanceDetails nor storedProcName is inspected or validated here;
                // both reach the repository unchanged.
                processPerformanceDetails = connection.GetProcessPerformanceStats(
                    performanceDetails, storedProcName);
                transaction.Complete();
            }
            return processPerformanceDetails;
        }

        /// <summary>
        /// Retrieves Map Template Skin Variables
        /// </summary>
        /// <param name="skin">skin</param>
        /// <returns>SkinVariableCollection</returns>
        public SkinVariableCollection GetProcessTemplateSkinVariables(SkinIdentity skin)
        {
            SkinVariableCollection skinVariableCollection = new SkinVariableCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // Skin variables are read with DataFormat.Default; changing the format here
                // changes what every caller of this method receives.
                skinVariableCollection = connection.GetSkinVariables(skin, DataFormat.Default);
                transaction.Complete();
            }
            return skinVariableCollection;
        }

        /// <summary>
        /// ReadProcessSamplingData Method
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>ProcessSampling</returns>
        public ProcessSampling ReadProcessSamplingData(ProcessIdentity processIdentity)
        {
            ProcessSampling processSampling = new ProcessSampling();

            using (TransactionScope transaction =
                    TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.
                                    CreateProcessRepository();

                // The sampling data comes entirely from the repository for the given identity; no
                // argument check runs first.
                processSampling = connection.ReadProcessSamplingData(processIdentity);
                transaction.Complete();
            }
            return processSampling;
        }

        /// <summary>
        /// Reads the Process Checking Data.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        public ProcessChecking ReadProcessCheckingData(ProcessIdentity processIdentity, Model.Resources.ResourceIdentity resourceIdentity)
        {
            ProcessChecking processChecking = new ProcessChecking();
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // Both identities go to the repository unchecked; the qualified
                // Model.Resources.ResourceIdentity in the signature resolves to the same type used
                // unqualified in GetProcessHistory.
                processChecking = connection.ReadProcessCheckingData(processIdentity, resourceIdentity);
                transaction.Complete();
            }
            return processChecking;
        }

        /// <summary>
        /// Retrieves the process associated case ID and version.
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <returns>CaseIdentity</returns>
        public CaseIdentity GetAssociatedCaseIdAndVersionOfMap(ProcessIdentity processIdentity)
        {
            CaseIdentity caseIdentity = new CaseIdentity();
            using (TransactionScope transaction =
                    TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // Returns the case id and version linked to the map exactly as the repository
                // reports them.
                caseIdentity = connection.GetAssociatedCaseIdAndVersionOfMap(processIdentity);
                transaction.Complete();
            }
            return caseIdentity;
        }

        /// <summary>
        /// Method to Read all the events and jobs corresponding to a map
        /// </summary>
        /// Returns a collection of Jobs &amp; Events for the specified map.
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="associatedJobs">To determine whether Process History should be retrieved for all the associated jobs</param>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        public JobHistoryCollection GetProcessHistory(JobIdentity jobIdentity, bool associatedJobs, ResourceIdentity resourceIdentity)
        {
            // Each identity object is checked before its id, so every null check guards the id
            // check that follows it; all four run before any repository is created.
            ArgumentValidator.ValidateForNotNull(@"resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull(@"jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"JobId", jobIdentity.Id);

            JobHistoryCollection jobHistoryCollection = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IJobRepository connection = RepositoryFactory.CreateJobRepository();
                // A fresh history filter carries the caller's associated-jobs flag and, below,
                // asks for skin data to be returned.
                JobHistoryFilter jobHistoryFilter = new JobHistoryFilter();
                jobHistoryFilter.AssociatedJobs = associatedJobs;
                // The job filter narrows the search to this single job id; no other filter field
                // is set.
                JobFilter jobFilter = new JobFilter();
                jobFilter.Id = jobIdentity.Id;
                jobHistoryFilter.ReturnSkin = true;
                // The two trailing boolean arguments are fixed at true and false for every caller
                // of this method.
                jobHistoryCollection = connection.GetProcessHistory(jobHistoryFilter, jobFilter, resourceIdentity, true, false);
                transaction.Complete();
            }
            return jobHistoryCollection;
        }

        /// <summary>
        /// GetMinMapsForUserUsingCategory Method
        /// </summary>
        /// <param name="resourceIdentity">resourceIdentity</param>
        /// <param name="accessType">AccessType</param>
        /// <param name="processType">processType</param>
        /// <param name="status">status</param>
        /// <param name="categoryIdentity">categoryIdentity</param>
        /// <returns>ProcessIdentityCollection</returns>
        public ProcessIdentityCollection GetMinMapsForUserUsingCategory(ResourceIdentity resourceIdentity,
            AccessType accessType, ProcessType processType, ProcessStatusType status, CategoryIdentity categoryIdentity)
        {
            // Identity objects are checked before their ids, in the same order as in
            // GetProcessHistory, so a null argument fails before its Id is read.
            ArgumentValidator.ValidateForNotNull(@"resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"ResourceId", resourceIdentity.Id);

            ArgumentValidator.ValidateForNotNull(@"categoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(@"CategoryId", categoryIdentity.Id);


            ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(
                TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.
                    CreateProcessRepository();

                // The identity wrappers are reduced to their Id strings, which the checks above
                // guarantee to be non-empty; accessType, processType and status pass through as
                // given.
                processIdentityCollection = connection.GetMinMapsForUserUsingCategory
                                            (resourceIdentity.Id, accessType, processType, status,
                                            categoryIdentity.Id);
                transaction.Complete();
            }
            return processIdentityCollection;
        }

        /// <summary>
        /// Returns only the case maps among the maps a user can reach, filtered here in memory
        /// rather than by the repository. It opens no TransactionScope, so the repository call runs
        /// under whatever ambient transaction the caller has.
        /// </summary>
        public ProcessDataCollection GetCasesForUser(string resourceId, AccessType accessType, bool allVersions)
        {
            // InternalGetMapsForUser is called below with a fixed false and an empty string after
            // the caller's arguments; its result must not be null, because LINQ's Where throws
            // ArgumentNullException on a null source.
            IProcessRepository connection = RepositoryFactory.CreateProcessRepository();

            // get the goal map information
            ProcessDataCollection processDataCollection = connection.InternalGetMapsForUser(resourceId, accessType, allVersions, false, string.Empty);

            // filter out only the case maps
            var caseProcessDataCollection = new ProcessDataCollection();
            // Each item must have a non-null ProcessSummary, since the predicate reads its
            // ProcessType. Items keep their original order: maps typed CaseMap, a non-case type,
            // CaseMap give a two-item result, and a list with no case maps gives an empty
            // collection, not null.
            foreach (ProcessData case1 in processDataCollection.Where(case1 => case1.ProcessSummary.ProcessType == ProcessType.CaseMap))
            {
                caseProcessDataCollection.Add(case1);
            }

            return caseProcessDataCollection;
        }

        /// <summary>
        /// Gets the process roles.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="roleFilter">The role filter.</param>
        /// <returns></returns>
        public RoleCollection GetProcessRoles(ProcessIdentity processIdentity, RoleFilter roleFilter)
        {
            RoleCollection roleCollection = new RoleCollection();

            using (TransactionScope transaction =
                    TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // The role filter goes to the repository unchanged; any filtering happens there.
                roleCollection = connection.GetProcessRoles(processIdentity, roleFilter);
                transaction.Complete();
            }
            return roleCollection;
        }

        /// <summary>
        /// Gets the map milestone for expected finish time.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The milestone summary.</returns>
        public MilestoneSummary GetMapMilestoneForExpectedFinishTime(ProcessIdentity processIdentity)
        {
            MilestoneSummary milestoneSummary = new MilestoneSummary();

            using (TransactionScope transaction =
                    TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // The milestone summary comes back as the repository gives it, with no
                // post-processing here.
                milestoneSummary = connection.GetMapMilestoneForExpectedFinishTime(processIdentity);
                transaction.Complete();
            }
            return milestoneSummary;
        }

        /// <summary>
        /// Gets the map duration escalations.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The trigger collection.</returns>
        public TriggerCollection GetMapDurationEscalations(ProcessIdentity processIdentity)
        {
            TriggerCollection triggerCollection = new TriggerCollection();

            using (TransactionScope transaction =
                    TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // The escalation triggers are returned exactly as the repository collects them for
                // the process.
                triggerCollection = connection.GetMapDurationEscalations(processIdentity);
                transaction.Complete();
            }
            return triggerCollection;
        }

        /// <summary>
        /// Gets the Process Name and ID based on the given Job
        /// </summary>
        /// <param name="jobIdentity">Job</param>
        /// <param name="createCloseEvent">Whether Close event should be triggerd as part of Job processing</param>
        /// <param name="jobType">JobType</param>
        /// <returns>Process that is the Primary Map of a Job - "TRIGGER_CLOSE_EVENT"</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter",
            Justification = "Mathed should return two primitive types")]
        public ProcessData GetPrimaryProcessInformation(JobIdentity jobIdentity, out bool createCloseEvent, out short jobType)
        {
            ProcessData processData = new ProcessData();
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // The out parameters are set only by this repository call; there is no other path
                // through the method, so a throwing repository leaves without a result and without
                // Complete.
                processData = connection.GetPrimaryProcessInformation(jobIdentity, out createCloseEvent, out jobType);
                transaction.Complete();
            }
            return processData;
        }

        /// <summary>
        /// Looks up a node id by activity name within a process and returns it narrowed to short.
        /// </summary>
        public short GetNodeIdUsingActivityName(ProcessIdentity processIdentity, string nodeName)
        {
            short nodeId = -1;
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // checked narrows the repository's value to short and throws OverflowException
                // when it falls outside -32768 to 32767: a value of 12 returns 12, while 40000
                // throws and leaves the scope without Complete.
                nodeId = checked((short)connection.GetNodeIdUsingActivityName(processIdentity, nodeName));
                transaction.Complete();
            }
            return nodeId;
        }

        /// <summary>
        /// Gets the Case Start and Close Name
        /// </summary>
        /// <param name="caseDefinition"></param>
        /// <returns></returns>
        public CaseDetails GetCaseDetails(ProcessIdentity caseDefinition)
        {
            CaseDetails caseDetails = new CaseDetails();
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // The case details come entirely from the repository for the given case
                // definition.
                caseDetails = connection.GetCaseDetails(caseDefinition);
                transaction.Complete();
            }
            return caseDetails;
        }

        /// <summary>
        /// Pairs case completion data with a flag reported by the same repository call, returning
        /// both in one CaseCompletionInformation object.
        /// </summary>
        public CaseCompletionInformation GetCaseCompletionInformation(ProcessIdentity processIdentity)
        {
            CaseCompletion caseCompletion = null;
            bool resetWorkflowSinceLiteLogUpdate = false;
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // Both values come from one repository call, so the object built below always
                // pairs data from the same read.
                caseCompletion = connection.GetCaseCompletionInformation(processIdentity, out resetWorkflowSinceLiteLogUpdate);
                transaction.Complete();
            }
            // Built after the scope has been disposed, from the two locals the repository filled;
            // a null completion is passed into the constructor as is.
            return new CaseCompletionInformation(caseCompletion, resetWorkflowSinceLiteLogUpdate);
        }

        public ProcessIdentity GetJobCompletionInformation(ProcessIdentity processIdentity)
        {
            ProcessIdentity processId = null;
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // The repository's ProcessIdentity is returned unchanged, including null.
                processId = connection.GetJobCompletionInformation(processIdentity);
                transaction.Complete();
            }
            return processId;
        }

        /// <summary>
        /// Interface to Get Role Identity from UserState server to Main Server
        /// </summary>
        /// <param name="roleIdentity">Details about UserStateType</param>
        public void GetRoleIdentity(RoleIdentity roleIdentity)
        {
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // Nothing is returned; whatever the repository does with roleIdentity is the only
                // effect visible to the caller.
                connection.GetRoleIdentity(roleIdentity);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Interface to Get Skin information from UserState server to Main Server
        /// </summary>
        /// <param name="skinIdentity">Details about UserStateType</param>
        public void GetSkinIdentity(SkinIdentity skinIdentity)
        {
            using (TransactionScope transaction =
                TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository connection = RepositoryFactory.CreateProcessRepository();
                // As with GetRoleIdentity, the method returns nothing; any effect on skinIdentity
                // comes from the repository call alone.
                connection.GetSkinIdentity(skinIdentity);
                transaction.Complete();
            }
        }

        #endregion

    }
}
#pragma warning restore 612
