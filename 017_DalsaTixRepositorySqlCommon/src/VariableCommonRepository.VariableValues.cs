/*
 * Reads variable values, skin-variable flags and complex-variable membership for processes and
 * jobs from the main SQL Server database. The job-level entry points build a VariableFilter and a
 * collection of placeholder Variable objects, then pass them to GetValuesForVariables, which fills
 * each variable in place. Entity, capture and data backbone fields found along the way are not
 * resolved one by one; they are gathered during the per-variable pass and resolved in one batch
 * afterwards, then copied back into the variable collection. The skin-variable and membership
 * methods run direct parameterised queries whose process and template ids are converted from
 * strings to binary parameters. Every public method turns a DbException into a system exception
 * with ErrorCode.SqlError.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Xml;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Caching;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Provides access method for Variable repository.
    /// </summary>
     public partial class VariableCommonRepository : BaseRepository, IVariableRepository
     {
         /// <summary>
        /// This method is used to get All Variables Of Job
        /// </summary>
        /// <param name="jobFilter">JobFilter</param>
        /// <returns>VariableCollection</returns>
        public VariableCollection GetHistoricalVariables(JobFilter jobFilter)
        {
            // Validation runs outside the try block, so a null filter raises the validator's own
            // exception rather than the SqlError wrapper.
            ArgumentValidator.ValidateForNotNull(@"jobFilter", jobFilter);

            VariableCollection variableCollection = null;

            try
            {
                // The two steps must run in this order: the first fetches the finished job's
                // variables, and the second fills custom-data-type values into that same
                // collection.
                variableCollection = this.GetFinishedJobVariables(jobFilter);
                this.RetrieveValuesForCustomDataType(jobFilter, variableCollection);
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only database exceptions are wrapped here; any other exception from either call
                // propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }

            return variableCollection;
        }

        /// <summary>
        /// Retrieve the JobVariables Associated with a Job.
        /// </summary>
        /// <param name="jobFilter">
        /// The Job Filter
        /// </param>
        /// <param name="variableIdentityCollection">
        /// The Variable Identity Collection.
        /// </param>
        /// <param name="checkInArchiveDB">
        /// If true - check in archive also
        /// </param>
        /// <param name="processIdentity">
        ///  processIdentity
        /// </param>
        /// <param name="throwExceptionIfNotFound">
        ///  flag to decide about exception
        /// </param>
        /// <returns>
        /// A variable collection containing the Job Variables.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public VariableCollection GetJobVariablesValues(JobFilter jobFilter, VariableIdentityCollection variableIdentityCollection, bool checkInArchiveDB, ProcessIdentity processIdentity, bool throwExceptionIfNotFound = true,JobVariableCollection inMemoryVars = null)
        {
            // All three checks run before the try block, so their failures are not wrapped as
            // SqlError; an empty job id is rejected as well as a null one.
            ArgumentValidator.ValidateForNotNull(@"variables", variableIdentityCollection);
            ArgumentValidator.ValidateForNotNull(@"jobFilter", jobFilter);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobFilter.Id);

            // Retrieve the Variable values associated with the Job.
            VariableCollection variableCollection = new VariableCollection();
            // The filter ties the lookup to this job and sub-job, its case, the archive flag, the
            // process and the server id taken from global settings.
            VariableFilter variableFilter = new VariableFilter();

            try
            {
                variableFilter.JobIdentity = new JobIdentity(jobFilter.Id, jobFilter.SubJobId);
                variableFilter.JobIdentity.SubJobId = jobFilter.SubJobId;
                variableFilter.AssociatedCase = jobFilter.Case;
                variableFilter.SearchInArchiveData = checkInArchiveDB;
                variableFilter.ServerId = DalsaTix.Core.Model.GlobalSettings.ServerId;
                variableFilter.ProcessIdentity = processIdentity;
                // Each requested identity becomes a placeholder Variable that carries only its id
                // and the job id as owner; GetValuesForVariables later fills these same objects in
                // place.
                foreach (VariableIdentity identity in variableIdentityCollection)
                {
                    Variable variable = new Variable();

                    variable.Identity.Id = identity.Id;
                    variable.Identity.OwnerId = jobFilter.Id;

                    variableCollection.Add(variable);
                }

                // The positional arguments request complex, XML-path, capture-instance and
                // JSON-expression values, and they pass throwExceptionIfNotFound as abortOnError.
                // They give no logged-on resource or resource groups, leave the job unlocked, and
                // give no case or owner process identity. The returned search results are
                // discarded: callers receive values only through variableCollection.
                this.GetValuesForVariables(variableCollection, variableFilter, true, throwExceptionIfNotFound, true, true,true, DataFormat.Default,null,null,false,null,null,inMemoryVars);
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }

            return variableCollection;
        }

        /// <summary>
        /// This method is use to check skin variable is in use or not
        /// </summary>
        /// <param name="varId">varId</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>true if var exist in mutiple skin variables</returns>
        public bool CheckSkinVariableInUse(string varId, ProcessIdentity processIdentity)
        {
            // Both checks run before the try block, so their failures escape the catch-all wrapper
            // below.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("varId", varId);

            ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
            string queryString = string.Empty;
            bool varExists = false;
            ProcessSummary processSummary = null;
            try
            {
                DatabaseAccessor dAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The subquery limits the result to the highest VERSION of the process, so the
                // reader normally yields at most one process type.
                queryString = @"SELECT PROCESS_TYPE FROM BUSINESS_PROCESS WHERE PROCESS_ID = @processid AND VERSION = (SELECT MAX(VERSION) FROM
                        BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                DatabaseCommand dCommand = dAccessor.GetSqlStringCommand(queryString);
                dAccessor.AddInParameter(dCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = dAccessor.ExecuteReader(dCommand))
                {
                    // If several rows come back, the last row read wins; if none come back,
                    // processSummary stays null and the method returns false without any skin
                    // lookup.
                    while (dataReader.Read())
                    {
                        processSummary = new ProcessSummary();
                        processSummary.Identity = new ProcessIdentity();
                        processSummary.Identity.Id = processIdentity.Id;
                        processSummary.ProcessType = (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // The process itself is checked first and the method returns as soon as a match is
                // found, so the case expansion below runs only on a miss.
                if (processSummary != null)
                {
                    varExists = this.DoesSkinVariableExists(varId, processSummary.Identity.Id);
                    if (varExists)
                    {
                        return varExists;
                    }

                    // For a Case process the search widens to every map associated with it, plus
                    // the case itself, and stops at the first process that holds the skin
                    // variable.
                    if (processSummary.ProcessType == ProcessType.Case)
                    {
                        ProcessIdentityCollection processIdentityCollection = null;
                        processIdentityCollection = processCommonRepository.GetProcessesAssociatedMaps(processSummary.Identity, false);
                        processIdentityCollection.Add(processSummary.Identity);
                        if (processIdentityCollection != null)
                        {
                            foreach (ProcessIdentity identity in processIdentityCollection)
                            {
                                varExists = this.DoesSkinVariableExists(varId, identity.Id);
                                if (varExists)
                                {
                                    return varExists;
                                }
                            }
                        }
                    }
                }

                return varExists;
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, exception);
            }
        }

        /// <summary>
        /// This method is used to get Skin Rule Variables
        /// </summary>
        /// <param name="processTemplate">Process Template</param>
        /// <returns>Collection of Variables</returns>
        public VariableSummaryCollection GetSkinRuleVariables(ProcessTemplate processTemplate)
        {
            // The template's own skin variables are read first; skin variables of an associated
            // case, if there is one, are appended after them.
            ArgumentValidator.ValidateForNotNull(@"processTemplate", processTemplate);

            VariableSummaryCollection variableSummaryCollection = new VariableSummaryCollection();
            try
            {
                DatabaseAccessor dAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // FLOOR on the maximum version keeps only whole-number versions: if the highest
                // stored VERSION is 3.2, only rows with VERSION 3 match, and if it is 3.0, rows
                // with 3.0 match.
                string queryString = @"SELECT V.VAR_ID, V.VAR_TYPE, V.VAR_VALUE, V.DISPLAY_NAME,V.CATEGORY_ID, V.VERSION,V.OWNER_ID
                        FROM VARIABLE V
                        WHERE V.OWNER_ID = @TemplateID
					    AND V.USE_AS_SKIN_VARIABLE = 1
                        AND V.VERSION =FLOOR((SELECT MAX(VERSION) FROM VARIABLE WHERE OWNER_ID = @TemplateId))";
                DatabaseCommand dCommand = dAccessor.GetSqlStringCommand(queryString);
                dAccessor.AddInParameter(dCommand, "@TemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
                using (DatabaseReader dataReader = dAccessor.ExecuteReader(dCommand))
                {
                    while (dataReader.Read())
                    {
                        VariableSummary variableSummary = new VariableSummary();
                        // Every row is treated as a simple variable, and each column is read only
                        // when it is not DB null, so missing columns leave the summary's defaults
                        // in place.
                        variableSummary.VariableBaseType = VariableBaseType.Simple;

                        if (!dataReader.IsDBNull(0))
                        {
                            variableSummary.Identity.Id = dataReader.GetColumnValue(0).ToString().Trim();
                            // Both the id and the name are taken from VAR_ID, so for these
                            // summaries the name always equals the trimmed id.
                            variableSummary.Identity.Name = dataReader.GetColumnValue(0).ToString().Trim();
                        }

                        if (!dataReader.IsDBNull(1))
                        {
                            variableSummary.SimpleVariableType = (SimpleVariableType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }

                        if (!dataReader.IsDBNull(2))
                        {
                            variableSummary.Value = dataReader.GetColumnValue(2);
                        }
                        else
                        {
                            // When VAR_VALUE is null, a default is derived from the simple type;
                            // if VAR_TYPE was also null, the type is still the summary's default
                            // at this point.
                            variableSummary.Value = VariableConverter.GetDefaultValueForStringVariable((short)variableSummary.SimpleVariableType, variableSummary.Value);
                        }

                        if (!dataReader.IsDBNull(3))
                        {
                            variableSummary.Identity.DisplayName = dataReader.GetColumnValue(3).ToString().Trim();
                        }

                        if (!dataReader.IsDBNull(4))
                        {
                            // CATEGORY_ID is stored as binary and is converted back to its string
                            // form for the category id.
                            variableSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        }

                        if (!dataReader.IsDBNull(5))
                        {
                            variableSummary.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }

                        variableSummaryCollection.Add(variableSummary);
                    }
                }

                // This reads ProcessSummary and AssociatedCase through without null checks, so the
                // template must carry both; only a non-empty case id triggers the extra lookup.
                if (!string.IsNullOrEmpty(processTemplate.ProcessSummary.AssociatedCase.CaseId))
                {
                    VariableSummaryCollection caseVariableSummaryCollection = new VariableSummaryCollection();
                    caseVariableSummaryCollection = this.GetAssociatedCaseSkinVariables(processTemplate.ProcessSummary.AssociatedCase.CaseId);
                    if (caseVariableSummaryCollection != null)
                    {
                        foreach (VariableSummary varSummary in caseVariableSummaryCollection)
                        {
                            // Case skin variables are appended without checking for duplicates, so
                            // a variable present in both sets appears twice.
                            variableSummaryCollection.Add(varSummary);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }

            return variableSummaryCollection;
        }

        /// <summary>
        /// This method check variable exist or not
        /// </summary>
        /// <param name="processId">ProcessId</param>
        /// <param name="variableIdentity">VariableIdentity</param>
        /// <returns>true/false</returns>
        public bool DoesVariableExistsInProcess(string processId, VariableIdentity variableIdentity)
        {
            try
            {
                // The validation sits inside the try block, but a validation failure is not a
                // DbException, so it propagates unwrapped; processId itself is not validated.
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
                DatabaseAccessor dAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The row's VERSION must equal the highest VERSION recorded for the process in
                // BUSINESS_PROCESS, so only variables of the latest process version count.
                string queryString = @"SELECT COUNT (*) FROM VARIABLE WHERE VARIABLE.VAR_ID = @varId AND VARIABLE.OWNER_ID = @ProcessId
                                AND VARIABLE.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                DatabaseCommand dCommand = dAccessor.GetSqlStringCommand(queryString);
                dAccessor.AddInParameter(dCommand, "@varId", System.Data.DbType.String, variableIdentity.Id);
                dAccessor.AddInParameter(dCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                using (DatabaseReader dataReader = dAccessor.ExecuteReader(dCommand))
                {
                    if (dataReader.Read())
                    {
                        // COUNT(*) returns one row; any count above zero means the variable
                        // exists, and a zero count, or no row at all, falls through to return
                        // false.
                        if (Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, ex);
            }

            return false;
        }

        /// <summary>
        /// This method is used to get values for variables
        /// </summary>
        /// <param name="variableCollection">variableCollection</param>
        /// <param name="variableFilter">variableFilter</param>
        /// <param name="getComplexVariable">If true, gets complex variable</param>
        /// <param name="abortOnError">If an error occurs, should we abort?</param>
        /// <param name="getXmlVariablePathValue">If XML Variable needs to be Processed</param>
        /// <param name="getCaptureInstanceId">Get CaptureInstanceId</param>
        /// <param name="getJsonExpressionVariableValue">If Json Expression Variable needs to be Processed</param>
        /// <param name="dataFormat">Format type of variable</param>
        /// <param name="loggedOnResource">Logged on resource</param>
        /// <param name="associatedResourceGroups">Associated Resource Groups for Logged On Resource</param>
        /// <param name="jobLocked">Whether Job is locked</param>
        /// <param name="caseProcessIdentity">case process identity</param>
        /// <param name="ownerProcessIdentity">ownerProcessIdentity</param>
        /// <param name="inMemoryVars">JobVariableCollection</param>
        /// <returns>Collection of VariableSearchResult</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "It is ok")]
        public VariableSearchResultCollection GetValuesForVariables(VariableCollection variableCollection, VariableFilter variableFilter, bool getComplexVariable, bool abortOnError, bool getXmlVariablePathValue, bool getCaptureInstanceId, bool getJsonExpressionVariableValue, DataFormat dataFormat, ResourceIdentity loggedOnResource, ResourceSummaryCollection associatedResourceGroups, bool jobLocked = false, ProcessIdentity caseProcessIdentity = null, ProcessIdentity ownerProcessIdentity = null, JobVariableCollection inMemoryVars = null, bool retrieveDataObjectJsonValue = true)
        {
            try
            {
                // Both checks run inside the try block, but their exceptions are not DbException,
                // so they reach the caller unwrapped.
                ArgumentValidator.ValidateForNotNull(@"variableCollection", variableCollection);
                ArgumentValidator.ValidateForNotNull(@"variableFilter", variableFilter);

                // These three collections gather deferred field lookups from every variable, so
                // each kind can be resolved in a single batch after the loop.
                VariableSearchResultCollection variableSearchResultCollection = new VariableSearchResultCollection();
                InstanceFieldCollection instanceFieldCollection = new InstanceFieldCollection();
                RuntimeCaptureVariableFieldCollection runtimeCaptureVariableFieldCollection = new RuntimeCaptureVariableFieldCollection();
                RuntimeDataBackboneVariableFieldCollection runtimeDataBackboneVariableFieldCollection = new RuntimeDataBackboneVariableFieldCollection();

                string processName = variableFilter.ProcessIdentity != null ? variableFilter.ProcessIdentity.Name : string.Empty;

                // Data object fields are resolved first; the collection and the result list are
                // passed by ref, so the call may change them. The dictionary it returns holds
                // parent variable summaries that are handed to every later lookup.
                Dictionary<string, VariableSummary> parentVariablesSummary = this.GetDataObjectFieldValues(ref variableCollection, variableFilter, getComplexVariable, abortOnError, getXmlVariablePathValue, getCaptureInstanceId, getJsonExpressionVariableValue, dataFormat, ownerProcessIdentity, processName, ref variableSearchResultCollection,inMemoryVars);

                for (int index = 0; index < variableCollection.Count; ++index)
                {
                    Variable variable = variableCollection[index];

                    // Data object fields were already handled by the call above, so they are
                    // skipped here to avoid a second lookup.
                    if (variable.IsDataObjectField)
                    {
                        continue;
                    }

                    // Each variable gets its own retrieval context, built from the shared flags
                    // plus its id and base type.
                    RetrieveVariableValue retrieveVariableValue = this.InternalInitializeVariableInfo(variableFilter, getComplexVariable, abortOnError, getXmlVariablePathValue, getCaptureInstanceId, getJsonExpressionVariableValue, variable.Identity.Id, variable.BaseVariableType, inMemoryVars, retrieveDataObjectJsonValue);

                    retrieveVariableValue.ParentVariablesSummary = parentVariablesSummary;
                    VariableCategory variableCategory = VariableCategory.None;
                    VariableSummary variableSummary = null;

                    // The category is passed by ref and set by the lookup; it is then stored with
                    // the summary in the result list, which may also update the variable through
                    // its ref parameter.
                    variableSummary = this.GetValueForVariable(retrieveVariableValue, ref variableCategory, dataFormat, processName, true, ownerProcessIdentity,inMemoryVars);

                    variableSearchResultCollection.AddSearchResult(variableSummary, variableCategory, false, ref variable);

                    // Entity, capture and data backbone fields are only gathered at this point;
                    // their values are fetched after the loop finishes.
                    if (retrieveVariableValue.EntityInstanceFieldCollection.Count > 0)
                    {
                        instanceFieldCollection.AddRange(retrieveVariableValue.EntityInstanceFieldCollection);
                    }

                    if (retrieveVariableValue.CaptureVariableFieldCollection.Count > 0)
                    {
                        runtimeCaptureVariableFieldCollection.AddRange(retrieveVariableValue.CaptureVariableFieldCollection);
                    }

                    if (retrieveVariableValue.DataBackboneVariableFieldCollection.Count > 0)
                    {
                        runtimeDataBackboneVariableFieldCollection.AddRange(retrieveVariableValue.DataBackboneVariableFieldCollection);
                    }
                }

                // The batch steps run after the loop, so each kind of deferred field is resolved
                // in one call. The results are then written back into the matching variables in
                // variableCollection.
                if (instanceFieldCollection.Count > 0)
                {
                    EntityFieldProcessing.FireEvent(instanceFieldCollection, true);

                    // Atleast one of them should have data retrieved, as its a entity field
                    instanceFieldCollection.SetValuesInvariableCollection(variableCollection);
                }
                
                if (runtimeCaptureVariableFieldCollection.Count > 0)
                {
                    // Capture fields are fetched with the logged-on resource and its groups, and
                    // only afterwards copied into the variables; reversing the two calls would
                    // copy values before they exist.
                    CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(runtimeCaptureVariableFieldCollection, true, loggedOnResource, associatedResourceGroups);
                    CaptureVariableProcessor.SetValuesInvariableCollection(runtimeCaptureVariableFieldCollection, variableCollection);
                }
                
                if (runtimeDataBackboneVariableFieldCollection.Count > 0)
                {
                    runtimeDataBackboneVariableFieldCollection.SetValuesInvariableCollection(variableCollection, true);
                }

                // Document set handling runs only when the filter is not initialising checklist
                // values, and only after every variable holds its final value.
                if (!variableFilter.InitializeChecklistVariableValue)
                {
                    // To update the latest Instance and create a new instance with the updated value
                    // We need to check if we need to update the latest instance and create a new one
                    ProcessIdentity identity = this.HandleDocumentSetProperties(variableCollection, variableFilter, jobLocked);
                    // caseProcessIdentity acts as an output: when both it and the returned
                    // identity are non-null, its Id and Version are overwritten in place for the
                    // caller.
                    if (identity != null && caseProcessIdentity != null)
                    {
                        caseProcessIdentity.Id = identity.Id;
                        caseProcessIdentity.Version = identity.Version;
                    }
                }

                // The same values reach the caller twice: once through this result list and once
                // through the variables in variableCollection, which were changed in place.
                return variableSearchResultCollection;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }
        }

        /// <summary>
        /// Retrieves a Particular Variable.
        /// </summary>
        /// <param name="variable">
        /// The variable.
        /// </param>
        /// <param name="variableFilter">
        /// The variable Filter.
        /// </param>
        /// <param name="returnXmlForCaptureVariables">If true, will return XmlNode for capture variables, false will return only xpath
        /// Caution: For internal without using Xpath value is not allowed for returnXml should be true
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Most of the places we need instance id")]
        public void GetVariableValue(Variable variable, VariableFilter variableFilter, bool returnXmlForCaptureVariables = false)
        {   
            // Single-variable version of GetValuesForVariables; unlike that method, it also
            // collects and applies data object fields, and it has no logged-on resource.
            InstanceFieldCollection instanceFieldCollection = new InstanceFieldCollection();
            RuntimeCaptureVariableFieldCollection runtimeCaptureVariableFieldCollection = new RuntimeCaptureVariableFieldCollection();
            RuntimeDataBackboneVariableFieldCollection runtimeDataBackboneVariableFieldCollection = new RuntimeDataBackboneVariableFieldCollection();
            RuntimeDataObjectVariableFieldCollection runtimeDataObjectVariableFieldCollection = new RuntimeDataObjectVariableFieldCollection();
            VariableCollection variableCollection = new VariableCollection();
            // The variable is wrapped in a one-item collection so that it can use the same
            // collection-based write-back methods as the batch path.
            variableCollection.Add(variable);
            try
            {
                ArgumentValidator.ValidateForNotNull(@"variable", variable);
                ArgumentValidator.ValidateForNotNull(@"variableFilter", variableFilter);

                // Complex retrieval is always on and abort-on-error always off, so a failed lookup
                // does not throw from this step.
                RetrieveVariableValue retrieveVariableValue = this.InitializeVariableInfo(variableFilter);
                retrieveVariableValue.RetrieveComplexVariable = true;
                retrieveVariableValue.AbortOnError = false;
                retrieveVariableValue.ReturnXmlForCaptureVariables = returnXmlForCaptureVariables;
                retrieveVariableValue.SimpleVariable.Identity.Id = variable.Identity.Id;

                VariableCategory variableCategory = VariableCategory.None;
                VariableSummary tempVariableSummary = null;

                // The process name is passed when the filter has a process identity, and an empty
                // string when it does not.
                if (variableFilter.ProcessIdentity != null)
                {
                    tempVariableSummary = this.GetValueForVariable(retrieveVariableValue, ref variableCategory, DataFormat.Default, variableFilter.ProcessIdentity.Name, true);
                }
                else
                {
                    tempVariableSummary = this.GetValueForVariable(retrieveVariableValue, ref variableCategory, DataFormat.Default, string.Empty, true);
                }

                // When a summary is found, the caller's variable takes its type, value and
                // identity and is marked Found; when none is found, the variable is left as it
                // was.
                if (tempVariableSummary != null)
                {
                    variable.VariableType = tempVariableSummary.VariableType;
                    variable.Value = tempVariableSummary.Value;
                    variable.Found = true;
                    variable.Identity = tempVariableSummary.Identity;
                }

                // As in the batch method, the deferred fields are gathered first and then resolved
                // and written into the one-item collection, which updates the caller's variable.
                if (retrieveVariableValue.EntityInstanceFieldCollection.Count > 0)
                {
                    instanceFieldCollection.AddRange(retrieveVariableValue.EntityInstanceFieldCollection);
                }

                if (retrieveVariableValue.CaptureVariableFieldCollection.Count > 0)
                {
                    runtimeCaptureVariableFieldCollection.AddRange(retrieveVariableValue.CaptureVariableFieldCollection);
                }

                if (retrieveVariableValue.DataBackboneVariableFieldCollection.Count > 0)
                {
                    runtimeDataBackboneVariableFieldCollection.AddRange(retrieveVariableValue.DataBackboneVariableFieldCollection);
                }

                if (retrieveVariableValue.DataObjectVariableFieldCollection.Count > 0)
                {
                    runtimeDataObjectVariableFieldCollection.AddRange(retrieveVariableValue.DataObjectVariableFieldCollection);
                }

                if (instanceFieldCollection.Count > 0)
                {
                    EntityFieldProcessing.FireEvent(instanceFieldCollection, true);

                    // Atleast one of them should have data retrieved, as its a entity field
                    instanceFieldCollection.SetValuesInvariableCollection(variableCollection);
                }
                
                if (runtimeCaptureVariableFieldCollection.Count > 0)
                {
                    // The capture fields are fetched with no logged-on resource and no resource
                    // groups.
                    CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(runtimeCaptureVariableFieldCollection, true, null, null);
                    CaptureVariableProcessor.SetValuesInvariableCollection(runtimeCaptureVariableFieldCollection, variableCollection);
                }
                
                if (runtimeDataBackboneVariableFieldCollection.Count > 0)
                {
                    runtimeDataBackboneVariableFieldCollection.SetValuesInvariableCollection(variableCollection, true);
                }

                if (runtimeDataObjectVariableFieldCollection.Count > 0)
                {
                    runtimeDataObjectVariableFieldCollection.SetValuesInvariableCollection(variableCollection, true);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }
        }

        /// <summary>
        /// Retrieves a Xml expression Variable.
        /// </summary>
        /// <param name="variableFilter">
        /// The variable Filter.
        /// </param>
        /// <param name="evaluateXmlExpression">evaluateXmlExpression</param>
        /// <returns>
        /// Variable Value of type XmlDocument if EvaluateXmlExpression is true, String if false.
        /// </returns>
        public object GetXmlExpressionVariableValue(VariableFilter variableFilter, bool evaluateXmlExpression)
        {
            try
            {
                // The filter is validated inside the try block, but a validation failure is not a
                // DbException and propagates unwrapped.
                ArgumentValidator.ValidateForNotNull(@"variableFilter", variableFilter);

                RetrieveVariableValue retrieveVariableValue = this.InitializeVariableInfo(variableFilter);

                retrieveVariableValue.EvaluateXmlExpression = evaluateXmlExpression;
                // A fresh XML expression variable is built with the id that the context already
                // holds in its simple variable.
                retrieveVariableValue.XmlExpressionVariable = new XmlExpressionVariable();
                retrieveVariableValue.XmlExpressionVariable.Identity = new VariableIdentity();
                retrieveVariableValue.XmlExpressionVariable.Identity.Id = retrieveVariableValue.SimpleVariable.Identity.Id;

                // The value is returned only when the internal lookup reports success. Per the
                // summary, it is an XmlDocument when evaluation is requested and a string
                // otherwise. Any other outcome falls through to return null.
                if (this.InternalGetXmlExpVariableValue(retrieveVariableValue))
                {
                    return retrieveVariableValue.XmlExpressionVariable.Value;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }

            return null;
        }

        /// <summary>
        /// This method is use to get complex variable details
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>VariableAssociationCollection</returns>
        public VariableAssociationCollection GetComplexVariableDetails(ProcessIdentity processIdentity)
        {
            // Returns one association for each member variable of a complex variable in the latest
            // version of the given process.
            ArgumentValidator.ValidateForNotNull(@"processIdentity", processIdentity);

            VariableAssociationCollection variableAssociationCollection = new VariableAssociationCollection();

            try
            {
                DatabaseAccessor dAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The join matches member rows to their parent VARIABLE rows on id, owner and
                // version. It limits both to the process as owner, at the highest version recorded
                // in BUSINESS_PROCESS.
                string queryString = @"SELECT VARIABLE_MEMBERS.VAR_ID,MEM_VAR_ID,VARIABLE.DISPLAY_NAME, VARIABLE.VAR_ID FROM VARIABLE_MEMBERS 
					INNER JOIN VARIABLE ON VARIABLE.VAR_ID=VARIABLE_MEMBERS.VAR_ID WHERE 
					VARIABLE_MEMBERS.MEM_VAR_OWNER_ID=@ProcessId AND VARIABLE_MEMBERS.VERSION=
					(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)
					AND VARIABLE.OWNER_ID=VARIABLE_MEMBERS.OWNER_ID AND VARIABLE.OWNER_ID= @ProcessId
                    AND VARIABLE.VERSION=VARIABLE_MEMBERS.VERSION";

                DatabaseCommand dCommand = dAccessor.GetSqlStringCommand(queryString);
                dAccessor.AddInParameter(dCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = dAccessor.ExecuteReader(dCommand))
                {
                    while (dataReader.Read())
                    {
                        // Rows with a null member id are skipped, so the count of associations can
                        // be lower than the number of rows returned.
                        if (!dataReader.IsDBNull(1))
                        {
                            VariableAssociation variableAssociation = new VariableAssociation();
                            variableAssociation.AssociationType = AssociationType.Variable;
                            variableAssociation.Identity = new VariableIdentity();
                            variableAssociation.Identity.Name = string.Empty;
                            // The association's identity is the member variable, with empty name
                            // and display name. The owning process's id and name are copied onto
                            // the association. The parent variable's id comes from column 3 and
                            // its display name from column 2.
                            variableAssociation.Identity.Id = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            variableAssociation.Identity.DisplayName = string.Empty;
                            variableAssociation.Usage = Usage.MemberVariable;
                            variableAssociation.Id = processIdentity.Id;
                            variableAssociation.Name = processIdentity.Name;
                            variableAssociation.ParentVariable = new VariableIdentity();
                            variableAssociation.ParentVariable.Id = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            variableAssociation.ParentVariable.DisplayName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                            variableAssociationCollection.Add(variableAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlError, dbException);
            }

            return variableAssociationCollection;
        }
    }
}
