namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.PdfGeneration;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Capture.Separation;
    using Agility.Sdk.Model.Client;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.ImportArtifacts;
    using Agility.Sdk.Model.JobSchedulers;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Processes.Test;
    using Agility.Sdk.Model.QuickApps;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.SpaPackages;
    using Agility.Sdk.Model.Users;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// WCF service for client applications. 
    /// </summary>    
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IClientService
    {
        /// <summary>
        /// The client uses this operation to logon with the username and password provided in the request parameters. If the user credentials are valid and the product license is valid this operation will return a SessionID back to the caller. 
        /// This SessionId must then be used in all subsequent operations.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession LogOnWithPassword(ClientIdentity clientIdentity);

        /// <summary>
        /// The client uses this operation to logon using the Windows credentials under web client is running.
        /// If the user credentials are valid and the product license is valid this operation will return a SessionID back to the caller.
        /// This SessionId must then be used in all subsequent operations.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession LogOnUsingWindowsAuthentication(ClientIdentity clientIdentity);

        /// <summary>
        /// The client uses this operation to log off.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LogOff(string sessionId);

        /// <summary>
        /// The client uses this operation to federated log off.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string FederatedLogOff(string sessionId);

        /// <summary>
        /// The client uses this operation to get list of Galtarix Capture Modules.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="clientPlatform">Galtarix Capture Client platform type.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ModuleInfoCollection GetModules(string sessionId, short clientPlatform);

        /// <summary>
        /// The client uses this operation to get list of Galtarix Capture Modules based on persona.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="clientPlatform">Galtarix Capture Client platform type.</param>
        /// <param name="personaInfo">The persona information.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ModuleInfoCollection GetModulesForPersona(string sessionId, short clientPlatform, PersonaInfo personaInfo);

        /// <summary>
        /// Returns the language of the user's browser.
        /// </summary>
        /// <returns>The user's browser language.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetBrowserLanguage();

        /// <summary>
        /// The client checklist item uses this operation to refresh the Document Types of the selected document group.
        /// </summary>        
        /// <param name="sessionId">The session id.</param>
        /// <param name="docGroup">The document group.</param>
        /// <returns>The document types identity collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, DocumentGroupIdentity docGroup);

        /// <summary>
        /// The client checklist item uses this operation to refresh the Document Types of the selected document group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="docGroup">The document group.</param>
        /// <returns>The document type summary3 collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeSummary3Collection GetDocumentTypes3(string sessionId, DocumentGroupIdentity docGroup);

        /// <summary>
        /// The client checklist item uses this operation to refresh the  document fields of the selected document type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="docType">The document type.</param>
        /// <returns>The field group identity collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldGroupIdentityCollection GetFieldGroups(string sessionId, DocumentTypeIdentity docType);

        /// <summary>
        /// The client checklist item uses this operation to refresh the  document fields of the selected document type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="fieldGroup">The field group.</param>
        /// <returns>The field identity collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldIdentityCollection GetFields(string sessionId, FieldGroupIdentity fieldGroup);

        /// <summary>
        /// Gets the resource tree data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceTreeFilter">The resource tree filter.</param>
        /// <returns>The resource tree data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceTreeData GetResourceTreeData(string sessionId, ResourceTreeFilter resourceTreeFilter);

        /// <summary>
        /// Gets the document types.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypes">The document type identity collection.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeSummary2Collection GetDocumentTypes2(string sessionId, DocumentTypeIdentityCollection documentTypes);

        /// <summary>
        /// Gets the folder types.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="folderTypes">The folder type identity collection.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FolderTypeSummary2Collection GetFolderTypes(string sessionId, FolderTypeIdentityCollection folderTypes);

        /// <summary>
        /// Gets the process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessWithData GetProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the process2.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="updateRecentItems">The update recent items.</param>
        /// <param name="releasedVersion"> gets the releases version of the process</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessWithData GetProcess2(string sessionId, ProcessIdentity processIdentity, bool updateRecentItems, bool releasedVersion = false);

        /// <summary>
        /// Gets the server variables without their values.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverVariablesFilter">The server variables filter.</param>
        /// <returns>The server variables.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableSummaryCollection GetServerVariablesWithoutValues(string sessionId, ServerVariablesFilter serverVariablesFilter);

        /// <summary>
        /// Gets the server variable value.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableId">The variable id.</param>
        /// <returns>The server variable.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Variable GetServerVariableValue(string sessionId, string variableId);

        /// <summary>
        /// Gets the quick app.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The quickApp identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppWithSupportingData GetQuickApp(string sessionId, QuickAppIdentity identity);

        /// <summary>
        /// Returns the session on valid logon of the user with the username and password provided in the request parameters.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession2 LogOnWithPassword2(ClientIdentity clientIdentity);

      /// <summary>
      /// Returns the session on valid logon of the user with the username and password provided in the request parameters.
      /// </summary>
      /// <param name="userIdentityWithPassword">The user identity with password.</param>
      /// <param name="checkForSecureSession">Check for Secure session flag</param>
      /// <returns></returns>
      [OperationContract]            
      [FaultContract(typeof(CustomExceptionDetail))]
      ClientSession3 LogOnWithPassword3(UserIdentityWithPassword userIdentityWithPassword, bool checkForSecureSession);

        /// <summary>
        /// Used to create session on recovery logon.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession2 RecoveryLogOnWithPassword(ClientIdentity clientIdentity);

        /// <summary>
        /// Returns the session for a valid windows logon.
        /// </summary>
        /// <param name="clientIdentity">Client identity.</param>
        /// <returns>Client session.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession2 LogOnUsingWindowsAuthentication2(ClientIdentity clientIdentity);

        /// <summary>
        /// Returns the session for a valid windows logon.
        /// </summary>
        /// <param name="logOnProtocol">The logon protocol.</param>
        /// <param name="unconditionalLogOn">The unconditional login flag.</param>
        /// <param name="checkForSecureSession">Check for Secure session flag</param>
        /// <returns>Client session.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession3 LogOnUsingWindowsAuthentication3(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession);

        /// <summary>
        /// This operation returns a boolean indicating if the Galtarix TaldeRo is Azure deployed or not.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsAzure();

        /// <summary>
        /// This operation returns a boolean based on whether the website service is a Multitenant endpoint or not.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsMultitenantDeployment();

        /// <summary>
        /// This Operation returns the URL where CCM is installed.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A string representing the CCM URL.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetCCMServerLocation(string sessionId);

        /// <summary>
        /// Gets the process extra data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessExtraData GetProcessExtraData(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Returns an instance of LocaleInfo for the requested language.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LocaleInfo GetLocaleInfo(string language);

        /// <summary>
        /// Gets the compatibility properties that are used by Total Desktop to support existing features.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TDCompatibility GetTDCompatibility();

        /// <summary>
        /// Gets the maximum size of the capture project.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetMaxCaptureProjectSize(string sessionId);

        /// <summary>
        /// Saves the and export package.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="packageInfo">The package information.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] SaveAndExportPackage(string sessionId, SpaPackage packageInfo);

        /// <summary>
        /// Validates the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="logOnProtocol">The logon protocol.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession3 ValidateSession(string sessionId, short logOnProtocol, ClientIdentity clientIdentity);

        /// <summary>
        /// Validates the client session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateClientSession(string sessionId);

        /// <summary>
        /// This operation returns the request data for getting the graph values displayed on the desk.
        /// </summary>
        /// <param name="sessionId">Represents the session Id.</param>
        /// <returns>The insight request data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetInsightRequestData(string sessionId);

        /// <summary>
        /// Gets the help URL.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetHelpURL();

        /// <summary>
        /// Gets the PDF profiles.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileIdentityCollection GetPdfProfiles(string sessionId);

        /// <summary>
        /// Gets the scan VRS profiles.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId);

        /// <summary>
        /// Gets the separation profiles.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId);

        /// <summary>
        ///  The client job scheduler item uses this operation to get the summary of Job schedulers.
        ///  Filters should be based at organization and version reference.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleFilter">The job schedule filter.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter);

        /// <summary>
        /// Gets the form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form GetForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Deploys a designer package.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deployment">The deployment.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportArtifactsResult DeployDesignerPackage(string sessionId, DesignerDeployment deployment);

        /// <summary>
        /// Compares the deployment with the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deployment">The deployment.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageComparisonSummary2 CompareDeploymentWithSystem(string sessionId, DesignerDeployment deployment);

        /// <summary>
        /// Executes the test plan.
        /// The test plan will be executed by the service in a seperate thread and (intermediate) result can be requested with GetExecuteTestPlanResult
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The test plan to execute.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteTestPlan(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the results of the test plan execution.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="process">The process to execute.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestPlanOutputCollection GetExecuteTestPlanResult(string sessionId, ProcessIdentity process);

        /// <summary>
        /// Aborts the execution of the test plan.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="process">The process to execute.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelExecuteTestPlan(string sessionId, ProcessIdentity process);

        /// <summary>
        /// Executes the test suite.
        /// The test suite will be executed by the service in a seperate thread and (intermediate) result can be requested with GetExecuteTestSuiteResult
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="testSuiteIdentity">The test suite to execute.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Gets the results of the test suite execution.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="testSuiteIdentity">The identity of the test suite to execute.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestSuiteOutputCollection GetExecuteTestSuiteResult(string sessionId, TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Aborts the execution of the test suite.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="testSuiteIdentity">The test suite to execute.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Gets the details of a business rule in one go.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleDataDetails GetBusinessRuleDataDetails(string sessionId, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Operation to get the Decision Table Rule details including it's conditions and criteria.
        /// </summary>
        /// <param name="sessionId">The session id For the request.</param>
        /// <param name="ruleIdentity">The rule identity of the rule to get.</param>
        /// <returns>The decision table created in Designer.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DecisionTableWithData GetDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Gets the digital assistant rule.
        /// </summary>
        /// <param name="sessionId">The session id For the request.</param>
        /// <param name="ruleIdentity">The rule identity of the rule to get.</param>
        /// <returns>The Digital Assistant rule object.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DigitalAssistantRuleWithData GetDigitalAssistantRule(string sessionId, BusinessRuleIdentity ruleIdentity);
    }
}
