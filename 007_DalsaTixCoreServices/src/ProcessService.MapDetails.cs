/*
 * Answers queries about process maps as service operations of the partial ProcessService class:
 * variable associations, usable resources, activities, nodes, costs, durations, categories,
 * exception maps and associated maps. Each operation checks its arguments, validates the session,
 * hands the lookup to a newly created ProcessReader, NodeReader or ActivityReader, and returns
 * that result. Argument checks run before the try block, so their exceptions reach the caller
 * unchanged. Anything thrown by session validation or a reader is converted by
 * ExceptionHandler.ProcessExceptionAsFault and rethrown. No state is kept between calls, because
 * every reader is created per request.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Threading;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Exception;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Users;

    /// <summary>
    ///     Process Services Class
    /// </summary>
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        #region IProcessService Members

        /// <summary>
        ///     Gets the associations of the variable of a particular Dorvolin
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="varId"></param>
        /// <param name="isProcessEvent"></param>
        /// <returns>VariableAssociationCollection</returns>
        public ProcessVariableAssociations GetProcessVariableAssociations(string sessionId, ProcessIdentity processIdentity, string varId, bool isProcessEvent)
        {
            // These checks sit outside the try block, so a null identity or empty Id or varId is
            // reported by the validator's own exception rather than being converted into a fault
            // by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            // The reader fills two separate collections, map-level and node-level, which are then
            // copied into the returned object; they start empty so the reader only has to add
            // items.
            VariableAssociationCollection mapAssociations = new VariableAssociationCollection();
            VariableAssociationCollection nodeAssociations = new VariableAssociationCollection();
            ProcessVariableAssociations variableAssociations = new ProcessVariableAssociations();
            try
            {
                // The session id is passed by ref, so the validator may change the local copy;
                // because the parameter is by value, any change is not seen by the service caller.
                SessionValidator.Validate(ref sessionId);
                // isProcessEvent is passed straight through to the reader, which populates
                // mapAssociations and nodeAssociations in place instead of returning a value.
                new ProcessReader().GetProcessVariableAssociations(processIdentity, varId, isProcessEvent, mapAssociations, nodeAssociations);
                // Items are copied in the order the reader added them; if the reader found
                // nothing, both lists of the result stay empty, and the result is returned rather
                // than null.
                foreach (var item in mapAssociations)
                {
                    variableAssociations.MapAssociations.Add(item);
                }

                foreach (var item in nodeAssociations)
                {
                    variableAssociations.NodeAssociations.Add(item);
                }
            }
            catch (Exception e)
            {
                // Every failure after argument validation, including an invalid session, leaves
                // the method here, so the caller never receives a partly filled result.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return variableAssociations;
        }

        /// <summary>
        ///     Gets the usableResources for a node
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <returns>ResourceIdentityCollection</returns>
        public ResourceIdentityCollection GetUsableResources(string sessionId, ProcessIdentity processIdentity, short nodeId)
        {
            // nodeId is a short and is not range-checked here; any value, including zero or
            // negative, is passed on to the reader.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // The empty collection is replaced by the reader's result on success; on failure an
            // exception is thrown, so this initial value is never returned.
            ResourceIdentityCollection usableResources = new ResourceIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);

                usableResources = new ProcessReader().GetUsableResources(processIdentity, nodeId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return usableResources;
        }

        /// <summary>
        ///     Determines whether a map is an exception map or not
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public bool IsMapAnExceptionMap(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // The false default is only a compile-time initializer, because every path that does
            // not assign the reader's answer ends in a throw.
            bool isMapAnExceptionMap = false;
            try
            {
                SessionValidator.Validate(ref sessionId);
                isMapAnExceptionMap = new ProcessReader().IsMapAnExceptionMap(processIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return isMapAnExceptionMap;
        }

        /// <summary>
        ///     Gets the map dependencies for self documentation
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="associatedData"></param>
        /// <returns></returns>
        public ProcessIdentityCollection GetMapDependenciesForSelfDoc(string sessionId, ProcessIdentity processIdentity, short associatedData)
        {
            // associatedData is a short passed through unvalidated; only the process identity and
            // its Id are checked.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The reader's collection replaces the empty one created above.
                processIdentityCollection = new ProcessReader().GetMapDependenciesForSelfDoc(processIdentity, associatedData);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processIdentityCollection;
        }

        /// <summary>
        ///     Gets the Help Text for a map
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public string GetMapHelpText(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // string.Empty is only the initializer; the returned text is whatever the reader
            // yields, which this method does not check for null.
            string mapHelpText = string.Empty;
            try
            {
                SessionValidator.Validate(ref sessionId);
                mapHelpText = new ProcessReader().GetMapHelpText(processIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return mapHelpText;
        }

        /// <summary>
        ///     Gets the ProcessType for a map
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processId"></param>
        /// <returns></returns>
        public short GetMapProcessType(string sessionId, string processId)
        {
            // Unlike most operations here, this one takes a bare process id string rather than a
            // ProcessIdentity, so only emptiness of that string is checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            // Zero is only the starting value; a successful call always returns the reader's
            // value, and a failed one throws.
            short mapProcessType = 0;
            try
            {
                SessionValidator.Validate(ref sessionId);
                var processReader = new ProcessReader();
                mapProcessType = processReader.GetMapProcessType(processId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return mapProcessType;
        }

        /// <summary>
        ///     Gets the ProcessType and the case AssociatedData for a map
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public ProcessSummary GetMapProcessTypeAndAssociatedCaseId(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Starts as null and is returned exactly as the reader gives it, so a caller should be
            // ready for a null summary if the reader yields one.
            ProcessSummary processSummary = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                processSummary = new ProcessReader().GetMapProcessTypeAndAssociatedCaseId(processIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processSummary;
        }

        /// <summary>
        ///     Gets the Straight Through and Timeout TX Settings for a map
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public ProcessData GetMapSTAndTXSettings(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ProcessData mapSTAndTXSettings = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The second argument to the reader is fixed to false for every call made through
                // this operation.
                mapSTAndTXSettings = new ProcessReader().GetMapSTAndTXSettings(processIdentity, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return mapSTAndTXSettings;
        }

        /// <summary>
        ///     Gets the MiniMaps thay a user has rights to.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceId"></param>
        /// <param name="accessType"></param>
        /// <returns></returns>
        public ProcessIdentityCollection GetMinMapsForUser(string sessionId, string resourceId, AccessType accessType)
        {
            // This is keyed by a resource id rather than a process, so the resource id is the only
            // argument checked; accessType is passed through as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);
                processIdentityCollection = new ProcessReader().GetMinMapsForUser(resourceId, accessType);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processIdentityCollection;
        }

        /// <summary>
        ///     Determines if the map uses the Workqueue Id
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="workQueueDefinitionId"></param>
        /// <returns></returns>
        public bool DoesMapUseWQDefId(string sessionId, ProcessIdentity processIdentity, string workQueueDefinitionId)
        {
            // workQueueDefinitionId is handed to the reader as received, with no null or empty
            // check at this level.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool doesMapUseWQDefId = false;
            try
            {
                SessionValidator.Validate(ref sessionId);
                doesMapUseWQDefId = new ProcessReader().DoesMapUseWQDefId(processIdentity, workQueueDefinitionId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return doesMapUseWQDefId;
        }

        /// <summary>
        ///     Gets the ActivityDetails for an activity
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns></returns>
        public ProcessActivity GetActivityDetails(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            // Both identities must be non-null and the process Id non-empty before any session
            // work is done.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ProcessActivity activityDetails = null;
            // Receives the reader's out value for the associated map's process id; this method
            // does not return it.
            string associatedMapProcessId = string.Empty;

            try
            {
                // Validate3 checks the session against the Redaction ACL with Read permission and
                // returns session data, which is used below to decide on localization.
                var sessiondata = SessionValidator.Validate3(ref sessionId, AclType.Redaction, PermissionType.Read);
                activityDetails = new ProcessReader().GetActivityDetails(processIdentity, nodeIdentity.Id, out associatedMapProcessId);
                // Localization runs only when session data exists and the logon protocol is
                // neither CEWA nor Sharepoint; for those two protocols, or a null session, the
                // activity is returned as the reader produced it.
                if (sessiondata != null && sessiondata.LogOnProtocol != LogOnProtocol.CEWA && sessiondata.LogOnProtocol != LogOnProtocol.Sharepoint)
                {
                    // Applied after the read, so the localized activity is the same object the
                    // reader returned.
                    LocalizationHelper.LocalizeProcessActivity(processIdentity, activityDetails);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return activityDetails;
        }

        /// <summary>
        ///     Gets the activities for a map based on the activity filter
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="processActivityFilter"></param>
        /// <returns></returns>
        public ProcessActivitySummaryCollection GetActivitiesForProcess(string sessionId, ProcessIdentity processIdentity, ProcessActivityFilter processActivityFilter)
        {
            // Only the identity itself is checked here; an empty process Id is not rejected at
            // this level, unlike most operations in this class.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ProcessActivitySummaryCollection processActivitySummaryCollection = new ProcessActivitySummaryCollection();
            try
            {
                // Uses the same Redaction/Read session check as GetActivityDetails, since its
                // session data also decides localization.
                var sessiondata = SessionValidator.Validate3(ref sessionId, AclType.Redaction, PermissionType.Read);
                var processReader = new ProcessReader();
                // Defaults used when no filter is supplied: a zero ActivityTypeFilters value and
                // no associated-map check. For example, passing null gives the reader (identity,
                // 0, false).
                ActivityTypeFilters activityTypeFilter = 0;
                bool checkAssociatedMaps = false;
                // A null filter is allowed; only a supplied filter overrides the defaults above.
                if (processActivityFilter != null)
                {
                    activityTypeFilter = processActivityFilter.ActivityTypeFilter;
                    checkAssociatedMaps = processActivityFilter.CheckAssociatedMaps;
                }

                processActivitySummaryCollection = processReader.GetActivityDetailsForMap(processIdentity, activityTypeFilter, checkAssociatedMaps);
                // Same protocol rule as GetActivityDetails: localization is skipped for CEWA and
                // Sharepoint logons and when no session data is returned.
                if (sessiondata != null && sessiondata.LogOnProtocol != LogOnProtocol.CEWA && sessiondata.LogOnProtocol != LogOnProtocol.Sharepoint)
                {
                    LocalizationHelper.LocalizeProcessActivitySummaryCollection(processActivitySummaryCollection);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processActivitySummaryCollection;
        }

        /// <summary>
        ///     Gets the process nodes for the given process identity
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public NodeSummaryCollection GetProcessNodes(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            NodeSummaryCollection processNodes = new NodeSummaryCollection();
            try
            {
                // Session validation uses the overload taking false plus the Redaction ACL with
                // Read permission, rather than the single-argument form most operations here use.
                SessionValidator.Validate(ref sessionId, false, AclType.Redaction, PermissionType.Read);
                // Node data comes from NodeReader instead of ProcessReader; the second argument is
                // fixed to false for this operation.
                processNodes = new NodeReader().GetProcessNodes(processIdentity, false);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processNodes;
        }

        /// <summary>
        ///     Gets all of the maps associated with the given map..
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="associatedMaps"></param>
        public void GetAssociatedMaps(string sessionId, ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps)
        {
            // associatedMaps is not checked; the caller supplies the collection and the reader
            // adds to it, so the method returns nothing.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                SessionValidator.Validate(ref sessionId);
                var processReader = new ProcessReader();
                // A fresh collection is created for each call to satisfy the reader's signature;
                // whatever the reader puts in it is dropped when the method returns.
                BusinessRuleIdentityCollection excludedConditionalDelayRules = new BusinessRuleIdentityCollection();
                // Results go into the caller's associatedMaps collection, so items already in it
                // remain alongside the new ones.
                processReader.GetAssociatedMaps(processIdentity, associatedMaps, excludedConditionalDelayRules);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Gets all of the maps associated with the given map..
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="exportCaseProcess"></param>
        /// <param name="associatedMaps"></param>
        public void GetAssociatedMapsWithCaseProcess(string sessionId, ProcessIdentity processIdentity, bool exportCaseProcess, ProcessIdentityCollection associatedMaps)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                SessionValidator.Validate(ref sessionId);
                var processReader = new ProcessReader();
                // As in GetAssociatedMaps, the excluded conditional-delay rules collection is
                // local to this call and is discarded afterwards.
                BusinessRuleIdentityCollection excludedConditionalDelayRules = new BusinessRuleIdentityCollection();
                // exportCaseProcess is forwarded to the reader; the result is written into the
                // caller-supplied associatedMaps collection.
                processReader.GetAssociatedMapsWithCaseProcess(processIdentity, exportCaseProcess, associatedMaps, excludedConditionalDelayRules);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        ///     Gets the category info for the given mapId
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="useVersion"></param>
        /// <param name="processName"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public CategoryIdentity GetCategoryInfoForMapId(string sessionId, ProcessIdentity processIdentity, bool useVersion, out string processName)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            CategoryIdentity categoryInfo = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                // processName is assigned through the reader's out parameter; if the reader
                // throws, the method throws too, so the out value is never read unassigned.
                categoryInfo = new ProcessReader().GetCategoryInfoForMapId(processIdentity, useVersion, out processName);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return categoryInfo;
        }

        /// <summary>
        ///     Gets the category info for the given mapName
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="useVersion"></param>
        /// <param name="processId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public CategoryIdentity GetCategoryInfoForMapName(string sessionId, ProcessIdentity processIdentity, bool useVersion, out string processId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The identity's Id must still be non-empty here even though the lookup is by name;
            // the resolved process id comes back through the out parameter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            CategoryIdentity categoryInfo = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The reader sets processId through its out parameter alongside the returned
                // category.
                categoryInfo = new ProcessReader().GetCategoryInfoForMapName(processIdentity, useVersion, out processId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return categoryInfo;
        }

        /// <summary>
        ///     Gets the create new job info for particular node in a map
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <param name="getInputInfo"></param>
        /// <param name="getOutputInfo"></param>
        /// <returns></returns>
        public CreateNewJobActivity GetCreateNewJobInfo(string sessionId, ProcessIdentity processIdentity, short nodeId, bool getInputInfo, bool getOutputInfo)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            CreateNewJobActivity createNewJobInfo = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                // getInputInfo and getOutputInfo are passed through unchanged; nodeId is not
                // range-checked.
                createNewJobInfo = new ProcessReader().GetCreateNewJobInfo(processIdentity, nodeId, getInputInfo, getOutputInfo);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return createNewJobInfo;
        }

        /// <summary>
        ///     Gets the total cost of a map
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public double GetExpectedCostOfProcess(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Zero is only the initializer; on success the value is the reader's total, and on
            // failure an exception is thrown instead.
            double totalCost = 0;
            try
            {
                SessionValidator.Validate(ref sessionId);
                totalCost = new ProcessReader().GetExpectedCostOfProcess(processIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return totalCost;
        }

        /// <summary>
        ///     Gets the total duration of activities in map along with maximum security level and maximum skill level for the map.
        /// </summary>
        /// <param name="sessionId">The session id of the session.</param>
        /// <param name="processActivityIdentityCollection">The collection of ProcessActivity identity instances.</param>
        /// <returns>Returns an instance of ActivityInfo which contains the total duration of activities in map along with maximum security level and maximum skill level for the map.</returns>
        public ActivitiesSummary GetActivitiesSummaryInfo(string sessionId, ProcessActivityIdentityCollection processActivityIdentityCollection)
        {
            // Only the collection is checked for null; an empty collection is passed on, and its
            // summary values depend on what the reader returns for no activities.
            ArgumentValidator.ValidateForNotNull("processActivityIdentityCollection", processActivityIdentityCollection);
            ActivitiesSummary activitiesSumary = new ActivitiesSummary();
            try
            {
                // Uses the Redaction/Read form of session validation, like GetProcessNodes.
                SessionValidator.Validate(ref sessionId, false, AclType.Redaction, PermissionType.Read);
                ActivityReader activityReader = new ActivityReader();
                ActivityDataCollection processActivityIdentityData = new ActivityDataCollection();
                // The identity collection is converted into ActivityDataCollection form because
                // ActivityReader works on that type rather than on identities.
                processActivityIdentityData.ConvertToActivityData(processActivityIdentityCollection);
                var activityInfo = activityReader.GetAllActivitiesInfo(processActivityIdentityData);
                // Only three values from the reader's result are copied: total expected duration
                // in seconds, the highest skill level and the highest security level.
                activitiesSumary.TotalExpectedDurationTotalSeconds = activityInfo.TotalExpectedDurationInSeconds;
                activitiesSumary.MaxSkillLevel = activityInfo.MaxSkill;
                activitiesSumary.MaxSecurityLevel = activityInfo.MaxSecurity;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return activitiesSumary;
        }

        /// <summary>
        ///     Gets the total duration of a map
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public Duration GetExpectedDurationOfProcess(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // Null is only the initializer; the returned Duration is the reader's result, passed
            // back unchanged.
            Duration totalDuration = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                totalDuration = new ProcessReader().GetExpectedDurationOfProcess(processIdentity);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return totalDuration;
        }

        /// <summary>
        ///     Gets the exception map for a processId.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="exceptionCode"></param>
        /// <returns></returns>
        public CustomExceptionSummary GetExceptionMapForProcessId(string sessionId, ProcessIdentity processIdentity, string exceptionCode)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // The exception code must be non-empty as well as the process identity, because the
            // lookup is keyed by both.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("exceptionCode", exceptionCode);
            CustomExceptionSummary exceptionMap = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Same inputs and checks as GetExceptionMapInfo below, but this one calls the
                // reader's GetExceptionMapId instead of GetExceptionMapInfo.
                exceptionMap = new ProcessReader().GetExceptionMapId(processIdentity, exceptionCode);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return exceptionMap;
        }

        /// <summary>
        ///     Gets the exception map for a processId.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="exceptionCode"></param>
        /// <returns></returns>
        public CustomExceptionSummary GetExceptionMapInfo(string sessionId, ProcessIdentity processIdentity, string exceptionCode)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("exceptionCode", exceptionCode);
            CustomExceptionSummary exceptionMap = null;
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Calls GetExceptionMapInfo on the reader; GetExceptionMapForProcessId above
                // differs only by calling GetExceptionMapId with the same inputs.
                exceptionMap = new ProcessReader().GetExceptionMapInfo(processIdentity, exceptionCode);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return exceptionMap;
        }

        /// <summary>
        ///     Gets the total fixed cost of a certain activity (That doesn't include resources)
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public double GetFixedCostOfActivity(string sessionId, ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            double totalCost = 0;
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The reader returns the activity's fixed cost; resource costs are not added at
                // this level.
                totalCost = new ProcessReader().GetFixedCostOfActivity(processIdentity, nodeId);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return totalCost;
        }

        /// <summary>
        ///     Gets the input and output variables for a certain activity
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processActivityIdentity"></param>
        /// <returns></returns>
        public InputOutputVariables GetInputAndOutputVariablesForActivity(string sessionId, ProcessActivityIdentity processActivityIdentity)
        {
            // The result object is created before argument validation; it is only returned after
            // both variable collections have been set.
            InputOutputVariables inputOutputVariables = new InputOutputVariables();

            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            // The process id lives on the activity identity here, so that field is what must be
            // non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processActivityIdentity.ProcessId);
            try
            {
                SessionValidator.Validate(ref sessionId);
                var processReader = new ProcessReader();
                // Rebuilds a ProcessIdentity from the activity identity's id, name and version,
                // because the reader takes a process identity and a node id separately.
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = processActivityIdentity.ProcessId;
                processIdentity.Name = processActivityIdentity.ProcessName;
                processIdentity.Version = processActivityIdentity.Version;
                var nodeId = processActivityIdentity.NodeId;
                VariableCollection inputVariables = new VariableCollection();
                VariableCollection outputVariables = new VariableCollection();
                // The reader fills the two new collections in place; they are then attached to the
                // result, so an activity with no variables yields two empty collections rather
                // than nulls.
                processReader.GetInputAndOutputVariablesForActivity(processIdentity, nodeId, inputVariables, outputVariables);
                inputOutputVariables.InputVariables = inputVariables;
                inputOutputVariables.OutputVariables = outputVariables;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return inputOutputVariables;
        }
        #endregion
    }
}
