#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Agility.Common.Validation;

using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;

using DalsaTix.Core.Activities;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.ProcessTest;
using DalsaTix.Core.Server;
using DalsaTix.Core.ThreadPools;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;

#endregion

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// ServerService contains WCF methods exposed through the server WCF service. It also contains operationContract methods for all Process
    /// Item type web services served to runtime (thick) clients and server extensibility methods.
    /// OperationContract methods contained herein should all return fault contracts to callers, instead of swallowing or bubbling up
    /// exceptions. Exceptions should be caught using appropriate try-catch blocks and passed to the ExceptionHandler.HandleException method which contains
    /// the logic to create the appropriate fault exception to return to the caller. Methods should be grouped by the following function points:
    /// Server, WorkQueues, Work Types, Messaging, Variables, Generic Lookup Tables, Zip Import, Reflector
    /// </summary>
    public partial class ServerService : DefaultServiceBehavior, IServerService
    {
        #region WorkQueue Functions

        /// <summary>
        /// Updates the security metadata for variables.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="updatedVariables">List of variable values to update.</param>
        public void UpdateServerVariables(string sessionId, VariableValueCollection updatedVariables)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);

                SessionValidator.Validate(ref sessionId, false, AclType.Data, PermissionType.Write);

                var filter = new ServerVariablesFilter { IsSecure = true, RetrieveValue = false };
                updatedVariables.ForEach(x => filter.VariableIdentities.Add(new VariableIdentity { Id = x.VarId }));
                var securedVariables = new VariableReader().GetServerVariablesInfo(filter);

                foreach (var v in updatedVariables.Where(x => securedVariables.FirstOrDefault(y => y.Identity.Id == x.VarId) != null))
                {
                    v.Value = CryptoHelper.EncryptAsHexString(Convert.ToString(v.Value, CultureInfo.InvariantCulture), GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                }

                // Update the variables
                new ServerWriter().UpdateServerVariables(updatedVariables);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Updates the LastMonitorRuntime variable
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="dateTime">UTC date and time of the LastmonitorRuntime variable</param>
        public void UpdateLastMonitorRuntime(string sessionId, DateTime dateTime)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("DateTime", dateTime);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                RetryHandler.ExecuteAction(delegate
                {
                    new ServerWriter().UpdateLastMonitorRuntime(dateTime);
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Updates the WorkQueueDefinition in the database.
        /// </summary>
        /// <param name="sessionId">The session id of the user making the update.</param>
        /// <param name="workQueueDefinition">The workQueueDefinition to update.</param>
        /// <returns>Value indicating if workQueueDefinition has been successfully updated.</returns>
        public bool UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition)
        {
            bool updated = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                updated = new ServerWriter().UpdateWorkQueueDefinition(workQueueDefinition);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return updated;
        }

        /// <summary>
        /// Upgrades the integration details.
        /// </summary>
        /// <param name="sessionId">The session id of the user making the update.</param>
        public void UpgradeIntegrationDetails(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                var reader = new ServerReader();
                var writer = new ActivityWriter();

                reader.AddGuidColumnToIntegrationTables();

                var integrationNodeCollection = reader.GetIntegrationDotNetActivitiesToUpdate();

                var siteIdCollection = reader.RetrieveSiteIdAndGuids();

                foreach (var node in integrationNodeCollection)
                {
                    writer.UpdateDotNetActivityForIntegrationNode(node, siteIdCollection);
                }

                reader.CopyIntegrationGuidDataAndDropTempColumns();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets all versions available for the given rule
        /// </summary>
        /// <param name="sessionId">The session id of the user</param>
        /// <param name="businessRuleIdentity">The identity of the rule</param>
        /// <returns>All versions for the rule</returns>
        public BusinessRuleIdentityCollection GetRuleVersions(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            BusinessRuleIdentityCollection businessRuleIdentityCollection = new BusinessRuleIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.BusinessRule, PermissionType.Execute);
                businessRuleIdentityCollection = new ServerReader().GetRuleVersions(businessRuleIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return businessRuleIdentityCollection;
        }

        #endregion

        #region Note Functions

        /// <summary>
        /// Adds a new note in the database.
        /// </summary>
        /// <param name="sessionId">The session id of the user making the addition.</param>
        /// <param name="ownerId">The owner id of the note.</param>
        /// <param name="subject">The case subject for the note.</param>
        /// <param name="noteText">The text of the note to save.</param>
        /// <returns>The note identifier.</returns>
        public string AddNote(string sessionId, string ownerId, string subject, string noteText)
        {
            string noteId = string.Empty;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("noteText", noteText);
                string sessionUserId = string.Empty;
                string typeId = "4DE75A7E7AB049B1BEDDF017D69FC1EB";

                // Validate the user
                sessionUserId = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read).Id;
                noteId = new ServerWriter().AddNote(sessionUserId, ownerId, typeId, subject, noteText);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return noteId;
        }

        /// <summary>
        /// Deletes the notes indicated by the note IDs in the given list
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="noteIds">Id of notes to be fetched.</param>
        public void DeleteNotes(string sessionId, List<string> noteIds)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("noteIds", noteIds);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.Data, PermissionType.Write);

                new ServerWriter().DeleteNotes(noteIds);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Deletes the notes of the given status for the target Id
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="ownerId">The id of the target owner.</param>
        /// <param name="status">The status of the notes to be deleted.</param>
        public void DeleteNotesUsingStatus(string sessionId, string ownerId, short status)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new ServerWriter().DeleteNotesUsingStatus(ownerId, status);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets notes basedon the filter Options.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="ownerId">Id of notes to be fetched.</param>
        /// <param name="noteFilter">Object containing filter information.</param>
        /// <returns>The list of notes.</returns>
        public NoteCollection GetNotes(string sessionId, string ownerId, NoteFilter noteFilter)
        {
            var notes = new NoteCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
                ArgumentValidator.ValidateForNotNull("noteFilter", noteFilter);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                notes = new ServerReader().GetNotes(ownerId, noteFilter);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return notes;
        }

        /// <summary>
        /// Gets notes that will satisfy the given filter option.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="ownerId">The server owner id.</param>
        /// <param name="status">The status basic filter option.</param>
        /// <returns>The note count.</returns>
        public int GetNoteCount(string sessionId, string ownerId, short status)
        {
            int noteCount = 0;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                if (status < 0 || status > 2)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidValue, null);
                }

                noteCount = new ServerReader().GetNoteCount(ownerId, status);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return noteCount;
        }

        #endregion

        #region Page Rendition Functions

        /// <summary>
        /// Saves a page rendition into the database.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="pageRenditions">Collection of page renditions.</param>
        public void SavePageRenditions(string sessionId, PageRenditionCollection pageRenditions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("pageRenditions", pageRenditions);

                // Validate the user
                var sessionData = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new ServerWriter().SavePageRenditions(sessionData, pageRenditions, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion

        #region Save test suites

        /// <summary>
        /// Calls the methods to save data to DB, instantiates ProcessTestWriter.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="testSuite">Test Suite Object</param>
        public void SaveTestSuites(string sessionId, TestSuite testSuite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuite", testSuite);

                // Validate the user session
                var sessionData = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                var processTestWriter = new ProcessTestWriter();
                processTestWriter.SaveTestSuite(testSuite, sessionData);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion
        #region Save Reporting Tags

        /// <summary>
        /// Saves reporting tags into the database.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="reportingTags">Collection of reporting tags.</param>
        public void SaveReportingTags(string sessionId, ReportingTagCollection reportingTags)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("reportingTags", reportingTags);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new ServerWriter().SaveReportingTags(reportingTags);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion

        #region GetPageRenditions

        /// <summary>
        /// Gets a collection of page renditions from the database and correctly localizes the service types.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <returns>A collection of page renditions.</returns>
        public PageRenditionCollection GetPageRenditions(string sessionId)
        {
            PageRenditionCollection pageRenditions = new PageRenditionCollection();

            try
            {
                var sessionData = SessionValidator.Validate3(ref sessionId, AclType.All, PermissionType.Read);

                // Get the pages
                pageRenditions = new ServerReader().GetPageRenditions();

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Integration &&
                    sessionData.LogOnProtocol != LogOnProtocol.Report)
                {
                    LocalizationHelper.LocalizePageRenditions(pageRenditions);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return pageRenditions;
        }

        #endregion

        #region GetReportingTags

        /// <summary>
        /// Calls methos in Server Reader for getting.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <returns>reporting tags collection.</returns>
        public ReportingTagCollection GetReportingTags(string sessionId)
        {
            var reportingTags = new ReportingTagCollection();

            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                reportingTags = new ServerReader().GetReportingTags();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return reportingTags;
        }

        #endregion

        #region ServerRunTime

        /// <summary>
        /// Updates the server runtime settings.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="serverSettings">Server argument settings.</param>
        public void UpdateServerRuntimeSettings(string sessionId, ServerSettings serverSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new ServerWriter().UpdateServerRuntimeSettings(serverSettings);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion

        #region DataField Functions

        /// <summary>
        /// Determines if dataField is used in any event.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="dataFieldId">Id of dataField.</param>
        /// <returns>Value specifying if a dataField has been used in any event.</returns>
        public bool ProcessDataFieldUsedInEvent(string sessionId, string dataFieldId)
        {
            bool exists = false;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataFieldId", dataFieldId);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                exists = new ServerReader().ProcessDataFieldUsedInEvent(dataFieldId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return exists;
        }

        /// <summary>
        /// Gets the names and IDs of all Existing Case and Entity Types in the engine.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <returns>A collections of entity summaries.</returns>
        public EntitySummaryCollection GetEntitySummaries(string sessionId)
        {
            var entitySummaries = new EntitySummaryCollection();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                entitySummaries = new ServerReader().GetEntitySummaries();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return entitySummaries;
        }

        #endregion

        #region WorkAllocation

        /// <summary>
        /// Determines, if workqueuedefinition is in use.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="definitionId">Id of workqueue to check.</param>
        /// <returns>Flag determining if workqueue definition is in use.</returns>
        public bool IsWorkQueueDefinitionInUse(string sessionId, string definitionId)
        {
            bool isInUse = false;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("definitionId", definitionId);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                isInUse = new ServerReader().IsWorkQueueDefinitionInUse(definitionId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return isInUse;
        }

        /// <summary>
        /// Gets Work Allocation rules for a given category
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="categoryId">The category Id.</param>
        /// <returns>WorkAllocationRuleSummaryCollection</returns>
        public WorkAllocationRuleSummaryCollection GetWorkAllocationRulesForCategory(string sessionId, string categoryId)
        {
            WorkAllocationRuleSummaryCollection workAllocationRuleSummaryCollection = new WorkAllocationRuleSummaryCollection();
            try
            {
                //Validate Session
                SessionValidator.ValidateSession(ref sessionId, false, AclType.Data, PermissionType.Execute);

                ServerReader serverReader = new ServerReader();
                if (!string.IsNullOrEmpty(categoryId) &&
                    (string.Compare(categoryId, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.Ordinal) != 0))
                {
                    workAllocationRuleSummaryCollection = serverReader.GetWorkAllocationRulesForCategory(categoryId);
                }
                else
                {
                    // Retrieve All Rules
                    workAllocationRuleSummaryCollection = serverReader.GetWorkAllocationRules(sessionId).GetWorkAllocationRuleSummaryCollection();
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return workAllocationRuleSummaryCollection;
        }

        /// <summary>
        /// Gets work allocation rule of the given identity
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="workAllocationRuleIdentity">The identity of the work allocation rule.</param>
        /// <returns>WorkAllocationRuleEntity</returns>
        public WorkAllocationRuleEntity GetWorkAllocationRule(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentity", workAllocationRuleIdentity);
            WorkAllocationRuleEntity workAllocationRuleEntity = new WorkAllocationRuleEntity();
            try
            {
                //Validate Session
                SessionValidator.Validate(ref sessionId, false, AclType.Data, PermissionType.Execute);

                workAllocationRuleEntity = new ServerReader().GetWorkAllocationRule(workAllocationRuleIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return workAllocationRuleEntity;
        }

        /// <summary>
        /// Gets the Work Allocation Rules
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <returns>collection of WorkAllocationRuleEntity</returns>
        public WorkAllocationRuleEntityCollection GetWorkAllocationRules(string sessionId)
        {
            var workAllocationRuleEntityCollection = new WorkAllocationRuleEntityCollection();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                // Get the Work Allocation Rule Entities
                workAllocationRuleEntityCollection = new ServerReader().GetWorkAllocationRules(sessionId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return workAllocationRuleEntityCollection;
        }
        #endregion

        #region Scripting Engine Functions

        /// <summary>
        /// Gets the Scripting Engine Settings
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <returns>The default scripting engine settings.</returns>
        public ScriptingEngine GetScriptSettingDefaults(string sessionId)
        {
            ScriptingEngine resultScriptingEngine = new ScriptingEngine();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.Data, PermissionType.Execute);

                resultScriptingEngine = new ServerReader().GetScriptSettingDefaults();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return resultScriptingEngine;
        }

        #endregion

        #region BusinessEvents

        /// <summary>
        /// Modify the specified alert definition.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="alertDefinition">Alert definition to modify.</param>
        /// <returns>Updated alert definition.</returns>
        public AlertDefinition ModifyAlertDefinition(string sessionId, AlertDefinition alertDefinition)
        {
            try
            {
                // Validate the user
                var sessionData = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                alertDefinition = new ServerWriter().ModifyAlertDefinition(sessionData, alertDefinition, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return alertDefinition;
        }
        #endregion
        #region Thread Pool methods

        /// <summary>
        /// Function to add thread pool from the thick client.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="threadPool">An object containing thread pool details.</param>
        /// <param name="raisePrimaryKeyError">A flag to raise the primary key constraint error.</param>
        public void AddThreadPool(string sessionId, ThreadPool threadPool, bool raisePrimaryKeyError)
        {
            try
            {
                // Check the arguments
                ArgumentValidator.ValidateForNotNull("ThreadPool", threadPool);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new ThreadPoolWriter().AddThreadPool(threadPool, raisePrimaryKeyError);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Function to delete thread pool from the thick client.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="threadPoolIdentity">An object containing identity of the thread pool to be deleted.</param>
        public void DeleteThreadPool(string sessionId, ThreadPoolIdentity threadPoolIdentity)
        {
            try
            {
                // Check the arguments
                ArgumentValidator.ValidateForNotNull("ThreadPoolIdentity", threadPoolIdentity);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new ThreadPoolWriter().DeleteThreadPool(threadPoolIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Function to modify the threadpool from the thick client.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="threadPool">An object containing thread pool details.</param>
        public void ModifyThreadPool(string sessionId, ThreadPool threadPool)
        {
            try
            {
                // Check the arguments
                ArgumentValidator.ValidateForNotNull("ThreadPool", threadPool);

                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                new ThreadPoolWriter().ModifyThreadPool(threadPool);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Method to retrieve the threadpool.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <returns>Collection of thread pools.</returns>
        public ThreadPoolCollection RetrieveThreadPools(string sessionId)
        {
            var coll = new ThreadPoolCollection();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                coll = new ThreadPoolReader().RetrieveThreadPools();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return coll;
        }

        #endregion

        #region Get Machines
        /// <summary>
        /// Gets the Machines from the Monitor Settings table in the Global Db database.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <returns>Collection of Machines</returns>
        public MachineCollection GetMachines(string sessionId)
        {
            var machines = new MachineCollection();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                machines = new ServerReader().GetMachines();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return machines;
        }

        #endregion

        #region Get Skill Levels

        /// <summary>
        /// Gets  Skill Levels.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <returns>Collection of type Skill Level.</returns>
        public SkillLevelCollection GetSkillLevels(string sessionId)
        {
            SkillLevelCollection skillLevelCollection = new SkillLevelCollection();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                skillLevelCollection = new ServerReader().GetSkillLevels();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return skillLevelCollection;
        }

        /// <summary>
        /// Gets the runtime value for the requested target
        /// </summary>
        /// <param name="sessionId">The user's current session ID</param>
        /// <param name="targetDefinitionIdentity">The target definition identifier we need the runtime value for</param>
        /// <param name="userFrequency">The user frequency being used</param>
        /// <returns>The runtime value for the requested target</returns>
        public object GetTargetRuntimeValue(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity, Frequency userFrequency)
        {
            object runtimeValue = new object();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.SchemaTarget, PermissionType.View);
                runtimeValue = new ServerReader().GetTargetRuntimeValue(targetDefinitionIdentity, userFrequency);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return runtimeValue;
        }

        /// <summary>
        /// Gets a Skill level.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="skillLevel">Skill level number.</param>
        /// <returns>Skill level instance.</returns>
        public SkillLevel GetSkillLevel(string sessionId, short skillLevel)
        {
            SkillLevel skillLevelItem = new SkillLevel();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                skillLevelItem = new ServerReader().GetSkillLevel(skillLevel);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return skillLevelItem;
        }

        #endregion

        #region Monitor

        /// <summary>
        /// Gets the Server Details of the specified server id.
        /// </summary>
        /// <param name="sessionId">The session token.</param>
        /// <param name="serverId">ServerId string.</param>
        /// <returns>Server Details object.</returns>
        public KnownServers GetServerDetails(string sessionId, string serverId)
        {
            KnownServers knownServers = new KnownServers();
            try
            {
                // Validate the user
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);

                knownServers = new ServerReader().GetServerDetails(serverId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return knownServers;
        }

        #endregion

        #region Web Services

        /// <summary>
        /// Get the details of a web-service.
        /// </summary>
        /// <param name="sessionId">The session id of the user making the call.</param>
        /// <param name="webServiceIdentity">The id of the web service.</param>
        /// <returns>WebService</returns>
        public WebService GetWebServiceDetails(string sessionId, WebServiceIdentity webServiceIdentity)
        {
            WebService webService = new WebService();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read);
                webService = new ServerReader().GetWebServiceDetails(webServiceIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return webService;
        }
        #endregion
    }
}
