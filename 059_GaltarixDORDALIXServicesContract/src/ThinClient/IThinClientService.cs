using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataModel.WCF.Security;
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.WCF;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.ThinClient
{
    /// <summary>
    /// The thin client service operation contract
    /// </summary>
    [ServiceContract(Name = "ClientService", Namespace = "http://www.galtarix.example/DORDALIX/")]
    public interface IThinClientService
    {
        /// <summary>
        /// This operation will simply return the Directory Index main page with either the Login page
        /// or the main thin client application page 
        /// </summary>
        /// <returns>The index.html page</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false, TransactionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/")]
        Stream GetRootPage();


        /// <summary>
        /// This operation is used to Get the static content of the login screen
        /// </summary>
        /// <param name="path">The path of the requested static content</param>
        /// <param name="version">The version of the requested static content</param>
        /// <returns>HTML/CSS/JavaScript for the login screen inline with the session</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false, TransactionHandling = false, SupportsCaching = true)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "{*path}?version={version}")]
        Stream GetStaticContent(string path, string version);

        /// <summary>
        /// This method will return the client localization package
        /// </summary>
        /// <returns>The localization package</returns>        
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false, TransactionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/localization/")]
        LocalizeResponse GetLocalizationPackage();

        /// <summary>
        /// The authentication service to login
        /// </summary>
        [OperationContract(Name = "Authenticate")]
        [DORDALIXOperation(SessionHandling = false, TransactionHandling = true)]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/auth/")]
        AuthenticateResponse Authenticate(AuthenticateRequest request);

        /// <summary>
        /// This method handles the logout request from the thin client.
        /// </summary>
        /// <param name="sessionID">The WCF Session ID of the current session</param>
        /// <returns>The generic response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/logout/?sessionid={sessionID}")]
        GenericResponse Logout(string sessionID);

        /// <summary>
        /// This operation will simply return information about the DORDALIX application version running in the special Web Scan process in
        /// a json format
        /// </summary>
        /// <returns>The version information inside of an json [appinfo field</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/appinfo/?sessionid={sessionID}")]
        AppInfoResponse GetAppInfo(string sessionID);


        /// <summary>
        /// This method returns a session ID value to be used in calls.  Note that this sessionID needs to be supported
        /// in case of the WCF call for Client Service as this is what the client will receive from the base server
        /// </summary>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/sessionID")]
        SessionIDResponse GetWebSessionID();


        /// <summary>
        /// This function will return the actual configuration for the client
        /// </summary>
        /// <param name="sessionID">Session id to use to obtain session</param>
        /// <param name="request">The client configuration request</param>
        /// <returns>ClientConfiguration response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/configuration/?sessionid={sessionID}")]
        ThinclientConfigurationResponse GetConfiguration(string sessionID, ClientConfigurationRequest request);

        /// <summary>
        /// This method will return the list of transactions
        /// </summary>
        /// <param name="sessionID">User session ID</param>
        /// <returns>Get document list response</returns>
        [OperationContract]
        [WebGet(UriTemplate = "/transactions/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation]
        GetDocumentListResponse GetDocumentList(string sessionID);

        /// <summary>
        /// This method will return the list of transaction history.
        /// </summary>
        /// <param name="sessionID">User session ID</param>
        /// <returns>Returns list of transaction history ordered by TransactionEndDateTime in descending order.</returns>
        [WebGet(UriTemplate = "/transactions/history?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract()]
        [DORDALIXOperation()]
        GetTransactionHistoryListResponse GetTransactionHistoryList(string sessionID);

        /// <summary>
        /// Read the transaction thumbnail images and data information for single transaction
        /// </summary>
        /// <param name="sessionID">The user session identifier</param>
        /// <param name="transactionID">the current transaction</param>
        /// <returns>A dynamic Json that contains user session details</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebGet(UriTemplate = "/transactions?transactionid={transactionid}&sessionid={sessionID}")]
        ContentTransaction GetDocumentsByTransaction(string sessionID, string transactionID);

        /// <summary>
        /// Reads the transaction document page image stream file using the provided transaction, document and page IDs.
        /// </summary>
        /// <param name="sessionID">WCF Session identifier to use for this operation.</param>
        /// <param name="transactionID">Transaction identifier to obtain image file being read.</param>
        /// <param name="documentID">Document identifier to retrieve corresponding image file.</param>
        /// <param name="pageID">Page identifier to gather specific image.</param>
        /// <returns>Returns transaction document page image stream file.</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = true, NoSessionStaticURL = "ThinClient/resources/ThumbnailNoSession.png")]
        [WebGet(UriTemplate = "/transactions/image?transactionid={transactionid}&documentid={documentid}&pageid={pageid}&sessionid={sessionID}")]
        Stream GetPreviewImage(string sessionID, string transactionID, string documentID, string pageID);

        /// <summary>
        /// Reads the transaction document page image stream file using the provided transaction, document and page IDs.
        /// </summary>
        /// <param name="sessionID">WCF Session identifier to use for this operation.</param>
        /// <param name="transactionID">Transaction identifier to obtain image file being read.</param>
        /// <param name="documentID">Document identifier to retrieve corresponding image file.</param>
        /// <param name="pageID">Page identifier to gather specific image.</param>
        /// <returns>Returns transaction document page image stream file.</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = true, NoSessionStaticURL = "ThinClient/resources/ThumbnailNoSession.png")]
        [WebGet(UriTemplate = "/transactions/image2?transactionid={transactionid}&documentid={documentid}&pageid={pageid}&sessionid={sessionID}")]
        Stream GetPreviewImage2(string sessionID, string transactionID, string documentID, string pageID);

        /// <summary>
        /// Create a new transaction for the user and return the information about it
        /// </summary>
        /// <param name="sessionID">The user session identifier</param>
        /// <param name="button">The button action for scanning</param>
        /// <returns>A dynamic Json that contains user session details</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/transaction/new/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ContentTransaction GetNewTransaction(string sessionID, ClientButton button);

        /// <summary>
        /// Removes the transaction specified for this user session ID
        /// </summary>
        /// <param name="sessionID">user session identifier</param>
        /// <returns>A generic-type response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/transactions/delete/?sessionid={sessionID}")]
        GenericResponse DeleteTransactions(string sessionID);

        /// <summary>
        /// Removes many selected transaction specified for this user session ID
        /// </summary>
        /// <param name="sessionID">user session identifier</param>
        /// <param name="transactionIDS">collection of transaction IDs</param>
        /// <returns>A generic-type response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/transactions/deleteselected/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        DeleteSelectedResponse DeleteSelectedTransactions(string sessionID, System.Collections.Generic.List<string> transactionIDS);

        /// <summary>
        /// Removes the transaction specified for this user session ID
        /// </summary>
        /// <param name="sessionID">User session identifier</param>
        /// <param name="transactionID">Transaction id holding the unique identifier</param>
        /// <returns>A generic-type response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/transactions/{transactionid}/delete/?sessionid={sessionID}")]
        GenericResponse DeleteTransaction(string sessionID, string transactionID);

        /// <summary>
        /// Sends the transaction specified for this user session ID
        /// </summary>
        /// <param name="sessionID">user session identifier</param>
        /// <param name="transactionID">transaction id holding the unique identifier</param>
        /// <returns>A generic-type response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/transactions/{transactionid}/send/?sessionid={sessionID}")]
        GenericResponse SendTransaction(string sessionID, string transactionID);

        /// <summary>
        /// This method will successfully close all the pages of the transaction so that
        /// they become submitted
        /// </summary>
        /// <param name="sessionID">user session identifier</param>
        /// <param name="request">The transaction update request</param>
        /// <returns>The generic response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/transaction/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        GenericResponse UpdateTransaction(string sessionID, TransactionUpdateRequest request);

        /// <summary>
        /// Creates the personal shortcut (only for the logged in user if he has permission for it)
        /// </summary>
        /// <param name="sessionID">User session identifier</param>
        /// <param name="request">Request object</param>
        /// <returns>Generic response about the operation</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/shortcut/personal/?sessionid={sessionID}")]
        AdminObjectCreateResponse<AdminShortcut> CreatePersonalShortcut(string sessionID, AdminShortcutCreateRequest request);

        /// <summary>
        /// Updates the personal shortcut (only for the logged in user if he has permission for it)
        /// </summary>
        /// <param name="sessionID">User session identifier</param>
        /// <param name="request">Request object</param>
        /// <returns>Generic response about the operation</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/shortcut/personal/?sessionid={sessionID}")]
        AdminObjectUpdateResponse<AdminShortcut> UpdatePersonalShortcut(string sessionID, AdminShortcutUpdateRequest request);

        /// <summary>
        /// Removes the personal shortcut
        /// </summary>
        /// <param name="sessionID">User session identifier</param>
        /// <param name="id">Personal shortcut identifier</param>
        /// <returns>Generic response about the operation</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = "DELETE", UriTemplate = "/shortcut/personal/{id}?sessionid={sessionID}")]
        AdminObjectDeleteResponse<AdminShortcut> DeletePersonalShortcut(string sessionID, string id);

        /// <summary>
        /// Lookup destinations requests
        /// </summary>
        /// <param name="sessionID">user session identifier</param>
        /// <param name="request">The request object for destination lookup</param>
        /// <returns>Returns the lookup response object</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/destination/lookup/?sessionid={sessionID}")]
        LookupResponse LookupDestination(string sessionID, LookupRequest request);

        /// <summary>
        /// Returns the button configuration for extraction processes
        /// </summary>
        /// <param name="sessionID">WCF session identifier</param>
        /// <param name="button">Request object for button async configuration commands</param>
        /// <returns>Returns the button configuration object</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/button/configuration/?sessionid={sessionID}")]
        ButtonConfigResponse GetButtonConfiguration(string sessionID, ButtonConfigurationRequest button);

        /// <summary>
        /// Returns the button configuration for extraction processes on value changed events
        /// </summary>
        /// <param name="sessionID">WCF session identifier</param>
        /// <param name="request">The on value change request object</param>
        /// <returns>Returns the button configuration after the on value change has been modified</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/button/valueChange/?sessionid={sessionID}")]
        ButtonConfigResponse GetButtonConfigurationValueChange(string sessionID, ButtonOnValueChangeRequest request);

        /// <summary>
        /// Return the result of the validation process for extraction jobs
        /// </summary>
        /// <param name="sessionID">WCF session identifier</param>
        /// <param name="request">Request object for on value change events</param>
        /// <returns>Returns the button configuration after the validation process</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/button/validate/?sessionid={sessionID}")]
        ButtonConfigResponse ValidateBeforeSubmit(string sessionID, ButtonOnValueChangeRequest request);

        /// <summary>
        /// Called when a transaction is submitted.
        /// </summary>
        /// <param name="sessionID">WCF session identifier</param>
        /// <param name="request">the request object</param>
        /// <returns>the end transaction response object</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/submit/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json)]
        EndTransactionResponse Submit(string sessionID, JobSubmitRequest request);

        /// <summary>
        /// This method will close some (or one) selected page of the transaction so that
        /// it becomes submitted
        /// </summary>
        /// <param name="sessionID">The WCF session identifier</param>
        /// <param name="request">The request object containing the data</param>
        /// <returns>The end transaction response object</returns>
        [DORDALIXOperation]
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/submitSelected/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json)]
        EndTransactionResponse SubmitSelected(string sessionID, PageSubmitRequest request);

        /// <summary>
        /// This method will return a stream which is the requested resource if it is in the content of the resource cache,
        /// else it will result in an error code which will indicate that the coversheet hasn't been generated yet, hence to
        /// call back again.
        /// </summary>
        /// <param name="sessionID">The WCF Session ID to use for this call</param>
        /// <param name="coversheetBlobID">The coversheet id which is expected to be in the database already.</param>
        /// <returns>Returns the coversheet image as a stream if found else an exception</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = true, NoSessionStaticURL = "ThinClient/resources/ThumbnailNoSession.png")]
        [WebGet(UriTemplate = "/coversheet/{coversheetBlobID}/image/?sessionid={sessionID}")]
        Stream GetCoversheet(string sessionID, string coversheetBlobID);

        /// <summary>
        /// This method will create a new coversheet from the configured database.
        /// </summary>
        /// <param name="sessionID">The WCF Session ID to use for this call</param>
        /// <param name="request">Coversheet request containing the rendaring coversheet data</param>
        /// <returns>CoversheetResponse with coversheet ID as a response</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/coversheet/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json)]
        CoversheetResponse CreateCoversheet(string sessionID, CoversheetRequest request);

        /// <summary>
        /// This function will handle the request of client data synchronization
        /// It will store the device sql database information into the sql server for junior clients as single user
        /// It will download the data from sql server to thin client or junior client
        /// </summary>
        /// <param name="sessionID">The sessionId registered for this application</param>
        /// <param name="request">The actual request containing details for data synchronization</param>
        /// <returns>Response about the syncing process</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/syncData/?sessionid={sessionID}")]
        SyncDataResponse SyncData(string sessionID, SyncDataRequest request);

        /// <summary>
        /// This service method will return the custom icon
        /// </summary>
        /// <param name="sessionID">Session id</param>
        /// <param name="iconFile">The icon file</param>
        /// <param name="isShortcut">Is shortcut call or not</param>
        /// <returns>The icon file stream</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = true, NoSessionStaticURL = "ThinClient/images/icon-nosession.png")]
        [WebGet(UriTemplate = "/customicon/{iconFile}/{isShortcut}/?sessionid={sessionID}")]
        Stream GetCustomizationIcon(string sessionID, string iconFile, string isShortcut);

        /// <summary>
        /// Return the current version of the Thin Client Service
        /// </summary>
        /// <param name="sessionID">User session identifier</param>
        /// <returns>The actual version of the Thin Client Service</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = true)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/currentversion/?sessionID={sessionID}")]
        string GetCurrentVersion(string sessionID);

        /// <summary>
        /// Gets the session diagnostics
        /// </summary>
        /// <returns>A server-stressful resource which returns all the system variables and other informative for diagnostics</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/diagnostic")]
        Stream GetSystemDiagnostic();

        /// <summary>
        /// Returns a boolean value indicating whether the Directory Index server is the same server as the caller is on.
        /// </summary>
        /// <returns>A boolean value indicating whether the Directory Index server is the same server as the caller is on.</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/isLocalClient")]
        bool IsLocalClient();


        /// <summary>
        /// Returns a boolean value indicating whether the Directory Index server can connection to SDE Server.
        /// </summary>
        /// <returns>A boolean value indicating whether the Directory Index server can connection to SDE Server.</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/isServerConnected")]
        bool IsServerConnected();

        /// <summary>
        /// Returns a boolean value indicating whether the Directory Index Client installation is enabled.
        /// </summary>
        /// <returns>A boolean value indicating whether Directory Index Client installation is enabled.</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/isLocalClientInstallEnabled")]
        bool IsLocalClientInstallEnabled();

        /// <summary>
        /// Returns a boolean value indicating whether the local client database is initialized.
        /// </summary>
        /// <returns>A boolean value indicating whether the local client database is initialized.</returns>
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/isLocalClientDatabaseInitialized")]
        bool IsLocalClientDatabaseInitialized();

        /// <summary>
        /// Verifies whether the connection string is correct and can connect to the that data source.
        /// </summary>
        /// <param name="button">the button action for scanning.</param>
        /// <returns>A TestClientConnection response object.Return true if it can connect to the datastore successfully, otherwise it will return false.</returns>
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "/verifyConnection/", RequestFormat = WebMessageFormat.Json)]
        [DORDALIXOperation]
        VerifyConnectionResponse VerifyConnection(ThinclientButton button);

        /// <summary>
        /// Gets the last sync time
        /// </summary>
        /// <param name="sessionID">The WCF session ID to use in this call.</param>
        /// <returns>The last synced time as LastSyncTimeResponse after the operation is complete.</returns>
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/lastSyncTime/?sessionid={sessionID}")]
        [OperationContract]
        [DORDALIXOperation]
        LastSyncTimeResponse GetLastSyncTime(string sessionID);

        /// <summary>
        /// Gets the web scan license information for the given command
        /// </summary>
        /// <param name="sessionID">The WCF session identifier</param>
        /// <param name="cmd">The license command</param>
        /// <returns>The web scan license response</returns>
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/WebScan/{sessionID}?cmd={cmd}")]
        [OperationContract]
        [DORDALIXOperation]
        WebScanGetLicenseResponse GetLicense(string sessionID, string cmd);

        /// <summary>
        /// Returns a boolean value indicating whether the server resources are available.
        /// </summary>
        /// <returns>A boolean value indicating whether the server resources are available.</returns>
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/areSystemResourcesAvailable")]
        [OperationContract]
        [DORDALIXOperation(SessionHandling = false)]
        bool AreServerResourcesAvailable();

        /// <summary>
        /// Ping the session to keep this session alive on the server side
        /// </summary>
        /// <param name="sessionID">The WCF session identifier</param>
        /// <returns>Return generic response action for this call</returns>
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/keepSessionAlive/?sessionid={sessionID}")]
        [DORDALIXOperation]
        GenericResponse KeepSessionAlive(string sessionID);

        /// <summary>
        /// Checks the status of the session on the server side
        /// </summary>
        /// <param name="sessionID">The WCF session identifier</param>
        /// <returns>Return generic response action for this call</returns>
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/checkSessionStatus/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation(SessionHandling = false)]
        GenericResponse CheckSessionStatus(string sessionID);

        /// <summary>
        /// Get scan settings preferences for the specified button
        /// </summary>
        /// <param name="sessionID">The WCF session identifier</param>
        /// <param name="buttonID">The button ID</param>
        /// <returns>A PreferenceScanSettingsResponse</returns>
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/preferences/scansettings/{buttonID}/?sessionid={sessionID}")]
        [DORDALIXOperation]
        PreferenceScanSettingsResponse ReadScanSettingsPreference(string sessionID, string buttonID);

        /// <summary>
        /// Save scan settings preferences for the specified button
        /// </summary>
        /// <param name="sessionID">The WCF session ID</param>
        /// <param name="buttonID">The button ID</param>
        /// <param name="request">The preference scan settings request</param>
        /// <returns>A generic response object</returns>
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/preferences/scansettings/{buttonID}/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation]
        GenericResponse UpdateScanSettingsPreference(string sessionID, string buttonID, PreferenceScanSettingsRequest request);

        /// <summary>
        /// Update display settings
        /// </summary>
        /// <param name="sessionID">The WCF session ID</param>
        /// <param name="request">The display settings request</param>
        /// <returns>A generic response object</returns>
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/preferences/displaysettings/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse UpdateDisplaySettings(string sessionID, DisplaySettingsRequest request);

        /// <summary>
        /// Read display settings
        /// </summary>
        /// <param name="sessionID">The WCF session ID</param>
        /// <returns>A DisplaySettingsResponse object</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/preferences/displaysettings/?sessionid={sessionID}")]
        DisplaySettingsResponse ReadDisplaySettings(string sessionID);

        /// <summary>
        /// Update grid display settings
        /// </summary>
        /// <param name="sessionID">The WCF session ID</param>
        /// <param name="gridType">The type of grid (transaction, shortcuts, etc.)</param>
        /// <param name="request">The grid display settings request object</param>
        /// <returns>A generic response object</returns>
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Put, UriTemplate = "/preferences/griddisplaysettings/{gridType}/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [DORDALIXOperation]
        GenericResponse UpdateGridDisplaySettings(string sessionID, string gridType, GridDisplaySettingsRequest request);

        /// <summary>
        /// Read grid display settings
        /// </summary>
        /// <param name="sessionID">The WCF session ID</param>
        /// <param name="gridType">The type of data grid</param>
        /// <returns>A GridDisplaySettingsResponse object</returns>
        [DORDALIXOperation]
        [OperationContract]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/preferences/griddisplaysettings/{gridType}/?sessionid={sessionID}")]
        GridDisplaySettingsResponse ReadGridDisplaySettings(string sessionID, string gridType);

        /// <summary>
        /// Read the proxy server settings for the multi-user client
        /// </summary>
        /// <param name="sessionID">The WCF session ID</param>
        /// <returns>Returns the proxy server settings</returns>
        [OperationContract]
        [DORDALIXOperation]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/proxyserver/?sessionid={sessionID}")]
        ProxyServerSettingResponse ReadProxyServerSettings(string sessionID);

        /// <summary>
        /// This service method will return the Web Scan Service installation file.
        /// </summary>
        /// <param name="sessionID">Session ID</param>
        /// <returns>The Web Scan Service installation file stream</returns>
        [OperationContract]
        [DORDALIXOperation(SupportsCaching = true)]
        [WebInvoke(Method = WebRequestMethods.Http.Get, UriTemplate = "/DownloadWebCaptureServiceInstaller/?sessionid={sessionID}")]
        Stream DownloadWebCaptureServiceInstaller(string sessionID);
    }
}
