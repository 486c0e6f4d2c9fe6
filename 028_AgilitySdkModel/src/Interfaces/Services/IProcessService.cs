using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Sdk.Model.Processes;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.States;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Milestones;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Targets;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.WorkQueueDefinitions;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.DocumentContainer;
using Agility.Sdk.Model.Events;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.CaseProcesses;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Operations on the Agility process.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    [ServiceContract(Namespace = "http://services.example/agility/services/sdk", Name = "IProcessService")]
    public interface IProcessService
    {
        #region Process Service Methods

        /// <summary>
        /// Copies the specified business process to a new process and returns the new ProcessIdentity
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">The process which is to be copied</param>
        /// <returns>ProcessIdentity containing the details of the newly copied process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity CopyProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Saves a process as a new version of an existing process.
        /// </summary>
        /// <param name="sessionId">Indicates the user's logged-in session.</param>
        /// <param name="process">Indicates the process to save.</param>
        /// <param name="saveProcessOptions">Specifies options for saving the process.</param>
        /// <returns>ProcessIdentity containing the details of the saved process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity SaveProcess(string sessionId, Process process, SaveProcessOptions saveProcessOptions);

        /// <summary>
        /// Saves a process as a new version of an existing process.
        /// </summary>
        /// <param name="sessionId">Indicates the user's logged-in session.</param>
        /// <param name="process">Indicates the process to save.</param>
        /// <param name="saveProcessOptions">Specifies options for saving the process.</param>
        /// <returns>SavedProcess containing the details of the saved process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedProcess SaveProcess2(string sessionId, Process process, SaveProcessOptions saveProcessOptions);

        /// <summary>
        /// Reverts the specified business process (case or normal) and returns the reverted process version
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity which is to be reverted</param>
        /// <param name="revertProcessOptions">Revert options of the process like, reverttype and revert comments</param>
        /// <returns>ProcessVersion2 containing the details of the newly reverted process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVersion2 RevertProcess(string sessionId, ProcessIdentity processIdentity, RevertProcessOptions revertProcessOptions);

        /// <summary>
        /// Reverts the specified skin and returns the new SkinIdentity
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="skinIdentity">The skin which is to be reverted</param>
        /// <returns>SkinIdentity containing the details of the reverted skin</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentity RevertSkin(string sessionId, SkinIdentity skinIdentity);

        /// <summary>
        /// Adds a new node to the process graph.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process name and version containing the node</param>
        /// <param name="newNodeInfo">New node to add</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddNode(string sessionId, ProcessIdentity processIdentity, ProcessNode newNodeInfo);

        /// <summary>
        /// Adds a list of nodes to the process graph.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process name and version containing the node</param>
        /// <param name="newNodesInfo">Nodes to add</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddNodes(string sessionId, ProcessIdentity processIdentity, ProcessNodeCollection newNodesInfo);

        /// <summary>
        /// Deletes a node from the process graph.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process name and version containing the node</param>
        /// <param name="nodeIdentity">Node to be deleted</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNode(string sessionId, ProcessIdentity processIdentity, NodeIdentity2 nodeIdentity);

        /// <summary>
        /// Deletes a list of nodes from the process graph.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process name and version containing the node</param>
        /// <param name="nodeNames">Nodes to be deleted</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNodes(string sessionId, ProcessIdentity processIdentity, NodeIdentity2Collection nodeNames);

        /// <summary>
        /// Create new process (V7)
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="newMapInfo">The new process information</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateProcess(string sessionId, CreateProcessInfo newMapInfo);

        /// <summary>
        /// Creates a process with specified name based on an existing one.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="baseProcessIdentity">The base process name and version used by new process</param>
        /// <param name="processName">Name of the new process which is to be created</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateProcessBasedOnExisting(string sessionId, ProcessIdentity baseProcessIdentity, string processName);

        /// <summary>
        /// Gets a process export data for process import.
        /// </summary>
        /// <param name="sessionId"> Session identifier </param>
        /// <param name="processesToImport">The process to be imported. This allows retrieval of specific data for import</param>
        /// <returns>process export data</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportProcessDataCollection GetImportProcessesData(string sessionId, ExportedProcessCollection processesToImport);

        /// <summary>
        /// Gets the process with the specified process id.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process name and version containing the node</param>
        /// <returns> A class containing information on the specified process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        Process GetProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Imports a process using the default or specified import user name.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processToImport">The process to import</param>
        /// <param name="importOptions">Import options</param>
        /// <returns>A ProcessImportError object for the specified process if there is a error while importing the process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessImportError ImportProcess(string sessionId, ExportedProcess processToImport, ProcessImportOptions importOptions);

        /// <summary>
        /// Imports a process using the default or specified import user name.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processToImport">The process to import</param>
        /// <param name="importOptions">Import options</param>
        /// <returns>A ProcessImportError object for the specified process if there is a error while importing the process</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessImportError2 ImportProcess2(string sessionId, ExportedProcess processToImport, ProcessImportOptions importOptions);

        /// <summary>
        /// Returns information about each of the objects in the specified process
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Identity of the process to query for child object data</param>
        /// <returns>Information about each of the objects in the specified process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        NodeSummaryCollection GetProcessNodes(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Retrieves the specified process's states: state ID and name
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process Identity</param>
        /// <returns>The specified process's states: state ID and name</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        StateIdentityCollection GetProcessStatesSummary(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the process information for the specified process id
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process Identity</param>
        /// <param name="processInfoFilter">The process info filter type of information to return</param>
        /// <returns>The process information</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInfo GetProcessInfo(string sessionId, ProcessIdentity processIdentity, short processInfoFilter);

        /// <summary>
        /// Returns a list of Recently Processed processes for the current user
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="filter">Filter that applies Maximum Records to return and LastAccessed Flag</param>
        /// <returns>List of processes sorted by ],LastAccessed] date descending each containing, ProcessId, Name, VersionNumber, LastAccessDate</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetRecentProcesses(string sessionId, RecentProcessFilter filter);

        /// <summary>
        /// This call renders the embedded process viewer data for a process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="dataFormat">The data format</param>
        /// <param name="testDebugMode"> Test debug mode</param>
        /// <returns> Returns process view</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetEmbeddedProcessViewerData(string sessionId, ProcessIdentity processIdentity, short dataFormat, short testDebugMode);

        /// <summary>
        /// Returns a list of milestones for a specified process
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns> Returns process milestone summary. </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        MilestoneSummaryCollection GetProcessMilestones(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Returns all non retired processes in a category
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="filter">The filter</param>
        /// <returns> Gets the process summary list </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetProcesses(string sessionId, ProcessFilter filter);

        /// <summary>
        /// Retrieves the specified process's states.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <returns>The specified process's states.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StateIdentityCollection GetAllProcessStates(string sessionId);

        /// <summary>
        /// Deletes a skin. 
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="skinIdentity">skin to be deleted</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSkin(string sessionId, SkinIdentity skinIdentity);

        /// <summary>
        /// Gets the process variables.
        /// NOTE: This API is currently working only for Extraction Skins.
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="processIdentity">Process Template Identity </param>
        /// <returns>Process Variable Collection</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableSummaryCollection GetSkinRuleVariables(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Lists the skins for the process in the specified templates.
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="processIdentity">Process Template Identity </param>
        /// <returns>A list of the skins found.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinSummary2Collection GetSkinsSummaryByTemplate(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Provides the skin related association with the specified process
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="skinIdentity">Skin Identity</param>
        /// <returns>The skin nodes</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinNodeCollection GetSkinNodes(string sessionId, ProcessIdentity processIdentity, SkinIdentity skinIdentity);

        /// <summary>
        /// Returns the skin variables for a specific skin
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="skinIdentity">Skin Identity</param>
        /// <returns>Skin variable collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinVariableCollection GetSkinVariables(string sessionId, SkinIdentity skinIdentity);

        /// <summary>
        /// Returns all process summary information in a process category (Business Process Object)
        /// </summary>
        /// <param name="sessionId">The session ID</param>  
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>Process Summary information</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummary GetProcessSummary(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Returns all process summary information in a process category (Business Process Object)
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>Process Summary</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummary4 GetProcessSummary2(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the summary for given process name and available skill levels
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>Skill Process Summary</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummary GetProcessSummaryForSkillLevel(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the process template for the period version number.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process template/version name and template type</param>
        /// <returns>The process template object</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessTemplate GetProcessTemplate(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets a list of variables for a process template/version.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process template/version name and version</param>
        /// <returns>List of variables cotinaing parameter name, type and direction</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetProcessVariables(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Adds the specified skin to Process Director.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="skin">Specifies a skin object to be added</param>
        /// <returns>SkinIdentity Identity of the new skin</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentity AddSkin(string sessionId, Skin skin);

        /// <summary>
        /// Gets the specified skin.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="skinIdentity">The Identity of the skin</param>
        /// <returns>A class containing information on the specified skin</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        Skin GetSkin(string sessionId, SkinIdentity skinIdentity);

        /// <summary>
        ///  Gets all process-related data required to initialize a viewer or needed to start operations on the process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>The process initialization data needed to start operations on the process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitialization(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// This call returns a subset of collections and settings from the process. The subset of settings includes the variables, events, input and output ratios, button key tips, and settings needed to launch the SDK Viewer and to initialize the Test Debugger integration.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="initializationOptions">The process initialization options</param>
        /// <returns>The process initialization data needed to start operations on the process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitialization2(string sessionId, ProcessIdentity processIdentity, ProcessInitializationOptions initializationOptions);

        /// <summary>
        /// Gets the process viewer data required to display the flow graph in the viewer.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process template name and ID</param>
        /// <returns>Business process viewer data</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData GetProcessViewerData(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the Latest Process Version.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="status">The Status.</param>
        /// <returns>Latest Process Version.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        double GetLatestProcessVersion(string sessionId, ProcessIdentity processIdentity, short status);

        /// <summary>
        /// Add an alert process to the specified category
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="category">Indicates the category the new alert should be added to.</param>
        /// <param name="processName">Indicates the name for the process.</param>
        /// <returns>Process Identity of new alert process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity AddAlertProcess(string sessionId, CategoryIdentity category, string processName);

        /// <summary>
        /// Lists the roles registered in the specified process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="roleFilter">The Role Filter</param>
        /// <returns>The roles registered in the process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        RoleCollection GetProcessRoles(string sessionId, ProcessIdentity processIdentity, RoleFilter roleFilter);

        /// <summary>
        /// Gets all activities for a specified process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity"> The process identity</param>
        /// <param name="processActivityFilter"> The process activity filter</param>
        /// <returns>Process activity summary</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivitySummaryCollection GetActivitiesForProcess(string sessionId, ProcessIdentity processIdentity, ProcessActivityFilter processActivityFilter);

        /// <summary>
        /// Deletes the process. 
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="processIdentity">The process identity.</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Deletes the process.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="options">Delete options.</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteProcess2(string sessionId, ProcessIdentity processIdentity, DeleteProcessOptions options);

        /// <summary>
        /// Gets the skill level process ratios for the specified process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process id and version</param>
        /// <param name="ratioType">Ratio Type: 0 Normal, 1 Extraction, 2 Validation</param>
        /// <returns>Process Skill Level Ratio</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkillLevelProcessRatioCollection GetProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, short ratioType);

        /// <summary>
        /// Updates the skill level process ratio for the specified process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process id and version</param>
        /// <param name="skillLevelProcessRatioCollection">The skill level process ratio collection</param>
        /// <param name="overwrite">The overwrite flag</param>
        /// <returns>The Expire Date</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime UpdateProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite);

        /// <summary>
        /// Gets information about each version for a given process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process name and version</param>
        /// <param name="processVersionFilter">The process version filter</param>
        /// <returns> Gets all the information about each process version</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVersionCollection GetProcessVersions(string sessionId, ProcessIdentity processIdentity, ProcessVersionFilter processVersionFilter);

        /// <summary>
        /// Gets information about each version for a given process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process name and version</param>
        /// <param name="processVersionFilter">The process version filter</param>
        /// <returns> Gets all the information about each process version</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVersion2Collection GetProcessVersions2(string sessionId, ProcessIdentity processIdentity, ProcessVersionFilter processVersionFilter);

        /// <summary>
        /// Gets activity information for a non completed process activity.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processActivityIdentityCollection">An array of process  activity identities</param>
        /// <returns>Activity summary</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivitiesSummary GetActivitiesSummary(string sessionId, ProcessActivityIdentityCollection processActivityIdentityCollection);

        /// <summary>
        /// Gets process dependencies.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>Process Dependencies</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDependencies GetProcessDependencies(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the process help text.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process type identity</param>
        /// <returns>The process help text</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetProcessHelpText(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets process type for the given process.
        /// </summary>
        /// <param name="sessionId"> The session identifier. </param>
        /// <param name="processId"> The process identifier. </param>
        /// <returns> The process type. </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessType GetProcessType(string sessionId, string processId);

        /// <summary>
        /// Retrieves the priority for the specified process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process template/version and PriorityType</param>
        /// <returns>The priority for the specified process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetProcessPriority(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the specified process summary information.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processName">The name of the process</param>        
        /// <returns>An instance of the ProcessIdentity</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetProcessIdentityForProcessName(string sessionId, string processName);

        /// <summary>
        /// Gets the process name  given the process identity.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process template/version</param>
        /// <returns>The process name</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetProcessNameForProcessIdentity(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Retrieves the variable associations for a process including all sub-processes.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="varId">The identity of the process variable</param>
        /// <param name="isProcessEvent">The status of the process</param>
        /// <returns>Returns the variable accociations for the process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVariableAssociations GetProcessVariableAssociations(string sessionId, ProcessIdentity processIdentity, string varId, bool isProcessEvent);

        /// <summary>
        /// Determines if a process is locked.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>Resource ID of who has process locked</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsProcessLocked(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Locks the process.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="processIdentity">The identification information of the process</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Releases the process from the locked state.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="processIdentity">The process identity</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReleaseProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Checks if the process uses Dynamic Service Standards.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="processIdentity">Indicates the identity of the process to check.</param>
        /// <returns>Returns yes if the process uses dynamic service standards.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesProcessUseDynamicServiceStandards(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Indicates the authentication type can do for the specified process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Indicates the process identity</param>
        /// <param name="accessType">An indication of how the user can access the process: 0 - no access, 1 - Alert only, 2 - Edit and Execute</param>
        /// <returns>Returns an indication of how the user can access the specified process: 0 - no access, 1 - Alert only, 2 - Edit and Execute</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetProcessAccessPermission(string sessionId, ProcessIdentity processIdentity, short accessType);

        /// <summary>
        /// Gets the skin variables for a process.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="skin">Skin Identity</param>
        /// <returns>Skin variable collection</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinVariableCollection GetProcessTemplateSkinVariables(string sessionId, SkinIdentity skin);

        /// <summary>
        /// Gets the Latest Process version for a process identified by the given process type id.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processTemplate">The process template</param>
        /// <returns>The latest process version for the process template.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        double GetLatestProcessTemplateVersion(string sessionId, ProcessIdentity processTemplate);

        /// <summary>
        /// Lists the skins for the specified process template.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="skinSummary">Indicates the skin summary object containing the template id and skin name.</param>
        /// <returns>An array containing a process skin identities.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentityCollection GetSkinVersions(string sessionId, SkinSummary skinSummary);

        /// <summary>
        /// Lists the skins for the specified process template.
        /// This one is similar to the GetSkinVersions for using SkinSummary2 object instead of the SkinSummary object. 
        /// SkinSummary2 object just has extra two skin properties: OwnerName and OwnerTypeName.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="skinSummary">Indicates the skin summary object containing the template id and skin name.</param>
        /// <returns>An array containing a process skin identities.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinSummary2Collection GetSkinVersions2(string sessionId, SkinSummary skinSummary);

        /// <summary>
        /// Get the skins matching the specified filter information.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="skinFilter">Indicates the filter information to search skin.</param>
        /// <returns>An array containing the the skins.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinSummary2Collection GetSkins(string sessionId, SkinFilter skinFilter);

        /// <summary>
        /// Gets a XML string containing the exported skin information which can be used to import the same skin.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="skinToExport">Indicates the skin object to be exported.</param>
        /// <returns>A XML string containing the exported skin information which can be used to import the same skin.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExportSkin(string sessionId, SkinIdentity skinToExport);

        /// <summary>
        /// Deletes all skins belonging to the specified process template.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="processTemplate">Indicates the process template object to be deleted.</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSkins(string sessionId, ProcessTemplate processTemplate);

        /// <summary>
        /// Updates the process priority.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity being updated.</param>
        /// <param name="priority">Value of the new process priority in the range 0 - 9999.</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProcessPriority(string sessionId, ProcessIdentity processIdentity, short priority);

        /// <summary>
        /// Updates the process expected duration.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity being updated</param>
        /// <param name="duration">The minimum allowed value is -999,999 and the maximum allowed value is 999,999; the time unit is sourced from the pd_cfg_setting.default_time_display</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProcessExpectedDuration(string sessionId, ProcessIdentity processIdentity, Duration duration);

        /// <summary>
        /// Updates the process budget.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity being updated</param>
        /// <param name="budget">The Process Budget
        /// </param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProcessBudget(string sessionId, ProcessIdentity processIdentity, Budget budget);

        /// <summary>
        /// Updates the process expected cost.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity being updated</param>
        /// <param name="expectedCost">The new value in the range 0-1,000,000,000</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProcessExpectedCost(string sessionId, ProcessIdentity processIdentity, double expectedCost);

        /// <summary>
        /// Update the process activity expected due date
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processActivityIdentity">The process identity of the activity being updated</param>
        /// <param name="duration">The minimum allowed value is -999,999 and the maximum allowed value is 999,999; the time unit is sourced from the pd_cfg_setting.default_time_display</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityExpectedDueDate(string sessionId, ProcessActivityIdentity processActivityIdentity, Duration duration);

        /// <summary>
        /// Update the process activity priority
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="activityIdentity">The activity identity of the activity whose priority is to be updated</param>
        /// <param name="priority">The new priority</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityPriority(string sessionId, ProcessActivityIdentity activityIdentity, short priority);

        /// <summary>
        /// Update the process activity expected duration
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="activityIdentity">The activity id of the activity being updated</param>
        /// <param name="duration">The minimum allowed value is -999,999 and the maximum allowed value is 999,999; the time unit is sourced from the pd_cfg_setting.default_time_display</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityExpectedDuration(string sessionId, ProcessActivityIdentity activityIdentity, Duration duration);

        /// <summary>
        /// Update the process activity resources
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="businessProcess">The business process that contains the activity</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProcessActivityResources(string sessionId, Process businessProcess);

        /// <summary>
        /// Update the activity resources
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processActivityIdentity">The activity identity of activity being updated</param>
        /// <param name="activityResources">The process activity to be updated</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityResources(string sessionId, ProcessActivityIdentity processActivityIdentity, ActivityResources activityResources);

        /// <summary>
        /// Adds roles to an already deployed process
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity to add role to</param>
        /// <param name="roles">List of roles to be added</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddProcessRoles(string sessionId, ProcessIdentity processIdentity, RoleCollection roles);

        /// <summary>
        /// Gets the process performance stats.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processPerformanceStatsFilter">The Performance Stats Filter.</param>
        /// <returns>Process Performance Stats.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessPerformanceStats GetProcessPerformanceStats(string sessionId, ProcessPerformanceStatsFilter processPerformanceStatsFilter);

        /// <summary>
        /// Replaces the role member.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="roleIdentity">The role identity</param>
        /// <param name="resources">The resourceds.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReplaceProcessRoleMembers(string sessionId, ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources);

        /// <summary>
        /// Gets the events defined in a process and any sub-processes.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity of the process template that is to be queried for events.</param>
        /// <returns>The process events defined in a process and any sub-processes.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessEventCollection GetProcessEvents(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Returns a list of process templates that match the filter.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="filter">The filter that is to be applied to determine which process templates are returned.</param>
        /// <returns>Returns a list of process templates that match the filter.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetProcessTemplates(string sessionId, ProcessTemplateFilter filter);

        /// <summary>
        /// Gets a list of processes that use the given case definition.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Indicates the case definition id and case version being checked.</param>
        /// <returns>The list of found process identities.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetCaseDefinitionAssociatedProcesses(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets a flag indicating if this case definition can be copied or not to create a new case.
        /// The definition cannot be copied if it is part of
        /// any case or fragment process.  A case definition is a managed event case that is
        /// directly associated to an event. When a managed event occurs, the case definition
        /// is copied to start a new case process.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A flag indicating if this case definition can be copied or not.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool CanCaseDefinitionBeCopied(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets all event associations in the current case process.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">The case process identity with which to retrieve associations.</param>
        /// <returns>An EventAssociationCollection containing a collection of all event associations for the current case process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventAssociationCollection GetCaseProcessEventAssociations(string sessionId, ProcessIdentity processIdentity);
        
        /// <summary>
        /// Gets all milestone associations in the current case process.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">The case process identity with which to retrieve associations.</param>
        /// <returns>A MilestoneAssociationCollection containing a collection of all milestone associations for the current case process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        MilestoneAssociationCollection GetCaseProcessMilestoneAssociations(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Updates red amber green status for a process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="ragStatus">The rag status.</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateRagForProcess(string sessionId, ProcessIdentity processIdentity, RagStatus ragStatus);

        /// <summary>
        /// Determines if a skin is locked.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="skinIdentity">The skin identity</param>
        /// <returns>Resource name of who has the skin locked</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        string IsSkinLocked(string sessionId, SkinIdentity skinIdentity);

        /// <summary>
        /// Locks the skin.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="skinIdentity">The Skin Identity</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockSkin(string sessionId, SkinIdentity skinIdentity);

        /// <summary>
        /// Releases the skin from the locked state.
        /// </summary>
        /// <param name="sessionId">The SessionId.</param>
        /// <param name="skinIdentity">The Skin Identity</param>
        /// <param name="force">force unlock</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockSkin(string sessionId, SkinIdentity skinIdentity, bool force);

        /// <summary>
        /// Releases the process from the locked state.
        /// </summary>
        /// <param name="sessionId">Selects the desired user's logged-in session.</param>
        /// <param name="processIdentity">The identification information of the process.</param>
        /// <param name="lockResourceInfo">The resource lockResourceInfo. If it's null the SDK will call IsProcessLocked to grab it</param>
        /// <param name="force">if true the Process will be unlocked regardless of who locked it.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockProcess(string sessionId, ProcessIdentity processIdentity, ResourceIdentity lockResourceInfo, bool force);

        /// <summary>
        /// Determines if a skin variable is in use by any process
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="variable">A variable object.</param>
        /// <param name="processIdentity">The process identity of the latest version of 
        /// the skin. This is required since variables can have the same name but different 
        /// datatypes.</param>
        /// <returns>Returns yes if the skin variable is in use.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsSkinVariableInUse(string sessionId, VariableIdentity variable, ProcessIdentity processIdentity);

        /// <summary>
        /// Resets the quality counts.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetQualityCounts(string sessionId);

        /// <summary>
        /// Gets a process export data for process import.
        /// </summary>
        /// <param name="sessionId"> Session identifier </param>
        /// <param name="processToImport">The process to be imported. This allows retrieval of specific data for import</param>
        /// <returns>process export data</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportProcessData GetImportProcessData(string sessionId, ExportedProcess processToImport);

        /// <summary>
        /// Imports a skin using data information.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="skinXml">The skin to import</param> 
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ImportSkin(string sessionId, string skinXml);

        /// <summary>
        /// Deletes processes.
        /// This is similar to the DeleteProcess method, but it allows multiple processes to be deleted at once, instead of one at time. 
        /// If deleted 'successfully', DeleteProcessError.ErrorId is going to be -1.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processes">The processes to be deleted</param>
        /// <returns>The delete process errors.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeleteProcessErrorCollection DeleteProcesses(string sessionId, ProcessIdentityCollection processes);

        /// <summary>
        /// Gets the latest selected Process Name.
        /// </summary>
        /// <param name="sessionId"> The session ID </param>
        /// <param name="processIdentity">The process template/version</param>
        /// <returns> The process name</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLatestProcessName(string sessionId, ProcessIdentity processIdentity);
        
        /// <summary>
        /// Exports a process.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="processToExport">The process template/version</param>
        /// <param name="exportOptions">Export options.</param>
        /// <returns>Returns exported process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedProcessCollection ExportProcess(string sessionId, ProcessIdentity processToExport, ProcessExportOptions exportOptions);

        /// <summary>
        /// Exports processes
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="processesToExport">The processes to export.</param>
        /// <param name="exportOptions">Export options.</param>
        /// <returns>Returns exported process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedProcessCollection ExportProcesses(string sessionId, ProcessIdentityCollection processesToExport, ProcessExportOptions exportOptions);

        /// <summary>
        /// Imports processes. 
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="processesToImport">The processes to import.</param>
        /// <param name="importOptions">Import options.</param>
        /// <returns>Returns the import errors if any</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessImportErrorCollection ImportProcesses(string sessionId, ExportedProcessCollection processesToImport, ProcessImportOptions importOptions);

        /// <summary>
        /// Updates the associated file for the selected activities.
        /// </summary>
        /// <param name="sessionId">The Session id for authentication. Selects the desired user's logged-in session.</param>
        /// <param name="processActivityAssociatedFiles">The activity identities and associated file names.</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivitiesAssociatedFile(string sessionId, ProcessActivityAssociatedFileCollection processActivityAssociatedFiles);

        /// <summary>
        /// Updates the associated file of the process.
        /// </summary>
        /// <param name="sessionId">The Session id for authentication. Selects the desired user's logged-in session.</param>
        /// <param name="processAssociatedForm">The process identity and associated for information.</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAssociatedFileForProcess(string sessionId, ProcessAssociatedForm processAssociatedForm);

        /// <summary>
        /// Returns data for the specified processes to export to the specified XML format
        /// </summary>
        /// <param name="processesToExport">The processes to export</param>
        /// <param name="options">The export data options</param>
        /// <returns>An exported process data with the specified XML format</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedProcessDocument ExportProcessDocument(ProcessIdentityCollection processesToExport, ProcessDocumentExportOptions options);

        /// <summary>
        /// Returns data for a specific process document based on the supplied settings
        /// </summary>
        /// <param name="sessionId">The session id for authentication. Selects the desired user's logged-in session.</param>
        /// <param name="processDocumentSettings">The settings identifying the document to retrieve and what information to return</param>
        /// <returns>The data for the specified process document</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDocument GetProcessDocument(string sessionId, ProcessDocumentSettings processDocumentSettings);

        /// <summary>
        /// Removes the process skill level ratio.
        /// </summary>
        /// <param name="sessionId">The Session Identifier</param>
        /// <param name="processIdentity">The process Identity</param>
        /// <param name="skillLevel">The skill level id</param>
        /// <param name="ratioType">The type of ratio to remove</param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveProcessSkillLevelRatio(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType);

        /// <summary>
        /// Determines if the milestone is in use by a main process or one of its sub-processes
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="processType">Use 0 for Main process, use 6 for child process</param>
        /// <param name="milestoneIdentity">The milestone identity</param>
        /// <returns>
        /// A boolean indicating whether or not the process milestone is in use
        /// </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsMilestoneInUse(string sessionId, ProcessIdentity processIdentity, short processType, MilestoneIdentity milestoneIdentity);

        /// <summary>
        /// Determines if the process variable is in use by a main process or one of its sub-processes
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="processType">Use 0 for Main process, use 6 for child process</param>
        /// <param name="variableIdentity">The variable Id</param>
        /// <returns>
        /// A boolean indicating whether or not the process variable is in use
        /// </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsVariableInUse(string sessionId, ProcessIdentity processIdentity, short processType, VariableIdentity variableIdentity);

        /// <summary>
        /// Returns the work queue definition associated with the business process
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="processIdentity">The business process</param>
        /// <returns>The work queue definition identity</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentity GetProcessWorkQueueDefinition(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Determines if the role is in use by a main process or one of its sub-processes
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="processType">Use 0 for Main process, use 6 for child process</param>
        /// <param name="roleIdentity">The role identity</param>
        /// <returns>
        /// A boolean indicating whether or not the role is in use
        /// </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsRoleInUse(string sessionId, ProcessIdentity processIdentity, short processType, RoleIdentity roleIdentity);

        /// <summary>
        /// Gets a collection of input and output variables for an activity
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="processActivityIdentity">Process Activity Identifier </param>
        /// <returns>The input and output variables for the specified activity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        InputOutputVariables GetActivityInputsOutputs(string sessionId, ProcessActivityIdentity processActivityIdentity);

        /// <summary>
        /// Imports an Xpdl file with Grapple information.
        /// </summary>
        /// <param name="sessionId">Contains the session ID.</param>
        /// <param name="xpdlToImport"> The Xpdl file to Import. </param>
        /// <returns>Errors that might have occurred while trying to import.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "xpdl", Justification = "ok")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        XpdlImportErrorCollection ImportXpdl(string sessionId, string xpdlToImport);
        
        /// <summary>
        /// Gets the list of processes matching the filter.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="processFilter">The filter.</param>
        /// <returns>The process summaries matching the filter.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummary2Collection GetProcesses2(string sessionId, ProcessFilter2 processFilter);

        /// <summary>
        /// Gets capture runtime settings for the specified process.
        /// </summary>
        /// <param name="sessionId"> The SessionId. </param>
        /// <param name="processIdentity"> The process identity.</param>
        /// <returns> The capture settings for the specified process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessCaptureRuntimeSettings GetProcessCaptureSettings(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the skill level process ratio for the specified skill level.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process id and version</param>
        /// <param name="skillLevel">The skill level</param>
        /// <param name="ratioType">Ratio Type: 0 Normal, 1 Extraction, 2 Validation</param>
        /// <returns>Process Skill Level Ratio</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkillLevelProcessRatio GetSkillLevelProcessRatio(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType);

        /// <summary>
        /// Imports a process using the default or specified import user name.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="exportedProcessData">The process to import</param>
        /// <param name="importOptions">Import options</param>
        /// <returns>A ProcessImportError object for the specified process if there is a error while importing the process</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessImportErrorCollection ImportProcesses2(string sessionId, ExportedProcessData exportedProcessData, ProcessImportOptions2 importOptions);
        
        /// <summary>
        /// Gets the activity email settings.
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="nodeIdentity">The node identity</param>
        /// <returns>The Activity email settings.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityNotification GetActivityEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Gets the activity information for a node.
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="nodeIdentity">The node identity</param>
        /// <returns>The activity details for the node.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivity2 GetActivityDetails(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Gets the process information for the specified process.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="processInfoFilter">Process Information Filter</param>
        /// <returns>Process Information</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInfo2 GetProcessInfo2(string sessionId, ProcessIdentity processIdentity, short processInfoFilter);

        /// <summary>
        /// Gets whether the process is being used as a child process for any other process.
        /// </summary>
        /// <param name="sessionId">The Session identifier</param>
        /// <param name="processIdentity">The process information</param>
        /// <returns>Returns true if the process is being used as a child process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsProcessInUseAsChildProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Determines if the state is in use by a main process or one of its sub-processes
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="processType">Use 0 for Main process, use 6 for child process</param>
        /// <param name="stateIdentity">The state identity</param>
        /// <returns>
        /// A boolean indicating whether or not the state is in use
        /// </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsStateInUseAssociatedProcesses(string sessionId, ProcessIdentity processIdentity, short processType, StateIdentity stateIdentity);

        /// <summary>
        /// Gets the document types associated with the process.
        /// </summary>
        /// <param name="sessionId">The Session identifier</param>
        /// <param name="processIdentity">The process information</param>
        /// <returns>Returns the document types associates with the process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeCollection GetDocumentTypesForProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the list of processes matching the filter.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="processFilter">The filter.</param>
        /// <returns>The process summaries matching the filter.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummary3Collection GetProcesses3(string sessionId, ProcessFilter4 processFilter);

        /// <summary>
        /// Gets a list of process type with all processes using the same process information
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="processFilter">The filter.</param>
        /// <returns>Gets a list of process type with all processes using the same process information</returns>
        [OperationContract()]
        ProcessSummary4Collection GetProcesses4(string sessionId, ProcessFilter4 processFilter);

        /// <summary>
        /// Gets a process notes with the process Id.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="processIdentity"> The process Identity. </param>
        /// <returns>process notes</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessNoteCollection GetProcessNotes(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Adds notes to the specified process.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="processIdentity"> The process Identity. </param>
        /// <param name="processNote"> process notes </param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote);

        /// <summary>
        /// Updates the notes of the specified process.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="processIdentity">The process Identity. </param>
        /// <param name="processNote">The process notes </param>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote);

        /// <summary>
        /// Gets the document process rules for the process.
        /// </summary>
        /// <param name="sessionId"> Session identifier. </param>
        /// <param name="processIdentity"> The process Identity. </param>
        /// <returns> The document process rules. </returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentProcessRuleCollection GetDocumentProcessRules(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Does pre-compile for a SYNC process
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="syncProcesses">Process Identity of the SYNC processes to precompile</param>
        /// <returns>The precompile output</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        PrecompileResults PrecompileSyncProcesses(string sessionId, ProcessIdentityCollection syncProcesses);

        /// <summary>
        /// Gets all activities of a list of processes
        /// </summary>
        /// <param name="sessionId">The SessionId</param>
        /// <param name="identities">Process Identities</param>
        /// <returns>The list with the info of all the activities of all processes</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivitiesCollection GetActivitiesForProcesses(string sessionId, ProcessIdentityCollection identities);

        /// <summary>
        /// Returns a list of process templates that match the filter.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processesSummaryFilter">The filter  that is to be applied to determine which process templates are returned.</param>
        /// <returns>Returns a list of process templates that match the filter.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetProcessesSummary(string sessionId, ProcessesSummaryFilter processesSummaryFilter);

        /// <summary>
        /// Gets previously associated server variables for the given process and its sub-processes.
        /// </summary>
        /// <param name="sessionId">The Session Id used to authenticate access.</param>
        /// <param name="processIdentity">The process identity to get associations for.</param>
        /// <returns>An array of server variables</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableAssociationCollection GetAssociatedServerVariables(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets previously associated Integration Interfaces for a given process(main and sub-processes).
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The process identity to get associations for.</param>
        /// <returns>An array of IntegrationInterface Identities</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        IntegrationSiteIdentity2Collection GetAssociatedIntegrations(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets process variable display properties. If CaseProcessIdentity is null, variables for standard processes will be retrieved. Otherwise, case process variables will be included. Then an instance of Agility.Web.AgilityWS .Variables.VariableDisplayPropertyCollection will be returned.
        /// It contains multiple instances of Agility.Web.CaptureSolutions.VariableDisplayPropertyItem 
        /// and each instance contains both variable name and display name properties.
        /// </summary>
        /// <param name="sessionId"> The Session Id of the logged on user. </param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="inputOutputVariables">The input output variables.</param>
        /// <param name="caseProcessIdentity">The case process identity.</param>
        /// <returns>Returns all the display properties of the variables</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableDisplayPropertiesCollection GetProcessVariableDisplayProperties(string sessionId, ProcessIdentity processIdentity, InputOutputVariables inputOutputVariables, ProcessIdentity caseProcessIdentity);

        /// <summary>
        /// Compares a process with its child processes to gives a list of differences.
        /// </summary>
        /// <param name="sessionId">The Session Id used to authenticate access for the process</param>
        /// <param name="process">The process identity of the selected process to be compared.</param>
        /// <param name="versionToCompareWith">
        /// The version to compare with the selected "process" identity in the first parameter.
        /// </param>
        /// <returns>The differences in main and child processes of this process.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        CompareProcessOutput CompareProcess(string sessionId, ProcessIdentity process, double versionToCompareWith);

        /// <summary>
        /// Gets the SDK JSON request structure for a specific method.
        /// </summary>
        /// <param name="sessionId">The Session Id of the logged on user.</param>
        /// <param name="methodName"> The serice method.</param> 
        /// <param name="processIdentity">The process identity.</param> 
        /// <returns>The the JSON request structure for a specific method.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the REST SDK JSON request structure for a specific method.
        /// </summary>
        /// <param name="sessionId">The Session ID</param>
        /// <param name="serviceUrl">The service URL</param>
        /// <param name="processIdentity">Process identity</param>
        /// <returns>The JSON request structure</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the REST SDK JSON request structure for a specific method for capture import
        /// </summary>
        /// <param name="sessionId">The Session ID</param>
        /// <param name="serviceUrl">The service URL</param>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="processingMode">The processing mode of import</param>
        /// <returns>JSON request structure</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        JsonPayload GenerateRestSdkJsonPayloadForCaptureImport(string sessionId, string serviceUrl, ProcessIdentity processIdentity, short processingMode);

        /// <summary>
        /// Finds the unused difference items in the process.
        /// </summary>
        /// <param name="sessionId">A session Identifier.</param>
        /// <param name="processIdentity">Indicates the process identity.</param>
        /// <param name="processItems">Indicates a list of differences in the process.</param>
        /// <returns>The unused difference items.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessItemCollection GetProcessUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems);

        /// <summary>
        /// Gets the unused difference items in a skin.
        /// </summary>
        /// <param name="sessionId">A session Identifier.</param>
        /// <param name="processIdentity">Indicates the process identity of the skin.</param>
        /// <param name="processItems">Indicates a list of differences in the skin.</param>
        /// <returns>The unused difference items.</returns>
        [OperationContract()]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessItemCollection GetSkinUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems);

        /// <summary>
        /// Indicates if event is in use in case or fragments
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="caseIdentity">Case identity</param>
        /// <param name="eventName">Event name</param>
        /// <returns>result as boolean</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsEventInUseInCaseOrFragments(string sessionId, CaseIdentity caseIdentity, string eventName);
        #endregion        
    }
}
