/*
 * Holds private helpers for the process repository. Most of them read one piece of data from the
 * main database, such as a process version's score rule XML, a case's work queue definition,
 * whether a skin or process is still referenced, or the target processes configured in a .NET
 * activity. Others bring mapping collections up to date with current event definition data or
 * process initialization variables. Each database helper opens its own DatabaseAccessor on
 * MainDBConnectionString, passes string ids as binary parameters and rethrows caught exceptions as
 * system exceptions. Some calls chain: GetProcessDataFieldsEntity reads XML through
 * GetDataFieldsEntityXml, and UpdateProcessStateCreateJobTargetVaribleMappings goes through
 * InternalGetProcessInitialization. GetAllTargetProcessesInCCMPackNode recurses through
 * GetAllAssociatedMaps, sharing one mapList across every level.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using DalsaTix.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Localization;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.BusinessEvents;
using System.ServiceModel;
using DalsaTix.Core.Model.Integration;
using System.Xml.XPath;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System.Security.Cryptography;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using DalsaTix.Core.Model.DotNet;
using System.Xml.Serialization;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Reads the SCORE_RULE column for one exact process id and version and deserializes it
        /// into a PredictiveModelEntity. It returns null when no row matches or the column is NULL.
        /// Because the loop keeps reading, the last non-null value wins if several rows match.
        /// </summary>
        private PredictiveModelEntity GetPredictiveRulesInternal(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            PredictiveModelEntity predictiveRules = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                string query = @"SELECT SCORE_RULE FROM BUSINESS_PROCESS
                        WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // The string id is converted to bytes to match the binary PROCESS_ID column, and
                // the version is bound as a decimal.
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            // The column text is trimmed before deserializing, so surrounding
                            // whitespace stored with the XML does not reach the converter.
                            predictiveRules = (PredictiveModelEntity)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(), typeof(PredictiveModelEntity));
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; an exception raised while converting the XML
                // leaves the method as it is.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetPredictiveRules, ex);
            }
            return predictiveRules;
        }

        //Reads the value returned from the GetDataFieldsEntityXml and converts it from XML
        private ProcessDataFieldsEntity GetProcessDataFieldsEntity(string processId, double version)
        {
            // A null or empty string, for example when no SPP_PROCESS_DATA_ variable exists,
            // yields a new empty entity rather than null, so callers can use the result directly.
            string processDataFieldsEntityXml = GetDataFieldsEntityXml(processId, version);
            ProcessDataFieldsEntity processDataFieldsEntity = new ProcessDataFieldsEntity();

            if (string.IsNullOrEmpty(processDataFieldsEntityXml))
            {
                processDataFieldsEntity = new ProcessDataFieldsEntity();
                return processDataFieldsEntity;
            }

            try
            {
                if (!string.IsNullOrEmpty(processDataFieldsEntityXml))
                {
                    // Any failure while deserializing the non-empty XML is rethrown as a system
                    // exception.
                    processDataFieldsEntity = (ProcessDataFieldsEntity)XmlConverter.ConvertFromXml(processDataFieldsEntityXml, typeof(ProcessDataFieldsEntity));
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetPredictiveRules, ex);
            }
            return processDataFieldsEntity;
        }

        //Reads the xml from the spp_process_data_ variable
        private string GetDataFieldsEntityXml(string processId, double version)
        {
            // Stays empty when no variable matches, which GetProcessDataFieldsEntity treats as "no
            // data fields".
            string ppdefinitionXML = string.Empty;
            VariableCommonRepository commonRepository = new VariableCommonRepository();

            try
            {
                // A summary holding only the id and version is enough to identify the process
                // whose variables are read; values are requested in XML format.
                ProcessSummary processSummary = new ProcessSummary();
                processSummary.Identity.Id = processId;
                processSummary.Identity.Version = version;
                VariableCollection processVariables = commonRepository.GetVariables2(processSummary, DataFormat.Xml, string.Empty);

                for (int i = 0; i < processVariables.Count; i++)
                {
                    Variable currentVariable = processVariables[i];
                    // Both sides are upper-cased with the invariant culture, so the match ignores
                    // case; for example, "Spp_Process_Data_" also matches. The break makes the
                    // first matching variable win.
                    if (currentVariable.Identity.Name.ToUpper(CultureInfo.InvariantCulture).Equals("SPP_PROCESS_DATA_".ToUpper(CultureInfo.InvariantCulture)))
                    {
                        ppdefinitionXML = currentVariable.Value.ToString();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while loading or scanning the variables is rethrown as a system
                // exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetPredictiveRules, e);
            }

            return ppdefinitionXML;
        }

        private void PopulateEventDefinitionName(ProcessData processData)
        {
            // One business event repository is created and reused for every state in the loop.
            IBusinessEventRepository businessEventRepository = RepositoryFactory.CreateBusinessEventRepository();
            foreach (State state in processData.States)
            {
                if (state.Action != null)
                {
                    // States without an action or business event, or whose event definition id is
                    // empty, keep their event definition as it is. Otherwise the identity-only
                    // reference is replaced by the full definition loaded from the repository.
                    if (state.Action.BusinessEvent != null && !String.IsNullOrEmpty(state.Action.BusinessEvent.EventDefinition.Identity.Id))
                    {
                        state.Action.BusinessEvent.EventDefinition = businessEventRepository.GetEventDefinition(state.Action.BusinessEvent.EventDefinition.Identity);
                    }
                }
            }
        }

        //Returns the subcategories of the category as a comma separated list of formatted ids
        private string GetSubCategories(CategoryIdentity category, DatabaseAccessor databaseAccessor)
        {
            // Builds the list with no leading or trailing comma. For example, subcategories a, b
            // and c give "a,b,c", each id passed through FormatGuid first. A category with no
            // subcategories gives an empty string.
            string categoryIds = string.Empty;
            CategoryIdentityCollection categoryCollection = RepositoryFactory.CreateCategoryRepository().GetSubcategoriesForCategory(category, null);
            foreach (CategoryIdentity categoryId in categoryCollection)
            {
                if (!String.IsNullOrEmpty(categoryIds))
                {
                    categoryIds = categoryIds + ",";
                }
                categoryIds = categoryIds + databaseAccessor.FormatGuid(categoryId.Id);
            }
            return categoryIds;
        }



        /// <summary>
        /// Brings a mapping collection, changed in place, up to date with the data items of the
        /// event definition. Items with no mapping are added, and existing mappings get the current
        /// name and process data type. Mappings whose target is no longer in the definition are
        /// kept unchanged. When the identity is null or has an empty id, or no definition is
        /// returned, the collection is left as it was.
        /// </summary>
        private void UpdateProcessStateEventTargetFieldMappings(EventDefinitionDataMappingCollection mappingCollection, EventDefinitionIdentity eventDefinitionIdentity)
        {
            BusinessEventCommonRepository businessEventRepository = new BusinessEventCommonRepository();
            EventDefinition eventDef = null;

            if (eventDefinitionIdentity != null && !string.IsNullOrEmpty(eventDefinitionIdentity.Id))
            {
                eventDef = businessEventRepository.GetEventDefinition(eventDefinitionIdentity);
            }

            if (eventDef != null)
            {
                // Add any new EventData items to mapping
                foreach (EventDefinitionData eventData in eventDef.Data)
                {
                    // Mappings are matched to event data by id with an ordinal, case-insensitive
                    // comparison, so "ABC" and "abc" count as the same field.
                    EventDefinitionDataMapping eventDataMapping = mappingCollection.FirstOrDefault(item => item.TargetDataField.Id.Equals(eventData.Id, StringComparison.OrdinalIgnoreCase));
                    if (eventDataMapping == null)
                    {
                        EventDefinitionDataMapping newMapping = new EventDefinitionDataMapping();
                        newMapping.TargetDataField.Id = eventData.Id;
                        newMapping.TargetDataField.Name = eventData.Name;
                        newMapping.TargetDataField.ProcessDataType = eventData.ProcessDataType;
                        // A new mapping gets an empty source variable, so the target field exists
                        // but is not yet bound to any process variable.
                        newMapping.SourceVariable = new VariableSummary();
                        mappingCollection.Add(newMapping);
                    }
                }

                // Refresh name and processtype.
                foreach (EventDefinitionDataMapping mapping in mappingCollection)
                {
                    // This pass also visits mappings just added, reassigning the same values. For
                    // example, definition items A and B with mappings a and C end as a
                    // (refreshed), C (untouched) and B (added).
                    EventDefinitionData eventData = eventDef.Data.FirstOrDefault(item => item.Id.Equals(mapping.TargetDataField.Id, StringComparison.OrdinalIgnoreCase));
                    if (eventData != null)
                    {
                        mapping.TargetDataField.Name = eventData.Name;
                        mapping.TargetDataField.ProcessDataType = eventData.ProcessDataType;
                    }
                }
            }
        }


        private void GetworkQueueDefinitionForCaseFragment(ProcessSummary processSummary)
        {
            // Only a case fragment with an associated case id is looked up; any other summary
            // passes through unchanged.
            if (processSummary.ProcessType == ProcessType.CaseFragment && (processSummary.AssociatedCase != null && !string.IsNullOrEmpty(processSummary.AssociatedCase.CaseId)))
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                // The subquery restricts the row to the case's highest version; for versions 1 and
                // 2, the DEFINITION_ID of version 2 is read.
                string query1 = @"SELECT DEFINITION_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseId)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query1);
                databaseAccessor.AddInParameter(databaseCommand, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.AssociatedCase.CaseId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // If there is no row or DEFINITION_ID is NULL, the summary's
                    // WorkQueueDefinition is not touched.
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        processSummary.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                        // The binary column is converted back to the string id form used by
                        // identities.
                        processSummary.WorkQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }
            }
        }


        private ProcessInitialization InternalGetProcessInitialization(ProcessIdentity processIdentity, ProcessInitializationOptions initializationOptions, DataFormat dataFormat)
        {
            ProcessInitialization processInitialization = new ProcessInitialization();
            // Version 0 is resolved to the latest available version, and that version is written
            // into the caller's processIdentity, so the argument changes as a side effect.
            if (processIdentity != null && processIdentity.Version == 0)
            {
                ProcessVersion processVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Available, false);

                processIdentity.Version = processVersion.LatestVersion;
            }

            // Skip formatting values of XMLDocument type.
            bool formatXmlDocuments = false;

            VariableCommonRepository variableRepository = new VariableCommonRepository();
            // The caller's evaluation options are passed through, while XML document values are
            // left unformatted, as the local flag states.
            InitializationVariablesOutput getInitVariablesOutput = variableRepository.GetInitializationVariables(processIdentity, initializationOptions.EvaluateXmlVariables, initializationOptions.EvaluateXmlExpressions, formatXmlDocuments, false, initializationOptions.EvaluateJsonExpressions);
            VariableCollection variableCollection = null;
            // When no output is returned, the null collection is handed to the
            // JobVariableCollection constructor.
            if (getInitVariablesOutput != null)
            {
                variableCollection = getInitVariablesOutput.Variables;
            }
            processInitialization.InputVariables = new JobVariableCollection(variableCollection);
            // Convert values of JSON docs to JSON string if requested.
            if (dataFormat == DataFormat.Json)
            {
                foreach (JobVariable jobVar in processInitialization.InputVariables)
                {
                    if (jobVar.VariableType == VariableType.JSONDocument)
                    {
                        jobVar.Value = JsonConverter.ConvertToJson(jobVar.Value);
                    }
                }
            }

            return processInitialization;
        }

        /// <summary>
        /// Brings a create-job mapping collection, changed in place, up to date with the
        /// initialization variables of the target process, read with XML variables and expressions
        /// evaluated and in XML format. Missing targets are added, and existing ones get the
        /// current type and display name. Nothing changes when the mapping collection is null or
        /// the process has no input variables. Mappings whose target is no longer an input variable
        /// are kept.
        /// </summary>
        private void UpdateProcessStateCreateJobTargetVaribleMappings(VariableMappingCollection mappingCollection, ProcessIdentity processIdentity)
        {
            ProcessInitializationOptions initializationOptions = new ProcessInitializationOptions();
            initializationOptions.EvaluateXmlVariables = true;
            initializationOptions.EvaluateXmlExpressions = true;
            DataFormat dataFormat = DataFormat.Xml;

            ProcessInitialization processInitialization = InternalGetProcessInitialization(processIdentity, initializationOptions, dataFormat);
            if (processInitialization != null && processInitialization.InputVariables != null && processInitialization.InputVariables.Count > 0 && mappingCollection != null)
            {
                // Add any new processInitializationjobvariables to the VariableMapping item
                foreach (JobVariable jobvariable in processInitialization.InputVariables)
                {
                    // Targets are matched to job variables by id, ignoring case.
                    VariableMapping variableMapping = mappingCollection.FirstOrDefault(item => item.TargetVariable.Identity.Id.Equals(jobvariable.Id, StringComparison.OrdinalIgnoreCase));
                    if (variableMapping == null)
                    {
                        VariableMapping newMapping = new VariableMapping();
                        VariableSummary targetVariable = new VariableSummary();
                        targetVariable.Identity.Id = jobvariable.Id;
                        // A new target stores the job variable's display name as its
                        // Identity.Name, while the refresh pass below sets Identity.DisplayName.
                        targetVariable.Identity.Name = jobvariable.DisplayName;
                        targetVariable.VariableType = jobvariable.VariableType;
                        newMapping.TargetVariable = targetVariable;
                        // The source variable is given the same type as the target, so the mapping
                        // starts out type-consistent.
                        newMapping.SourceVariable.VariableType = jobvariable.VariableType;
                        mappingCollection.Add(newMapping);
                    }
                }

                // Refresh name and variabletype.
                foreach (VariableMapping mapping in mappingCollection)
                {
                    // The refresh also covers mappings added in the loop above, updating only the
                    // type and display name.
                    JobVariable jobVariable = processInitialization.InputVariables.FirstOrDefault(item => item.Id.Equals(mapping.TargetVariable.Identity.Id, StringComparison.OrdinalIgnoreCase));
                    if (jobVariable != null)
                    {
                        mapping.TargetVariable.VariableType = jobVariable.VariableType;
                        mapping.TargetVariable.Identity.DisplayName = jobVariable.DisplayName;
                    }
                }
            }
        }

        private bool IsSkinInUse(string skinId)
        {
            //before deleting a skin ensure its not referenced by any jobs
            bool results = false;
            // TOP 1 stops at the first job using the skin whose status is not one of the five
            // excluded statuses; jobs in those statuses do not count as using it.
            string sqlCommmand = @"  SELECT TOP 1 JOB_ID 
                                            FROM JOB 
                                            WHERE SKIN_ID = @SkinId AND JOB_STATUS NOT IN (@Archiving, @DeArchiving, @Completed, @Terminated, @Terminating)";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommmand);

            databaseAccessor.AddInParameter(databaseCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
            // Each status is bound as a 16-bit integer to match the JOB_STATUS column.
            databaseAccessor.AddInParameter(databaseCommand, "@Completed", DbType.Int16, JobStatus.Completed);
            databaseAccessor.AddInParameter(databaseCommand, "@Terminated", DbType.Int16, JobStatus.Terminated);
            databaseAccessor.AddInParameter(databaseCommand, "@Archiving", DbType.Int16, JobStatus.Archiving);
            databaseAccessor.AddInParameter(databaseCommand, "@DeArchiving", DbType.Int16, JobStatus.DeArchiving);
            databaseAccessor.AddInParameter(databaseCommand, "@Terminating", DbType.Int16, JobStatus.Terminating);

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Any returned row means the skin is in use; an empty result leaves the method
                // returning false.
                if (reader.Read())
                {
                    results = true;
                }
            }

            return results;
        }

        //Checks whether the given map xml already holds this map version, if so, dont need to save it.
        private bool CheckIfMapVersionExists(string xml, string processId, double version, bool debugMode)
        {
            // Both values are read from the first processmap element found anywhere in the
            // document.
            const string processIdXPath = "//processmap/mapid";
            const string processVersionXpath = "//processmap/version";
            double oldVersion;
            string oldProcessId = string.Empty;

            try
            {
                // Empty or null XML means there is no stored version to compare against, so the
                // method returns false.
                if (!string.IsNullOrEmpty(xml))
                {
                    XmlData xmlData = new XmlData(xml);
                    XPathNavigator navigator = xmlData.XmlDocument.CreateNavigator();
                    xmlData.XmlNode = navigator;

                    oldProcessId = xmlData.XmlNode.SelectSingleNode(processIdXPath).Value;
                    oldVersion = xmlData.XmlNode.SelectSingleNode(processVersionXpath).ValueAsDouble;

                    // The id comparison is ordinal and case-sensitive, and the versions must be
                    // exactly equal as doubles.
                    if (oldProcessId == processId && oldVersion == version)
                    {
                        // The presence of the text "allvariables" anywhere in the XML is taken as
                        // the stored map being a debug save. The stored version counts as existing
                        // only when that matches debugMode. For example, debugMode true with
                        // "allvariables" present returns true, while debugMode false with it
                        // present returns false.
                        bool allVariablesExists = xml.Contains("allvariables");
                        if (debugMode && !allVariablesExists) // We are trying to save a map for debugging purpose and is not the last saved version.
                        {
                            return false;
                        }

                        if (!debugMode & allVariablesExists) // We are trying to save a map NOT for debugging purpose and is not the last saved version.
                        {
                            return false;
                        }
                        return true;
                    }

                    return false;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetPredictiveRules, ex);
            }
            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        private bool IsMapIncreateSubJobActivity(ProcessIdentity processIdentity)
        {
            // Returns true when at least one create-sub-job activity in another process names this
            // process id as PROCESS_TO_BASE_JOB_ON. Every version of those activities counts, and
            // the version on processIdentity is not used. The NOT clause excludes a process that
            // names itself.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            bool canDelete = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string query = @"SELECT Count(*) FROM ACTIVITY_NEW_JOB ANJ
                               INNER JOIN ACTIVITY AC On ANJ.PROCESS_ID = Ac.PROCESS_ID AND ANJ.Node_ID = AC.Node_ID AND ANJ.VERSION = AC.VERSION
                               WHERE AC.ACTIVITY_TYPE = @ActivityType and PROCESS_TO_BASE_JOB_ON = @ProcessID
                               AND NOT PROCESS_TO_BASE_JOB_ON = ANJ.PROCESS_ID";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ActivityType", DbType.Int16, ActivityType.CreateSubJobActivity);

                // The scalar count is turned into a boolean; any count above zero gives true.
                canDelete = Convert.ToInt32(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture) != 0;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetPredictiveRules, ex);
            }
            return canDelete;
        }

        /// <summary>
        /// Replaces assocMapInfo.Version with the latest available version of that map, changing
        /// the caller's object.
        /// </summary>
        private void GetLatestVersionForAssociatedMap(ProcessIdentity assocMapInfo, bool ignoreOnlySavedVersions)
        {
            try
            {
                // NOTE: Dont pass in Archived or Deleted for the status types because the assocMapInfo could still point to a deleted map, and we need to force a version picking the next latest active one.
                ProcessVersion processVersion = GetLatestVersionForMap(assocMapInfo, ProcessStatusType.Available, false);
                // Overwrite the specified version of the map with the returned version from the DB.
                assocMapInfo.Version = processVersion.LatestVersion;
            }
            catch (UserException ex)
            {
                // With ignoreOnlySavedVersions true, a NoSavedMapsForProcessID error is swallowed
                // and the version is left as it was. Every other UserException, and every
                // UserException when the flag is false, is rethrown with its original stack.
                if (ignoreOnlySavedVersions)
                {
                    if (ex.ErrorCode == ErrorCode.NoSavedMapsForProcessID)  //If the process has not been saved yet
                    {
                        // Validation will have to happen elsewhere.
                    }
                    else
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

        /// <summary>
        /// Reads the parameter mapping XML of one fixed .NET activity class and method in the given
        /// process version. For each DocumentsConfiguration entry it collects the non-empty
        /// TargetProcess Id as a process identity with only the id set. Each newly found target is
        /// added to mapList and then searched through GetAllAssociatedMaps.
        /// </summary>
        private void GetAllTargetProcessesInCCMPackNode(ProcessIdentity processIdentity, ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                string query = @"SELECT PARAMS_MAPPING_XML " +
                            " FROM DOTNET_ACTIVITY_DETAIL " +
                            " WHERE DOTNET_ACTIVITY_DETAIL.CLASS_NAME = 'TaldeRo.Sdk.CCMIntegrationService' AND DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'ExecuteCCMPackActivity'" +
                            " AND PROCESS_ID = @ProcessId AND VERSION = @Version";

                // Ids are gathered first and followed only after the reader is disposed, so the
                // recursive calls below, which open their own readers, start after this one is
                // closed.
                ProcessIdentityCollection processIdentityColl = new ProcessIdentityCollection();

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        string ccmpackxml;
                        if (!reader.IsDBNull(0))
                        {
                            ccmpackxml = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(ccmpackxml))
                            {
                                Parameter activityparam;
                                parameters deserializedparams = (parameters)XmlConverter.ConvertFromXml(ccmpackxml, typeof(parameters));
                                // Parameter and member names are matched with exact,
                                // case-sensitive comparisons, so differently cased names are
                                // ignored.
                                activityparam = deserializedparams.param.Find(x => x.Name == "activityConfiguration");
                                if (activityparam != null)
                                {
                                    Member documentConfigurationParam = activityparam.Member.FirstOrDefault(y => y.Name == "DocumentsConfiguration");
                                    if (documentConfigurationParam != null)
                                    {
                                        // Entries without a TargetProcess member, or whose Id is
                                        // missing or empty, are skipped.
                                        foreach (Member acl in documentConfigurationParam.SubMember) // Loop through the Documentconfiguration
                                        {
                                            Member targetProcessParam = acl.SubMember.FirstOrDefault(y => y.Name == "TargetProcess"); // Get the TargetProcess
                                            if (targetProcessParam != null)
                                            {
                                                Member id = targetProcessParam.SubMember.FirstOrDefault(z => z.Name == "Id"); // Get the Id
                                                if (id != null && !String.IsNullOrEmpty(id.Value))
                                                {
                                                    ProcessIdentity processIdentityCCMnode = new ProcessIdentity();
                                                    processIdentityCCMnode.Id = id.Value;
                                                    processIdentityColl.Add(processIdentityCCMnode);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // mapList is shared across the whole recursion as a visited set. A process already
                // in it is not added or searched again, so a cycle such as A targeting B and B
                // targeting A stops once both are listed. Duplicate ids in one XML are also added
                // only once.
                foreach (ProcessIdentity processIdent in processIdentityColl)
                {
                    // Verify that is not already in the list to prevent recursive calls, in the return statement that returns all the associated maps.
                    if (mapList.FindProcessIdentity(processIdent) == null && !String.IsNullOrEmpty(processIdent.Id))
                    {
                        mapList.Add(processIdent);
                        GetAllAssociatedMaps(processIdent, true, mapList, businessRuleIdentityCollection);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only database errors are wrapped as system exceptions; errors while
                // deserializing the XML, and exceptions other than DbException raised by the
                // recursion, pass through.
                throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetPredictiveRules, ex);
            }
        }


    }
}
