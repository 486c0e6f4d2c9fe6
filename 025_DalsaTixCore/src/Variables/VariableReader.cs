using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Scripting;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using System.Xml;
namespace DalsaTix.Core.Variables
{
    public class VariableReader
    {
        /// <summary>
        ///  Retrieves the process variables.
        /// </summary>
        /// <param name="processSummary">The process summary.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="initStaticComplexVar">if set to <c>true</c> [initialize static complex variables].</param>
        /// <param name="returnCategoryName">if set to <c>true</c> [return category name].</param>
        /// <param name="isJobRuntime">if set to <c>true</c> [is job runtime].</param>
        /// <param name="retrieveValue">if set to <c>true</c> [retrieve value].</param>
        /// <param name="getStaticDateValue">if set to <c>true</c> [get static date value].</param>
        /// <returns>returns variable collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public VariableCollection GetProcessVariables(ProcessSummary processSummary, DataFormat dataFormat, bool initStaticComplexVar = true, bool returnCategoryName = true, bool isJobRuntime = true, bool retrieveValue = true, bool getStaticDateValue = false)
        {
            VariableCollection variables = new VariableCollection();
            // Each read runs in a suppressed scope so it neither joins nor rolls back with any
            // ambient transaction of the caller. The same pattern repeats in every method of this
            // class.
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                var validate = new ValidationExecutor();
                // The process is validated only when its identity carries a name; a failure ends
                // the method before any read.
                validate.ValidateProcessIfNameSpecified(processSummary.Identity);
                // An empty string is passed as the extra filter, together with a fixed true
                // option, for every caller of this method.
                variables = RepositoryFactory.CreateVariableRepository().GetVariables2(processSummary, dataFormat, string.Empty, retrieveValue, null, initStaticComplexVar, returnCategoryName, isJobRuntime, true, getStaticDateValue);
                tran.Complete();
            }
            finally
            {
                // The scope is always disposed, even when the read throws; disposing a scope that
                // was not completed leaves no open transaction behind.
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variables;
        }

        /// <summary>
        /// Gets the process input variables.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>returns job variable collection</returns>
        public JobVariableCollection GetProcessInputVariables(ProcessIdentity processIdentity)
        {
            JobVariableCollection jobVariables = new JobVariableCollection();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                jobVariables = RepositoryFactory.CreateVariableRepository().GetProcessInputVariables(processIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return jobVariables;
        }

        /// <summary>
        /// Gets the input and output variables for which the job has data, for the specified job.
        /// </summary>
        /// <param name="jobSummary">The job summary.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="retrieveValue">if set to <c>true</c> [retrieve value].</param>
        /// <param name="variableInputOutput">The variable input output.</param>
        /// <param name="getCaptureInstanceId">if set to <c>true</c> [get capture instance id].</param>
        /// <param name="loggedOnResource">Logged on Resource</param>
        /// <param name="outputVariables">The output Variables of existing job to set Default Value gor new Job </param>
        /// <param name="getCreateNewJobActivityOutputVariables">if set to <c>true</c> [get input and output variables for new job activity] </param>
        /// <returns>returns input output variable</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public InputOutputVariables GetActivityInputOutputVariables(JobSummary jobSummary, JobActivityIdentity jobActivityIdentity, bool retrieveValue, VariableInputOutput variableInputOutput, bool getCaptureInstanceId, ResourceIdentity loggedOnResource, VariableCollection outputVariables = null, bool getCreateNewJobActivityOutputVariables = false)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("jobDecisionIdentity", jobActivityIdentity);
            InputOutputVariables variables = null;
            // Only the job id and the embedded process count are carried over; this identity is
            // used only when the job details must be loaded.
            JobIdentity jobIdentity = new JobIdentity { Id = jobActivityIdentity.JobId, EmbeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount };
            jobIdentity.Id = jobActivityIdentity.JobId;
            // When no summary is passed, the job's process details are loaded so the process id
            // and version below can be resolved.
            if (jobSummary == null)
            {
                JobReader jobReader = new JobReader();
                jobSummary = jobReader.GetProcessDetails(jobIdentity, false);
            }

            // For a create-new-job activity, the output variables come from the activity's mapping
            // definition and not from the activity repository. Input variables stay unset in that
            // case.
            if (getCreateNewJobActivityOutputVariables)
            {
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = jobSummary.ProcessId;
                processIdentity.Version = jobSummary.ProcessVersion;
                processIdentity.Name = jobSummary.ProcessName;

                ProcessReader processReader = new ProcessReader();
                var createJobActivity =
                    (CreateNewJobActivity)processReader.GetCreateNewJobInfo(processIdentity, jobActivityIdentity.NodeId, false, true);

                // When no activity or mapping is found, variables stays null and the method
                // returns null, even if values were asked for.
                if (createJobActivity != null && createJobActivity.OutputMappedVariables != null)
                {
                    variables = new InputOutputVariables();
                    variables.OutputVariables = createJobActivity.OutputMappedVariables.GetVariables(false);
                }
            }
            else
            {
                TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
                try
                {
                    IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                    ProcessActivityIdentity jobDecisionNode = new ProcessActivityIdentity
                    {
                        NodeId = jobActivityIdentity.NodeId,
                        ProcessId = jobSummary.ProcessId,
                        Version = jobSummary.ProcessVersion,
                    };

                    variables = activityRepository.GetActivityInputOutputVariables(jobDecisionNode, variableInputOutput, outputVariables);
                    tran.Complete();
                }
                finally
                {
                    if (tran != null) ((IDisposable)tran).Dispose();
                }
            }
            // Values are filled into the same objects that were just loaded, using the job's
            // owner, process and case as the filter.
            if (retrieveValue)
            {
                PopulateInputOutputVariableValues(jobSummary, variables, getCaptureInstanceId, loggedOnResource);
            }

            return variables;
        }

        public void PopulateInputOutputVariableValues(JobSummary jobSummary, InputOutputVariables inputOutputVariables,
            bool getCaptureInstanceId, ResourceIdentity loggedOnResource)
        {
            ArgumentValidator.ValidateForNotNull("jobSummary", jobSummary);
            // A sub-job owns its own variable values, so its id replaces the job id as the owner
            // whenever it is set. For example, job "J1" with sub-job "S1" reads values owned by
            // "S1".
            String ownerId = jobSummary.Id;
            if (!string.IsNullOrEmpty(jobSummary.SubJobId))
            {
                ownerId = jobSummary.SubJobId;
            }
            VariableFilter variableFilter = new VariableFilter { VariableIdentity = new VariableIdentity { OwnerId = ownerId } };

            variableFilter.ProcessIdentity = new ProcessIdentity { Id = jobSummary.ProcessId, Version = jobSummary.ProcessVersion };
            // The case is added to the filter only when the job is linked to one; otherwise
            // AssociatedCase stays unset.
            if (!string.IsNullOrEmpty(jobSummary.AssociatedCaseId))
            {
                variableFilter.AssociatedCase = new CaseIdentity { CaseId = jobSummary.AssociatedCaseId };
            }
            variableFilter.ServerId = GlobalSettings.ServerId;

            // A null holder or an empty list is skipped, so no repository call or transaction is
            // made for it.
            if (inputOutputVariables != null && inputOutputVariables.InputVariables != null && inputOutputVariables.InputVariables.Count > 0)
            {

                // Complex values, abort-on-error, XPath values and JSON expression values are all
                // requested. Only the capture instance id choice comes from the caller.
                GetValuesForVariables(variableFilter, inputOutputVariables.InputVariables, true, true, true, getCaptureInstanceId, true, loggedOnResource);
            }

            // Populate the output variable values
            if (inputOutputVariables != null && inputOutputVariables.OutputVariables != null && inputOutputVariables.OutputVariables.Count > 0)
            {
                GetValuesForVariables(variableFilter, inputOutputVariables.OutputVariables, true, true, true, getCaptureInstanceId, true, loggedOnResource);
            }
        }
        /// <summary>
        /// Gets the decision input variables.
        /// </summary>
        /// <param name="jobDecisionIdentity">The job decision identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>returns decision's input variables</returns>
        public VariableCollection GetDecisionInputVariables(AssemblyJobIdentity jobDecisionIdentity, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobDecisionIdentity", jobDecisionIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            InputOutputVariables variables = new InputOutputVariables();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                ProcessActivityIdentity jobDecisionNode = new ProcessActivityIdentity
                    {
                        NodeId = jobDecisionIdentity.NodeId,
                        ProcessId = processIdentity.Id,
                        Version = processIdentity.Version
                    };

                variables = activityRepository.GetActivityInputOutputVariables(jobDecisionNode, VariableInputOutput.Input, null);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            // Only the input side is asked for, so only InputVariables is returned. The output
            // side is ignored.
            return variables.InputVariables;
        }


        /// <summary>
        /// Gets the value of the variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="returnXmlForCaptureVariables">if set to <c>true</c> [return xml for capture variables].</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Most of the time we need instance id not xml")]
        public void GetVariableValue(Variable variable, VariableFilter variableFilter, Boolean returnXmlForCaptureVariables = false)
        {
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                RepositoryFactory.CreateVariableRepository().GetVariableValue(variable, variableFilter, returnXmlForCaptureVariables);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
        }

        /// <summary>
        /// Checks the skin variable in use for processes and returns true / false.
        /// </summary>
        /// <param name="varId">The variable id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>returns bool</returns>
        public bool CheckSkinVariableInUse(string varId, ProcessIdentity processIdentity)
        {
            bool bResult = false;
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);

            try
            {
                bResult = RepositoryFactory.CreateVariableRepository().CheckSkinVariableInUse(varId, processIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return bResult;
        }

        /// <summary>
        /// Gets the process initialization variable mappings.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>returns a Variable Mapping Collection</returns>
        public VariableMappingCollection GetProcessInitializationVariableMappings(
            ProcessIdentity processIdentity)
        {
            VariableMappingCollection variableMappings = new VariableMappingCollection();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                variableMappings = RepositoryFactory.CreateVariableRepository().GetProcessInitializationVariableMappings(
                    processIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variableMappings;
        }
        /// <summary>
        /// Gets the skin rule variables.
        /// </summary>
        /// <param name="processTemplate">The process template.</param>
        /// <returns>returns the skin rule variables summary</returns>
        public VariableSummaryCollection GetSkinRuleVariables(ProcessTemplate processTemplate)
        {
            VariableSummaryCollection variableSummaryCollection = new VariableSummaryCollection();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                variableSummaryCollection = RepositoryFactory.CreateVariableRepository().GetSkinRuleVariables(processTemplate);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variableSummaryCollection;
        }

        /// <summary>
        /// Gets the display name of the variable.
        /// </summary>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <returns>returns a string</returns>
        public string GetVariableDisplayName(VariableIdentity variableIdentity)
        {
            string displayName;
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                displayName = RepositoryFactory.CreateVariableRepository().GetVariableDisplayName(variableIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return displayName;
        }

        /// <summary>
        /// Gets the decision input variables.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="decisionNodeId">The decision node identity.</param>
        /// <returns>returns decision's input variables</returns>
        public VariableCollection GetDecisionInputVariables(ProcessIdentity processIdentity, Int16 decisionNodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            InputOutputVariables variables = new InputOutputVariables();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                ProcessActivityIdentity jobDecisionNode = new ProcessActivityIdentity
                {
                    NodeId = decisionNodeId,
                    ProcessId = processIdentity.Id,
                    Version = processIdentity.Version
                };

                variables = activityRepository.GetActivityInputOutputVariables(jobDecisionNode, VariableInputOutput.Input, null);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variables.InputVariables;
        }

        /// <summary>
        /// Gets the type of the variable owner.
        /// </summary>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <returns>returns variable scope</returns>
        [SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", Justification = "need out parameters")]
        public VariableScope GetVariableOwnerType(VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            VariableScope variableScope;
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                variableScope = RepositoryFactory.CreateVariableRepository().GetVariableOwnerType(variableIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variableScope;
        }


        /// <summary>
        /// Gets the variable values based on the variable collection. Variables for Recent Job and  various components like address, name.
        /// When we are not retrieving further values like Prev Resource, Prev Node, Loggedon Resource, we will pass lOggedOnResource as null.
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="getComplexVariables">if set to <c>true</c> [get complex variables value].</param>
        /// <param name="abortOnError">if set to <c>true</c> [should abort on any error].</param>
        /// <param name="getXmlVariablePathValue">If true , also returns the value for simple variable defined with XPath, by calling evalute xpath
        /// In scenarios like displaying skin strings, xpath evaluation is not required and hence false.
        /// Introduced during 7.1 enhancements</param>
        /// <param name="getCaptureInstanceId">if set to <c>true</c> [get the capture instance id instead of capture name].</param>
        /// <param name="getJsonExpressionVariableValue">if set to <c>true</c> [get the jsonExpression variable value.]</param>
        /// <param name="loggedOnResource">Logged OnResource</param>
        /// <param name="processIdentity">Current ProcessIdentity in which we are populating variable values.</param>
        /// <param name="retrieveDataObjectJsonValue">TRUE - retrieve the data object type variable json value.</param>
        /// <returns>returns a list of variable search result</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        public VariableSearchResultCollection GetValuesForVariables(VariableFilter variableFilter, VariableCollection variables, bool getComplexVariables, bool abortOnError, bool getXmlVariablePathValue, bool getCaptureInstanceId, bool getJsonExpressionVariableValue, ResourceIdentity loggedOnResource, ProcessIdentity processIdentity = null, bool retrieveDataObjectJsonValue = true)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            ArgumentValidator.ValidateForNotNull("variables", variables);
            VariableSearchResultCollection variableSearchResults = null;
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                // The data format is fixed to None, and the remaining repository options are left
                // at null or false. Only the flags given here reach the repository.
                variableSearchResults = RepositoryFactory.CreateVariableRepository().GetValuesForVariables(variables, variableFilter, getComplexVariables, abortOnError, getXmlVariablePathValue, getCaptureInstanceId, getJsonExpressionVariableValue, DataFormat.None, loggedOnResource, null, false, null, processIdentity, null, retrieveDataObjectJsonValue);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variableSearchResults;
        }

        /// <summary>
        /// Gets the Xml expression variable value.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <returns>returns Xml Expression Variable</returns>
        public XmlExpressionVariable GetXmlExpressionVariableValue(ProcessIdentity processIdentity, VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            XmlExpressionVariable xmlExpressionVariable = new XmlExpressionVariable();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                xmlExpressionVariable = RepositoryFactory.CreateVariableRepository().GetXmlExpressionVariableValue(processIdentity, variableIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return xmlExpressionVariable;
        }

        /// <summary>
        /// Retrieves The Classification Group Variable Value
        /// </summary>
        public string RetrieveClassificationGroupVariableValues(JobActivity jobActivity, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
            ArgumentValidator.ValidateForNotNull("variables", variables);
            // Only the first variable's value is returned, and only when it is a string; any other
            // value type gives null. An empty collection gives null without a read.
            if (variables.Count > 0)
            {
                CaseIdentity caseIdentity = new CaseIdentity { CaseId = jobActivity.AssociatedCaseId };
                // A second reader is created here; each reader call opens its own suppressed
                // scope.
                VariableReader variableRepository = new VariableReader();

                // Version 0 with the activity's variable owner id picks the job's own values. No
                // logged-on resource is passed, so values that depend on it are not resolved.
                var variableFilter = new VariableFilter
                {
                    VariableIdentity = new VariableIdentity
                    {
                        OwnerId = jobActivity.VariableOwnerId,
                        Version = 0
                    },
                    ProcessIdentity = jobActivity.Process,
                    AssociatedCase = caseIdentity,
                    ServerId = GlobalSettings.ServerId
                };
                // Complex variable values are not fetched here; the values are written into the
                // passed collection, and the search results are dropped.
                variableRepository.GetValuesForVariables(variableFilter, variables, false, true, true, true, true, null);
                return variables[0].Value as string;
            }
            return null;
        }

        /// <summary>
        /// Gets the json expression variable value.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variable">The variable json expression.</param>
        /// <returns>returns Json expression varialbe value</returns>
        public VariableSummary GetJsonExpressionVariableValue(ProcessIdentity processIdentity, Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variable", variable);
            
            VariableSummary variableSummary = null;
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                // The process id and version are passed a second time, taken from the same
                // identity, as the evaluation context of the expression.
                variableSummary = RepositoryFactory.CreateVariableRepository().EvaluateAndGetJsonExpressionVariableValue(variable, processIdentity, processIdentity.Id, processIdentity.Version);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variableSummary;
        }

        /// <summary>
        /// This method is used for printing the file control variable value in skin drawing.  
        /// </summary>
        /// <param name="variableFilter">The variable identity.</param>
        /// <param name="evaluateXmlExpression">if set to <c>true</c> [evaluate Xml Expression].</param>
        /// <returns>returns object</returns>
        public object GetXmlExpressionVariableValue(VariableFilter variableFilter, bool evaluateXmlExpression)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);

            object value = null;
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                value = RepositoryFactory.CreateVariableRepository().GetXmlExpressionVariableValue(variableFilter, evaluateXmlExpression);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return value;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public VariableCollection GetJobVariablesValues(JobFilter jobFilter, VariableIdentityCollection variableIdentityCollection, bool checkInArchiveDB, ProcessIdentity processIdentity, bool throwExceptionIfNotFound = true, JobVariableCollection inMemoryVars = null)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentityCollection", variableIdentityCollection);
            ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            // The result is returned from inside the try, so Complete runs before the scope is
            // disposed in the finally block.
            try
            {
                // When throwExceptionIfNotFound is false, values that are not found do not raise
                // an error. Values held in memory are handed on with the request.
                var result = RepositoryFactory.CreateVariableRepository().GetJobVariablesValues(jobFilter, variableIdentityCollection, checkInArchiveDB, processIdentity, throwExceptionIfNotFound, inMemoryVars);
                tran.Complete();
                return result;
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
        }


        /// <summary>
        /// Gets the session variable by id.
        /// </summary>
        /// <param name="sessionVariableIdentity">The session variable identity.</param>
        /// <returns> Returns session Variable. </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SessionVariable GetSessionVariableById(SessionVariableIdentity sessionVariableIdentity)
        {
            SessionVariable sessionVariable = new SessionVariable();

            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                sessionVariable = RepositoryFactory.CreateVariableRepository().GetSessionVariableById(sessionVariableIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return sessionVariable;
        }

        /// <summary>
        /// Gets the session variables based on the session variable filter.
        /// </summary>
        /// <param name="sessionVariableFilter">The session variable filter.</param>
        /// <returns>returns session variable collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SessionVariableCollection GetSessionVariables(SessionVariableFilter sessionVariableFilter)
        {
            SessionVariableCollection sessionVariableCollection = new SessionVariableCollection();

            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                sessionVariableCollection = RepositoryFactory.CreateVariableRepository().GetSessionVariables(sessionVariableFilter);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return sessionVariableCollection;
        }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <param name="ownerIdCollection">The owner id collection.</param>
        /// <param name="complexVariableProcess">The complex variable process.</param>
        /// <param name="getXmlStringForDocumentOrFolderVariable">
        /// When true the value of a Document or Folder variable will be the full Xml String for that Document or Folder 
        /// instead of the Id of just the Document or Folder.</param>
        /// <returns>returns variable for specified owner ids</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Need to give default parameter")]
        public VariableCollection GetVariables(VariableIdentityCollection ownerIdCollection, ProcessIdentity complexVariableProcess, bool getXmlStringForDocumentOrFolderVariable = false)
        {
            VariableCollection variables = new VariableCollection();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                variables = RepositoryFactory.CreateVariableRepository().GetVariables(ownerIdCollection, complexVariableProcess, null, getXmlStringForDocumentOrFolderVariable);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variables;
        }

        /// <summary>
        /// Gets the xml expression variable value.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <param name="evaluateExpression">if set to <c>true</c> [Evaluate expression].</param>
        /// <returns>returns Xml Expression Variable</returns>
        public XmlExpressionVariable GetXmlExpressionVariableDetails(ProcessIdentity processIdentity, VariableIdentity variableIdentity, Boolean evaluateExpression)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            // The variable id must be non-empty, not only non-null, before the expression is
            // looked up.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variable Id", variableIdentity.Id);
            XmlExpressionVariable xmlExpressionVariable = new XmlExpressionVariable();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                xmlExpressionVariable = RepositoryFactory.CreateVariableRepository().GetXmlExpressionVariable(processIdentity, variableIdentity, evaluateExpression);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return xmlExpressionVariable;
        }

        /// <summary>
        /// Gets the server variables values.
        /// </summary>
        /// <param name="variableCollection">The variable collection.</param>
        public void GetServerVariablesValues(VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                RepositoryFactory.CreateVariableRepository().GetServerVariablesValues(variableCollection);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
        }

        /// <summary>
        /// Gets all the Business rule variables
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "A fairly long method, cannot be a property")]
        public VariableCollection GetBusinessRulesParameters()
        {
            //The category identity for the Business Rules variable category
            //DONT chage this ID as changes to reportdb is depending on this id
            CategoryIdentity categoryIdentity = new CategoryIdentity("549A927522564C22B8EBD178FA6805C3", string.Empty);

            // The business rule parameters are read as server variables, so the owner is the
            // server id and the version is always 0; the category set just above narrows the
            // result to that category only.
            VariableIdentity variableIdentity = new VariableIdentity();
            variableIdentity.OwnerId = GlobalSettings.ServerId;
            variableIdentity.Version = 0;
            VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();
            variableIdentityCollection.Add(variableIdentity);

            VariableCollection variableCollection = null;
            // An empty process identity is passed because server-owned variables belong to no
            // process.
            ProcessIdentity processIdentity = new ProcessIdentity();

            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);

            try
            {
                // Any exception from the repository leaves the method through the finally block,
                // which disposes the suppressed scope, so the caller sees the exception and gets
                // no partial collection.
                variableCollection = RepositoryFactory.CreateVariableRepository().GetVariables(variableIdentityCollection, processIdentity, categoryIdentity);
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }

            return variableCollection;
        }

        /// <summary>
        /// Gets the server variable value.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <returns>returns ServerVariable</returns>
        public Variable GetServerVariableValue(string variableId)
        {
            Variable variable= new Variable();
            // The validation runs after a placeholder Variable is created, so a null id throws
            // before any transaction is opened.
            ArgumentValidator.ValidateForNotNull("variableId", variableId);
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                variable = RepositoryFactory.CreateVariableRepository().GetServerVariableValue(variableId);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variable;
        }

        /// <summary>
        /// Gets the server variables info.
        /// </summary>
        /// <param name="serverVariablesFilter">The server variables filter.</param>
        /// <returns>returns the variable collection</returns>
        public VariableCollection GetServerVariablesInfo(ServerVariablesFilter serverVariablesFilter)
        {
            VariableCollection variables= new VariableCollection();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                variables = RepositoryFactory.CreateVariableRepository().GetServerVariablesInfo(serverVariablesFilter);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variables;
        }

        /// <summary>
        /// Gets the xml expression variables.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="evaluateExpression">if set to <c>true</c> [Evaluate expression].</param>
        /// <returns>returns XmlExpressionVariableCollection</returns>
        public XmlExpressionVariableCollection GetXmlExpressionVariables(ProcessIdentity processIdentity, VariableIdentityCollection variables, Boolean evaluateExpression)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variables", variables);
            XmlExpressionVariableCollection xmlExpressionVariableCollection = new XmlExpressionVariableCollection();
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                // Each call below opens its own suppressed scope inside this one. Any failure
                // stops the loop, and the partial collection is discarded because the exception
                // escapes before the return.
                foreach (VariableIdentity variable in variables)
                {
                    xmlExpressionVariableCollection.Add(GetXmlExpressionVariableDetails(processIdentity, variable, evaluateExpression));
                }
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return xmlExpressionVariableCollection;
        }

        /// <summary>
        /// Gets the variable value for runtime event.
        /// </summary>
        /// <param name="associatedJob">The associated job.</param>
        /// <param name="outputVariables">The output variables.</param>
        /// <param name="variable">The variable.</param>
        public void GetVariableValueForRuntimeEvent(CaseIdentity associatedJob, VariableCollection outputVariables, Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("variable", variable);
            Variable jobVariable = null;
            if (outputVariables != null)
            {
                // A value already in memory for the runtime event takes priority over the stored
                // one, and no database read is made for it. The lookup is by variable id, and
                // variable.Identity must be non-null here.
                jobVariable = outputVariables.FindVariable(variable.Identity.Id);

                if (jobVariable != null)
                {
                    variable.Value = jobVariable.Value;
                }
            }

            // The stored value is read only when there were no output variables or the id was not
            // among them. The filter carries no process identity, only the case and the server.
            if (jobVariable == null)
            {
                VariableFilter variableFilter = new VariableFilter
                {
                    VariableIdentity = variable.Identity,
                    AssociatedCase = associatedJob,
                    ServerId = GlobalSettings.ServerId
                };
                GetVariableValue(variable, variableFilter, false);
            }
        }

        /// <summary>
        /// Gets the previous resource settings.
        /// </summary>
        /// <param name="processIdentity">The process Identity.</param>
        /// <returns>returns variable collection</returns>
        public VariableCollection GetPreviousResourceSettings(ProcessIdentity processIdentity)
        {
            VariableCollection variableCollection = new VariableCollection();

            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                variableCollection = RepositoryFactory.CreateVariableRepository().GetPreviousResourceSettings(processIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return variableCollection;
        }

        /// <summary>
        /// Gets the server variable associated queues and jobs.
        /// </summary>
        /// <param name="variableIdentity">The parent variable identity.</param>
        /// <returns>returns VariableAssociationCollection</returns>
        public VariableAssociationCollection GetServerVariableAssociations(VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

            VariableAssociationCollection finalAssociations = new VariableAssociationCollection();
            VariableAssociationCollection queueAssociations = new VariableAssociationCollection();
            VariableAssociationCollection processAssociations = new VariableAssociationCollection();
            VariableAssociationCollection processAssociationsToReturn = new VariableAssociationCollection();

            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                IVariableRepository repository = RepositoryFactory.CreateVariableRepository();

                // The repository fills the three collections passed in; the fourth starts empty
                // here and is filled only by the filter loop below.
                repository.GetServerVariableAssociations(variableIdentity, queueAssociations, processAssociations, processAssociationsToReturn);

                // Queue associations go first in the result and are never filtered; process
                // associations follow them.
                finalAssociations.AddRange(queueAssociations);

                bool canAdd = true;

                // canAdd is declared outside the loop and is reset to true for each association,
                // so an association without an id is always added.
                foreach (VariableAssociation association in processAssociations)
                {
                    canAdd = true;
                    // Only associations that carry a variable id are checked against the process;
                    // the rest are added.
                    if (!string.IsNullOrEmpty(association.Id))
                    {
                        // We have a variable and need to check if it still exists in the process. If not then we do not need to show it.
                        canAdd = repository.DoesVariableExistsInProcess(association.Id, variableIdentity);
                    }

                    if (canAdd == true)
                    {
                        processAssociationsToReturn.Add(association);
                    }
                }

                // The result holds every queue association followed by the process associations
                // that passed the check, in the order the repository returned them.
                finalAssociations.AddRange(processAssociationsToReturn);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return finalAssociations;
        }

        /// <summary>
        /// Gets the session variable identity.
        /// </summary>
        /// <param name="sessionVariableIdentity">The session variable identity.</param>
        public void GetSessionVariableIdentity(SessionVariableIdentity sessionVariableIdentity)
        {
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                RepositoryFactory.CreateVariableRepository().GetSessionVariableIdentity(sessionVariableIdentity);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
        }

        /// <summary>
        /// Gets the session variables by identities.
        /// </summary>
        /// <param name="collection">The identities.</param>
        /// <returns>returns  session variable collection</returns>
        public SessionVariableCollection GetSessionVariablesByIdentities(StringCollection collection)
        {
            SessionVariableCollection sessionVariableCollection = new SessionVariableCollection();

            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                sessionVariableCollection = RepositoryFactory.CreateVariableRepository().GetSessionVariablesByIdentities(collection);
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
            return sessionVariableCollection;
        }

        /// <summary>
        /// Populates the synchronous activity input variable values.
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="loggedOnResource">The logged on resource.</param>
        /// <param name="associatedResourceGroups">The associatedResourceGroups.</param>
        ///  <param name="embeddedProcessCount">The embedded process count.</param>
        public void PopulateSynchronousActivityInputVariableValues(VariableFilter variableFilter, VariableCollection variables,  DataFormat dataFormat, ResourceIdentity loggedOnResource,
            ResourceSummaryCollection associatedResourceGroups, short embeddedProcessCount)
        {
            ArgumentValidator.ValidateForNotNull("variableFilter", variableFilter);
            TransactionScope tran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);
            try
            {
                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                // A null or empty list skips both the value read and the system variable step, yet
                // the scope is still completed.
                if (variables != null && variables.Count > 0)
                {
                    // System variables are resolved only after the stored values are loaded, so
                    // the processor works on the filled collection.
                    variableRepository.GetValuesForVariables(variables, variableFilter, true, true, true, true, true, dataFormat, loggedOnResource, associatedResourceGroups);
                    var systemVariableProcessor = new SystemVariableProcessor();
                    // The embedded process count tells the processor which nested level of the
                    // process the values belong to.
                    systemVariableProcessor.ProcessAnySystemVariables(embeddedProcessCount, variables);
                }
                tran.Complete();
            }
            finally
            {
                if (tran != null) ((IDisposable)tran).Dispose();
            }
        }
    }
}
