using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Web service interface for client services.
    /// </summary>
    [ServiceContract]
    public interface IClientService
    {
        /// <summary>
        /// Logs the user on to TaldeRo.
        /// </summary>
        /// <param name="clientIdentity">Client identification data.</param>
        /// <param name="authenticationProviderIdentity">Authentication provider identification.</param>
        /// <param name="loggedOnUserSettings">The settings to be applied to the logged on user</param>
        /// <returns>
        /// Returns a session representing the client session when the logon was successful.
        /// An exception is thrown if the logon is not successful.
        /// </returns>
        /// <remarks>
        /// Only username and computerName are used in the logon.
        /// UsernameAlias, whilst available in the logOnIdentity, will be ignored by this method.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession LogOn(ClientIdentity clientIdentity, AuthenticationProviderIdentity authenticationProviderIdentity = null, LoggedOnUserSettings loggedOnUserSettings = null);

        /// <summary>
        /// This method is a brand new method and it supports authenticating user with a new "type" Authentication Provider (Password Provider)
        /// However, there's no reason to break the "LogOn(ClientIdentity clientIdentity)" method, because that method is being used by a lot of legit "clients" that we can't touch.
        /// </summary>
        /// <param name="clientIdentity">Object containing user name, password and computer name used to store in "Logon History" table</param>
        /// <returns>ClientSession object with additional property that says the user has to change the password before being able to log in</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession LogOnWithPassword(ClientIdentity clientIdentity);

        /// <summary>
        /// This method is used in the Password Recovery process.  Once we authenticate the user's identity via email, we 
        /// do not ask the user for their faily password and there for can call the LogOnWithPassword(...) method to
        /// authenticate the user.
        /// </summary>
        /// <param name="clientIdentity">Object containing user name, password and computer name used to store in "Logon History" table</param>
        /// <returns>ClientSession object with additional property that says the user has to change the password before being able to log in</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession RecoveryLogOnWithPassword(ClientIdentity clientIdentity);

        /// <summary>
        /// Logs the user off of TaldeRo.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOff(string sessionId);

        /// <summary>
        /// Retrieves the list of modules for the specified client.
        /// </summary>
        /// <param name="clientType">Type of client.</param>
        /// <returns>Returns a collection of modules available to the specified client type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ModuleInfoCollection RetrieveModules(ClientPlatform clientType);

        /// <summary>
        /// Retrieves the list of modules for the specified client and teh specified persona.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="clientType">Type of client.</param>
        /// <param name="personaInfo">The Type of Persona that you want to force them into.</param>
        /// <returns>Returns a collection of modules available to the specified client type.</returns>
        [OperationContract(Name = "RetrieveModulesForPersona")]
        ModuleInfoCollection RetrieveModules(string sessionId, ClientPlatform clientType, PersonaInfo personaInfo);

        /// <summary>
        /// Retrieves all the document types for a document group.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="docGroup">The document group identity.</param>
        /// <returns>The collection of document types belonging to the specified document group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, DocumentGroupIdentity docGroup);

        /// <summary>
        /// Retrieves all the document types for a document group.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="docGroup">The document group identity.</param>
        /// <returns>The collection of document types belonging to the specified document group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeSummary3Collection GetDocumentTypes3(string sessionId, DocumentGroupIdentity docGroup);

        /// <summary>
        /// Retrieves all the field groups for a document type.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="docType">The document type identity.</param>
        /// <returns>The collection of field groups belonging to the specified document type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldGroupIdentityCollection GetFieldGroups(string sessionId, DocumentTypeIdentity docType);

        /// <summary>
        /// Retrieves all the fields for a field group.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="fieldGroup">The field group identity.</param>
        /// <returns>The collection of fields belonging to the specified field group.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldIdentityCollection GetFields(string sessionId, FieldGroupIdentity fieldGroup);

        /// <summary>
        /// Retrieves the tree structure for resources.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="resourceTreeFilter">The resource tree filter.</param>
        /// <returns>A structured tree of resources with data for display purposes.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceTreeData GetResourceTreeData(string sessionId, ResourceTreeFilter resourceTreeFilter);

        /// <summary>
        /// Retrieves all the document types for the specified collection of document type identities.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="documentTypes">
        /// Optional collection of document type document type identities.  If this collection is empty or null then
        /// all document types are retrieved.
        /// </param>
        /// <returns>The collection of document type summaries for all the requested document types.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeSummary2Collection GetDocumentTypes2(string sessionId, DocumentTypeIdentityCollection documentTypes);

        /// <summary>
        /// Retrieves all the folder types for the specified collection of folder type identities.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="folderTypes">
        /// Optional collection of folder type folder type identities.  If this collection is empty or null then
        /// all folder types are retrieved.
        /// </param>
        /// <returns>The collection of folder type summaries for all the requested folder types.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeSummary2Collection GetFolderTypes(string sessionId, FolderTypeIdentityCollection folderTypes);

        /// <summary>
        /// Gets a process at the server.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="updateRecentItems">Boolean value that indicates whether RecentItems list needs to be updated. True, if the need, otherwise False.</param>
        /// <param name="releasedVersion">A boolean value that indicates whether to get the latest or released version.</param>
        /// <returns>The process with the specified identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessWithData GetProcess(string sessionId, ProcessIdentity processIdentity, bool updateRecentItems = false, bool releasedVersion = false);

        /// <summary>
        /// Gets a QuickApp at the server.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="identity">The QuickApp identity.</param>
        /// <returns>The QuickApp supporting data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppWithSupportingData GetQuickApp(string sessionId, QuickAppIdentity identity);

        /// <summary>
        /// Determines whether the system is deployed on Azure.
        /// </summary>
        /// <returns>
        /// True if the TaldeRo instance is deployed on Azure, otherwise false.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsAzure();

        /// <summary>
        /// Determines whether the system is deployed in multitenant environment.
        /// </summary>
        /// <returns>
        /// True if the TaldeRo instance is deployed in a multitenant environment, otherwise false.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsMultitenantDeployment();

        /// <summary>
        /// Gets the extra (non core) data for a specific process version
        /// </summary>
        /// <param name="sessionId">The client Session ID.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>A process extra data object for the specified process version</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessExtraData GetProcessExtraData(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the TD compatibility information.
        /// </summary>
        /// <returns>The TD compatibility information.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        TDCompatibility GetTDCompatibility();

        /// <summary>
        /// Gets the maximum length a dataclass can have in a project.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <returns>The maximum length a dataclass can have in a project.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetMaxCaptureProjectSize(string sessionId);

        /// <summary>
        /// Saves the selected package and exports all the selected content item in it.
        /// </summary>
        /// <param name="sessionId">The client Session ID.</param>
        /// <param name="packageInfo">The package summary with the selected packages.</param>
        /// <returns>The package file binary.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] SaveAndExportPackage(string sessionId, DalsaTix.Core.Model.SpaPackages.SpaPackage packageInfo);

        /// <summary>
        /// Validates the session.
        /// </summary>
        /// <param name="sessionId">The client Session ID.</param>
        /// <param name="logOnProtocol">The log on protocol version.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns>Client session if valid, otherwise null.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession ValidateSession(string sessionId, short logOnProtocol, ClientIdentity clientIdentity);

        /// <summary>
        /// Gets the Insights data to be sent in the request/response exchange.
        /// </summary>
        /// <param name="sessionId">The client Session ID.</param>
        /// <returns>The serialized Insights data to be sent in the request/response exchange.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetInsightRequestData(string sessionId);

        /// <summary>
        /// Fetches the cloud based help URL from WCABPMServerConfiguration.xml file.
        /// </summary>
        /// <returns>The cloud based URL as a string. Returns null if no help URL is configured.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "oK")]
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetHelpURL();

        /// <summary>
        /// Gets the pdf profiles.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <returns>The PdfGenerationProfile identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileIdentityCollection GetPdfProfiles(string sessionId);

        /// <summary>
        /// Retrieves all the scan vrs profiles.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <returns>The scan vrs profile identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId);

        /// <summary>
        /// Retrieves all the separation profiles.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <returns>The separation profile identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId);

        /// <summary>
        /// Gets all job schedules based on filter.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="jobScheduleFilter">The job schedule filter used to set filter criteria.</param>
        /// <returns>The job schedule summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter);

        /// <summary>
        /// Gets a form.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>The form.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form GetForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Gets the data models configured for the supplied process and form if any
        /// </summary>
        /// <param name="process">The process of interest containing the DataModel Path and Version</param>
        /// <param name="form">The form of interest containing the Module Name, Version and Data Model Version number</param>
        /// <returns>A collection of DataModel objects</returns>
        DataModelCollection GetLocalAndServerDataModels(Process process, Form form);

        /// <summary>
        /// Retrieves collection of data object variable summaries matching variables which have been defined in the
        /// xref. This may either be generating the collection to show mapped variables associated with the data model
        /// within the form designer, or used to filter from the process variables available to be manually added to the
        /// data model as variables in the designer.
        /// </summary>
        /// <param name="processVariables">Collection of variables belonging to the process</param>
        /// <param name="dataModels">Collection of data models the data model variables will be sourced from</param>
        /// <param name="isFormGeneration">Boolean value indicating if the call is being made as part of a form generation</param>
        /// <returns>Collection of variable summaries used to populate the designer side presentation lists</returns>
        VariableSummaryCollection GetDataObjectFields(VariableCollection processVariables, DataModelCollection dataModels, bool isFormGeneration);

        /// <summary>
        /// Deploys a designer package to the server.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="deployment">The package build details.</param>
        /// <returns>The name of the deployment log</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string DeployDesignerPackage(string sessionId, DesignerDeployment deployment);

        /// <summary>
        /// Compares the designer package to the server.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="deployment">The deployment object containing the package to compare to the server.</param>
        /// <returns>The serialized comparison result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CompareDeployments(string sessionId, DesignerDeployment deployment);

        /// <summary>
        /// Retrieves data for a business rule.
        /// </summary>
        /// <param name="sessionId">The client session ID.</param>
        /// <param name="ruleIdentity">The rule identity for the rule to be retrieved.</param>
        /// <returns>The collection of rule data items.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleDataDetails GetBusinessRuleDataDetails(string sessionId, BusinessRuleIdentity ruleIdentity);
    }
}
