using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	/// <summary>
	/// Manages the interaction between business objects and database.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
	public interface IProcessRepository
	{
		#region Methods
		/// <summary>
		/// Gets the activation probability from the node statistics table
		/// </summary>
		/// <param name="processId">process Id.</param>
		/// <param name="version">process version .</param>
		/// <param name="nodeId1">node Id 1.</param>
		/// <param name="nodeId2">node Id 2.</param>
		/// <param name="activationProbability1">activation probabity for node Id 1 .</param>
		/// <param name="activationProbability2">activation prob for node id 2</param>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
		void GetActivationProbabilitiesFromNodeStats(string processId, double version, short nodeId1, short nodeId2, ref long activationProbability1, ref long activationProbability2);

		/// <summary>
		/// Gets the activity duration.
		/// </summary>
		/// <param name="processId">process Id</param>
		/// <param name="version">version.</param>
		/// <param name="nodeId">node Id - represents the activity from which we need to retrieve the lag and target time</param>
		/// <param name="targetTime">full target time.</param>
		/// <param name="lagTime">lag time.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
		void GetActivityDurations(string processId, double version, short nodeId, ref long targetTime, ref long lagTime);

		/// <summary>
		/// Returns summary information about a process.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which summary is requested.</param>
		/// <param name="getReleasedVersion">Retrieve released version</param>
		/// <param name="returnSkinIfProcessNotFound">Flag to decide whether skin Id is returned if process is not found</param>
		/// <returns>Process summary.</returns>
		ProcessSummary GetProcessSummary(ProcessIdentity processIdentity, bool getReleasedVersion, bool returnSkinIfProcessNotFound);
		
		/// <summary>
		/// Gets process data.
		/// </summary>
		/// <param name="processData">Process data.</param>
		void GetProcessData(ProcessData processData);

		/// <summary>
		/// Gets all of the process capture settings for a business process.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which capture settings are required.</param>
		/// <returns>Process capture settings.</returns>
		ProcessCaptureSettings GetProcessCaptureSettings(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the major process settings.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which the settings are required.</param>
		/// <returns>Process settings.</returns>
		BusinessProcessSettings GetProcessSettings(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the process additional settings.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which settings are required.</param>
		/// <returns>Process additional settings.</returns>
		ProcessAdditionalSettings GetProcessAdditionalSettings(ProcessIdentity processIdentity);

		/// <summary>
		/// Checks process names against those already in the database.
		/// </summary>
		/// <param name="processData">Process data.</param>
		/// <param name="ignoreErrors">Flag indicating whether we should just ignore the duplicate process names.</param>
		/// <returns>True if duplicates are found, otherwise false.</returns>
		bool ProcessDuplicateProcessNames(ProcessData processData, bool ignoreErrors);

		/// <summary>
		/// Adds a new business process.
		/// </summary>
		/// <param name="processData">Process data.</param>
		/// <param name="variables">Process variables.</param>
		/// <param name="upgradeFrom55">Indicates that the process was upgraded from a 5.5 process.</param>
		/// <param name="processReferenceCollection">The process association references (DotNetRefs, WebService Refs, LocalizationRefs, RuntimeIntegration refs)</param>
		/// <param name="decisionTableData">Decision table data.</param>
		/// <returns>Process identity.</returns>
		SavedProcess SaveProcessData(ProcessData processData, VariableCollection variables, bool upgradeFrom55, ProcessReferenceCollection processReferenceCollection, DecisionTableData decisionTableData);	
	
		/// <summary>
		/// Get the process references for a specific reference type.
		/// </summary>
		/// <param name="referenceId">Identity of the reference id.</param>
		/// <param name="processReferenceType">Identity of the reference type.</param>
		/// <returns>List of processes referencing the specified reference.</returns>
		ProcessIdentityCollection GetProcessReferenceAssociations(string referenceId, ProcessReferenceType processReferenceType);

		/// <summary>
		/// Gets the business process references for a specified skin. Any processes referencing the skin will be returned.
		/// </summary>
		/// <param name="referenceId">Identity of the skin that is associated with the process</param>
		/// <returns>List of processes referencing the specified skin.</returns>
		ProcessIdentityCollection GetSkinReferenceAssociations(string referenceId);

		/// <summary>
		/// Add the groupings to the process.
		/// </summary>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="groupings">The groupings associated with the process.</param>
		/// <returns>Process import duplicates.</returns>
		ProcessImportDuplicateItemCollection AddProcessGroupings(ProcessIdentity processIdentity, GroupingCollection groupings);

		/// <summary>
		/// Gets process summary information for the specified process filter type.
		/// </summary>
		/// <param name="processIdentity">Identity of the process for which the information is requested.</param>
		/// <param name="processInfoFilter">Filter flags used to control what information is returned.</param>
		/// <returns>Process information based on the filter flags.</returns>
		ProcessInfo GetProcessInfo(ProcessIdentity processIdentity, ProcessInfoFilters processInfoFilter);
		
		/// <summary>
		/// Gets the node name that corresponds to the restart node (if on exists).
		/// </summary>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="nodeIdentity">Identity of restart node.</param>
		/// <param name="loadProcessWarnings">The load process warnings.</param>
		/// <param name="suppressErrors">Flag that indicates whether errors should be suppressed when there is no node to restart at, should we set a warning state?</param>
		/// <param name="stateNameForRestartNode">If state name is provided, state node will be returned. otherwise, activity node.</param>
		/// <returns>The node name.</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ref parameter is required here to load process warnings is suprressError parameter is true")]
		string GetNodeNameForRestartAtNode(ProcessIdentity processIdentity, NodeIdentity nodeIdentity, ref StringCollection loadProcessWarnings, bool suppressErrors, string stateNameForRestartNode = null);

		/// <summary>
		/// Gets a list of all associated process states.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which state collection is requested.</param>
		/// <returns>State identity collection.</returns>
		StateIdentityCollection GetProcessStatesSummary(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Check whether the specified process map version exists.
		/// </summary>
		/// <param name="processIdentity">Identity of the changed process.</param>
		/// <returns>If true the specified process map version does exist or false if the version doesn't exist.</returns>
		bool DoesProcessMapVersionExists(ProcessIdentity processIdentity);

		/// <summary>
		/// Deletes the map.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which process should get deleted.</param>
		/// <param name="isSolutionRollback">Indicates whether it is a rollback score which is invoking this method.</param>
		/// <param name="tags">Tags associated with a map.</param>
		void DeleteMap(ProcessIdentity processIdentity, bool isSolutionRollback = false, TagIdentityCollection tags = null);
		
		/// <summary>
		/// Gets latest version of a business process.
		/// </summary>
		/// <param name="identity">Identity of process for which latest version is required.</param>
		/// <param name="status">Process status for which latest version is required.</param>
		/// <param name="includeVersionInfo">Indicates whether version specific information is also required.</param>
		/// <returns>Latest process version.</returns>
		/// <exception cref="MapNotFoundException">MapNotFoundException is thrown when process is not found for specified criteria.</exception>
		ProcessVersion GetLatestMapVersion(ProcessIdentity identity, ProcessStatusType status, bool includeVersionInfo = false);

		/// <summary>
		/// Checks if process exists.
		/// </summary>
		/// <param name="processIdentity">Identity of process which should be checked for.</param>
		/// <returns>True if process exists, otherwise returns false.</returns>
		bool ProcessMapExists(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Returns a value indicating whether the specified map id is used by a work queue or not.
		/// </summary>
		/// <param name="processIdentity">Identity of the changed process.</param>
		/// <param name="workQueueDefinitionId">Identity of work queue definition that was changed</param>
		/// <returns>Value indicating whether the specified map id is used by a work queue or not.</returns>
		bool DoesMapUseWQDefId(ProcessIdentity processIdentity, string workQueueDefinitionId);

		/// <summary>
		/// Gets the process identifier given the process name
		/// </summary>
		/// <param name="processName">process name</param>
		string GetProcessIdFromProcessName(string processName);

		/// <summary>
		/// Gets the process identifier given the process name and version.
		/// </summary>
		/// <param name="processIdentity">process identity.</param>
		void GetProcessIdFromProcessNameAndVersion(ProcessIdentity processIdentity);

		/// <summary>
		/// Tries to lock the process.
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <returns>Resource identity who is locking the process.</returns>
		ResourceIdentity IsProcessLocked(ProcessIdentity processIdentity);

		/// <summary>
		/// Checks if the process name already exists.
		/// </summary>
		/// <param name="processIdentity">Identity of process which should be checked for.</param>
		/// <returns>True if process name already exists.</returns>
		bool ProcessMapNameExists(ProcessIdentity processIdentity);

		/// <summary>
		/// Checks if the process version of a map alread exists
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>A value indicating whether the version already exists.</returns>
		bool ProcessMapVersionExists(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Determines if a map is used as an exception map
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <returns>True if map is used as an exception map, otherwise false.</returns>
		bool IsMapUsedAsExceptionMap(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the process of a solution.
		/// </summary>
		/// <param name="processId">Process Id of process whose summary is required.</param>
		/// <returns>Process summary.</returns>
		ProcessSummary GetSolutionProcessSummary(string processId);

		/// <summary>
		/// Gets all of the process map states. This is used by the event handling screens.
		/// </summary>
		/// <returns>State identity collection.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		StateIdentityCollection GetAllProcessMapStates();

		/// <summary>
		/// Gets if the released map can be modified or not.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>A value indicating wether a map can be modified or not.</returns>
		bool IsReleasedMapLatest(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the process identity.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>The process identity.</returns>
		ProcessIdentity GetProcessIdentity(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the role identity.
		/// </summary>
		/// <param name="roleIdentity">The role identity.</param>
		/// <returns>The role identity.</returns>
		RoleIdentity GetRoleIdentity(RoleIdentity roleIdentity);

		/// <summary>
		/// Gets the skin identity.
		/// </summary>
		/// <param name="skinIdentity">The skin identity.</param>
		/// <returns>The skin identity.</returns>
		SkinIdentity GetSkinIdentity(SkinIdentity skinIdentity);

		/// <summary>
		/// Locks the process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="resourceIdentity">The resource identifier.</param>
		void LockProcess(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity);

		/// <summary>
		/// Determines if a node type is a  start node or not.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeIdentity">Node map identity.</param>
		/// <returns>Returns whether a node type is a start node or not.</returns>
		bool IsStartNode(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);
		
		/// <summary>
		/// Gets the associated case id and version of map based on the process id and version of the given map.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The case identity.</returns>
		CaseIdentity GetAssociatedCaseIdAndVersionOfMap(ProcessIdentity processIdentity);

		/// <summary>
		/// This method determines if map is a valid exception process.
		/// </summary>
		/// <param name="processIdentity">The process identifier of the exception process</param>
		/// <returns>Value indicating whether  process is a valid exception process</returns>
		bool ValidExceptionMap(ProcessIdentity processIdentity);

		/// <summary>
		/// Determines whether the specified node is a dependant.
		/// </summary>
		/// <param name="processIdentity">Identity of process associated with node.</param>
		/// <param name="nodeIdentity">Identity of node which needs to be determined.</param>
		/// <returns>Returns true if node is dependant.</returns>
		bool IsNodeADependant(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

		/// <summary>
		/// Get the category id and name assocated with a process.
		/// </summary>
		/// <param name="processId">Process Id.</param>
		/// <param name="useVersion">Indicates whether to use the version parameter.</param>
		/// <param name="version">The version.</param>
		/// <param name="processName">Process Id</param>
		/// <returns>Category</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
		CategoryIdentity GetCategoryInfoForProcessId(string processId, bool useVersion, double version, out string processName);
		
		
		/// <summary>
		/// Get the associated category name and Id from Process name.
		/// </summary>
		/// <param name="processName">The process name.</param>
		/// <param name="useVersion">Indicates whether to use the version parameter.</param>
		/// <param name="version">The version.</param>
		/// <param name="processId">out param processId</param>
		/// <returns>Category</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
		CategoryIdentity GetCategoryInfoForProcessName(string processName, bool useVersion, double version, out string processId);

		/// <summary>
		/// Retrieves the process type of a business process using the process identifier
		/// </summary>
		/// <param name="processId">The process identifier.</param>
		/// <returns>The process type.</returns>
		short GetMapProcessType(string processId);
		
		/// <summary>
		/// Gets the business process priority
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The business process priority.</returns>
		short GetPriorityForMap(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Unlocks the process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="lockResourceInfo">Resource lock information.</param>
		void UnlockProcess(ProcessIdentity processIdentity, ResourceIdentity lockResourceInfo);

		/// <summary>
		/// Returns the node type for given process id and node id combination
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">Node Id.</param>
		/// <param name="loadProcessWarnings">The load process warnings.</param>
		/// <param name="suppressErrors">Flag that indicates whether errors should be suppressed when there is no node to restart at, should we set a warning state?</param>
		/// <param name="stateNameForRestartNode">If state name is provided, state node will be returned. otherwise, activity node.</param>
		/// <returns>Returns the node type for given process id and node id combination.</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ref parameter is required here to load process warnings is suprressError parameter is true")]
		NodeType GetNodeType(ProcessIdentity processIdentity, int nodeId, ref StringCollection loadProcessWarnings, bool suppressErrors, string stateNameForRestartNode = null);

		/// <summary>
		/// Gets the help text for the process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The help text of process.</returns>
		string GetProcessHelpText(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the name of the process using the process id
		/// </summary>
		/// <param name="processId">Identitty of process for which process name needs to be retrieved.</param>
		/// <returns>Returns the name of the process for the mapid</returns>
		string GetProcessNameUsingId(string processId);

		
		/// <summary>
		/// Gets the process status.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>The process status.</returns>
		ProcessStatusType GetProcessStatus(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Retrive the node name using the node type and node id
		/// </summary>
		/// <param name="processIdentity">Identity of process associated with node.</param>
		/// <param name="nodeType">Node type.</param>
		/// <param name="nodeId">Identity of node.</param>
		/// <returns>Returns Node name</returns>
		string GetNodeName(ProcessIdentity processIdentity, NodeType nodeType, int nodeId);

		/// <summary>
		/// Returns the state combined with node type.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which node information is required.</param>
		/// <param name="nodeId">Identity of the node for which information is required.</param>
		/// <param name="raiseException">Indicates whether exception should be thrown or not.</param>
		/// <param name="combinedActivityType">Returns the combined activity type.</param>
		/// <returns>Returns the state combined with node type.</returns>
		[SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", Justification = "need out parameters")]
		NodeType GetNodeTypeAndCombinedActivityType(ProcessIdentity processIdentity, int nodeId, bool raiseException, out LiveActivityType combinedActivityType);
		
		/// <summary>
		/// Determines whether the script language is in use.
		/// </summary>
		/// <param name="scriptLanguageIdentity">Identity of the script language.</param>
		/// <returns>True if script language is in use, otherwise false.</returns>
		bool IsScriptLanguageInUse(ScriptingLanguageIdentity scriptLanguageIdentity);

		/// <summary>
		/// Retrive node id using the node name
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="nodeName">Node name.</param>
		/// <returns>Returns node id</returns>
		int GetNodeIdUsingActivityName(ProcessIdentity processIdentity, string nodeName);

		/// <summary>
		/// Gets the checklist as XML.
		/// </summary>
		/// <param name="existingXmlData">The existing XML data.</param>
		/// <param name="templateIds">The template ids.</param>
		/// <param name="checklistItemIds">The checklist item ids.</param>
		/// <param name="getCategories">if set to <c>true</c> [get categories].</param>
		/// <param name="categoryIds">The category ids.</param>
		/// <param name="categories">The categories.</param>
		/// <returns>The xml .</returns>
		string GetChecklistAsXML(XmlData existingXmlData, StringCollection templateIds, StringCollection checklistItemIds, bool getCategories, StringCollection categoryIds, CategoryCollection categories);

		/// <summary>
		/// Returns the permission role for the specified resource id for the process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="resourceId">Value indicating whether the map id refers to an id of a process categoryId.</param>
		/// <param name="accessType">Type of access requested.</param>
		/// <returns>PermissionType.</returns>
		PermissionType GetAccessPermission(ProcessIdentity processIdentity, string resourceId, AccessType accessType);

		/// <summary>
		/// Get the processes associated to a Case definition.
		/// </summary>
		/// <param name="caseIdentity">Identity of case process.</param>
		/// <returns>Process information.</returns>
		ProcessIdentityCollection GetLatestProcessesAssociatedWithCaseDefinition(ProcessIdentity caseIdentity);

		/// <summary>
		/// Gets the entity details.
		/// </summary>
		/// <param name="grouping">The grouping identity.</param>
		/// <returns>The grouping.</returns>
		Grouping GetEntityDetails(Grouping grouping);

		/// <summary>
		/// Save the entity details.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="groupings">The groupings.</param>
		/// <returns>Import process duplicate.</returns>
		ProcessImportItemValidationData SaveEntityDetails(ProcessIdentity processIdentity, GroupingCollection groupings);

		/// <summary>
		/// Gets the exception map id.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="exceptionCode">Value indicates whether to search for custom exception or raise requested exception.</param>
		/// <returns>Exception map id.</returns>
		CustomExceptionSummary GetExceptionMapId(ProcessIdentity processIdentity, string exceptionCode);

		/// <summary>
		/// Gets a list of a states associated with the specified process.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which state collection is requested.</param>
		/// <returns>State identity collection.</returns>
		StateIdentityCollection GetBusinessProcessStates(ProcessIdentity processIdentity);

		/// <summary>
		/// Retrieves the case event information associated with a given business process id.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="createCloseEvent">Out parameter that indicates if the map score requires the CASE_CLOSE event generated to finish the business process.</param>
		/// <returns>Retrieves the case event information associated with the given process id.</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
		CaseCompletion GetCaseCompletionInformation(ProcessIdentity processIdentity, out bool createCloseEvent);

		/// <summary>
		/// Gets the compatible version of case map for inclusion in case fragment.
		/// </summary>
		/// <param name="caseDefinitionIdentity">The case definition Identity.</param>
		/// <param name="caseFragmentProcessId">The case fragment process id.</param>
		/// <returns>compatibile case fragment process version.</returns>
		double GetCompatibleVersionOfFragmentForCase(ProcessIdentity caseDefinitionIdentity, string caseFragmentProcessId);

		/// <summary>
		/// Gets the process id of the embedded map in a node.
		/// </summary>
		/// <param name="parentProcessIdentity">Identity of parent process of the node.</param>
		/// <param name="nodeId">Id of the node.</param>
		/// <returns>The process id of the embedded map in a node.</returns>
		string GetEmbeddedNodeProcessId(ProcessIdentity parentProcessIdentity, int nodeId);

		/// <summary>
		/// Gets the milestone details associated with business process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="milestoneIdentity">Order in which milestones need to be retrieved.</param>
		/// <returns>Milestone details.</returns>
		Milestone GetMapMilestone(ProcessIdentity processIdentity, MilestoneIdentity milestoneIdentity);
		
		/// <summary>
		/// Retrieves the expected cost of a business process
		/// </summary>
		/// <param name="processIdentity">Identity of process for which duration is required.</param>
		/// <returns>The expected cost of a business process</returns>
		double GetExpectedCostOfProcess(ProcessIdentity processIdentity);

		/// <summary>
		/// Retrieves the expected duration of a business process
		/// </summary>
		/// <param name="processIdentity">Identity of process for which duration is required.</param>
		/// <returns>duration</returns>
		Duration GetExpectedDurationOfProcess(ProcessIdentity processIdentity);
		


		/// <summary>
		/// Gets all processes that a user can access based on user/role and access type
		/// </summary>
		/// <param name="resourceId">Id of resource.</param>
		/// <param name="accessType">Access type.</param>
		/// <returns>Process identity collection.</returns>
		ProcessIdentityCollection GetMinMapsForUser(string resourceId, AccessType accessType);

		/// <summary>
		/// Adds a skin.
		/// </summary>
		/// <param name="skin">The skin.</param>
		/// <param name="dataFormat">The format.</param>
		/// <returns>Skin identiy.</returns>
		SkinIdentity AddSkin(Skin skin, DataFormat dataFormat);
		
		/// <summary>
		/// Updates the business process priority.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="priority">The priority.</param>
		void UpdatePriorityForProcess(ProcessIdentity processIdentity, short priority);

		/// <summary>
		/// Checks the skin which will be deleted.
		/// Checks whether it's used by an active process.
		/// </summary>
		/// <param name="skin">The Skin.</param>
		/// <returns>Boolean value True if it can be deleted, false otherwise.</returns>
		bool CanSkinBeImported(Skin skin);

		/// <summary>
		/// Deletes the specified skin.
		/// </summary>
		/// <param name="skin">The Skin.</param>
		/// <param name="isSolutionRollback">Indicates whether it is a rollback score which is invoking this method.</param>
		/// <param name="tags">Tags associated with a skin.</param>
		void DeleteSkin(SkinIdentity skin, bool isSolutionRollback, TagIdentityCollection tags = null);

		/// <summary>
		/// Delete all skins associated with a particular process template
		/// </summary>
		/// <param name="processTemplate">Process Template</param>
		void DeleteSkins(ProcessTemplate processTemplate);

		/// <summary>
		/// Delete all skins associated with a particular process template
		/// </summary>
		/// <param name="processTemplate">Process Template</param>
		void DeleteAssociatedSkinsForTemplate(ProcessTemplate processTemplate);

		/// <summary>
		/// Validates CaseDefition can be copied to new CaseDefinition
		/// </summary>
		/// <param name="processIdentity">The process Identity</param>
		/// <returns>Value indicating whether packaged caseProcess can be copied</returns>
		bool ValidateCaseDefinitionCanBeCopied(ProcessIdentity processIdentity);

		/// <summary>
		/// Updates the duration for the process.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which duration needs to be updated.</param>
		/// <param name="duration">Duration of process.</param>
		void UpdateExpectedDurationForProcess(ProcessIdentity processIdentity, Duration duration);
		
		/// <summary>
		/// Updates the expected cost of a process
		/// </summary>
		/// <param name="processIdentity">Identity of process for which duration needs to be updated.</param>
		/// <param name="expectedCost">The expected cost for a process</param>
		void UpdateExpectedCostForProcess(ProcessIdentity processIdentity, double expectedCost);

		/// <summary>
		/// Exports the skin.
		/// </summary>
		/// <param name="skinToExport">Skin which needs to be returned or exported.</param>
		/// <returns>Skin in XML format.</returns>
		string ExportProcessSkin(Skin skinToExport);

		/// <summary>
		/// Gets the permission for the process.
		/// </summary>
		/// <param name="mapId">ProcessId the that has access permissions assigned to it.</param>
		/// <param name="version">The version.</param>
		/// <param name="resourceId">The resource id.</param>
		/// <param name="accessType">Type of the map id. Refer to enum values for possible values that can be passed.</param>
		/// <returns>Role id that has permissions assigned to it.(20-Viewer is minimum role id with view permission,30- Modify is minimum role Id that has modify permission.90- Administrator is max role that has the highest permission).</returns>
		short GetAccessPermissionForProcess(string mapId, double version, string resourceId, short accessType);

		/// <summary>
		/// Updates the business process estimated budget for a particular business process.
		/// </summary>
		/// <param name="processIdentity">Identity of map.</param>
		/// <param name="budget">Process estimated budget</param>
		void UpdateBudgetForProcess(ProcessIdentity processIdentity, Budget budget);

		/// <summary>
		/// Update the skin's image and file contents
		/// </summary>
		/// <param name="skin">Skin Info</param>
		void UpdateSkinAssembly(Skin skin);

		/// <summary>
		/// Unlocks the skin.
		/// </summary>
		/// <param name="skin">Skin Info</param>
		void UnlockSkinForce(Skin skin);

		/// <summary>
		/// Unlocks the skin.
		/// </summary>
		/// <param name="resourceId">The resource id of the user.</param>
		/// <param name="skin">Skin Info</param>
		void UnlockSkin(string resourceId, Skin skin);
		
		/// <summary>
		/// Unlocks the process.
		/// </summary>
		/// <param name="processIdentity">Identity of process which needs to be unlocked.</param>
		void UnlockProcessForce(ProcessIdentity processIdentity);

		/// <summary>
		/// Get the process activities associated to a business rule.
		/// </summary>
		/// <param name="businessRuleIdentity">The Business Rule identifier.</param>
		/// <returns>The process to activity associations.</returns>
		ProcessActivityIdentityCollection GetBusinessRuleProcessAssociations(BusinessRuleIdentity businessRuleIdentity);
		
		/// <summary>
		/// Get the Business Events associated to a Case Events.
		/// </summary>
		/// <param name="processIdentity">Process Identity.</param>
		/// <returns>List of Business Events.</returns>
		EventAssociationCollection GetCaseEventAssociations(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Get the Business Events fired on Node
		/// </summary>
		/// <param name="processIdentity">Process Identity.</param>
		/// <returns>List of Business Events.</returns>
		EventAssociationCollection GetFireEventsForNode(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Get the Case Event associated with node
		/// </summary>
		/// <param name="processIdentity">Process Identity.</param>
		/// <returns>List of Case Events.</returns>
		EventAssociationCollection GetNodeAssociatedCaseEvents(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Get the Milestone Associations.
		/// </summary>
		/// <param name="processIdentity">Process Identity.</param>
		MilestoneAssociationCollection GetCaseMilestoneAssociations(ProcessIdentity processIdentity);

		/// <summary>
		/// Get the Milestone Associations.
		/// </summary>
		/// <param name="processIdentity">Process Identity.</param>
		/// <returns>The milestone association collection.</returns>
		MilestoneAssociationCollection GetMilestoneExpectedFinishTime(ProcessIdentity processIdentity);

		/// <summary>
		/// Updates the associated file for activities.
		/// </summary>
		/// <param name="activityDetails">The activity details.</param>
		void UpdateAssociatedFileForActivities(LiveActivityCollection activityDetails);

		/// <summary>
		/// Updates the associated file for process.
		/// </summary>
		/// <param name="processAssociatedForm">The associated file for process.</param>
		void UpdateAssociatedFileForProcess(ProcessAssociatedForm processAssociatedForm);

		/// <summary>
		/// Updates the progIDs of process script activities
		/// </summary>
		/// <param name="oldScriptProgId">Old ProgID.</param>
		/// <param name="newScriptProgId">New ProgID.</param>
		void UpdateScriptActivityProgIds(string oldScriptProgId, string newScriptProgId);

		/// <summary>
		/// Releases business process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		void ReleaseBusinessProcess(ProcessIdentity processIdentity);

		/// <summary>
		/// Retrieves the fixed cost of an activity within a business process
		/// </summary>
		/// <param name="processIdentity">Identity of process for which node is present.</param>
		/// <param name="nodeId">Identity of node for which fixed cost is requested.</param>
		/// <returns>The fixed cost of an activity within a business process.</returns>
		double GetFixedCostOfActivity(ProcessIdentity processIdentity, short nodeId);

		/// <summary>
		/// Retrieves the expected duration of a business process
		/// </summary>
		/// <param name="processIdentity">Identity of process for which duration is required.</param>
		/// <param name="form">The associated root form id.</param>
		/// <param name="formSections">The associated form sections.</param>
		/// <returns>Return map duration and associated form.</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
		Duration GetExpectedDurationAndFormDataOfProcess(ProcessIdentity processIdentity, out string form, out string formSections);

		/// <summary>
		/// Updates the business process work queue definition.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
		/// <param name="workQueueExist">The work queue flag.</param>
		void UpdateBusinessProcessWorkQueueDefinition(ProcessIdentity processIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, short workQueueExist);

		/// <summary>
		/// Returns work queue definition settings associated with a process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The work queue PR detail associated with a process.</returns>
		WorkQueueDefinition GetWorkQueueDefinitionAssociatedWithMap(ProcessIdentity processIdentity);
		/// <summary>
		/// Retrieve the Case Process compatibility data
		/// </summary>
		/// <param name="caseDefinition">The case definition identity</param>
		CaseCompatibilityDataCollection GetCaseDefinitionCompatibilityData(ProcessIdentity caseDefinition);

		/// <summary>
		/// Retrieve the Case fragment compatibility data for a particular fragment.
		/// </summary>
		CaseCompatibilityData GetCaseFragmentCompatibilityData(ProcessIdentity caseFragment);

		/// <summary>
		/// Retrieves the sleep information from Activity for the NumOfMilliseconds.
		/// </summary>
		/// <param name="processIdentity">The process identity</param>
		/// <param name="nodeId">node id</param>
		/// <returns>The sleep time</returns>
		int GetSleepInfo(ProcessIdentity processIdentity, short nodeId);

		/// <summary>
		/// This method returns the trigger defined for the given map
		/// </summary>
		/// <param name="processIdentity">Identity of map for which trigger details are required.</param>
		/// <param name="triggerType">Type of the trigger.</param>
		/// <returns>Collection of triggers.</returns>
		TriggerCollection GetMapEscalationsOfType(ProcessIdentity processIdentity, TriggerType triggerType);

		/// <summary>
		/// Gets the business rules associated with map.
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <returns>Business rule collection.</returns>
		BusinessRuleCollection GetBusinessRulesAssociatedWithMap(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the thread pool names associated with the business process.
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <param name="threadPoolCollection">The thread pool collection.</param>
		/// <param name="threadPoolNames">The thread pool names.</param>
		void GetThreadPoolsAssociatedWithMap(ProcessIdentity processIdentity, ThreadPoolCollection threadPoolCollection, StringCollection threadPoolNames);

		/// <summary>
		/// Returns the the Access Control List for the given process based on the access type requested.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which the ACL is requested.</param>
		/// <param name="accessType">Type of access requested.</param>
		/// <returns>Collection of resource identities.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		ResourceIdentityCollection GetAclForProcessMapUsingAccessType(ProcessIdentity processIdentity, AccessType accessType);

		/// <summary>
		/// Get the processes associated with the case definition.
		/// </summary>
		/// <param name="caseIdentity">The case identifier.</param>
		/// <returns>Process identity collection.</returns>
		ProcessIdentityCollection GetProcessesAssociatedWithCaseDefinition(CaseIdentity caseIdentity);
		
		/// <summary>
		/// Returns a business process summary information
		/// </summary>
		/// <param name="processIdentity">Identity of process including category for which summary is required.</param>
		/// <returns>Process summary information.</returns>
		ProcessSummary GetProcessNameAndCategoryForIdAndVersion(ProcessIdentity processIdentity);

		/// <summary>
		/// Retrieve the web service information for the given process id and node id
		/// </summary>
		/// <param name="processIdentity">The Process Identifier.</param>
		/// <param name="nodeId">The node identifier.</param>
		/// <returns>Web service activit summary.</returns>
		WebServiceActivitySummary GetWebServiceInfo(ProcessIdentity processIdentity, short nodeId);

		/// <summary>
		/// Retrieve the list of nodes associated with an activity map
		/// </summary>
		/// <param name="processIdentity">The process identifier for the activity map.</param>
		/// <returns>Node identity collection.</returns>
		NodeIdentityCollection RetrieveActivityMapNodes(ProcessIdentity processIdentity);

		/// <summary>
		/// Get the node info for an activity probability map
		/// </summary>
		/// <param name="processIdentity">The process identifier for the activity map.</param>
		/// <returns>Node collection.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		NodeCollection RetrieveMapNodesForActProbMap(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets list of all resources which are eligible to be used for a particular activity within a map.
		/// </summary>
		/// <param name="processIdentity">Identity of process to which node is associated.</param>
		/// <param name="nodeId">Identity of node for which list of usable resources is required.</param>
		/// <returns>Returns the collection of resource identities which are eligible for a particular activity..</returns>
		ResourceIdentityCollection GetUsableResources(ProcessIdentity processIdentity, short nodeId);

		/// <summary>
		/// Gets the input output variables for an activity by process and activity id
		/// </summary>
		/// <param name="processIdentity">Identity of process to which node is associated.</param>
		/// <param name="nodeId">Identity of node for which variable information is required.</param>
		/// <param name="inputVarDetails">Variable collection containing input variables for an activity.</param>
		/// <param name="outputVarDetails">Variable collection containing output variables for an activity.</param>
		void GetInputAndOutputVariablesForActivity(ProcessIdentity processIdentity, short nodeId, VariableCollection inputVarDetails, VariableCollection outputVarDetails);

		/// <summary>
		/// Gets the output variables for an activity by process and activity id
		/// </summary>
		/// <param name="processIdentity">Identity of process to which node is associated.</param>
		/// <param name="nodeId">Identity of node for which variable information is required.</param>
		/// <param name="outputVarDetails">Variable collection containing output variables for an activity.</param>
		void GetOutputVariablesForActivity(ProcessIdentity processIdentity,  short nodeId, VariableCollection outputVarDetails);

		/// <summary>
		/// Gets the categories associated to grouping types
		/// </summary>
		/// <param name="groupingCollection">The grouping information(groupings , grouping types)related to map</param>
		/// <returns>Grouping.</returns>
		GroupingCollection GetCategoryIdAssociatedWithEntity(GroupingCollection groupingCollection);

		/// <summary>
		/// Gets the entities for populating the screens.
		/// </summary>
		/// <param name="processSummary">The process summary information.</param>
		/// <returns>The collection of entity definitions and all definitions for all static data of user created/custom type</returns>
		SPPEntityDefinitionCollection GetEntities(ProcessSummary processSummary);
		
		/// <summary>
		/// Returns a collection of ProcessEvents that are associated with the provided ProcessIdentity
		/// </summary>
		/// <param name="processIdentity">The ProcessIdentity to query for event associations</param>
		/// <param name="isCase">if the map is a case or not.</param>
		/// <returns>A collection of ProcessEvents that are associated with the provided ProcessIdentity. If no associations are found
		/// then an empty collection is returned</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		ProcessEventCollection GetProcessEvents(ProcessIdentity processIdentity, bool isCase = false);

		/// <summary>
		/// Checks if a process exists given a process template's identity.
		/// </summary>
		/// <param name="processTemplate">The process template.</param>
		/// <returns>True if process exists, otherwise false.</returns>
		bool IsProcessTemplateExists(ProcessTemplate processTemplate);

		/// <summary>
		/// Locks the skin.
		/// </summary>
		/// <param name="resourceId">The resource identifier.</param>
		/// <param name="skin">Skin Info</param>
		void LockSkin(string resourceId, Skin skin);

		/// <summary>
		/// Determines whether [skin locked] [the specified skin identity].
		/// </summary>
		/// <param name="skin">The skin identity.</param>
		/// <returns>Resource Id of the person that has locked it</returns>
		string IsSkinLocked(Skin skin);

		/// <summary>
		/// Gets the business process templates matching the filter criteria
		/// </summary>
		/// <param name="processTemplateFilter">template filter</param>
		/// <returns>Process Template Collection</returns>
		ProcessTemplateCollection GetProcessTemplates(ProcessTemplateFilter processTemplateFilter);

		/// <summary>
		/// Check if an association of specified role exists with processes.
		/// </summary>
		/// <param name="processIdentity">processIdentity</param>
		/// <param name="processType">The type of process</param>
		/// <param name="resourceIdentity">List of resources</param>
		/// <returns>Value indicating whether associated resources exist or not.</returns>
		bool IsRoleInUseAssocProcesses(ProcessIdentity processIdentity, ProcessType processType, ResourceIdentity resourceIdentity);
				
		/// <summary>
		/// Check if an association of specified state exists with processes.
		/// </summary>
		/// <param name="processIdentity">ProcessIdentity</param>
		/// <param name="processType">The type of process</param>
		/// <param name="stateIdentity">List of states</param>
		/// <returns>Value indicating whether associated states exist or not.</returns>
		bool IsStateInUseAssocProcesses(ProcessIdentity processIdentity, ProcessType processType, StateIdentity stateIdentity);
		
		/// <summary>
		/// Check if an association of specified variable exists with the process.
		/// </summary>
		/// <param name="processIdentity">The ProcessIdentity instance.</param>
		/// <param name="processType">Process type.</param>
		/// <param name="variableIdentity">List of variables.</param>
		/// <returns>Value indicating whether associated variables exists or not.</returns>
		bool IsVariableInUseAssocProcesses(ProcessIdentity processIdentity, ProcessType processType, VariableIdentity variableIdentity);

		/// <summary>
		/// Gets latest version of a business process.
		/// </summary>
		/// <param name="processIdentity">Identity of process for which latest version is required.</param>
		/// <returns>Latest process version.</returns>
		/// <exception cref="MapNotFoundException">MapNotFoundException is thrown when process is not found for specified criteria.</exception>
		ProcessVersion GetProcessLatestVersion(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Retrieves the skin variable collection
		/// </summary>
		/// <param name="skinIdentity">Identity of skin required</param>
		/// <param name="dataFormat">format of the skin</param>
		/// <returns>Collection of skin variables.</returns>
		SkinVariableCollection GetSkinVariables(SkinIdentity skinIdentity, DataFormat dataFormat);

		/// <summary>
		/// Gets the origins leading into activity node.
		/// </summary>
		/// <param name="processIdentity">identity of the map</param>
		/// <param name="nodeId">Id of the node</param>
		/// <returns>node collection</returns>
		NodeSummaryCollection GetOrigins(ProcessIdentity processIdentity, short nodeId);

		/// <summary>
		/// Gets the exception maps.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="mapList">The map list.</param>
		/// <param name="businessRuleIdentityCollection">The business rule identity collection.</param>
		void GetExceptionMaps(ProcessIdentity processIdentity, ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection);

		/// <summary>
		/// Gets the associated maps with case process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="associatedMaps">The associated maps.</param>
		/// <param name="businessRuleIdentityCollection">The business rule identity collection.</param>
		void GetAssociatedMapsWithCaseProcess(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps, BusinessRuleIdentityCollection businessRuleIdentityCollection);
		
		/// <summary>
		/// Gets the associated maps with case fragments for case process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="associatedMaps">The associated maps.</param>
		void GetAssociatedCaseDefinitionOfCaseFragment(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps);

		/// <summary>
		/// Gets the associated category for process.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>Category identity.</returns>
		CategoryIdentity GetAssociatedCategoryForProcess(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the associated category for a skin.
		/// </summary>
		/// <param name="skinIdentity">The skin identifier.</param>
		/// <returns>Category identity.</returns>
		CategoryIdentity GetAssociatedCategoryForSkin(SkinIdentity skinIdentity);

		/// <summary>
		/// Gets the entity definitions associated with a map.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="getResourceExtensionEntityDefinition">if set to <c>true</c> [get resource extension entity definition].</param>
		/// <param name="definitionIds">The definition ids.</param>
		/// <param name="allEntityDefinitionsCollection">The all entity definitions collection.</param>
		void GetEntityDefinitionAssociatedWithMap(ProcessIdentity processIdentity, bool getResourceExtensionEntityDefinition, StringCollection definitionIds, SPPEntityDefinitionCollection allEntityDefinitionsCollection);

		/// <summary>
		/// Gets the associated maps.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="associatedMaps">The associated maps.</param>
		/// <param name="businessRuleIdentityCollection">The business rule identity collection.</param>
		void GetAssociatedMaps(ProcessIdentity processIdentity, ProcessIdentityCollection associatedMaps, BusinessRuleIdentityCollection businessRuleIdentityCollection);
		
		/// <summary>
		/// Check if an association of specified milestone exists with the process.
		/// </summary>
		/// <param name="processIdentity">The ProcessIdentity instance.</param>
		/// <param name="processType">Process type</param>
		/// <param name="milestoneIdentity">List of Milestones</param>
		/// <returns>Value indicating whether associated milestone exists or not.</returns>
		bool IsMilestoneInUseAssocProcesses(ProcessIdentity processIdentity, ProcessType processType, MilestoneIdentity milestoneIdentity);

		/// <summary>
		/// Gets the latest version of a process template file.
		/// </summary>
		/// <param name="processTemplate">The process template.</param>
		/// <returns>Latest version number of process template.</returns>
		double GetProcessTemplateVersion(ProcessTemplate processTemplate);

		/// <summary>
		/// Gets the budget escalations.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The trigger collection.</returns>
		TriggerCollection GetBudgetEscalations(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Gets the map budget and duration escalations.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The trigger collection.</returns>
		TriggerCollection GetMapDurationEscalations(ProcessIdentity processIdentity);

		/// <summary>
		/// Determines whether skin rules are being executed on demand for a skin or not.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>A value indicating whether skin rules are executed on demand or not.</returns>
		bool DoesMapUseDynamicServiceStandards(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the all the associated processes.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>Returns the collection of associated processes.</returns>
		ProcessAssociationCollection GetAllAssociatedProcesses(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the map dependencies.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The process dependencies of the process identified by the given identifier.</returns>
		ProcessDependencies GetMapDependencies(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Gets the process versions collection for the specified mapType
		/// </summary>
		/// <param name="resourceId">The resourcesId.</param>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="accessType">Type of resources.</param>
		/// <returns>Processsummary collection based on the specified mapType.</returns>
		ProcessSummaryCollection GetProcessVersions(string resourceId, ProcessIdentity processIdentity, AccessType accessType);

		/// <summary>
		/// Gets the recent processes.
		/// </summary>
		/// <param name="modifiedResource">The resource that wants to retrieve the recent processes.</param>
		/// <param name="filter">Filters .</param>
		/// <returns>Returns a collection of summary recent processes</returns>
		ProcessSummaryCollection GetRecentProcesses(ResourceIdentity modifiedResource, RecentProcessFilter filter);

		/// <summary>
		/// Gets the categories associated with map.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="categoryIdCollection">The category ids.</param>
		/// <param name="categories">The category collection.</param>
		void GetCategoriesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection categoryIdCollection, CategoryCollection categories);

		/// <summary>
		/// Gets the expected duration values and status of a business process
		/// </summary>
		/// <param name="processIdentity">The ProcessIdentity.</param>
		/// <param name="skinId">The ID of the skin.</param>
		/// <returns>process summary</returns>
		ProcessSummary GetExpectedDurationDetailsOfProcess(ProcessIdentity processIdentity, string skinId);

		/// <summary>
		/// Gets the static data where processId is used.
		/// </summary>
		/// <param name="entityDefinitions">The entity definitions.</param>
		/// <returns>List of static lists for the given items.</returns>
		LookupCollection GetStaticDataListsAssociatedWithMap(SPPEntityDefinitionCollection entityDefinitions);

		/// <summary>
		/// Get the milestone details associated with a business process.
		/// </summary>
		/// <param name="processIdentity">Identity of map.</param>
		/// <returns>Milestone details.</returns>
		MilestoneCollection GetMapMilestones(ProcessIdentity processIdentity);

		/// <summary>
		/// Modifies the process resources based on the process model.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="nodeId">The node identity.</param>
		/// <param name="usableResources">Collection of usable resource roles.</param>
		/// <param name="dynamicResources">Collection of dynamic resource roles.</param>
		/// <param name="overwriteUsableResources">Indicates whether usable resources should be overwritten or not.</param>
		/// <param name="useSameAsPrevious">Indicates whether the activity node will use same resource as a previous node.</param>
		/// <param name="sameAsPreviousType">Type of the same as previous.</param>
		/// <param name="specificActivityResourceType">Type of the specific activity resource.</param>
		/// <param name="specificActivityNodeId">Id of the specific activity node.</param>
		/// <param name="activityType">Specifies type of activity.</param>
		/// <param name="automatic">if set to <c>1</c> [automatic].</param>
		void UpdateActivityResourceInfo(ProcessIdentity processIdentity, short nodeId, ActivityResourceCollection usableResources, ActivityResourceCollection dynamicResources, bool overwriteUsableResources, bool useSameAsPrevious, SameAsResourceType sameAsPreviousType, SpecificActivityResourceType specificActivityResourceType, short specificActivityNodeId, ActivityType activityType, short automatic);
		
		/// <summary>
		/// Gets the skin.
		/// </summary>
		/// <param name="skinIdentity">The skin identity.</param>
		/// <returns>Skin.</returns>
		Skin GetSkin(SkinIdentity skinIdentity);

		/// <summary>
		/// Gets the entity info.
		/// </summary>
		/// <param name="processDataEntity">The process data entity.</param>
		void GetProcessEntities(ProcessData processDataEntity);

		/// <summary>
		/// Gets skins based on category.
		/// </summary>
		/// <param name="skinFilter">Skin filter which contains category Id and other filters</param>
		/// <returns>Skins collection of latest versions.</returns>
		SkinSummary2Collection GetSkinsByCategory(SkinFilter skinFilter);

		/// <summary>
		/// Retrieves all skins of a specific template.
		/// </summary>
		/// <param name="templateId">The skin template.</param>
		/// <returns>All versions of all skins of the specified template.</returns>
		SkinCollection GetSkinsByTemplate(string templateId);

		/// <summary>
		/// Retrieves all versions of a skin.
		/// </summary>
		/// <param name="skin">The skin.</param>
		/// <returns>All versions of the speicfied skin.</returns>
		SkinCollection GetSkinVersions(Skin skin);
		
		/// <summary>
		/// Gets process template.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>Process template</returns>
		ProcessTemplate GetProcessTemplate(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets roles associated with a process.
		/// </summary>
		/// <param name="processId">Id of process.</param>
		/// <param name="roleFilterType">Process Role filter.</param>
		/// <param name="useRoleName">Indicates whether role name should be used to filter or not.</param>
		/// <param name="roleName">Name of the role.</param>
		/// <returns>Returns the role collection for given process Id.</returns>
		RoleCollection GetRolesForMap(string processId, short roleFilterType, bool useRoleName, string roleName);

		/// <summary>
		/// Gets state name and rules assembly.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="state">The state.</param>
		/// <returns>Business process state.</returns>
		State GetProcessStateActionInfo(ProcessIdentity processIdentity, string state);

		/// <summary>
		/// Gets the associated web services with map.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="webServiceNames">The web service names.</param>
		/// <param name="webServiceCollection">The web service collection.</param>
		void GetWebServicesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection webServiceNames, WebServiceCollection webServiceCollection);

		/// <summary>
		/// Gets the processes matching the specified name and categories.
		/// </summary>
		/// <param name="categoryId">The category identifier.</param>
		/// <param name="mapNames">The map names.</param>
		/// <returns>ProcessData collection.</returns>
		ProcessDataCollection GetProcessInfoUsingNameAndCategory(string categoryId, string mapNames);

		/// <summary>
		/// Adds the predictive map entity.
		/// </summary>
		/// <param name="processWeight">The process weight.</param>
		/// <param name="isRelease">if set to <c>true</c> [is release].</param>
		void AddPredictiveRules(PredictiveModelEntity processWeight, bool isRelease);

		/// <summary>
		/// Gets Predictive rules for a process from the database.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>Predictive Rules entity.</returns>
		PredictiveModelEntity GetPredictiveRules(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the processes.
		/// </summary>
		/// <param name="lastModifiedResource">The last modified resource.</param>
		/// <param name="processIdentityFilter">The process filter.</param>
		/// <returns>list of all processes for specified process filter.</returns>
		ProcessSummaryCollection GetProcesses(ResourceIdentity lastModifiedResource, ProcessFilter processIdentityFilter);

		/// <summary>
		/// Gets a summary of the process.
		/// </summary>
		/// <param name="processId">The process Id.</param>
		/// <returns>A ProcessDataSummaryEntity containing summary information.</returns>
		ProcessDataSummaryEntity GetProcessDataSummary(string processId);

		/// <summary>
		/// Gets STTX setting for the map.
		/// </summary>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="retrieveSkinRulesAssembyId">if set to <c>true</c> [retrieve skin rules assemby id].</param>
		/// <returns>Map with STTX Settings.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		ProcessData GetMapSTAndTXSettings(ProcessIdentity processIdentity, bool retrieveSkinRulesAssembyId);

		/// <summary>
		/// Gets STTX setting for the map corresponding to the version
		/// </summary>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="retrieveSkinRulesAssembyId">Indicates whether the skin rules assembly id should be retrieved.</param>
		/// <param name="retrieveFloatingRoles">Indicates whether floating roles should also be retrieved or not.</param>
		/// <returns>Map with STTX Settings</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
		ProcessData GetMapSTAndTXSettingsUsingVersion(ProcessIdentity processIdentity, bool retrieveSkinRulesAssembyId, bool retrieveFloatingRoles = false);

		/// <summary>
		/// Gets the Map ST TX settings and duration.
		/// </summary>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="skinId">Id of the skin.</param>
		/// <param name="useSpecificVersion">if set to <c>true</c>, uses the specific version flag in the ProcessIdentity to retrieve the data.</param>
		/// <returns>Details about summary.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
		ProcessData GetMapSTTXSettingsAndDuration(ProcessIdentity processIdentity, string skinId, bool useSpecificVersion);

		/// <summary>
		/// Gets the milestone escalation.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>The milestone escalation collection.</returns>
		MilestoneEscalationCollection GetMilestoneEscalations(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the map milestone for expected finish time.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>The milestone summary.</returns>
		MilestoneSummary GetMapMilestoneForExpectedFinishTime(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets all versions of map based on map id.
		/// </summary>
		/// <param name="resourceId">ResourceId.</param>
		/// <param name="processId">ProcessId.</param>
		/// <param name="mapStatus">Status of process.</param>
		/// <param name="accessType">Type of access required.</param>
		/// <param name="excludeLatestVersion">where the latest version should be excluded or not.</param>
		/// <returns>Process version collection.</returns>
		ProcessDetailCollection GetMapVersions(string resourceId, string processId, ProcessStatusType mapStatus, AccessType accessType, bool excludeLatestVersion);

		/// <summary>
		/// Gets activity details for a given process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="nodeId">Id of node.</param>
		/// <param name="formSections">The associated form sections.</param>
		/// <returns>Returns a process activity object.</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
		ProcessActivity GetActivityDetails(ProcessIdentity processIdentity, short nodeId, out string formSections);

		/// <summary>
		/// Gets information of a process using id and its version.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>The process summary.</returns>
		ProcessSummary GetMapProcessTypeAndAssociatedCaseId(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the create new job init variable information.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="stateName">Name of the state.</param>
		/// <returns>VariableCollection.</returns>
		VariableMappingCollection GetStateActionCreateNewJobInitInfo(ProcessIdentity processIdentity, string stateName);

		/// <summary>
		/// Gets the process state event mappings.
		/// </summary>
		/// <param name="processSummary">The process summary.</param>
		/// <param name="stateName">The state name.</param>
		/// <returns>EventDefinitionDataMappingCollection</returns>
		EventDefinitionDataMappingCollection GetProcessStateEventMappings(ProcessSummary processSummary, string stateName);

		/// <summary>
		/// Gets the job variable node info.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">Id of the node.</param>
		/// <returns>JobVariableMappingCollection.</returns>
		JobVariableMappingCollection GetJobVariableNodeInfo(ProcessIdentity processIdentity, short nodeId);

		/// <summary>
		/// Gets the script values for activity.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">Id of the node.</param>
		/// <param name="progId">The prog id.</param>
		/// <param name="preloadRunDataExchangeFunction">Indicates whether to preload the data exchange.</param>
		/// <param name="script">The script.</param>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
		void GetScriptSettingsForActivity(ProcessIdentity processIdentity, short nodeId, out string progId, out bool preloadRunDataExchangeFunction, out string script);

		/// <summary>
		/// Gets the .NET script settings for activity.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">Id of the node.</param>
		/// <param name="className">Name of the class.</param>
		/// <param name="startMethod">The start method.</param>
		/// <param name="script">The script.</param>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
		void GetNetScriptSettingsForActivity(ProcessIdentity processIdentity, short nodeId, out string className, out string startMethod, out string script);

		/// <summary>
		/// Gets the .NET script activity info.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">Id of the node.</param>
		/// <param name="className">Name of the class.</param>
		/// <param name="startMethod">The start method.</param>
		/// <param name="script">The script.</param>
		/// <returns>String collection.</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
		StringCollection GetNetScriptActivityInfo(ProcessIdentity processIdentity, short nodeId, out string className, out string startMethod, out string script);

		/// <summary>
		/// Gets the map dependants for self doc.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="associatedData">The associated data.</param>
		/// <returns>ProcessIdentity collection.</returns>
		ProcessIdentityCollection GetMapDependenciesForSelfDoc(ProcessIdentity processIdentity, short associatedData);

		/// <summary>
		/// Gets the process variable associations.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="varId">The var id.</param>
		/// <param name="isProcessEvent">if set to <c>true</c> [is process event].</param>
		/// <param name="mapAssociations">The map associations.</param>
		/// <param name="nodeAssociations">The node associations.</param>
		void GetProcessVariableAssociations(ProcessIdentity processIdentity, string varId, bool isProcessEvent, VariableAssociationCollection mapAssociations, VariableAssociationCollection nodeAssociations);

		/// <summary>
		/// Gets the create new job information.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">Node id of create new job activity.</param>
		/// <param name="getInputInfo">if set to <c>true</c>, Input information should be fetched</param>
		/// <param name="getOutputInfo">if set to <c>true</c>, Output information should be fetched</param>
		/// <param name="nodeType">Type of the node.</param>
		/// <returns>Details pertaining to a CreateNewJob activity.</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		CreateNewJobActivity GetCreateNewJobInfo(ProcessIdentity processIdentity, short nodeId, bool getInputInfo, bool getOutputInfo, NodeType? nodeType = null);

		/// <summary>
		/// Gets the server variables associated with map.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="getCategories">if set to <c>true</c> [get categories].</param>
		/// <param name="categoryIds">The category ids.</param>
		/// <param name="categories">The categories.</param>
		/// <param name="dataGroupIds">The data group ids.</param>
		/// <param name="dataGroupingCollection">The data grouping collection.</param>
		/// <param name="serverVariableIds">The server variable ids.</param>
		/// <param name="serverVariableCollection">The server variable collection.</param>
		/// <param name="serverXmlExpressionVarIds">The server XML expression variable ids.</param>
		/// <param name="serverXmlExpressionVariables">The server XML expression variablecollection.</param>
		void GetServerVariablesAssociatedWithMap(ProcessIdentity processIdentity, bool getCategories, StringCollection categoryIds, CategoryCollection categories, StringCollection dataGroupIds, GroupingCollection dataGroupingCollection, StringCollection serverVariableIds, VariableCollection serverVariableCollection, StringCollection serverXmlExpressionVarIds, XmlExpressionVariableCollection serverXmlExpressionVariables);

		/// <summary>
		/// Gets all processes that a user can access based on user/role and access type for the given category
		/// </summary>
		/// <param name="resourceId">Id of resource.</param>
		/// <param name="accessType">Access type.</param>
		/// <param name="processType">Process type</param>
		/// <param name="status">Live or Test</param>
		/// <param name="categoryId">Category Id</param>
		/// <returns>Process identity collection.</returns>
		ProcessIdentityCollection GetMinMapsForUserUsingCategory(string resourceId, AccessType accessType, ProcessType processType, ProcessStatusType status, string categoryId);

		/// <summary>
		/// Gets the activity information for a given process and node id
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">Id of the node.</param>
		/// <returns>Returns an activity node object</returns>
		ActivityNode GetActivityInfo(ProcessIdentity processIdentity, short nodeId);

		/// <summary>
		/// Gets the release info for a business process based on input/output
		/// </summary>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="nodeId">Identity of node</param>
		/// <param name="activityType">the activity type of a node</param> 
		/// <param name="variableInputOutput">input output flag</param>
		/// <returns>Variable collection.</returns>
		InputOutputVariables GetInputOutputVariables(ProcessIdentity processIdentity, short nodeId, ActivityType activityType, VariableInputOutput variableInputOutput);

		/// <summary>
		/// Gets processes for user based on the input type.
		/// </summary>
		/// <param name="resourceId">the requesting resource Id </param>
		/// <param name="accessType">user access type</param>
		/// <param name="processType">process type</param>
		/// <param name="allVersions">flag which identifies whether all versions are required or not</param>
		/// <returns>list of processso</returns>
		ProcessDataCollection GetMapsForUserBasedOnType(string resourceId, AccessType accessType, ProcessType processType, bool allVersions);
		
		/// <summary>
		/// Gets the list of processes based on access type, user selected category and all version flag
		/// </summary>
		/// <param name="resourceId">requestor's resource id</param>
		/// <param name="accessType">access type</param>
		/// <param name="allVersions">flag which tells whether to retrieve all versions of process or not</param>
		/// <param name="categoryId">category id</param>
		/// <returns>list of process</returns>
		ProcessDataCollection GetMapsForUserUsingCategory(string resourceId, AccessType accessType, bool allVersions, string categoryId);

		/// <summary>
		/// Gets the list of processes based on the user access
		/// </summary>
		/// <param name="resourceId">requestor's resource id</param>
		/// <param name="accessType">access type</param>
		/// <param name="allVersions">flag which tells whether to retrieve all versions of process or not</param>
		/// <returns>list of process</returns>
		ProcessDataCollection GetMapsForUser(string resourceId, AccessType accessType, bool allVersions);
		
		/// <summary>
		/// Gets all the activities associated with a business process
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="activityTypeFilters">The activity type filter.</param>
		/// <param name="checkAssociatedMaps">Indicates whether associated maps should also be checked for the activity types.</param>
		/// <returns>Returns the collection of process activity summaries</returns>
		ProcessActivitySummaryCollection GetActivityDetailsForMap(ProcessIdentity processIdentity, ActivityTypeFilters activityTypeFilters, bool checkAssociatedMaps);

		/// <summary>
		/// Gets the maximum version of a business proces using the process identifier.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="status">The process status.</param>
		/// <param name="getAssociatedProcess">if set to <c>true</c> [get associated process].</param>
		/// <returns>The process maximum version.</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to throw different error message when loading associated process")]
		double GetProcessMaxVersion(ProcessIdentity processIdentity, ProcessStatusType status, bool getAssociatedProcess = false);

		/// <summary>
		/// Updates the RAG statua for a business process
		/// </summary>
		/// <param name="processId">The map identifier.</param>
		/// <param name="version">The version number.</param>
		/// <param name="ragStatus">The rag staus for the process.</param>
		void UpdateRagForProcess(string processId, double version, RagStatus ragStatus);

		/// <summary>
		/// Adds the process roles.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="roles">The roles.</param>
		/// <param name="serverId">The server identifier.</param>
		void AddProcessRoles(ProcessIdentity processIdentity, RoleCollection roles, string serverId);

		/// <summary>
		/// Gets the skins summary.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>Skin Summary</returns>
		SkinSummary2Collection GetSkinsSummary(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the process performance stats
		/// </summary>
		/// <param name="performanceDetails">Object containing performance information</param>
		/// <param name="storedProcName">The stored procedure name</param>
		/// <returns>Returns an object containing minimum and maximum performance information for a process</returns>
		PerformanceDetails GetProcessPerformanceStats(PerformanceDetails performanceDetails, string storedProcName);

		/// <summary>
		/// Stores the cached XML generated by executing the MapControl.MapBase methods.
		/// </summary>
		/// <param name="processId">The process identifier</param>
		/// <param name="version">The map version</param>
		/// <param name="mapControlXml">The generate XML.</param>
		void StoreCachedMapControlXml(string processId, double version, string mapControlXml);

		/// <summary>
		/// Reads the map sampling data for a process
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>Sampling data for a map.</returns>
		ProcessSampling ReadProcessSamplingData(ProcessIdentity processIdentity);

		/// <summary>
		/// Reads the map checking data for a given process and resource.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="resourceIdentity">The resource identifier.</param>
		/// <returns>Checking data for a map.</returns>
		ProcessChecking ReadProcessCheckingData(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity);

		/// <summary>
		/// Increments the map sampling assessed count.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		void IncrementProcessSamplingAssessedCount(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Get the default name for a process.
		/// </summary>
		/// <param name="processIdentity">The Process Id.</param>
		/// <returns>Default name for a process.</returns>
		string GetLatestProcessNameForID(ProcessIdentity processIdentity);

		/// <summary>
		/// Determines if a process is used as an exception map
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <returns>True if process is used as an exception map, otherwise false.</returns>
		bool IsMapAnExceptionMap(ProcessIdentity processIdentity);

		/// <summary>
		/// Increments the map checking assessed count.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="resourceIdentity">The resource identifier.</param>
		void IncrementProcessCheckingAssessedCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity);
		
		/// <summary>
		/// Increments the process sampling selected count.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		void IncrementProcessSamplingSelectedCount(ProcessIdentity processIdentity);
		
		/// <summary>
		/// Increments the map checking selected count.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="resourceIdentity">The resource identifier.</param>
		void IncrementProcessCheckingSelectedCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity);

		/// <summary>
		/// Resets the quality counts.
		/// </summary>
		void ResetQualityCounts();
		
		/// <summary>
		/// Retrieves the cached map control XML.
		/// </summary>
		/// <param name="processId">The map id</param>
		/// <param name="skinId">The skin identifier.</param>
		/// <param name="version">The version number of the map.</param>
		/// <param name="debugMode">Indicates whether to fetch debug cached map control xml</param>
		/// <returns>The cached map control XML.</returns>
		string RetrieveCachedMapControlXml(string processId, string skinId, double version, bool debugMode);

		/// <summary>
		/// Determines if a map is used as a process exception map or not.
		/// </summary>
		/// <param name="processIdentity">Identity of process to be checked.</param>
		/// <returns>Returns whether a map is used as a process exception map or not.</returns>
		bool IsMapAnProcessExceptionMap(ProcessIdentity processIdentity);

		/// <summary>
		/// Determines whether a map has any activities using a create new job activity.
		/// </summary>
		/// <param name="processIdentity">Identity of process to be checked.</param>
		/// <returns>Returns whether a map has a create new job activity.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		bool IsMapIncreateNewJobActivity(ProcessIdentity processIdentity);

		/// <summary>
		/// Determines if a map is used as an embedded process or not.
		/// </summary>
		/// <param name="processIdentity">Identity of process to be checked.</param>
		/// <returns>Returns whether a map is used as a embedded process or not.</returns>
		bool IsMapAnEmbeddedProcess(ProcessIdentity processIdentity);

		/// <summary>
		/// Retrieve the list of nodes associated with an activity map that uses dynamic resource allocation
		/// </summary>
		/// <param name="processIdentity">The process identifier for the activity map.</param>
		/// <returns>Node identity collection.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		NodeIdentityCollection RetrieveMapNodesUsingDynResAlloc(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the maps for given user filtered by category or all categories
		/// </summary>
		/// <param name="resourceId">ResourceId of user</param>
		/// <param name="accessType">AccessType of user</param>
		/// <param name="allVersions">Return All Versions or just Latest Version</param>
		/// <param name="useCategory">I=flag to use category or not</param>
		/// <param name="categoryId">CategoryId to use</param>
		/// <returns>A process data collection</returns>
		ProcessDataCollection InternalGetMapsForUser(string resourceId, AccessType accessType, bool allVersions, bool useCategory, string categoryId);

		/// <summary>
		/// Gets the process roles.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="roleFilter">The role filter.</param>
		/// <returns>List of associated roles.</returns>
		RoleCollection GetProcessRoles(ProcessIdentity processIdentity, RoleFilter roleFilter);

		/// <summary>
		/// Gets the map milestone triggers.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="parentProcessIdentity">The parent process identity.</param>
		/// <returns>The milestone escalation collection.</returns>
		MilestoneEscalationCollection GetMapMilestoneTriggers(ProcessIdentity processIdentity, ProcessIdentity parentProcessIdentity);

		/// <summary>
		/// Gets the process skin rules assembly id.
		/// </summary>
		/// <param name="processId">Id of the process.</param>
		/// <returns>Skin Rules Assembly Id.</returns>
		string GetProcessSkinRulesAssemblyId(string processId);

		/// <summary>
		/// Gets the more process details.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="processSummary">The process summary.</param>
		/// <param name="processData">The process data.</param>
		/// <param name="milestoneSummary">The process milestone.</param>
		void GetProcessDetails(ProcessIdentity processIdentity, ProcessSummary processSummary, ProcessData processData, MilestoneSummary milestoneSummary);
		
		/// <summary>
		/// Gets the primary process information.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
		/// <param name="createCloseEvent">if set to <c>true</c> [create close event].</param>
		/// <param name="jobType">Type of the job.</param>
		/// <returns>Returns the collection of processes.</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "method should return two differnt types")]
		ProcessData GetPrimaryProcessInformation(JobIdentity jobIdentity, out bool createCloseEvent, out short jobType);

		/// <summary>
		/// Gets the DotNet scripting information for the specified process id and node id
		/// </summary>
		/// <param name="processId">The process id</param>
		/// <param name="version">the process version</param>
		/// <param name="nodeId">The node id of the DotNet activity</param>
		/// <returns>An object containing .NET information</returns>
		DotNetActivity GetDotNetInfo(string processId, double version, short nodeId);
		
		/// <summary>
		/// Gets the checklist variables associated with map.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="templateIds">The template ids.</param>
		/// <param name="checklistItemIds">The checklist item ids.</param>
		void GetChecklistVariablesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection templateIds, StringCollection checklistItemIds);

		/// <summary>
		/// Gets the skin property data.
		/// </summary>
		/// <param name="skinId">The skin identifier.</param>
		/// <returns>Skin Property Data.</returns>
		SkinPropertyData GetSkinPropertyData(string skinId);

		/// <summary>
		/// Gets the latest version for skin.
		/// </summary>
		/// <param name="skinIdentity">The skin identity.</param>
		double GetLatestVersionForSkin(SkinIdentity skinIdentity);

		/// <summary>
		/// Gets the latest active version for skin.
		/// </summary>
		/// <param name="skinId">The skin identifier.</param>
		/// <returns>The latest active version for skin.</returns>
		double GetLatestActiveVersionForSkin(string skinId);
		
		/// <summary>
		/// Replaces for process role members.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="roleIdentity">The role identity.</param>
		/// <param name="resources">The resources.</param>
		void ReplaceProcessRoleMembers(ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources);

		/// <summary>
		/// Generates the and stores the cached XML for map.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="skinId">The skin identifier.</param>
		/// <param name="skinVersion">The skin version.</param>
		/// <param name="debugTestMode">Indicates whether to fetch debug cached map control xml</param>
		/// <returns>The generate XML.</returns>
		string GenerateCachedXmlForMap(ProcessIdentity processIdentity, string skinId, double skinVersion, bool debugTestMode);
		
		/// <summary>
		/// Deletes the map data.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		void DeleteCachedMapData(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the process list associated with the given category and processid
		/// </summary>
		/// <param name="category">CategoryIdentity</param>
		/// <param name="process">The ProcessIdentity</param>
		/// <param name="searchInSubcategories">True if subcategories needs to be searched</param>
		/// <returns>The process list as xml</returns>
		string GetProcessListForCategory(CategoryIdentity category, ProcessIdentity process, bool searchInSubcategories);
		
		/// <summary>
		/// Gets Latest Version of the process or skin.
		/// </summary>
		/// <param name="identity">The Identity of the process or the skin</param>
		/// <param name="status">The status of the process version</param>
		/// <param name="returnProcessName">True of the latest process name of release version is also required</param>
		/// <param name="isSkin">False if needs to check only in process table</param>
		/// <param name="processName">The latest process name</param>
		/// <returns>The latest version of either skin or map</returns>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "ProcessOr")]
		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "we need it here")]
		double GetLatestVersionForProcessOrSkin(ProcessIdentity identity, ProcessStatusType status, bool returnProcessName, out bool isSkin, out string processName);

		/// <summary>
		/// Determines whether a scan profile is being used in a business process
		/// </summary>
		/// <param name="scanVrsProfile">Identity of scan profile</param>
		/// <returns>Returns true is scan profile is being used in a business process, otherwise false</returns>
		bool IsScanVrsProfileInUse(ScanVrsProfileIdentity scanVrsProfile);

		/// <summary>
		/// Determines if a separation profile is being used in a business process
		/// </summary>
		/// <param name="separationProfile">Identity of separation profile</param>
		/// <returns>True if separation profile is being used in a map, otherwise false</returns>
		bool IsSeparationProfileInUse(SeparationProfileIdentity separationProfile);

		/// <summary>
		/// Determines if a barcode profile/patchcode is used in any business processes
		/// </summary>
		/// <param name="barcodePatchcodeProfile">Barcode profile identity</param>
		/// <returns>True is a barcode profile is used in a business process, otherwise false</returns>
		bool IsBarcodePatchcodeProfileInUse(BarcodePatchcodeProfileIdentity barcodePatchcodeProfile);

		/// <summary>
		/// Determines whether a profile is used within a PDF document generation activity
		/// </summary>
		/// <param name="pdfGenerationProfile">Identity of the profile</param>
		/// <returns>Value indicating whether profile is in use or not</returns>
		bool IsPdfGenerationProfileInUse(PdfGenerationProfileIdentity pdfGenerationProfile);

		/// <summary>
		/// Determines if a form is used within a user activity
		/// </summary>
		/// <param name="formIdentity">Form id that is to be checked</param>
		/// <param name="processIdentity">Map id within which the form must be checked for</param>
		/// <returns>True or false depending on the usage of the form</returns>
		bool IsActivityFormInUse(FormIdentity formIdentity, ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the process template associated with map.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>Template identity.</returns>
		ProcessTemplate GetTemplateInfo(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the skin summary.
		/// </summary>
		/// <param name="skinIdentity">The skin identity.</param>
		/// <returns>Returns whether specific version of a skin exists or not.</returns>
		bool DoesSkinVersionExists(SkinIdentity skinIdentity);

		/// <summary>
		/// Gets the name of the skin using the skin id and version.
		/// </summary>
		/// <param name="skinId">The skin identifier.</param>
		/// <param name="version">The version.</param>
		/// <returns>Skin name using id and version.</returns>
		string GetSkinName(string skinId, double version);

		/// <summary>
		/// Gets the .NET reference  and the global .NET collection if includeSdk flag parameter is set to true
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="includeTaldeRoSdk">Indicates whether to include Agility SDK in the .NET references.</param>
		/// <returns>The .NET references collection</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		DotNetReferenceCollection GetProcessLocalDotNetReferences(ProcessIdentity processIdentity, bool includeTaldeRoSdk = false);

		/// <summary>
		/// Gets the type of the map and version number
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="status">The status.</param>
		/// <returns>ProcessType.</returns>
		ProcessType GetMapTypeAndVersion(ProcessIdentity processIdentity, ProcessStatusType status);

		/// <summary>
		/// Gets the SkinId associated with a given skin.
		/// </summary>
		/// <param name="skinIdentity">The skin identifier.</param>
		/// <returns>The SkinId associated with a given skin.</returns>
		string GetSkinTemplateId(SkinIdentity skinIdentity);

		/// <summary>
		/// Gets the process notes.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>The process comments.</returns>
		ProcessNoteCollection GetProcessNotes(ProcessIdentity processIdentity);

		/// <summary>
		/// Adds the process comment.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="processNote">The process comment.</param>
		void AddProcessNote(ProcessIdentity processIdentity, ProcessNote processNote);

		/// <summary>
		/// Updates the process comment.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="processNote">The process comment.</param>
		void UpdateProcessNote(ProcessIdentity processIdentity, ProcessNote processNote);

		/// <summary>
		/// Gets the process ids of business processes which need to be deleted
		/// </summary>
		/// <param name="numberToRetain">NumberToRetain.</param>
		/// <returns>Returns the collection of process Ids</returns>
		ProcessIdentityCollection GetBusinessProcessesToDelete(short numberToRetain);

		/// <summary>
		/// Returns the latest version of a business process to be deleted.
		/// </summary>
		/// <param name="processId">The process identifier.</param>
		/// <returns>Returns the latest version of a map to be deleted.</returns>
		ProcessIdentity GetProcessToDelete(string processId);

		/// <summary>
		/// Gets the skin ids of skins which need to be deleted
		/// </summary>
		/// <param name="numberToRetain">NumberToRetain.</param>
		/// <returns>Returns the collection of skin Ids</returns>
		SkinIdentityCollection GetSkinsToDelete(short numberToRetain);

		/// <summary>
		/// Returns the latest version of a skin to be deleted.
		/// </summary>
		/// <param name="skinId">The skin identifier.</param>
		/// <returns>Returns the latest version of a skin to be deleted.</returns>
		SkinIdentity GetSkinToDelete(string skinId);

		/// <summary>
		/// Gets the skins of the package element which are given
		/// </summary>
		/// <param name="skinIds">The skin identifiers.</param>
		/// <returns>Returns the collection of skins</returns>
		SkinCollection GetSkins(StringCollection skinIds);
	
		/// <summary>
		/// Gets the processes of the package element which are given
		/// </summary>
		/// <param name="processIds">The process IDs.</param>
		/// <param name="returnOnlyReleasedVersion">To retrieve the released version only.</param>
		/// <returns>Returns the collection of processes</returns>
		ProcessSummaryCollection GetProcesses(StringCollection processIds, bool returnOnlyReleasedVersion);

		/// <summary>
		/// Processes the sub devices associatedto a given device
		/// </summary>
		/// <param name="allEntityDefinitions">All definitions.</param>
		/// <param name="newEntityDefinitions">New Entity Definitions.</param>
		/// <param name="allEntityDefinitionIds">The all entity definition ids.</param>
		void GetEntityDefAssociatedWithEntityDef(SPPEntityDefinitionCollection allEntityDefinitions, SPPEntityDefinitionCollection newEntityDefinitions, StringCollection allEntityDefinitionIds);
		
		/// <summary>
		/// Gets the process identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <param name="resource">The resource to get the processes in given categories.</param>
		/// <returns>Process Identity collection.</returns>
		ProcessIdentityCollection GetProcessIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource);

		/// <summary>
		/// Gets the business rule identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <returns>Business rule identity collection.</returns>
		BusinessRuleIdentityCollection GetBusinessRuleIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

		/// <summary>
		/// Gets the custom service identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <returns>Custom service identity collection.</returns>
		CustomServiceIdentityCollection GetCustomServiceIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

		/// <summary>
		/// Gets the process activities.
		/// </summary>
		/// <param name="identities">The identities.</param>
		/// <returns>Process activities collection.</returns>
		ProcessActivitiesCollection GetActivitiesForProcesses(ProcessIdentityCollection identities);

        /// <summary>
        /// Gets the capture settings for a given process identity.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The min capture settings for the given process identity.</returns>
        ProcessCaptureMinSettings GetMinProcessCaptureSettings(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the processes summary.
		/// </summary>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="processesSummaryFilter">The processes summary filter.</param>
		/// <returns>The processes summary collection.</returns>
		ProcessIdentityCollection GetProcessesSummary(ResourceIdentity resourceIdentity, ProcessesSummaryFilter processesSummaryFilter);

		/// <summary>
		/// Add the .NET references to a process.
		/// </summary>
		/// <param name="processIdentity">Identity of process.</param>
		/// <param name="associatedDotNetReferences">All of the .NET references.</param>
		void AddProcessDotNetReferences(ProcessIdentity processIdentity, DotNetReferenceIdentityCollection associatedDotNetReferences);

		/// <summary>
		/// Returns the global .NET Services for the passed process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>Returns the global .NET Assemblies for the passed process</returns>
		/// <remarks>Since these are internal references their reference name is null.</remarks>
		DotNetReferenceIdentityCollection GetProcessDotNetAssemblies(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the business rules present in a given business process.
		/// </summary>
		/// <param name="processIdentity">The ProcessIdentity.</param>
		/// <param name="allVariables">The all variables.</param>
		/// <param name="ruleType">Type of the rule.</param>
		/// <returns>The business rules data.</returns>
		RuleMetaDataCollection GetRules(ProcessIdentity processIdentity, RuleInputCollection allVariables, RuleEditorType ruleType);

		/// <summary>
		/// Gets the name of the business process (name used to identify it and its versions) from the process database given a process identity
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>The process name</returns>
		string GetUniqueProcessName(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the name of the process and activity with a given guid.
		/// </summary>
		/// <param name="processIdentity">Givem ProcessIentity.</param>
		/// <param name="nodeId">Guid of the activity .</param>
		/// <param name="isDecisionNode">true if decisionsNode.</param>
		/// <returns>The process identity and node name.</returns>
		ProcessActivityIdentity GetProcessAndNodeName(ProcessIdentity processIdentity, short nodeId, bool isDecisionNode);

		/// <summary>
		/// Adds the case compatibility data.
		/// </summary>
		/// <param name="caseCompatibilityData">The case compatibility data to be added.</param>
		void AddCaseCompatibilityData(CaseCompatibilityData caseCompatibilityData);

		/// <summary>
		/// Gets the compatible version of case for fragment.
		/// </summary>
		/// <param name="caseFragment">The case fragment.</param>
		/// <param name="caseDefId">The case definition id.</param>
		/// <returns>The compatible case version.</returns>
		double GetCompatibleVersionOfCaseForFragment(ProcessIdentity caseFragment, string caseDefId);

		/// <summary>
		/// Gets exception map name and enabstatus.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="exceptionCode">Value indicates whether to search for custom exception or raise requested exception.</param>
		/// <returns>The exception map info.</returns>
		CustomExceptionSummary GetExceptionMapInfo(ProcessIdentity processIdentity, string exceptionCode);

		/// <summary>
		/// Gets the process associations with server variables.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="serverVariableAssociations">The server variable associations.</param>
		void GetProcessAssociationsWithServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection serverVariableAssociations);

		/// <summary>
		/// Indicates whether the reference is used in a process or not.
		/// </summary>
		/// <param name="referenceId">The reference identifier.</param>
		/// <param name="referenceType">Type of the reference.</param>
		/// <returns>Returns whether reference is used in a process or not.</returns>
		bool IsReferenceUsedInProcess(string referenceId, short referenceType);

		/// <summary>
		/// Adds the process reference.
		/// </summary>
		/// <param name="references">The references.</param>
		/// <param name="isUpgrade">flag to know whether it is upgrade or not.</param>
		void AddProcessReferences(ProcessReferenceCollection references, bool isUpgrade);

		/// <summary>
		/// Gets the integration sites associated with a given business process map identifier.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>Returns the collection of integration sites associated with a given business process map identifier.</returns>
		IntegrationSiteIdentityCollection GetAssociatedIntegrations(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the formatters associated with business rule.
		/// </summary>
		/// <param name="businessRuleIdentity">The business rule identity.</param>
		/// <param name="formatterType">Type of the formatter.</param>
		/// <returns>The formatter identity collection.</returns>
		FormatterIdentityCollection GetFormattersAssociatedWithBusinessRule(BusinessRuleIdentity businessRuleIdentity, FieldFormatterType formatterType);

		/// <summary>
		/// Gets the processes that use the specified reference.
		/// </summary>
		/// <param name="referenceId">The reference identifier.</param>
		/// <param name="referenceType">Type of the reference.</param>
		/// <returns>The collection of processes.</returns>
		ProcessIdentityCollection GetProcessReferences(string referenceId, short referenceType);

		/// <summary>
		/// Gets the process identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <returns>Custom service group identity collection.</returns>
		CustomServiceGroupIdentityCollection GetCustomServiceGroupIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
		
		/// <summary>
		/// Deletes the digital assistant process references.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		void DeleteDigitalAssistantProcessReferences(ProcessIdentity processIdentity);

		/// <summary>
		/// Checks if a map has other version apart from released or test.
		/// </summary>
		/// <param name="identity">The identifier.</param>
		/// <returns>True if multiple versions exists, otherwise false.</returns>
		bool DoesMultipleVersionsExist(ProcessIdentity identity);
		
		/// <summary>
		/// Add process notes.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="notes">The notes.</param>
		void AddProcessNotes(ProcessIdentity processIdentity, ProcessNoteCollection notes);

		/// <summary>
		/// Gets the process variable display properties.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="inputOutputVariables">Input/output variables of the map</param>
		/// <param name="caseProcessIdentity">The case process identifier with which the business process is associated.</param>
		/// <returns>The effective variable permissions.</returns>
		VariableDisplayPropertiesCollection GetProcessVariableDisplayProperties(ProcessIdentity processIdentity, InputOutputVariables inputOutputVariables, ProcessIdentity caseProcessIdentity);
		
		/// <summary>
		/// Checks whether the process map exists.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <returns>Boolean whether the process map for specified version exists.</returns>
		bool DoesProcessMapExists(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the skin override classification group mapping.
		/// </summary>
		/// <param name="processIdentity">The process identifier.</param>
		/// <param name="nodeId">The node identity.</param>
		/// <param name="skinId">The skin identifier.</param>
		/// <returns>The mapping for classification group.</returns>
		MappedItemIdentity GetSkinOverrideClassificationGroup(ProcessIdentity processIdentity, short nodeId, string skinId);

		/// <summary>
		/// Gets the process access tokens.
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <returns>The access tokens.</returns>
		ResourceAccessCollection GetProcessAccessTokens(ProcessIdentity processIdentity);

		/// <summary>
		/// Determines whether a map is synchronous map.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>True if map is synchonous, otherwise false.</returns>
		bool IsSynchronousProcess(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets a value whether the map is being used in the reporting server
		/// </summary>
		/// <param name="processIdentity">The process id and version</param>
		/// <returns>true if map is used on reporting server, otherwise false.</returns>
		bool IsMapInvolvedInReportingServer(ProcessIdentity processIdentity);

		/// <summary>
		/// Deletes the process reference for reporting server (DR) if present.
		/// </summary>
		void DeleteProcessReferenceForReportingServer();

		/// <summary>
		/// Gets the unsed items of a process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="processItems">The process items.</param>
		/// <returns>The process unused items.</returns>
		ProcessItemCollection GetProcessUnusedItems(ProcessIdentity processIdentity, ProcessItemCollection processItems);

		/// <summary>
		/// Gets the unused items of a skin.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="processItems">The process items.</param>
		/// <returns>The skin unused items.</returns>
		ProcessItemCollection GetSkinUnusedItems(ProcessIdentity processIdentity, ProcessItemCollection processItems);

		/// <summary>
		/// Determines whether event is used in case or fragments.
		/// </summary>
		/// <param name="caseIdentity">The case identity.</param>
		/// <param name="eventName">Name of the event.</param>
		/// <returns>True if the event is in use, otherwise false.</returns>
		bool IsEventInUseInCaseOrFragments(CaseIdentity caseIdentity, string eventName);

		/// <summary>
		/// Gets map identity of the parent job map executes.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <returns>The process identity.</returns>
		ProcessIdentity GetJobCompletionInformation(ProcessIdentity processIdentity);

		/// <summary>
		/// Gets the metadata associated with a business process.
		/// </summary>
		/// <param name="processIdentities">Identities of processes for which metadata is required.</param>
		/// <returns>The metadata of all business process that exist.</returns>
		ProcessMetadataCollection GetProcessMetadata(ProcessIdentityCollection processIdentities);

		/// <summary>
		/// Gets the case details associated with a given case definition.
		/// </summary>
		/// <param name="caseDefinition">The case definition.</param>
		/// <returns>Case Details</returns>
		CaseDetails GetCaseDetails(ProcessIdentity caseDefinition);
		#endregion
	}
}
