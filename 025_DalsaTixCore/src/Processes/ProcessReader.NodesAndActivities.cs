namespace DalsaTix.Core.Processes
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Business Logic class to handle Read operations for processes, activities.
    /// </summary>
    public partial class ProcessReader
    {
        /// <summary>
        /// Gets the ID of the process referenced by an embedded node.
        /// </summary>
        /// <param name="processIdentity">An instance of <see cref="ProcessIdentity"/>.</param>
        /// <param name="nodeId">The id of the embedded node that references the process.</param>
        /// <returns>The ID of the process referenced.</returns>
        public string GetEmbeddedNodeProcessId(
            ProcessIdentity processIdentity,
            short nodeId)
        {
            // The empty string is replaced by the repository result. It reaches the caller only as
            // the declared default before the call.
            string processId = string.Empty;
            // Every read in this class runs inside a scope created with
            // TransactionScopeOption.Suppress. The repository query therefore runs outside any
            // ambient transaction the caller may have open, and it is neither enlisted in nor
            // rolled back with that transaction. The same pattern repeats in each method below.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The short node id is widened to int for the repository. Every short value fits,
                // so the widening never loses data.
                processId = RepositoryFactory.CreateProcessRepository().GetEmbeddedNodeProcessId(processIdentity, (int)nodeId);
                // Complete is only reached when the repository call returns without throwing. If
                // the call throws, the scope is disposed without completion and the exception
                // propagates to the caller.
                transactionScope.Complete();
            }

            return processId;
        }

        /// <summary>
        /// Retrieves dotnet references for the process
        /// </summary>
        /// <param name="processIdentity">Id and Version of the process</param>
        /// <param name="includeTaldeRoSdk">True if the TAIP SDK assemblies are required</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public DotNetReferenceCollection GetProcessLocalDotNetReferences(
            ProcessIdentity processIdentity,
            bool includeTaldeRoSdk = false)
        {
            // This preset empty collection is always overwritten by the repository result, so the
            // caller gets exactly what the repository returns.
            DotNetReferenceCollection dotNetReferenceCollection = new DotNetReferenceCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // includeTaldeRoSdk defaults to false, so callers that omit it get only the
                // process-local references.
                dotNetReferenceCollection = RepositoryFactory.CreateProcessRepository().GetProcessLocalDotNetReferences(
                    processIdentity, includeTaldeRoSdk);

                transactionScope.Complete();
            }

            return dotNetReferenceCollection;
        }

        /// <summary>
        /// Gets informational notes for the given process version.. Used for imports
        /// </summary>
        /// <param name="processIdentity">Identity of the process</param>
        /// <returns>A collection of  warning of informational messages</returns>
        public ProcessNoteCollection GetProcessNotes(ProcessIdentity processIdentity)
        {
            // This is overwritten by the repository result, like the other preset values in this
            // class.
            ProcessNoteCollection processNoteCollection = new ProcessNoteCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processNoteCollection = RepositoryFactory.CreateProcessRepository().GetProcessNotes(processIdentity);

                transactionScope.Complete();
            }

            return processNoteCollection;
        }


        /// <summary>
        /// Gets the Business processes over numberToRetain value for purging 
        /// </summary>
        /// <param name="numberToRetain">Count of processes to retain</param>
        /// <returns>Collection of Business process identities to be purged</returns>
        public ProcessIdentityCollection GetBusinessProcessesToDelete(short numberToRetain)
        {
            // This starts as null rather than an empty collection. The caller receives only what
            // the repository hands back.
            ProcessIdentityCollection processidentities = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // numberToRetain is passed through unchecked. Zero or negative values reach the
                // repository unchanged.
                processidentities = RepositoryFactory.CreateProcessRepository().GetBusinessProcessesToDelete(numberToRetain);
                transactionScope.Complete();
            }

            return processidentities;
        }


        /// <summary>
        /// This looks up a single process by id for the cleanup path. processId is not validated
        /// here, so null or empty ids go straight to the repository.
        /// </summary>
        public Model.Processes.ProcessIdentity GetProcessToDelete(string processId)
        {
            // The freshly created identity is discarded once the repository returns.
            Model.Processes.ProcessIdentity identity = new Model.Processes.ProcessIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                identity = RepositoryFactory.CreateProcessRepository().GetProcessToDelete(processId);
                transactionScope.Complete();
            }

            return identity;
        }

        /// <summary>
        /// Retrieve s the identities of the skins which have to be deleted as part of DataCLeanup process.
        /// </summary>
        /// <param name="numberToRetain">Number to be retained.</param>
        /// <returns>Returns SkinIdentityCollection.</returns>
        public Model.Skins.SkinIdentityCollection GetSkinsToDelete(short numberToRetain)
        {
            // This starts as null. The result is whatever the repository returns for the given
            // retain count.
            Model.Skins.SkinIdentityCollection skinIdentities = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // numberToRetain is not range-checked here.
                skinIdentities = RepositoryFactory.CreateProcessRepository().GetSkinsToDelete(numberToRetain);
                transactionScope.Complete();
            }

            return skinIdentities;
        }

        /// <summary>
        /// Retrieve s the identity of the skins which have to be deleted as part of Data cleanup process.
        /// </summary>
        /// <param name="skinId">Id of the skin to be deleted.</param>
        /// <returns>Returns identity of the skin to be deleted.</returns>
        public Model.Skins.SkinIdentity GetSkinToDelete(string skinId)
        {
            // This default instance is replaced by the repository result.
            Model.Skins.SkinIdentity skinIdentity = new Model.Skins.SkinIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // skinId is not validated before the lookup.
                skinIdentity = RepositoryFactory.CreateProcessRepository().GetSkinToDelete(skinId);
                transactionScope.Complete();
            }

            return skinIdentity;
        }

        /// <summary>
        /// Gets information about skins.
        /// </summary>
        /// <param name="skinIds">The ids of the skin for which info is to be obtained.</param>
        /// <returns>The skins.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public SkinCollection GetSkins(StringCollection skinIds)
        {
            // skinIds is not checked for null here, so that case is left to the repository.
            SkinCollection skins = new SkinCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                skins = RepositoryFactory.CreateProcessRepository().GetSkins(skinIds);
                transactionScope.Complete();
            }

            return skins;
        }

        /// <summary>
        /// Gets processes.
        /// </summary>
        /// <param name="processIds">The ids of the processes to be retrieved.</param>
        /// <param name="returnOnlyReleasedVersion">Returns only the released version when set to true. When set to false returns all versions.</param>
        /// <returns>The processes.</returns>
        public ProcessSummaryCollection GetProcesses(StringCollection processIds, bool returnOnlyReleasedVersion)
        {
            ProcessSummaryCollection processSummaryCollection = new ProcessSummaryCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // When returnOnlyReleasedVersion is true, only released versions are asked for;
                // when it is false, all versions of each id are asked for.
                processSummaryCollection = RepositoryFactory.CreateProcessRepository().GetProcesses(processIds, returnOnlyReleasedVersion);
                transactionScope.Complete();
            }

            return processSummaryCollection;
        }

        /// <summary>
        /// Gets process activities for specified processes.
        /// </summary>
        /// <param name="identities">The process identities for which process activities are to retrieved.</param>
        /// <returns>The process activities.</returns>
        public ProcessActivitiesCollection GetActivitiesForProcesses(ProcessIdentityCollection identities)
        {
            // A null collection is rejected up front. An empty collection is still passed to the
            // repository.
            ArgumentValidator.ValidateForNotNull("identities", identities);

            ProcessActivitiesCollection processActivitiesCollection = new ProcessActivitiesCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processActivitiesCollection = RepositoryFactory.CreateProcessRepository().GetActivitiesForProcesses(identities);
                transactionScope.Complete();
            }

            return processActivitiesCollection;
        }

        /// <summary>
        /// Gets the node name.
        /// </summary>
        /// <param name="processIdentity">The process Identity.</param>
        /// <param name="nodeType">Type of the node.</param>
        /// <param name="nodeId">The node identifier.</param>
        /// <returns>Name of the node.</returns>
        public string GetNodeName(ProcessIdentity processIdentity, NodeType nodeType, int nodeId)
        {
            // Both the identity and its Id must be present before any database work starts. The
            // same two checks guard most methods below.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            string nodeName = string.Empty;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeName = RepositoryFactory.CreateProcessRepository().GetNodeName(processIdentity, nodeType, nodeId);

                transactionScope.Complete();
            }

            return nodeName;
        }

        /// <summary>
        /// Gets the type (either a start node or an activity node) of the node.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node id.</param>
        /// <returns>The type of the node.</returns>
        public NodeType GetNodeType(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // The default NodeType stands only until the repository call assigns a value.
            NodeType nodeType = default(NodeType);

            // The repository takes sub-maps by reference. This method starts them as null and
            // never reads them afterwards, so any sub-map list the repository builds is dropped.
            StringCollection subMaps = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The node id is widened from short to int. The trailing false and null are fixed
                // arguments for this plain type lookup.
                nodeType = RepositoryFactory.CreateProcessRepository().GetNodeType(
                    processIdentity, (int)nodeId, ref subMaps, false, null);

                transactionScope.Complete();
            }

            return nodeType;
        }

        /// <summary>
        /// This returns the priority stored for the map. The preset 0 is replaced by the repository
        /// value.
        /// </summary>
        public short GetPriorityForMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            short priority = 0;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                priority = RepositoryFactory.CreateProcessRepository().GetPriorityForMap(processIdentity);

                transactionScope.Complete();
            }

            return priority;
        }

        /// <summary>
        /// Resolves process name to process ID.
        /// </summary>
        /// <param name="processName">Name of the process</param>
        /// <returns>Process ID.</returns>
        public string GetProcessIdFromProcessName(string processName)
        {
            // Process names must be non-empty. An empty name is rejected before the lookup.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processName);

            string processId = string.Empty;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processId = RepositoryFactory.CreateProcessRepository().GetProcessIdFromProcessName(processName);

                transactionScope.Complete();
            }

            return processId;
        }

        /// <summary>
        /// This returns nothing. Anything the repository resolves can reach the caller only through
        /// the processIdentity instance passed in. Only the identity itself is null-checked; its Id
        /// is not required here because the lookup goes by name and version.
        /// </summary>
        public void GetProcessIdFromProcessNameAndVersion(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateProcessRepository().GetProcessIdFromProcessNameAndVersion(processIdentity);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Resolves process ID to process name.
        /// </summary>
        /// <param name="processIdentity">An instance of <see cref="ProcessIdentity"/>.</param>
        /// <returns>The name of the process.</returns>
        public string GetProcessNameForIdAndVersion(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            string processName = string.Empty;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository returns a summary that also carries the category. Only the name
                // is used here.
                ProcessSummary processSummary = RepositoryFactory.CreateProcessRepository().GetProcessNameAndCategoryForIdAndVersion(processIdentity);

                // A missing summary leaves processName as the empty string, so an unknown id or
                // version yields "" rather than null or an exception.
                if (processSummary != null)
                {
                    processName = processSummary.Identity.Name;
                }

                transactionScope.Complete();
            }

            return processName;
        }

        /// <summary>
        /// Gets variable associations for process or exception events..
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="varId">The variable ID.</param>
        /// <param name="isProcessEvent">Whether the event is a process event (true) or an exception event (false).</param>
        /// <param name="mapAssociations">The collection that is to hold map associations.</param>
        /// <param name="nodeAssociations">The collection that is to hold node associations.</param>
        public void GetProcessVariableAssociations(
            ProcessIdentity processIdentity,
            string varId,
            bool isProcessEvent,
            VariableAssociationCollection mapAssociations,
            VariableAssociationCollection nodeAssociations)
        {
            // All five arguments are required. The two collections are filled by the repository
            // rather than returned, so they must exist before the call.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);
            ArgumentValidator.ValidateForNotNull("nodeAssociations", nodeAssociations);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // isProcessEvent selects process events when true and exception events when false.
                // Results are added to the caller's collections.
                RepositoryFactory.CreateProcessRepository().GetProcessVariableAssociations(
                    processIdentity, varId, isProcessEvent, mapAssociations, nodeAssociations);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets the resources that the calling user has permissions to execute or process.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node identifier.</param>
        /// <returns>The usable resources.</returns>
        public ResourceIdentityCollection GetUsableResources(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // The empty collection is replaced by the repository's result for this node.
            ResourceIdentityCollection usableResources = new ResourceIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                usableResources = RepositoryFactory.CreateProcessRepository().GetUsableResources(processIdentity, nodeId);
                transactionScope.Complete();
            }

            return usableResources;
        }

        /// <summary>
        /// Determines if process is an Exception Map or not.
        /// </summary>
        /// <param name="processIdentity">An instance of <see cref="ProcessIdentity"/>.</param>
        /// <returns>True if process is an Exception Map; otherwise false</returns>
        public bool IsMapAnExceptionMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // The preset false is what a caller would see only if the repository assignment were
            // skipped. Normally the repository value replaces it.
            bool isExceptionMap = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isExceptionMap = RepositoryFactory.CreateProcessRepository().IsMapAnExceptionMap(processIdentity);
                transactionScope.Complete();
            }

            return isExceptionMap;
        }

        /// <summary>
        /// Gets the map dependencies for self documentation
        /// </summary>
        /// <param name="processIdentity">An instance of <see cref="ProcessIdentity"/>.</param>
        /// <param name="associatedData">It defines what data we are looking for maps. i.e subprocess or exception map.</param>
        /// <returns>Collection of Maps</returns>
        public ProcessIdentityCollection GetMapDependenciesForSelfDoc(ProcessIdentity processIdentity, short associatedData)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ProcessIdentityCollection associatedMaps = new ProcessIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // associatedData is passed through unchecked and selects which kind of associated
                // map is looked up.
                associatedMaps = RepositoryFactory.CreateProcessRepository().GetMapDependenciesForSelfDoc(processIdentity, associatedData);
                transactionScope.Complete();
            }

            return associatedMaps;
        }

        /// <summary>
        /// Gets help text for process.
        /// </summary>
        /// <param name="processIdentity">An instance of <see cref="ProcessIdentity"/>.</param>
        /// <returns>Help text.</returns>
        public string GetMapHelpText(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            string helpText = string.Empty;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                helpText = RepositoryFactory.CreateProcessRepository().GetProcessHelpText(processIdentity);
                transactionScope.Complete();
            }

            return helpText;
        }

        /// <summary>
        /// Gets the process type of the given process
        /// </summary>
        /// <param name="processId">The id of the process.</param>
        /// <returns>The process type.</returns>
        public short GetMapProcessType(
            string processId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

            // The -1 sentinel is overwritten by the repository value. Any -1 the caller sees comes
            // from the repository.
            short processType = -1;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processType = RepositoryFactory.CreateProcessRepository().GetMapProcessType(
                    processId);

                transactionScope.Complete();
            }

            return processType;
        }

        /// <summary>
        /// This returns the repository's summary for the map, or null if the repository returns
        /// null.
        /// </summary>
        public ProcessSummary GetMapProcessTypeAndAssociatedCaseId(
          ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ProcessSummary processSummary = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processSummary = RepositoryFactory.CreateProcessRepository().GetMapProcessTypeAndAssociatedCaseId(processIdentity);

                transactionScope.Complete();
            }

            return processSummary;
        }

        /// <summary>
        /// Gets STTX settings and duration of a given process.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="skinId">The skin ID.</param>
        /// <returns>An instance of <see cref="ProcessData"/>.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ProcessData GetMapSttxSettingsAndDuration(ProcessIdentity processIdentity, string skinId)
        {
            // Only the identity is null-checked. Its Id and skinId are not validated, and the
            // trailing false is a fixed argument for the repository.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessData processData = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processData = RepositoryFactory.CreateProcessRepository().GetMapSTTXSettingsAndDuration(processIdentity, skinId, false);
                transactionScope.Complete();
            }

            return processData;
        }

        /// <summary>
        /// Gets the STTX and TX settings.
        /// </summary>
        /// <param name="processIdentity">A combination of name and version of a process for which settings are to be retrieved.</param>
        /// <param name="retrieveSkinAssemblyId">Flag to indicate whether skin assembly is to be retrieved</param>
        /// <returns>The STTX and TX settings.</returns>
        public ProcessData GetMapSTAndTXSettings(
            ProcessIdentity processIdentity,
            bool retrieveSkinAssemblyId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The Id check here uses the argument name "ProcessId" in its failure message.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            ProcessData processData = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processData = RepositoryFactory.CreateProcessRepository().GetMapSTAndTXSettings(
                    processIdentity, retrieveSkinAssemblyId);

                transactionScope.Complete();
            }

            return processData;
        }

        /// <summary>
        /// Get mins maps for the specified user and Access level
        /// </summary>
        /// <param name="resourceId">Resource id of the user.</param>
        /// <param name="accessType">Access type of the user, execute or process.</param>
        /// <returns>Collection of mins</returns>
        public ProcessIdentityCollection GetMinMapsForUser(string resourceId, AccessType accessType)
        {
            // Only the resource id is checked. accessType is passed as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            ProcessIdentityCollection minsCollection = new ProcessIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                minsCollection = RepositoryFactory.CreateProcessRepository().GetMinMapsForUser(resourceId, accessType);
                transactionScope.Complete();
            }

            return minsCollection;
        }

        /// <summary>
        /// Does the map use the workqueue definition id
        /// </summary>
        /// <param name="processIdentity">Process id of the map to be checked.</param>
        /// <param name="workQueueDefinitionId">Work queue definition id.</param>
        /// <returns>True is the map is using the workqueuedefid; otherwise false.</returns>
        public bool DoesMapUseWQDefId(ProcessIdentity processIdentity, string workQueueDefinitionId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            // Both ids must be non-empty before the lookup.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueDefinitionId", workQueueDefinitionId);

            bool mapUseWQDefId = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                mapUseWQDefId = RepositoryFactory.CreateProcessRepository().DoesMapUseWQDefId(
                    processIdentity, workQueueDefinitionId);

                transactionScope.Complete();
            }

            return mapUseWQDefId;
        }

        /// <summary>
        /// Gets all important details of a specified activity.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="nodeId">The node identifier.</param>
        /// <param name="formSections">The collection of sections of a form belonging to an individual activity.</param>
        /// <returns>An activity.</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public ProcessActivity GetActivityDetails(ProcessIdentity processIdentity, short nodeId, out string formSections)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            ProcessActivity activity = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // formSections is assigned by the repository call. If that call throws, the
                // exception leaves this method and no value is returned.
                activity = RepositoryFactory.CreateProcessRepository().GetActivityDetails(
                    processIdentity, nodeId, out formSections);

                transactionScope.Complete();
            }

            return activity;
        }

        /// <summary>
        /// This method gives you the Activity details of the Given Map
        /// </summary>
        /// <param name="processIdentity">process identity for which the activities are to be retrieved</param>
        /// <param name="activityType">Activity type of the activity</param>
        /// <param name="checkAssociatedMaps">If set to true associated maps are also retrieved.</param>
        /// <returns>activity details for the map</returns>
        public ProcessActivitySummaryCollection GetActivityDetailsForMap(ProcessIdentity processIdentity, ActivityTypeFilters activityType, bool checkAssociatedMaps)
        {
            // Only the identity is null-checked here. Its Id is left to the repository.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ProcessActivitySummaryCollection activities = new ProcessActivitySummaryCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activities = RepositoryFactory.CreateProcessRepository().GetActivityDetailsForMap(
                    processIdentity, activityType, checkAssociatedMaps);

                transactionScope.Complete();
            }

            return activities;
        }

        /// <summary>
        /// This method gives you the Activity details of the Given Map
        /// </summary>
        /// <param name="mapsList">Collection of the ProcessIdentities for which activity details are to be retrieved</param>
        /// <param name="activityType">Type of the activity</param>
        /// <param name="checkAssociatedMaps">If set to true associated maps are also retrieved.</param>
        /// <returns>activity details for the map</returns>
        public ProcessActivitySummaryCollection GetActivityDetailsForMaps(ProcessIdentityCollection mapsList, ActivityTypeFilters activityType, bool checkAssociatedMaps)
        {
            ArgumentValidator.ValidateForNotNull("mapsList", mapsList);
            ProcessActivitySummaryCollection activities = new ProcessActivitySummaryCollection();

            // The outer suppressed scope wraps the whole loop. Each iteration calls
            // GetActivityDetailsForMap, which opens its own nested suppressed scope, so every
            // per-map query still runs without an ambient transaction.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Maps are queried one by one in collection order. Each is a separate repository
                // call. An empty mapsList yields an empty result without any query.
                foreach (ProcessIdentity processIdentity in mapsList)
                {
                    ProcessActivitySummaryCollection processActivitySummaryCollection = null;
                    processActivitySummaryCollection = this.GetActivityDetailsForMap(processIdentity, activityType, checkAssociatedMaps);

                    // Null or empty per-map results are skipped. Only non-empty results are
                    // appended, in the order the maps were listed.
                    if (processActivitySummaryCollection != null && processActivitySummaryCollection.Count > 0)
                    {
                        activities.AddRange(processActivitySummaryCollection);
                    }
                }

                transactionScope.Complete();
            }

            return activities;
        }

        /// <summary>
        /// Returns the map processes associated with the given map process
        /// </summary>
        /// <param name="processIdentity">An instance of <see cref="ProcessIdentity"/>.</param>
        /// <param name="associatedMaps">Associated maps which will be returned.</param>
        /// <param name="businessRuleIdentityCollection">Business Rule Identity Collection with the max number of business rules</param>
        public void GetAssociatedMaps(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps, BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            // Only the identity is validated. associatedMaps and businessRuleIdentityCollection
            // are handed to the repository as given, and the results come back through them.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateProcessRepository().GetAssociatedMaps(processIdentity, associatedMaps, businessRuleIdentityCollection);
                transactionScope.Complete();
            }
        }

        #region Methods used in Studio

        /// <summary>
        /// Gets associated category for the given process.
        /// </summary>
        /// <param name="processIdentity">The identity of the process.</param>
        /// <returns>The identity of the associated category.</returns>
        public CategoryIdentity GetAssociatedCategoryForProcess(ProcessIdentity processIdentity)
        {
            // The Id is not required here, only the identity object.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // This stays null unless the repository returns a category.
            CategoryIdentity categoryIdentity = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categoryIdentity = RepositoryFactory.CreateProcessRepository().GetAssociatedCategoryForProcess(processIdentity);

                transactionScope.Complete();
            }

            return categoryIdentity;
        }

        /// <summary>
        /// Gets associated category for the given skin.
        /// </summary>
        /// <param name="skinIdentity">The skin identity.</param>
        /// <returns>The category identity of the given skin.</returns>
        public CategoryIdentity GetAssociatedCategoryForSkin(SkinIdentity skinIdentity)
        {
            // The skin identity must be non-null. Its contents are not checked here.
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

            CategoryIdentity categoryIdentity = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categoryIdentity = RepositoryFactory.CreateProcessRepository().GetAssociatedCategoryForSkin(skinIdentity);

                transactionScope.Complete();
            }

            return categoryIdentity;
        }
        #endregion Methods used in Studio
    }
}
