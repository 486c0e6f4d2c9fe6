#region Namespaces

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;

#endregion Namespaces

namespace DalsaTix.Core.Processes
{
    ///<summary>
    /// Process Reader BLL class
    /// </summary>
    public partial class ProcessReader
    {
        /// <summary>
        /// Get the associated maps for the specified process
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="exportCaseProcess"></param>
        /// <param name="associatedMaps">collection of associated maps</param>
        /// <param name="businessRuleIdentityCollection">Collection to hold business rules</param>
        public void GetAssociatedMapsWithCaseProcess(ProcessIdentity processIdentity, bool exportCaseProcess, ProcessIdentityCollection associatedMaps, Model.BusinessRules.BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Every lookup in this class validates its input before opening a transaction scope,
            // so bad input throws without touching the data store.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                // One repository instance serves whichever branch runs, so the call happens inside
                // the scope opened above.
                Model.Interfaces.Repository.IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                // The flag only selects which repository query fills the caller's collections;
                // both queries write into associatedMaps and businessRuleIdentityCollection in
                // place.
                if (exportCaseProcess)
                    processRepository.GetAssociatedMapsWithCaseProcess(processIdentity, associatedMaps, businessRuleIdentityCollection);
                else
                    processRepository.GetAssociatedMaps(processIdentity, associatedMaps, businessRuleIdentityCollection);
                sc.Complete();
            }
        }

        /// <summary>
        /// This method will retrive the incapture map associated for any of the incapture case map.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="associatedMaps">Case Map</param>
        public void GetAssociatedCaseDefinitionOfCaseFragment(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                // The caller's collection receives the result in place.
                RepositoryFactory.CreateProcessRepository().GetAssociatedCaseDefinitionOfCaseFragment(processIdentity, associatedMaps);
                sc.Complete();
            }
        }

        /// <summary>
        /// Get the category name and id for the Process Id
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="useVersion">Tells if the version is used or not</param>
        /// <param name="processName"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public CategoryIdentity GetCategoryInfoForMapId(ProcessIdentity processIdentity, bool useVersion, out string processName)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            CategoryIdentity categoryIdentity = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                // The out processName is assigned only by the repository call; if it throws, the
                // exception replaces any return.
                categoryIdentity = RepositoryFactory.CreateProcessRepository().GetCategoryInfoForProcessId(processIdentity.Id, useVersion, processIdentity.Version, out processName);
                sc.Complete();
            }
            return categoryIdentity;
        }

        /// <summary>
        /// Get the category name and id for the Process
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="useVersion">Tells if the version is used or not</param>
        /// <param name="processId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public CategoryIdentity GetCategoryInfoForMapName(ProcessIdentity processIdentity, bool useVersion, out string processId)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", processIdentity.Name);

            CategoryIdentity categoryIdentity = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                // The stored version is passed along with the useVersion flag, so the caller
                // decides whether it counts. The out processId is assigned only by this call.
                categoryIdentity = RepositoryFactory.CreateProcessRepository().GetCategoryInfoForProcessName(processIdentity.Name, useVersion, processIdentity.Version, out processId);
                sc.Complete();
            }
            return categoryIdentity;
        }

        /// <summary>
        /// Get the List of Input output variables and the bootstrap map id and name for a given Create Job Start Map.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId">node id to run the query for</param>
        /// <param name="getInputInfo">Get Input Parameter information</param>
        /// <param name="getOutputInfo">Get output Parameter information</param>
        /// <param name="nodeType">Node Type</param>
        /// <returns>Create new job Information</returns>
        public CreateNewJobActivity GetCreateNewJobInfo(ProcessIdentity processIdentity, short nodeId, bool getInputInfo, bool getOutputInfo, NodeType? nodeType = null)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            CreateNewJobActivity createNewJob = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                // A null nodeType is passed through as is and leaves the node-type filter to the
                // repository.
                createNewJob = RepositoryFactory.CreateProcessRepository().GetCreateNewJobInfo(processIdentity, nodeId, getInputInfo, getOutputInfo, nodeType);
                sc.Complete();
            }
            return createNewJob;
        }

        /// <summary>
        /// Get the expected cost of the process
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public double GetExpectedCostOfProcess(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            double expectedCost = 0;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                expectedCost = RepositoryFactory.CreateProcessRepository().GetExpectedCostOfProcess(processIdentity);
                sc.Complete();
            }
            return expectedCost;
        }

        /// <summary>
        /// Get the expected duration of the process
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public Duration GetExpectedDurationOfProcess(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            Duration expectedDuration = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                expectedDuration = RepositoryFactory.CreateProcessRepository().GetExpectedDurationOfProcess(processIdentity);
                sc.Complete();
            }
            return expectedDuration;
        }

        /// <summary>
        /// Get the fixed cost of the activity
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId">Node Id of the activity node</param>
        /// <returns></returns>
        public double GetFixedCostOfActivity(ProcessIdentity processIdentity, short nodeId)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // A float literal widened to double; the value is zero either way and is replaced by
            // the repository result.
            double cost = 0f;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                cost = RepositoryFactory.CreateProcessRepository().GetFixedCostOfActivity(processIdentity, nodeId);
                sc.Complete();
            }
            return cost;
        }

        /// <summary>
        /// This method returns the input and output variables collections input and output variables which are marked as instruction
        /// </summary>
        /// <returns>returns the input and output variables which are part of the given node Id provided.</returns>
        public void GetInputAndOutputVariablesForActivity(ProcessIdentity processIdentity, short nodeId, VariableCollection inputVarDetails, VariableCollection outputVarDetails)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                // Both collections are supplied by the caller and filled in place; this method
                // returns nothing itself.
                RepositoryFactory.CreateProcessRepository().GetInputAndOutputVariablesForActivity(processIdentity, nodeId, inputVarDetails, outputVarDetails);
                sc.Complete();
            }
        }

        /// <summary>
        /// This method returns the output variables for an activity sorted by merge order
        /// </summary>
        /// <returns>returns the output variables of the given node Id provided.</returns>
        public void GetOutputVariablesForActivity(ProcessIdentity processIdentity, short nodeId, VariableCollection outputVarDetails)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                // The caller's collection is filled in place; per the summary, the order is set by
                // the repository by merge order.
                RepositoryFactory.CreateProcessRepository().GetOutputVariablesForActivity(processIdentity, nodeId, outputVarDetails);
                sc.Complete();
            }
        }

        /// <summary>
        /// Get the latest Process version info for the specified process. If the version is not available the latest process details will be returned.
        /// </summary>
        /// <param name="processIdentity">process identity of the process for which we are seeking the ProcessVersion info</param>
        /// <param name="status">status of the process version</param>
        /// <param name="includeVersionInfo">Fetch version information</param>
        /// <param name="loadFromCache">Whether a cached version may serve; this reader keeps no cache, so the version is always read from the repository.</param>
        /// <returns>the list of process version objects for the process having the specified identity</returns>
        public ProcessVersion GetLatestProcessVersion(ProcessIdentity processIdentity, ProcessStatusType status, bool includeVersionInfo = false, bool loadFromCache = true)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            // This instance is always replaced by the repository result, so the caller sees
            // whatever that returns, null included.
            ProcessVersion processVersion = new ProcessVersion();

            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processVersion = RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(processIdentity, status, includeVersionInfo);

                sc.Complete();
            }
            return processVersion;
        }

        ///<summary>
        /// This method retrieves the process capture settings from the  database using process repository. 
        /// Returns 
        ///        ProcessCaptureSettings  -  a specific process capture setting for a specific processIdentitiy.
        /// </summary>
        public ProcessCaptureSettings GetProcessCaptureSettings(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            ProcessCaptureSettings processCaptureSettings = null;

            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processCaptureSettings = RepositoryFactory.CreateProcessRepository().GetProcessCaptureSettings(processIdentity);
                sc.Complete();
            }

            return processCaptureSettings;
        }

        /// <summary>
        /// Get the process settings for the Process Identity
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public BusinessProcessSettings GetProcessSettings(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            BusinessProcessSettings processSettings = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processSettings = RepositoryFactory.CreateProcessRepository().GetProcessSettings(processIdentity);
                sc.Complete();
            }
            return processSettings;
        }

        /// <summary>
        /// Get the additional settings for the Process Identity
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public ProcessAdditionalSettings GetProcessAdditionalSettings(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            ProcessAdditionalSettings processAdditionalSettings = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processAdditionalSettings = RepositoryFactory.CreateProcessRepository().GetProcessAdditionalSettings(processIdentity);
                sc.Complete();
            }
            return processAdditionalSettings;
        }

        /// <summary>
        /// Get the Process variable display properties
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="inputOutputVariables">Input and output variables</param>
        /// <param name="caseProcessIdentity">Case Process Identity</param>
        /// <returns></returns>
        public VariableDisplayPropertiesCollection GetProcessVariableDisplayProperties(ProcessIdentity processIdentity, InputOutputVariables inputOutputVariables, ProcessIdentity caseProcessIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // Overwritten by the repository result, so an empty collection is not guaranteed on
            // return.
            VariableDisplayPropertiesCollection processVariableDisplayProperties = new VariableDisplayPropertiesCollection();
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processVariableDisplayProperties = RepositoryFactory.CreateProcessRepository().GetProcessVariableDisplayProperties(processIdentity, inputOutputVariables, caseProcessIdentity);
                sc.Complete();
            }
            return processVariableDisplayProperties;
        }

        ///<summary>
        /// This method retrieves the LatestProcessName Identified by its Unique ID. 
        /// Returns 
        ///    ProcessName-process Name for the specified ProcessId.
        /// </summary>
        public string GetLatestProcessNameForId(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            string latestProcessNameForId = string.Empty;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                latestProcessNameForId = RepositoryFactory.CreateProcessRepository().GetLatestProcessNameForID(processIdentity);
                sc.Complete();
            }

            return latestProcessNameForId;
        }

        /// <summary>
        /// Check if Process Map Exists
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool ProcessMapExists(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Only a null identity is rejected here; an empty Id is passed on to the repository
            // unchanged.
            bool processMapExists = false;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processMapExists = RepositoryFactory.CreateProcessRepository().ProcessMapExists(processIdentity);
                sc.Complete();
            }
            return processMapExists;
        }

        /// <summary>
        /// Check if Process Map Name Exists
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool ProcessMapNameExists(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            bool processMapNameExists = false;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processMapNameExists = RepositoryFactory.CreateProcessRepository().ProcessMapNameExists(processIdentity);
                sc.Complete();
            }

            return processMapNameExists;
        }

        /// <summary>
        /// Check if the specifed Process Map Version Exists
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool ProcessMapVersionExists(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            bool processMapVersionExists = false;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                processMapVersionExists = RepositoryFactory.CreateProcessRepository().ProcessMapVersionExists(processIdentity);
                sc.Complete();
            }
            return processMapVersionExists;
        }

        /// <summary>
        /// Check if the specifed Process Map exists
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool DoesProcessMapExists(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            bool doesProcessMapExists = false;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                doesProcessMapExists = RepositoryFactory.CreateProcessRepository().DoesProcessMapExists(processIdentity);
                sc.Complete();
            }

            return doesProcessMapExists;
        }

        /// <summary>
        /// collection of activity node and thier count
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns></returns>
        public NodeIdentityCollection RetrieveActivityMapNodes(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // Overwritten by the repository result; whether it can be null depends on the
            // repository.
            NodeIdentityCollection nodesCollection = new NodeIdentityCollection();

            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                nodesCollection = RepositoryFactory.CreateProcessRepository().RetrieveActivityMapNodes(processIdentity);
                sc.Complete();
            }
            return nodesCollection;
        }

        /// <summary>
        /// This method will Retrieve the Map Nodes used by the Activity Problem map.
        /// Also get the output variables for activities those having other than other Send Email activities.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public NodeCollection RetrieveMapNodesForActProbMap(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // Overwritten by the repository result, so the empty collection here never reaches the
            // caller.
            NodeCollection nodeCollection = new NodeCollection();
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                nodeCollection = RepositoryFactory.CreateProcessRepository().RetrieveMapNodesForActProbMap(processIdentity);
                sc.Complete();
            }
            return nodeCollection;
        }

        ///<summary>
        /// This method returns the Process Lock owner details if the the given Process has locked 
        /// another wise it will return null.
        ///  </summary>
        ///  <returns>process lock owner identity</returns>
        public ResourceIdentity IsProcessLocked(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // Replaced by the repository result; per the summary, null means the process is not
            // locked, so callers must test for null rather than rely on this default.
            ResourceIdentity locker = new ResourceIdentity();
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                locker = RepositoryFactory.CreateProcessRepository().IsProcessLocked(processIdentity);
                sc.Complete();
            }
            return locker;
        }

        /// <summary>
        /// Check if the scipting language is in use
        /// </summary>
        /// <param name="scriptLanguageIdentity"></param>
        /// <returns></returns>
        public bool IsScriptLanguageInUse(ScriptingLanguageIdentity scriptLanguageIdentity)
        {
            // Validate the scriptLanguageIdentity argument
            ArgumentValidator.ValidateForNotNull("scriptLanguageIdentity", scriptLanguageIdentity);

            // Only a null identity is rejected; the repository receives the language identity as
            // given.
            bool isInUse = false;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                isInUse = RepositoryFactory.CreateProcessRepository().IsScriptLanguageInUse(scriptLanguageIdentity);
                sc.Complete();
            }
            return isInUse;
        }

        /// <summary>
        /// Check if a Map is used as a embedded Map
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool IsMapUsedAsChildMap(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            bool isUsed = false;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                Model.Interfaces.Repository.IProcessRepository procectRepository = RepositoryFactory.CreateProcessRepository();
                if (procectRepository.IsMapAnEmbeddedProcess(processIdentity))
                    isUsed = true;

                if (procectRepository.IsMapIncreateNewJobActivity(processIdentity))
                    isUsed = true;

                if (procectRepository.IsMapAnProcessExceptionMap(processIdentity))
                    isUsed = true;

                sc.Complete();
            }
            return isUsed;
        }

        /// <summary>
        /// This method will get the node as a parameter which is directly used by 
        /// the activity problem map.
        /// </summary>
        /// <param name="processIdentity">Process Identity ith which map(currently Activity Problem map)used for execution </param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public NodeIdentityCollection RetrieveMapNodesUsingDynResAlloc(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            NodeIdentityCollection nodeIdentityCollection = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                nodeIdentityCollection = RepositoryFactory.CreateProcessRepository().RetrieveMapNodesUsingDynResAlloc(processIdentity);
                sc.Complete();
            }

            return nodeIdentityCollection;
        }

        /// <summary>
        /// Check if the exception map is valid
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool ValidExceptionMap(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            bool isValid = false;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                isValid = RepositoryFactory.CreateProcessRepository().ValidExceptionMap(processIdentity);
                sc.Complete();
            }
            return isValid;
        }

        /// <summary>
        /// This method retrieves the variables associated with the given process except input output variables
        /// which are marked as instruction.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="evaluateXmlVariables">Evaluate XML variables</param>
        /// <param name="evaluateXmlExpressions">Evaluate XML Expressions</param>
        /// <param name="getFormData">Get Form data</param>
        /// <param name="formSections">Form Sections</param>
        /// <param name="form">Form</param>
        /// <param name="getForLatestProcessVersion"></param>
        /// <param name="evaluateJsonExpressions"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public VariableCollection GetInitVarList(ProcessIdentity processIdentity, bool evaluateXmlVariables, bool evaluateXmlExpressions, bool getFormData, out string formSections, out string form, bool getForLatestProcessVersion = false, bool evaluateJsonExpressions = true)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            VariableCollection variables = null;
            formSections = String.Empty;
            form = String.Empty;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                var initVariables = RepositoryFactory.CreateVariableRepository().GetInitializationVariables(processIdentity, evaluateXmlVariables, evaluateXmlExpressions, getFormData, getForLatestProcessVersion, evaluateJsonExpressions);
                if (initVariables != null)
                {
                    variables = initVariables.Variables;
                    formSections = initVariables.FormSection;
                    form = initVariables.Form;
                }
                sc.Complete();
            }
            return variables;
        }

        /// <summary>
        /// Get the process output variables
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public VariableIdentityCollection GetProcessOutputVariables(ProcessIdentity processIdentity)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            VariableIdentityCollection outputVariables = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                outputVariables = RepositoryFactory.CreateVariableRepository().GetProcessOutputVariables(processIdentity);
                sc.Complete();
            }
            return outputVariables;
        }

        /// <summary>
        /// Get the process origins
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public NodeSummaryCollection GetOrigins(ProcessIdentity processIdentity, short nodeId)
        {
            // Validate the processIdentity argument
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            NodeSummaryCollection origins = null;
            using (TransactionScope sc = TransactionFactory.CreateTransaction())
            {
                origins = RepositoryFactory.CreateProcessRepository().GetOrigins(processIdentity, nodeId);
                sc.Complete();
            }
            return origins;
        }
    }
}
