/*
 * Reads process data for callers and returns it, mostly by forwarding each request to a repository
 * obtained from RepositoryFactory. Every method asks TransactionFactory for a scope with
 * TransactionScopeOption.Suppress, so its reads do not enlist in a caller's ambient transaction.
 * Inside that scope it makes its repository call, calls Complete, and returns what came back.
 * GetProcess does more than forward: it loads a Process model, flags whether its data model
 * changed and, for business-rule processes, merges rule data into the process and its variables.
 * The methods share no fields, so calls can come in any order.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;


namespace DalsaTix.Core.Processes
{
    /// <summary>
    /// The Class ProcessReader that implements methods to read process.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessReader
    {
        /// <summary>
        /// Gets the activation probabilities from node stats.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId1">The node id1.</param>
        /// <param name="nodeId2">The node id2.</param>
        /// <param name="activationProbability1">The activation probability1.</param>
        /// <param name="activationProbability2">The activation probability2.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public void GetActivationProbabilitiesFromNodeStats(string processId, double version, short nodeId1, short nodeId2, ref long activationProbability1, ref long activationProbability2)
        {
            // activationProbability1 and activationProbability2 are long values, not references;
            // the two values the caller passes in are checked here before the repository may
            // overwrite them.
            ArgumentValidator.ValidateForNotNull("activationProbability1", activationProbability1);
            ArgumentValidator.ValidateForNotNull("activationProbability2", activationProbability2);
            // Only processId is a reference argument here; version and the two node ids are value
            // types and go to the repository unchecked, so a zero node id passes straight through.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            // A Suppress scope keeps this read out of any transaction the caller has open, so the
            // query neither joins nor blocks that caller's unit of work.
            using (TransactionScope logicalTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The repository writes its two results into the caller's variables through the
                // ref parameters; this method returns nothing itself, so the caller reads
                // activationProbability1 and activationProbability2 after the call.
                RepositoryFactory.CreateProcessRepository().GetActivationProbabilitiesFromNodeStats(processId, version, nodeId1, nodeId2, ref activationProbability1, ref activationProbability2);

                // Complete is reached only when the repository call returned normally; if it
                // throws, the using block disposes the scope without completing it and the
                // exception reaches the caller.
                logicalTransaction.Complete();
            }
        }

        /// <summary>
        /// Gets the activity durations.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="targetTime">The target time.</param>
        /// <param name="lagTime">The lag time.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public void GetActivityDurations(string processId, double version, short nodeId, ref long targetTime, ref long lagTime)
        {
            // As in GetActivationProbabilitiesFromNodeStats, targetTime and lagTime are in/out
            // values that the repository fills for the given process, version and node.
            ArgumentValidator.ValidateForNotNull("targetTime", targetTime);
            ArgumentValidator.ValidateForNotNull("lagTime", lagTime);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            using (TransactionScope logicalTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The repository sets both durations through the ref parameters; whatever the
                // caller passed in stays there only if the repository leaves a parameter
                // untouched.
                RepositoryFactory.CreateProcessRepository().GetActivityDurations(processId, version, nodeId, ref targetTime, ref lagTime);

                logicalTransaction.Complete();
            }
        }

        /// <summary>
        /// GetExistingThreadPoolIds fetches dictionary of Present Threadpool Ids
        /// </summary>
        /// <param name="threadPoolDetails">The thread pool details.</param>
        /// <returns>Dictionary of Present Threadpool Ids</returns>
        public Dictionary<short, short> GetExistingThreadPoolIds(ThreadPoolCollection threadPoolDetails)
        {
            // A null collection is rejected before any scope is opened, so a bad argument never
            // reaches the repository.
            ArgumentValidator.ValidateForNotNull("threadPoolDetails", threadPoolDetails);
            // The empty dictionary assigned here is always replaced by the repository result
            // below.
            Dictionary<short, short> existingThreadPoolIdsList = new Dictionary<short, short>();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Delegates to the thread pool repository rather than the process repository; the
                // dictionary it returns is passed back to the caller unchanged, even if it is
                // null.
                existingThreadPoolIdsList = RepositoryFactory.CreateThreadPoolRepository().GetExistingThreadPoolIds(threadPoolDetails);
                transaction.Complete();
            }
            return existingThreadPoolIdsList;
        }

        /// <summary>
        /// Determines whether the process map version exists.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity.</param>
        /// <returns>Status of the process map version to check if exists</returns>
        public bool DoesProcessMapVersionExists(ProcessIdentity processIdentity)
        {
            //precondition
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Defaults to false; the value is always replaced inside the scope unless the
            // repository throws, in which case the method does not return at all.
            bool result = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The existence check is entirely the repository's; this method only adds the null
                // check on processIdentity and the suppressed scope around it.
                result = RepositoryFactory.CreateProcessRepository().DoesProcessMapVersionExists(processIdentity);

                transaction.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the Process status.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity.</param>
        /// <returns>Status of the process</returns>
        public ProcessStatusType GetProcessStatus(ProcessIdentity processIdentity)
        {
            // Both the identity object and its Id must be present; a null identity fails on the
            // first check, so the second never dereferences null.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            // Undefined is the starting value, but the repository result always replaces it before
            // return when the call succeeds.
            ProcessStatusType result = ProcessStatusType.Undefined;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateProcessRepository().GetProcessStatus(processIdentity);
                transaction.Complete();
            }
            return result;
        }

        /// <summary>
        /// Unlike most methods here there is no argument check, so a null processIdentity reaches
        /// the Process constructor as is. releasedVersion chooses whether the Released copy of the
        /// process or the default copy is loaded.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Process GetProcess(ProcessIdentity processIdentity, bool releasedVersion = false)
        {
            // Stays null only if an exception escapes the scope, in which case nothing is
            // returned.
            DalsaTix.Core.Model.Processes.Process returnProcess = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The process model loads itself from the repository inside the same suppressed
                // scope, so every read in this method runs outside the caller's transaction.
                returnProcess = new Model.Processes.Process(processIdentity);
                // With releasedVersion true the load is restricted to ProcessStatusType.Released;
                // otherwise the parameterless overload picks which version to load.
                if (releasedVersion)
                {
                    returnProcess.LoadFromRepository(ProcessStatusType.Released);
                }
                else
                {
                    returnProcess.LoadFromRepository();
                }

                // The data-model check runs on the freshly loaded process, so the flag reflects
                // the version just chosen above rather than any other copy.
                returnProcess.Data.HasAssociatedDataModelBeenModified = CheckIfDataModelFieldChanged(returnProcess);

                // Everything below enriches business-rule processes only; other process types are
                // returned after the data-model flag is set.
                if (Enums.IsBusinessRule(returnProcess.ProcessSummary.ProcessType))
                {
                    // The business rule is read through ServerReader, keyed by the process's own
                    // Id, Name and Version, so a rule process and its rule share one identity.
                    ServerReader serverReader = new ServerReader();

                    BusinessRule businessRule = serverReader.GetBusinessRule(new BusinessRuleIdentity { Id = returnProcess.Data.Identity.Id, Name = returnProcess.Data.Identity.Name, Version = returnProcess.Data.Identity.Version });
                    // A new BusinessRuleIdentity is built and filled field by field from the
                    // loaded rule, so the process holds its own identity object rather than the
                    // rule's.
                    returnProcess.Data.BusinessRule = new BusinessRuleIdentity();
                    returnProcess.Data.BusinessRule.Id = businessRule.Identity.Id;
                    returnProcess.Data.BusinessRule.Name = businessRule.Identity.Name;
                    returnProcess.Data.BusinessRule.Version = businessRule.Identity.Version;


                    // Only the two decision-table process types take the released rule's
                    // DecisionTableData; other business-rule types keep whatever DecisionTableData
                    // the load gave them.
                    if (returnProcess.ProcessSummary.ProcessType == ProcessType.BusinessRuleDecisionTable || returnProcess.ProcessSummary.ProcessType == ProcessType.WoflowBusinessRuleDecisionTable)
                    {
                        returnProcess.DecisionTableData = businessRule.ReleaseRuleData.DecisionTableData;
                    }

                    // A null or empty variable list skips the per-variable merge; the business
                    // rule identity and decision table set above still apply.
                    if (returnProcess.Variables != null && returnProcess.Variables.Count > 0)
                    {
                        returnProcess?.Variables?.ForEach(variable =>
                        {
                            // Null entries in the variable list are skipped, so
                            // SetVariableAccessScope and the mapping steps only ever see real
                            // variables.
                            if (variable != null && businessRule != null)
                            {
                                // The output match below runs only when the released rule has at
                                // least one output.
                                if (businessRule.ReleaseRuleData.Outputs.Count > 0)
                                {
                                    // Outputs are matched by comparing the parameter Name with the
                                    // variable's Identity.Id; the first match wins if several
                                    // outputs share a name.
                                    ParameterDetails outputParameter = businessRule.ReleaseRuleData.Outputs.FirstOrDefault(x => x.Name == variable.Identity.Id);

                                    if (outputParameter != null)
                                    {
                                        // Only StatusCode and ErrorCode are copied onto the
                                        // variable; any other mapping type on the output leaves
                                        // the variable's current ErrorCodeMappingType as it was.
                                        if (outputParameter.ErrorCodeMappingType == ErrorCodeMappingType.StatusCode ||
                                            outputParameter.ErrorCodeMappingType == ErrorCodeMappingType.ErrorCode)
                                        {
                                            variable.ErrorCodeMappingType = outputParameter.ErrorCodeMappingType;
                                        }
                                    }
                                }

                                // The decision-table match needs DecisionTableData, its
                                // ErrorCodeVariableCollection and at least one entry; rules
                                // without a decision table skip it.
                                if (businessRule.ReleaseRuleData.DecisionTableData != null && businessRule.ReleaseRuleData.DecisionTableData.ErrorCodeVariableCollection != null &&
                                businessRule.ReleaseRuleData.DecisionTableData.ErrorCodeVariableCollection.Count > 0)
                                {
                                    // Decision-table entries are matched on Id, not Name, against
                                    // the same variable Identity.Id used for outputs.
                                    ErrorCodeVariable errorCodeVariable = businessRule.ReleaseRuleData.DecisionTableData.ErrorCodeVariableCollection.FirstOrDefault(x => x.Id == variable.Identity.Id);

                                    if (errorCodeVariable != null)
                                    {
                                        // ErrorCodeMappingType is stored as a short here, so the
                                        // enum values are cast for the comparison and cast back
                                        // when assigned.
                                        if (errorCodeVariable.ErrorCodeMappingType == (short)ErrorCodeMappingType.StatusCode ||
                                           errorCodeVariable.ErrorCodeMappingType == (short)ErrorCodeMappingType.ErrorCode)
                                        {
                                            // Because this step runs after the output step, it
                                            // wins: a variable whose output says StatusCode and
                                            // whose decision-table entry says ErrorCode ends up
                                            // with ErrorCode.
                                            variable.ErrorCodeMappingType = (ErrorCodeMappingType)errorCodeVariable.ErrorCodeMappingType;
                                        }
                                    }
                                }

                                // Access scope is set for every non-null variable, whether or not
                                // either mapping step matched it.
                                SetVariableAccessScope(variable, businessRule);
                            }
                        });
                    }
                }

                // Complete is called only after the whole load and merge succeed; an exception
                // anywhere above leaves the scope uncompleted and propagates.
                transaction.Complete();
            }

            // Null is never returned on the normal path, because the process object is created
            // before any step that can fail.
            return returnProcess;
        }

        /// <summary>
        /// Determines whether [is start node] [the specified process identity].
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeIdentity">The node identity.</param>
        /// <returns>Is start node</returns>
        public bool IsStartNode(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // Defaults to false but is always replaced by the repository answer when the call
            // succeeds.
            bool isStartNodeResult = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // No argument checks here; null identities go straight to the repository.
                isStartNodeResult = RepositoryFactory.CreateProcessRepository().IsStartNode(processIdentity, nodeIdentity);
                transaction.Complete();
            }
            return isStartNodeResult;
        }

        /// <summary>
        /// Get Process Summary from the Repository.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <returns>Process Summary returned from the Repository.</returns>
        public ProcessSummary GetProcessSummary(ProcessIdentity processIdentity)
        {
            // Same as the three-argument overload called with getReleasedVersion false and
            // returnSkinIfProcessNotFound true.
            ProcessSummary processSummary = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The fixed flags ask for the non-released copy and let the repository fall back
                // to a skin when no process matches the identity.
                processSummary = RepositoryFactory.CreateProcessRepository().GetProcessSummary(processIdentity, false, true);

                transaction.Complete();
            }
            return processSummary;
        }

        /// <summary>
        /// Gets the process summary.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="getReleasedVersion">if set to <c>true</c> [get released version].</param>
        /// <param name="returnSkinIfProcessNotFound">if set to <c>true</c> [return skin if process not found].</param>
        /// <returns>ProcessSummary</returns>
        public ProcessSummary GetProcessSummary(ProcessIdentity processIdentity, bool getReleasedVersion, bool returnSkinIfProcessNotFound)
        {
            ProcessSummary processSummary = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Both flags go straight to the repository; this method adds no checks and only
                // wraps the call in a suppressed scope.
                processSummary = RepositoryFactory.CreateProcessRepository().GetProcessSummary(processIdentity, getReleasedVersion, returnSkinIfProcessNotFound);

                transaction.Complete();
            }
            return processSummary;
        }

        /// <summary>
        /// Call to get the map xml from cache
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="skinId">The skin id.</param>
        /// <param name="version">The version.</param>
        /// <param name="debugMode">if set to <c>true</c> [debug mode].</param>
        /// <returns>MapControlXml</returns>
        public string RetrieveCachedMapControlXml(string processId, string skinId, double version, bool debugMode)
        {
            // Only processId is checked; skinId may be null or empty and is passed through with
            // version and debugMode as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            string mapControlXml = null;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The XML comes from the repository's cache lookup; a null result is returned as
                // is, so callers must handle a missing cache entry.
                mapControlXml = RepositoryFactory.CreateProcessRepository().RetrieveCachedMapControlXml(processId, skinId, version, debugMode);

                transaction.Complete();
            }
            return mapControlXml;
        }

        /// <summary>
        /// Get the list of Roles (Or Refrences of Roles) used in Routing nodes.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="roleType">Enum *RoleType determining the Whether individiual Role(s) or and array of roles are required.</param>
        /// <param name="roleIdentity">Holds Role Id and Name.</param>
        /// <returns>RoleCollection needed from the Process Map's Routing nodes.</returns>
        public RoleCollection GetProcessRoles(ProcessIdentity processIdentity, RoleType roleType, RoleIdentity roleIdentity)
        {
            // Roles are read from the resource repository, not the process repository, even though
            // they are scoped by a process identity.
            RoleCollection loadedRoleCollection = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // roleType and roleIdentity go straight through; this method adds no checks and
                // does not filter the result.
                loadedRoleCollection = RepositoryFactory.CreateResourceRepository().GetProcessRoles(processIdentity, roleType, roleIdentity);
                transaction.Complete();
            }
            return loadedRoleCollection;
        }

        /// <summary>
        /// Gets the process states summary.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>StateIdentityCollection.</returns>
        public StateIdentityCollection GetProcessStatesSummary(ProcessIdentity processIdentity)
        {
            // The empty collection is always replaced by the repository result, so a null from the
            // repository reaches the caller as null.
            StateIdentityCollection stateSummaryCollection = new StateIdentityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The lookup is keyed only by processIdentity; no argument checks are made first.
                stateSummaryCollection = RepositoryFactory.CreateProcessRepository().GetProcessStatesSummary(processIdentity);
                transaction.Complete();
            }
            return stateSummaryCollection;
        }

        /// <summary>
        /// Gets the state's event mappings.
        /// </summary>
        /// <param name="processSummary">The process summary.</param>
        /// <param name="stateName">Name of the state.</param>
        /// <returns> Event mappings for the State.</returns>
        public EventDefinitionDataMappingCollection GetProcessStateEventMappings(ProcessSummary processSummary, string stateName)
        {
            // Mappings are looked up by the state name within the given process summary; both
            // arguments go through unchecked.
            EventDefinitionDataMappingCollection processStateEventMappingCollection = new EventDefinitionDataMappingCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                processStateEventMappingCollection = RepositoryFactory.CreateProcessRepository().GetProcessStateEventMappings(processSummary, stateName);
                transaction.Complete();
            }
            return processStateEventMappingCollection;
        }

        /// <summary>
        /// Gets the process state action info.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="stateName">Name of the state.</param>
        /// <returns>ProcessStateActionInformation for the State.</returns>
        public State GetProcessStateActionInfo(ProcessIdentity processIdentity, string stateName)
        {
            // The new State is overwritten by the repository result, so it never reaches the
            // caller on the normal path.
            State processStateActionInformation = new State();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Returns the repository's State for the named state within the process.
                processStateActionInformation = RepositoryFactory.CreateProcessRepository().GetProcessStateActionInfo(processIdentity, stateName);
                transaction.Complete();
            }
            return processStateActionInformation;
        }

        /// <summary>
        /// Called when [state action create new job init info].
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="stateName">Name of the state.</param>
        /// <returns>Extended varibale mappings for state.</returns>
        public VariableMappingCollection GetStateActionCreateNewJobInitInfo(ProcessIdentity processIdentity, string stateName)
        {
            // The empty collection is a placeholder; the repository result replaces it, null
            // included.
            VariableMappingCollection processStateActionNewJobInitInformation = new VariableMappingCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Reads the variable mappings for the named state's create-new-job action.
                processStateActionNewJobInitInformation = RepositoryFactory.CreateProcessRepository().GetStateActionCreateNewJobInitInfo(processIdentity, stateName);
                transaction.Complete();
            }
            return processStateActionNewJobInitInformation;
        }

        /// <summary>
        /// Fetch exception map info by exception code
        /// </summary>
        /// <param name="processIdentity">proces identity</param>
        /// <param name="exceptionCode">exception code</param>
        /// <returns>CustomExceptionSummary</returns>
        public CustomExceptionSummary GetExceptionMapId(ProcessIdentity processIdentity, string exceptionCode)
        {
            // Stays null if the repository finds nothing for the code, so callers get null rather
            // than an empty summary.
            CustomExceptionSummary processActivityException = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Calls the repository's GetExceptionMapId; GetExceptionMapInfo below returns the
                // same type but goes to a different repository method.
                processActivityException = RepositoryFactory.CreateProcessRepository().GetExceptionMapId(processIdentity, exceptionCode);
                transaction.Complete();
            }
            return processActivityException;
        }

        /// <summary>
        /// Fetch exception map info by exception code
        /// </summary>
        /// <param name="processIdentity">proces identity</param>
        /// <param name="exceptionCode">exception code</param>
        /// <returns>process activity exception</returns>
        public CustomExceptionSummary GetExceptionMapInfo(ProcessIdentity processIdentity, string exceptionCode)
        {
            // Null is the default result and is returned unchanged if the repository yields null.
            CustomExceptionSummary processActivityException = null;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The exception code goes through unchecked, so a null or empty code is handled,
                // or rejected, by the repository.
                processActivityException = RepositoryFactory.CreateProcessRepository().GetExceptionMapInfo(processIdentity, exceptionCode);
                transaction.Complete();
            }
            return processActivityException;
        }

        /// <summary>
        /// Gets the Process Information
        /// </summary>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="processInfoFilter">ProcessInfoFilters to fetch extra properties for process - like VariablesInfo, NodesSummary etc</param>
        /// <returns>The process information.</returns>
        public ProcessInfo GetProcessInfo(ProcessIdentity processIdentity, ProcessInfoFilters processInfoFilter)
        {
            // Which extra details the ProcessInfo carries is decided by processInfoFilter inside
            // the repository; this method passes it through unchanged.
            ProcessInfo processInfo = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Builds a repository for this one call and returns its ProcessInfo as is.
                processInfo = RepositoryFactory.CreateProcessRepository().GetProcessInfo(processIdentity, processInfoFilter);
                transaction.Complete();
            }
            return processInfo;
        }

        /// <summary>
        /// GetRecentProcesses Request for getting the list of Recently Modified Processes.
        /// </summary>
        /// <param name="modifiedResource">Created Named Process User.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>
        /// List of Recently Modified Processes
        /// </returns>
        public ProcessSummaryCollection GetRecentProcesses(ResourceIdentity modifiedResource, RecentProcessFilter filter)
        {
            // The empty collection is replaced by the repository result, so it is not a guaranteed
            // fallback.
            ProcessSummaryCollection processSummaryCollection = new ProcessSummaryCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Selection and ordering of recent processes are done by the repository from
                // modifiedResource and filter.
                processSummaryCollection = RepositoryFactory.CreateProcessRepository().GetRecentProcesses(modifiedResource, filter);
                transaction.Complete();
            }
            return processSummaryCollection;
        }

        /// <summary>
        /// Gets the process summary.
        /// </summary>
        /// <param name="modifiedResource">The modified resource.</param>
        /// <param name="filter">The filter.</param>
        /// <returns> The list of process summaries that satifies filter criteria.</returns>
        public ProcessSummaryCollection GetProcesses(ResourceIdentity modifiedResource, ProcessFilter filter)
        {
            // Same pattern as GetRecentProcesses but with a ProcessFilter and the repository's
            // GetProcesses.
            ProcessSummaryCollection processSummaryCollection = new ProcessSummaryCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                processSummaryCollection = RepositoryFactory.CreateProcessRepository().GetProcesses(modifiedResource, filter);

                transaction.Complete();
            }

            return processSummaryCollection;
        }

        /// <summary>
        /// Gets the processes summary.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processesSummaryFilter">The processes filter.</param>
        /// <returns>List of Process Identities.</returns>
        public ProcessIdentityCollection GetProcessesSummary(ResourceIdentity resourceIdentity, ProcessesSummaryFilter processesSummaryFilter)
        {
            // Returns identities only, not full summaries, despite the method name; the collection
            // is replaced by the repository result.
            ProcessIdentityCollection processSummaryCollection = new ProcessIdentityCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                processSummaryCollection = RepositoryFactory.CreateProcessRepository().GetProcessesSummary(resourceIdentity, processesSummaryFilter);

                transaction.Complete();
            }

            return processSummaryCollection;
        }

        /// <summary>
        /// Determines whether [can skin be imported] [the specified skin].
        /// </summary>
        /// <param name="skin">The skin.</param>
        /// <returns>
        ///   <c>true</c> if [can skin be imported] [the specified skin]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSkinBeImported(Skin skin)
        {
            // Defaults to false; the repository alone decides whether the skin can be imported.
            bool result = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateProcessRepository().CanSkinBeImported(skin);
                transaction.Complete();
            }
            return result;
        }

        /// <summary>
        /// returns true if the given map uses dynamic service standards.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        ///   <c>true</c> if the given map uses dynamic service standards;otherwise, <c>false</c>.
        /// </returns>
        public bool DoesMapUseDynamicServiceStandards(ProcessIdentity processIdentity)
        {
            // Defaults to false and is replaced by the repository answer for the given process
            // identity.
            bool result = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                result = RepositoryFactory.CreateProcessRepository().DoesMapUseDynamicServiceStandards(processIdentity);
                transaction.Complete();
            }
            return result;
        }

        /// <summary>
        /// Gets the separation profile associations.
        /// </summary>
        /// <param name="separationProfileIdentity">The separation profile identity.</param>
        /// <returns>SeparationProfileAssociations.</returns>
        public SeparationProfileAssociations GetSeparationProfileAssociations(SeparationProfileIdentity separationProfileIdentity)
        {
            // Each association method below follows one shape: check the profile identity, look up
            // processes that reference its Id under one ProcessReferenceType, and wrap them.
            ArgumentValidator.ValidateForNotNull("separationProfileIdentity", separationProfileIdentity);
            SeparationProfileAssociations separationProfileAssociations = new SeparationProfileAssociations();
            ProcessIdentityCollection associatedProcessIdentities = new ProcessIdentityCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // CaptureSeparationProfile makes the lookup return only processes that reference
                // this Id as a separation profile.
                associatedProcessIdentities = RepositoryFactory.CreateProcessRepository().GetProcessReferenceAssociations(separationProfileIdentity.Id, ProcessReferenceType.CaptureSeparationProfile);
                // The returned collection is assigned as is, so a null from the repository leaves
                // AssociatedProcesses null.
                separationProfileAssociations.AssociatedProcesses = associatedProcessIdentities;

                transaction.Complete();
            }
            return separationProfileAssociations;
        }

        /// <summary>
        /// Gets the barcode patchcode profile associations.
        /// </summary>
        /// <param name="barcodePatchcodeProfileIdentity">The barcode patchcode profile identity.</param>
        /// <returns>BarcodePatchcodeProfileAssociations.</returns>
        public BarcodePatchcodeProfileAssociations GetBarcodePatchcodeProfileAssociations(BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity)
        {
            // A null identity is rejected before barcodePatchcodeProfileIdentity.Id is read below.
            ArgumentValidator.ValidateForNotNull("barcodePatchcodeProfileIdentity", barcodePatchcodeProfileIdentity);
            BarcodePatchcodeProfileAssociations barcodePatchcodeProfileAssociations = new BarcodePatchcodeProfileAssociations();
            ProcessIdentityCollection associatedProcessIdentities = new ProcessIdentityCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // Same lookup as for separation profiles, but the reference type restricts it to
                // barcode/patchcode profile references.
                associatedProcessIdentities = RepositoryFactory.CreateProcessRepository().GetProcessReferenceAssociations(barcodePatchcodeProfileIdentity.Id, ProcessReferenceType.CaptureBarcodePatchcodeProfile);
                barcodePatchcodeProfileAssociations.AssociatedProcesses = associatedProcessIdentities;

                transaction.Complete();
            }
            return barcodePatchcodeProfileAssociations;
        }

        /// <summary>
        /// Gets the scan VRS profile associations.
        /// </summary>
        /// <param name="scanVrsProfileIdentity">The scan VRS profile identity.</param>
        /// <returns>ScanVrsProfileAssociations.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Required")]
        public ScanVrsProfileAssociations GetScanVrsProfileAssociations(ScanVrsProfileIdentity scanVrsProfileIdentity)
        {
            // A null identity is rejected before scanVrsProfileIdentity.Id is read below.
            ArgumentValidator.ValidateForNotNull("scanVrsProfileIdentity", scanVrsProfileIdentity);
            ScanVrsProfileAssociations scanVrsProfileAssociations = new ScanVrsProfileAssociations();
            ProcessIdentityCollection associatedProcessIdentities = new ProcessIdentityCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The CaptureScanVrsProfile reference type selects processes that use this profile
                // for scanning.
                associatedProcessIdentities = RepositoryFactory.CreateProcessRepository().GetProcessReferenceAssociations(scanVrsProfileIdentity.Id, ProcessReferenceType.CaptureScanVrsProfile);
                scanVrsProfileAssociations.AssociatedProcesses = associatedProcessIdentities;

                transaction.Complete();
            }
            return scanVrsProfileAssociations;
        }

        /// <summary>
        /// Gets the PDF generation profile associations.
        /// </summary>
        /// <param name="pdfGenerationProfileIdentity">The PDF generation profile identity.</param>
        /// <returns>PdfGenerationProfileAssociations.</returns>
        public PdfGenerationProfileAssociations GetPdfGenerationProfileAssociations(PdfGenerationProfileIdentity pdfGenerationProfileIdentity)
        {
            // A null identity is rejected before pdfGenerationProfileIdentity.Id is read below.
            ArgumentValidator.ValidateForNotNull("pdfGenerationProfileIdentity", pdfGenerationProfileIdentity);
            PdfGenerationProfileAssociations pdfGenerationProfileAssociations = new PdfGenerationProfileAssociations();
            ProcessIdentityCollection associatedProcessIdentities = new ProcessIdentityCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // The CapturePdfGenerationProfile reference type selects processes that use this
                // profile for PDF generation.
                associatedProcessIdentities = RepositoryFactory.CreateProcessRepository().GetProcessReferenceAssociations(pdfGenerationProfileIdentity.Id, ProcessReferenceType.CapturePdfGenerationProfile);
                pdfGenerationProfileAssociations.AssociatedProcesses = associatedProcessIdentities;

                transaction.Complete();
            }
            return pdfGenerationProfileAssociations;
        }

        /// <summary>
        /// Gets the classification group associations.
        /// </summary>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <returns>ClassificationGroupAssociations.</returns>
        public ClassificationGroupAssociations GetClassificationGroupAssociations(ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Classification groups are the one association type here that also collects skin
            // templates, so the result has two lists.
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ClassificationGroupAssociations classificationGroupAssociations = new ClassificationGroupAssociations();
            ProcessIdentityCollection associatedProcessIdentities = new ProcessIdentityCollection();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                // One repository instance serves both lookups below, and both run inside the same
                // suppressed scope.
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                // Processes are found by the group Id under the CaptureClassificationGroup
                // reference type.
                associatedProcessIdentities = processRepository.GetProcessReferenceAssociations(classificationGroupIdentity.Id, ProcessReferenceType.CaptureClassificationGroup);
                classificationGroupAssociations.AssociatedProcesses = associatedProcessIdentities;

                // Skin templates are found by the same group Id; if the process lookup throws,
                // this step never runs.
                classificationGroupAssociations.AssociatedSkinTemplates = processRepository.GetSkinReferenceAssociations(classificationGroupIdentity.Id);

                transaction.Complete();
            }
            // Both lists are filled only when both lookups succeed, since any exception leaves the
            // method before this return.
            return classificationGroupAssociations;
        }
    }
}
