namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Groupings;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Processes.Test;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    #region "IVariableRepository"

    /// <summary>
    /// This Interface declares method to access Variable Repository
    /// </summary>
    public interface IVariableRepository
    {
        #region ServerVariable

        /// <summary>
        /// Gets the server variables details.
        /// </summary>
        /// <param name="serverVariablesFilter"><see cref="ServerVariablesFilter" /></param>
        /// <returns><see cref="VariableCollection" /></returns>
        VariableCollection GetServerVariablesDetails(ServerVariablesFilter serverVariablesFilter);
        #endregion ServerVariable

        #region JobVariable

        /// <summary>
        /// Adds the job variables.
        /// </summary>
        /// <param name="jobIdentity"><see cref="JobIdentity" /></param>
        /// <param name="variables"><see cref="VariableCollection" /></param>
        /// <param name="useVariableOwnerId">if set to <c>true</c> if the owner id of the variable needs to be used.</param> 
        /// <param name="ignoreDuplicates">if set to true if the duplicate variable will be ignored</param>
        /// <param name="checkForTypeClashes">if set to true if the check for Type Clashes will be used</param>
        /// <param name="upgradeJob">If a job is being upgraded</param>
        /// <returns><see cref="VariableSummaryCollection" /></returns>
        VariableSummaryCollection AddJobVariables(JobIdentity jobIdentity, VariableCollection variables, bool useVariableOwnerId, bool ignoreDuplicates, bool checkForTypeClashes, bool upgradeJob);

        /// <summary>
        /// Gets the  variables.
        /// </summary>
        /// <param name="processSummary">Process Details</param>
        /// <param name="dataFormat">DataFormat, Either DataContract or XML</param>
        /// <param name="searchText">Text to be searched in Variables</param>
        /// <param name="retrieveSecureVariableValue">if set to <c>true</c> if secured variable value needs to be retrieved.</param>
        /// <param name="nullableSecure">If set to <c>true</c> all return variables which are 'secure' will retain their secure status.  If set to <c>false</c> then any return variables which may be currently 'secure' will have 'secure' removed from any in-memory variables.  The variables remain unchanged in the Server (since we cannot reference the Server within this method as we can from within a Job!.  Within a job any in-memory secure variables not returned will have 'secure' hould be considered in debug runtime if the Process is 'Running offline' and if all of the web services have been successfully 'Bypassed'.</param> 
        /// <param name="initStaticComplexVar">Should Init of Static Complex variable been performed (returns valid xml string values rather than empty(System.Xml.fDataContentClass='1'))</param>
        /// <param name="returnCategory">Should category be returned for Server variables?</param>
        /// <param name="isJobRuntime">if set to <c>true</c> [is job runtime].</param>
        /// <param name="retrieveVariableValue">if set to <c>true</c> [retrieve variable value].</param>
        /// <param name="getStaticDateValue">get the static date variable value.</param>
        /// <param name="variableIdentities">Identities of variables to be returned - if null, get all variables instead</param>
        /// <returns>
        /// <see cref="VariableCollection" />
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        VariableCollection GetVariables2(
            ProcessSummary processSummary, 
            DataFormat dataFormat, 
            string searchText, 
            bool retrieveSecureVariableValue = true, 
            bool? nullableSecure = default(bool?), 
            bool initStaticComplexVar = true, 
            bool returnCategory = true, 
            bool isJobRuntime = false, 
            bool retrieveVariableValue = true, 
            bool getStaticDateValue = false, 
            VariableIdentityCollection variableIdentities = null);

        /// <summary>
        /// Gets the server variables.
        /// This is currently used by Server Job Trace
        /// </summary>
        /// <param name="serverVariablesFilter"><see cref="ServerVariablesFilter" /></param>
        /// <returns><see cref="VariableCollection" /></returns>
        VariableCollection GetServerVariablesInfo(ServerVariablesFilter serverVariablesFilter);
        #endregion JobVariable

        #region SessionVariable

        /// <summary>
        /// Gets the session variable identity.
        /// </summary>
        /// <param name="sessionVariableIdentity"><see cref="SessionVariableIdentity" /></param>
        /// <returns><see cref="SessionVariableIdentity" /></returns>
        SessionVariableIdentity GetSessionVariableIdentity(SessionVariableIdentity sessionVariableIdentity);
        #endregion SessionVariable

        #region SkinVariable

        /// <summary>
        /// Gets the skin variables.
        /// </summary>
        /// <param name="processSummary">The ProcessSummary</param>
        /// <returns>VariableCollection</returns>
        VariableCollection GetProcessSkinVariables(ProcessSummary processSummary);
        #endregion SkinVariable

        #region InitializationVariable

        /// <summary>
        /// Gets the  Input variables for the Map
        /// </summary>
        /// <param name="processIdentity">
        /// The Process' Identity
        /// </param>
        /// <returns>
        /// The <see cref="JobVariableCollection"/>
        /// </returns>
        JobVariableCollection GetProcessInputVariables(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the Initialization variables.
        /// </summary>
        /// <param name="processIdentity"><see cref="ProcessIdentity" /></param>
        /// <returns><see cref="VariableIdentityCollection" /></returns>
        VariableIdentityCollection GetProcessInitializationVariables(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the  Output variables for the Map
        /// </summary>
        /// <param name="processIdentity">
        /// The Process' Identity
        /// </param>
        /// <returns>
        /// The <see cref="VariableIdentityCollection"/>
        /// </returns>
        VariableIdentityCollection GetProcessOutputVariables(ProcessIdentity processIdentity);
        #endregion InitializationVariable

        #region WorkQueueDefinitionVariable

        /// <summary>
        /// Gets the variable display name.
        /// </summary>
        /// <param name="variableIdentity">Variable identity.</param>
        /// <returns>Variable Display Name</returns>
        string GetVariableDisplayName(VariableIdentity variableIdentity);
        #endregion WorkQueueDefinitionVariable

        #region ArchiveVariable

        /// <summary>
        /// Gets the finished job variables.
        /// </summary>
        /// <param name="jobFilter"><see cref="JobFilter" /></param>
        /// <returns><see cref="VariableCollection" /></returns>
        VariableCollection GetFinishedJobVariables(JobFilter jobFilter);
        #endregion ArchiveVariable

        #region GroupingVariable

        /// <summary>
        /// Adds the data groupings.
        /// </summary>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="groupingCollection">The GroupingCollection</param>
        /// <returns>the DuplicateGroupingsCollection</returns>
        ProcessImportDuplicateItemCollection AddDataGroupings(ProcessIdentity processIdentity, GroupingCollection groupingCollection);
        #endregion GroupingVariable

        #region Variable

        /// <summary>
        /// Adds the variable data.
        /// </summary>
        /// <param name="processIdentity"><see cref="ProcessIdentity" /></param>
        /// <param name="variableSummary"><see cref="VariableSummary" /></param>
        /// <param name="supportSkin"><see cref="Boolean"/></param>
        void AddVariableData(ProcessIdentity processIdentity, VariableSummary variableSummary, bool supportSkin);

        /// <summary>
        /// Adds the XML expression variable.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="xmlExpressionVariable">The XmlExpressionVariable.</param>
        /// <param name="isImport">if set to true [is import].</param>
        /// <param name = "overWrite">overwrite if variable already exists</param>
        /// <param name= "spaPackageImportResult"> variables and permissions dependency for artifacts</param>
        /// <returns>
        ///     <see cref="VariableSummary" />
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "overWrite", Justification = "ok")]
        VariableSummary AddXmlExpressionVariable(ProcessIdentity processIdentity, XmlExpressionVariable xmlExpressionVariable, bool isImport, bool overWrite = false, SpaPackageImportResult spaPackageImportResult = null);

        /// <summary>
        /// Adds the XML expression variable.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="xmlExpressionVariable">The XmlExpressionVariable.</param>
        void AddXmlExpressionVariable(ProcessIdentity processIdentity, XmlExpressionVariable xmlExpressionVariable);

        /// <summary>
        /// Gets the XML expression variable.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableIdentity">Variable identity.</param>
        /// <param name="evaluateExpression">if set to true [evaluate expression].</param>
        /// <returns><see cref="XmlExpressionVariable" /></returns>
        XmlExpressionVariable GetXmlExpressionVariable(ProcessIdentity processIdentity, VariableIdentity variableIdentity, bool evaluateExpression);

        /// <summary>
        /// Adds the complex variable.
        /// </summary>
        /// <param name="complexVariable"><see cref="ComplexVariable" /></param>
        /// <param name="processIdentity"><see cref="ProcessIdentity" /></param>
        /// <param name="isImport">Whether this is an import</param>
        /// <returns>
        /// <see cref="VariableSummary" />
        /// </returns>
        VariableSummary AddComplexVariable(ComplexVariable complexVariable, ProcessIdentity processIdentity, bool isImport);

        /// <summary>
        /// Gets the XML expression variable value.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableIdentity">Variable identity.</param>
        /// <returns><see cref="XmlExpressionVariable" /></returns>
        XmlExpressionVariable GetXmlExpressionVariableValue(ProcessIdentity processIdentity, VariableIdentity variableIdentity);

        /// <summary>
        /// Adds the complex variable.
        /// </summary>
        /// <param name="complexVariable"><see cref="ComplexVariable" /></param>
        /// <param name="processIdentity"><see cref="ProcessIdentity" /></param>
        void AddComplexVariable(ComplexVariable complexVariable, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the complex variable.
        /// </summary>
        /// <param name="variableInfo"><see cref="Variable" /></param>
        /// <param name="isJobRuntime">if set to true if this is for running a job (should never be initialised)</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        void GetComplexVariable(RetrieveVariableValue variableInfo, bool isJobRuntime = false);

        /// <summary>
        /// Adds the server simple variables.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableCollection">Variable collection.</param>
        /// <param name="isImport">if set to true [is import].</param>
        /// <param name="overwrite">if set to true [overwrite].</param>
        /// <param name= "spaPackageImportResult"> variables and permissions dependency for artifacts</param>
        /// <returns>
        ///     <see cref="VariableSummaryCollection" />
        /// </returns>
        VariableSummaryCollection AddServerSimpleVariables(ProcessIdentity processIdentity, VariableSummaryCollection variableCollection, bool isImport, bool overwrite, SpaPackageImportResult spaPackageImportResult);

        /// <summary>
        /// Adds the server XML expression variables.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableCollection">Variable collection.</param>
        /// <param name="isImport">if set to true [is import].</param>
        /// <param name="overwrite">if set to true [overwrite].</param>
        /// <param name= "spaPackageImportResult"> variables and permissions dependency for artifacts</param>
        /// <returns>
        ///     <see cref="VariableSummaryCollection" />
        /// </returns>
        VariableSummaryCollection AddServerXmlExpressionVariables(ProcessIdentity processIdentity, VariableCollection variableCollection, bool isImport, bool overwrite, SpaPackageImportResult spaPackageImportResult);

        /// <summary>
        /// Adds the server complex variables.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableCollection">Variable collection.</param>
        /// <param name="isImport">whether this is an import</param>
        /// <returns>
        ///     <see cref="VariableSummaryCollection" />
        /// </returns>
        VariableSummaryCollection AddServerComplexVariables(ProcessIdentity processIdentity, VariableCollection variableCollection, bool isImport);

        /// <summary>
        /// deletes the variables for owner id.
        /// </summary>
        /// <param name="variableIdentity">Variable identity.</param>
        /// <param name="ownerIds">Owner ids.</param>
        void DeleteVariablesForOwnerId(VariableIdentity variableIdentity, StringCollection ownerIds);

        /// <summary>
        /// Deletes the XML expression variable.
        /// </summary>
        /// <param name="variableIdentity">The variable identity.</param>
        void DeleteXmlExpressionVariable(VariableIdentity variableIdentity);

        /// <summary>
        /// Deletes the variable.
        /// </summary>
        /// <param name="variableIdentity">The variable identity.</param>
        void DeleteVariable(VariableIdentity variableIdentity);

        /// <summary>
        /// updates the XML expression variable.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="xmlExpressionVariable">The XML expression variable.</param>
        /// <param name="getRollbackLogData">if set to <c>true</c> [get rollback log data].</param>
        /// <param name="rollbackLog">The rollback log.</param>
        /// <returns><c>true</c> if successful.</returns>
        bool UpdateXmlExpressionVariable(ProcessIdentity processIdentity, XmlExpressionVariable xmlExpressionVariable, bool getRollbackLogData, ref RollbackLog rollbackLog);

        /// <summary>
        /// updates the XML variable.
        /// </summary>
        /// <param name="xmlVariable">The XML Variable.</param>
        /// <param name="variableFilter">The variable Filter.</param>
        /// <returns>whether operation was successful.</returns>
        bool UpdateXmlVariable(XmlVariable xmlVariable, VariableFilter variableFilter);
      
        /// <summary>
        /// Gets the server variable value.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <returns><see cref="Variable" /></returns>
        Variable GetServerVariableValue(string variableId);

        /// <summary>
        /// Gets the server variable.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <returns><see cref="Variable" /></returns>
        Variable GetServerVariable(string variableId);

        /// <summary>
        /// Gets the type of the variable owner.
        /// </summary>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <returns><see cref="VariableScope" /></returns>
        [SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", Justification = "need out parameters")]
        VariableScope GetVariableOwnerType(VariableIdentity variableIdentity);

        /// <summary>
        /// Creates the job variables.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="processIdentity">The process identity.</param>
        void CreateJobVariables(string jobId, ProcessIdentity processIdentity);

        /// <summary>
        /// Sets the value of the system variable job identifier.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>A value indicating whether a value was found for the variable.</returns>
        bool SetValueOfSystemVariableJobId(JobIdentity jobIdentity);

        /// <summary>
        /// Updates the simple variable value.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="workQueueDefinitionId">The work queue definition id.</param>
        void UpdateSimpleVarValue(Variable variable, string workQueueDefinitionId);

        /// <summary>
        /// gets the historical variables.
        /// </summary>
        /// <param name="jobFilter">The job filter.</param>
        /// <returns>a <see cref="VariableCollection"/></returns>
        VariableCollection GetHistoricalVariables(JobFilter jobFilter);

        /// <summary>
        /// gets whether skin Variable is in use.
        /// </summary>
        /// <param name="varId">The variable Id</param>
        /// <param name="processIdentity">The Process identity</param>
        /// <returns>a <see cref="bool"/></returns>
        bool CheckSkinVariableInUse(string varId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the Skin Rules Variables
        /// </summary>
        /// <param name="processTemplate">The Process Template</param>
        /// <returns>List of Skin Rule Variables</returns>
        VariableSummaryCollection GetSkinRuleVariables(ProcessTemplate processTemplate);

        /// <summary>
        /// gets values of variables .
        /// </summary>
        /// <param name="jobFilter">the job Filter</param>
        /// <param name="variableIdentityCollection">collection of variableIdentity</param>
        /// <param name="checkInArchiveDB">whether to check in Archive DB</param>
        /// <param name="processIdentity">The Process identity</param>
        /// <param name="throwExceptionIfNotFound">whether to throw exception</param>
        /// <param name="inMemoryVars">The in-memory variables with any most up-to-date information</param>
        /// <returns>variableCollection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        VariableCollection GetJobVariablesValues(JobFilter jobFilter, VariableIdentityCollection variableIdentityCollection, bool checkInArchiveDB, ProcessIdentity processIdentity, bool throwExceptionIfNotFound = true, JobVariableCollection inMemoryVars = null);

        /// <summary>
        /// Gets the values for variable filters.
        /// </summary>
        /// <param name="variableCollection">The variable collection</param>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="getComplexVariable">if set to true if complex variable all details should be returned.</param>
        /// <param name="abortOnError">if set to true if the method should abort if there is an error.</param>
        /// <param name="getXmlVariablePathValue">if set to true if XMLVariable path value should be returned.</param>
        /// <param name="getCaptureInstanceId">get the capture Instance Id</param> 
        /// <param name="getJsonExpressionVariableValue">if set to <c>true</c> [get json expression variable value].</param>
        /// <param name="dataFormat">DataFormat, Either DataContract or XML</param>
        /// <param name="loggedOnResource">The resource identifier that will have been associated with the Activity and can therefore be used to limit the data returned.  Can be <c>null</c>.</param>
        /// <param name="associatedResourceGroups">The ids of the resource groups associated with the Activity variable filters will have been associated with the Activity and can therefore be used  to limit the data returned.  Can be <c>null</c>.</param>
        /// <param name="jobLocked">is the job Variables Locked For Update.</param>
        /// <param name="caseProcessIdentity">Optional Case-level process identity override for 'Process' {scope} type variables</param>
        /// <param name="ownerProcessIdentity">Optional Process-level process identity override for 'Owner' {scope} type variables</param>
        /// <param name="inMemoryVars">The in-memory variables with any most up-to-date information where the {scope} is <c>Job</c></param>
        /// <param name="retrieveDataObjectJsonValue">if set to <c>true</c> [retrieve document json value].</param>
        /// <returns>a <see cref="VariableSearchResultCollection"/>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        VariableSearchResultCollection GetValuesForVariables(
            VariableCollection variableCollection, 
            VariableFilter variableFilter, 
            bool getComplexVariable, 
            bool abortOnError, 
            bool getXmlVariablePathValue, 
            bool getCaptureInstanceId, 
            bool getJsonExpressionVariableValue, 
            DataFormat dataFormat, 
            ResourceIdentity loggedOnResource, 
            ResourceSummaryCollection associatedResourceGroups, 
            bool jobLocked = false, 
            ProcessIdentity caseProcessIdentity = null, 
            ProcessIdentity ownerProcessIdentity = null, 
            JobVariableCollection inMemoryVars = null,
            bool retrieveDataObjectJsonValue = true);

        /// <summary>
        /// gets the xmlexpression variable value.
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="evaluateXmlExpression">if set to true evaluate expression.</param>
        /// <returns> an object</returns>
        object GetXmlExpressionVariableValue(VariableFilter variableFilter, bool evaluateXmlExpression);

        /// <summary>
        /// Gets the initialization variable mappings.
        /// </summary>
        /// <param name="processIdentity">
        /// The Process' Identity
        /// </param>
        /// <returns>
        /// The <see cref="VariableMappingCollection"/>
        /// </returns>
        VariableMappingCollection GetProcessInitializationVariableMappings(ProcessIdentity processIdentity);

        /// <summary>
        /// Deletes the skin variables.
        /// </summary>
        /// <param name="skinVarCollection">Skin variable collection</param>
        /// <param name="processIdentity">The Process' Identity</param>
        void DeleteSkinVariables(SkinVariableCollection skinVarCollection, ProcessIdentity processIdentity);

        /// <summary>
        /// Sets the value of the system variable previous resource.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <param name="previousResourceVarValue">the value of previous resource variable</param>
        /// <returns>A value indicating whether a value was found for the variable.</returns>
        bool SetValueOfSystemVariablePreviousResource(JobIdentity jobIdentity, VariableIdentity variableIdentity, string previousResourceVarValue);

        /// <summary>
        /// Updates the terminated job variable.
        /// </summary>
        /// <param name="variableSummary">The variable summary.</param>
        /// <returns>returns true if job is locked.</returns>
        bool UpdateTerminatedJobVariable(VariableSummary variableSummary);

        /// <summary>
        /// Gets the server variable associations.
        /// </summary>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <param name="mapAssociations">The map associations.</param>
        /// <param name="nodeAssociations">The node associations.</param>
        /// <param name="serverVariableAssociations">The server variable associations.</param>
        void GetServerVariableAssociations(VariableIdentity variableIdentity, VariableAssociationCollection mapAssociations, VariableAssociationCollection nodeAssociations, VariableAssociationCollection serverVariableAssociations);

        /// <summary>
        /// Checks if the variable with the given variable identity exists in process along with it's status is Online or not.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="variableIdentity">variable identity</param>
        /// <returns>bool</returns>
        bool DoesVariableExistsInProcess(string processId, VariableIdentity variableIdentity);

        /// <summary>
        /// Does this Variable exist as a Skin Variable?
        /// </summary>
        /// <param name="varId">The Variable's Id</param>
        /// <param name="mapId">The Task's Id</param>
        /// <returns>
        /// <c>true</c> if this Variable is a Skin variable
        /// </returns>
        bool DoesSkinVariableExists(string varId, string mapId);

        /// <summary>
        /// Updates the variable.
        /// </summary>
        /// <param name="variableFilter">The variable filter</param>
        /// <param name="variable">The variable</param>
        void UpdateVariable(VariableFilter variableFilter, Variable variable);

        /// <summary>
        /// Updates the AWF variable.
        /// </summary>
        /// <param name="variableFilter">The variable filter</param>
        /// <param name="variable">The variable</param>
        /// <param name="workQueueDefinitionIdentity">The definition identity.</param>
        /// <param name="loggedOnResource">The logged on resource</param>
        /// <param name="mappedVariables">The optional Mapped Variables</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "AWF", Justification = "valid term for us")]
        void UpdateAWFVariable(VariableFilter variableFilter, Variable variable, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, ResourceIdentity loggedOnResource, VariableCollection mappedVariables = null);

        /// <summary>
        /// Updates the variable list.
        /// </summary>
        /// <param name="variableFilter">The variable filter</param>
        /// <param name="variables">The list of variables</param>
        /// <param name="workQueueDefinitionIdentity">The definition identity.</param>
        /// <param name="loggedOnResource">The logged on resource</param>
        void UpdateVariables(VariableFilter variableFilter, VariableCollection variables, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, ResourceIdentity loggedOnResource);

        /// <summary>
        /// Adds the simple variable.
        /// </summary>
        /// <param name="simpleVariable">The simple variable.</param>
        /// <param name="processIdentity">The process identity.</param>
        void AddSimpleVariable(Variable simpleVariable, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the complex variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="variableFilter">The Variablefilter.</param>
        /// <param name = "returnXmlForCaptureVariables">if set to true Xml for variables would be returned.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Most of the place we need instance id not the xml.")]
        void GetVariableValue(Variable variable, VariableFilter variableFilter, bool returnXmlForCaptureVariables = false);

        /// <summary>
        /// Adds the session variable.
        /// </summary>
        /// <param name="sessionVariable">The session variable.</param>
        /// <param name="isImport">indicates whether this is an import of providers from a Package.</param>
        void AddSessionVariable(SessionVariable sessionVariable, bool isImport);

        /// <summary>
        /// Gets the session variables.
        /// </summary>
        /// <param name="sessionVariableFilter">The session variable filter.</param>
        /// <returns>session variables</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        SessionVariableCollection GetSessionVariables(SessionVariableFilter sessionVariableFilter);

        /// <summary>
        /// Deletes the session variable.
        /// </summary>
        /// <param name="sessionVariableIdentity">The session variable.</param>
        void DeleteSessionVariable(SessionVariableIdentity sessionVariableIdentity);

        /// <summary>
        /// Updates the session variable.
        /// </summary>
        /// <param name="sessionVariable">The session variable.</param>
        /// <param name="isImport">indicates whether this is an import of providers from a Package.</param>
        void UpdateSessionVariable(SessionVariable sessionVariable, bool isImport);
        #endregion Variable

        #region Map

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <param name="ownerIdCollection">The owner id collection.</param>
        /// <param name="complexVariableProcess">The process identity corresponding to the complex variable being retrieved, if applicable.</param>
        /// <param name="categoryId">The category identity if the variables to be returned must belong to this category otherwise <c>null</c>.</param>
        /// <param name="getXmlStringForDocumentOrFolderVariable">whether XML for documents and folder variables should be returned.</param>
        /// <returns>
        ///     <see cref="VariableCollection" />
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Parameter 'getXmlStringForDocumentOrFolderVariable' by default needs to be False inorder not to effect the existing functionality.")]
        VariableCollection GetVariables(VariableIdentityCollection ownerIdCollection, ProcessIdentity complexVariableProcess, CategoryIdentity categoryId, bool getXmlStringForDocumentOrFolderVariable = false);

        /// <summary>
        /// Gets the server variables values.
        /// </summary>
        /// <param name="variableCollection"><see cref="VariableCollection" /></param>
        void GetServerVariablesValues(VariableCollection variableCollection);
        #endregion Map

        #region Job

        /// <summary>
        /// Adds the variables.
        /// </summary>
        /// <param name="variableCollection"><see cref="VariableCollection" /></param>
        void AddVariables(VariableCollection variableCollection);

        /// <summary>
        /// Update the variable list.
        /// </summary>
        /// <param name="variableFilter">The variable filter</param>
        /// <param name="variableCollection">The list of variables</param>
        /// <param name="loggedOnResource">The resource under which activity execution is running</param>
        /// <param name="actualVariables">The actual Variables (including sensitive Var Ids)</param>
        /// <param name="updatedDataObjectMappedVariables">Collection of variables mapped in Step only if Steps Data Object updated</param>
        void UpdateVariables(VariableFilter variableFilter, VariableCollection variableCollection, ResourceIdentity loggedOnResource, VariableCollection actualVariables = null, VariableCollection updatedDataObjectMappedVariables = null);

        /// <summary>
        /// Gets the previous resource settings.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        ///     <see cref="VariableCollection" />
        /// </returns>
        VariableCollection GetPreviousResourceSettings(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the value of the  Variable
        /// </summary>
        /// <param name="variableIdentity"><see cref="VariableIdentity" /></param>
        /// <param name="abortOnError">If set to true if the method should abort if there is a failure condition</param>
        /// <returns><see cref="VariableSummary"/></returns>
        VariableSummary GetVariableValueAndType(VariableIdentity variableIdentity, bool abortOnError);
        
        /// <summary>
        /// Gets the initialization variables.
        /// </summary>
        /// <param name="processIdentity"><see cref="ProcessIdentity" /></param>
        /// <param name="evaluateXMLVariables">if set to <c>true</c> [evaluate XML variables].</param>
        /// <param name="evaluateXMLExpressions">if set to <c>true</c> [evaluate XML expressions].</param>
        /// <param name="getFormData">if set to <c>true</c> [get form data].</param>
        /// <param name="getForLatestProcessVersion">if set to <c>true</c> [get for latest process version].</param>
        /// <param name="evaluateJSONExpressions">if set to <c>true</c> [evaluate json expressions].</param>
        /// <returns>
        ///     <see cref="InitializationVariablesOutput" />
        /// </returns>
        InitializationVariablesOutput GetInitializationVariables(ProcessIdentity processIdentity, bool evaluateXMLVariables, bool evaluateXMLExpressions, bool getFormData, bool getForLatestProcessVersion, bool evaluateJSONExpressions);

        /// <summary>
        /// gets the variable type and value for doc.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableCollection">The variable collection.</param>
        void GetVariableTypeAndValueForDoc(ProcessIdentity processIdentity, VariableCollection variableCollection);
        #endregion Job

        #region Skin Reuleset

        /// <summary>
        /// Gets the Session Variable By Name
        /// </summary>
        /// <param name="sessionVariableIdentity">The SessionVariable identity by name</param>
        /// <returns>The SessionVariable</returns>
        SessionVariable GetSessionVariableByName(SessionVariableIdentity sessionVariableIdentity);

        /// <summary>
        /// Gets the Session Variable By Identity
        /// </summary>
        /// <param name="sessionVariableIdentity">The SessionVariable identity by Id</param>
        /// <returns>The SessionVariable</returns>
        SessionVariable GetSessionVariableById(SessionVariableIdentity sessionVariableIdentity);

        #endregion Skin Reuleset

        /// <summary>
        /// Updates the server variable value.
        /// </summary>
        /// <param name="updatedVariable">The updated variable value</param>
        void UpdateServerVariableValue(VariableValue updatedVariable);

        /// <summary>
        /// Gets the session variables by names
        /// </summary>
        /// <param name="collection">string collection containing session variable names</param>
        /// <returns>SessionVariableCollection</returns>
        SessionVariableCollection GetSessionVariablesByIdentities(StringCollection collection);

        /// <summary>
        /// Bulk updates the secure server variable values with new Security Key
        /// </summary>
        /// <param name="oldSecurityKey">the old security key</param>
        /// <param name="newSecurityKey">the new security key</param>
        void UpdateSecureServerVariableValuesWithNewSecurityKey(string oldSecurityKey, string newSecurityKey);
        
        /// <summary>
        /// Evaluates the and get json expression variable value.
        /// </summary>
        /// <param name="variable">
        /// The variable.
        /// </param>
        /// <param name="processIdentity">
        /// The process identity.
        /// </param>
        /// <param name="ownerId">
        /// The owner ID.
        /// </param>
        /// <param name="version">The version.</param>
        /// <returns>
        /// The <see cref="VariableSummary"/>.
        /// </returns>
        VariableSummary EvaluateAndGetJsonExpressionVariableValue(Variable variable, ProcessIdentity processIdentity, string ownerId, double version);

        /// <summary>
        /// Updates the value of the variable.
        /// </summary>
        /// <param name="updateVariable">The update variable.</param>
        /// <param name="additionalVarTypes">The additional variable types.</param>
        /// <param name="useDynamic">if set to <c>true</c> the variables has to be updated using dynamic queries.</param>
        /// <param name="dynamic">The dynamic.</param>
        /// <returns>
        ///   <c>true</c> if successful.
        /// </returns>
        bool UpdateVariableValue(UpdateVariableValue updateVariable, VariableType[] additionalVarTypes, bool useDynamic, short @dynamic);

        /// <summary>
        /// Updates the value of the variable.
        /// </summary>
        /// <param name="updateVariable">The update variable.</param>
        /// <param name="additionalVarTypes">The additional variable types.</param>
        /// <param name="useDynamic">if set to <c>true</c> the variables has to be updated using dynamic queries.</param>
        /// <param name="dynamic">The Dynamic.</param>
        /// <param name="isLiveDB">if set to <c>true</c> then use 'LiveDB' for any dynamic queries otherwise use archive db.</param>
        /// <returns>
        ///   <c>true</c> if successful.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        bool UpdateVariableValue2(UpdateVariableValue updateVariable, VariableType[] additionalVarTypes, bool useDynamic, short @dynamic, bool isLiveDB = true);

        /// <summary>
        /// Updates the variables.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="version">The version.</param>
        /// <param name="variables">The variables.</param>
        void UpdateJobVariables(string ownerId, double version, VariableCollection variables);

        /// <summary>
        /// Gets the latest variables name
        /// </summary>
        /// <param name="assertions">The collection of assertions</param>
        /// <param name="resource">The logged on resource</param>
        /// <param name="jobId">The job id</param>
        /// <param name="processes">The collection of the processes</param>
        /// <returns>Latest Variables Name</returns>
        StringCollection GetLatestVariablesName(ScriptAssertionCollection assertions, ResourceIdentity resource, string jobId, ProcessIdentityCollection processes);
    }
    #endregion "IVariableRepository"

}
