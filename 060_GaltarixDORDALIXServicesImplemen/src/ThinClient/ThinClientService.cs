/*
 * Serves the browser-based thin client over WCF REST: static pages and localization, sign-in by
 * password or Windows negotiation, the user's scan transactions and their documents, destination
 * and shortcut buttons, coversheets, submission, personal shortcuts and per-user preferences. Most
 * operations read the current user from DordalixSession and reach the data layer through
 * DAOClassFactory. On a server they work in-process; on a local client they forward to
 * LocalClientManager or to a proxy for the parent server. Field values follow one conversion
 * order: inbound dates go to a standard format and numbers to invariant form, and outbound numbers
 * go back to the browser culture and dates to the user's chosen format. Per-user settings live as
 * XML in UserInfo.Options, which each call reads, merges and writes back. Message language and
 * number formats come from the browser's Accept-Language header, switched in by PushCulture for
 * the length of a using block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Galtarix.Common.Destinations;
using Galtarix.Common.Destinations.GaltarixCapture;
using Galtarix.Common.Logging;
using Galtarix.Common.Security;
using Galtarix.Common.Utils.Parsing.Http;
using Galtarix.Common.Utils.Wcf;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Security;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Client.Lookup;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataModel.WCF.Security;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Queue;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts.ThinClient;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.Coordinator;
using Galtarix.DORDALIX.Destinations.Coversheet;
using Galtarix.DORDALIX.Licensing;
using Galtarix.DORDALIX.Services.Implementation.Content;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.ThinClient.Helpers;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.Utils.IO;
using Galtarix.DORDALIX.WCF;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.Services.Implementation.Resources;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    /// <summary>
    /// Published under the DeviceService name. ASP.NET compatibility is allowed, so
    /// HttpContext.Current can be used by the Windows authentication path in VerifyIwaHost and
    /// AuthorizeIWA when the host enables that mode. Session checks, page generation and
    /// authentication helpers such as VerifySession, VerifyCookieSession, AuthenticateInternal and
    /// GetStaticContentInternal come from WebPageServiceBase.
    /// </summary>
    [AspNetCompatibilityRequirements(
        RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(Namespace = "http://www.vendor.example/DORDALIX/", Name = "DeviceService")]
    public class ThinClientService : WebPageServiceBase, IThinClientService
    {
        #region Constants

        /// <summary>
        /// Default UI folder
        /// </summary>
        private const string WebFolder = "ThinClient";
        /// <summary>
        /// Help content folder under the installation directory. Each of its subdirectory names is
        /// offered as a help language by getHelpLanguages.
        /// </summary>
        private const string HelpFolder = "ThinClient\\help";

        /// <summary>
        /// Default Html files 
        /// </summary>
        private const string RootHtml = "home.html";
        /// <summary>
        /// Login page name. It is the redirect target after logout, for sessions found dead by
        /// CheckSessionStatus, and for failed Windows sign-in.
        /// </summary>
        private const string LoginHtml = "login.html";
        /// <summary>
        /// Sent instead of the login page by CheckSessionStatus when the ended session had been
        /// signed in by Windows single sign-on and Windows authentication is enabled.
        /// </summary>
        private const string SSOSessionTimeoutHtml = "SSOSessionTimeout.html";

        /// <summary>
        /// dordalix auth cookie name
        /// </summary>
        internal const string CookieDordalixAuth = "DORDALIX_AUTH_THINCLIENT";
        /// <summary>
        /// Value written into the auth cookie when Logout clears it.
        /// </summary>
        private const string CookieDordalixAuth_Deleted = "deleted";
        /// <summary>
        /// Set-Cookie value for the auth cookie, where {0} is the cookie name and {1} the session
        /// ID, e.g. "DORDALIX_AUTH_THINCLIENT=&lt;session&gt;; Path=/; HttpOnly". Path=/ makes the
        /// browser send it with every request to the host, and HttpOnly hides it from page script.
        /// AuthorizeIWA sets the same attributes through HttpCookie.
        /// </summary>
        internal const string CookieFormat = "{0}={1}; Path=/; HttpOnly";
        /// <summary>
        /// Same cookie with an expiry in 1970, which makes the browser discard it at once. Logout
        /// pairs it with the value "deleted".
        /// </summary>
        private const string CookieExpiredFormat = "{0}={1}; Path=/; HttpOnly; Expires=Thu, 01-Jan-1970 00:00:01 GMT";

        /// <summary>
        /// Only command value that GetLicense accepts. The comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        private const string WebScanGetLicenseCommand = "getLicense";
        internal const string IWALocalClientPasswordHashInput = "foobar";

        /// <summary>
        /// One logger shared by all instances of the service.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(ThinClientService));

        /// <summary>
        /// Static lock taken by VerifyIwaHost, so Windows negotiation and sign-in run one request
        /// at a time across all service instances.
        /// </summary>
        private static object staticLock = new object();

        /// <summary>
        /// Whether the session being checked was signed in by Windows single sign-on.
        /// </summary>
        private bool SSOAuthentication;

        /// <summary>
        /// Installer folder relative to the installation directory.
        /// DownloadWebCaptureServiceInstaller joins it with the MSI file name.
        /// </summary>
        private readonly string BIN_FOLDER = "ThinClient\\bin";
        /// <summary>
        /// Used both to find the installer on disk and as the file name offered to the browser.
        /// </summary>
        private readonly string GALTARIX_WEB_CAPTURE_SERVICE_MSI = "Galtarix.WebCapture.Installer.msi";

        /// <summary>
        /// Default date format
        /// </summary>
        private const string STANDARD_DATE_FORMAT = "yyyy-mm-dd";
        /// <summary>
        /// Stored display-settings value meaning "use the short date pattern of the browser
        /// culture". GetSpecificDateFormatValue resolves it on each read.
        /// </summary>
        private const string DATE_FORMAT_DEFAULT_LANGUAGE = "defaultforlanguage";

        /// <summary>
        /// Default Help language folder
        /// </summary>
        private const string DEFAULT_HELP_FOLDER = "en";
        #endregion

        #region Rest API

        ///<see cref="IThinClientService.GetRootPage" />
        public Stream GetRootPage()
        {
            // The root page is produced by the base class. This method only supplies the
            // thin-client auth cookie name.
            return this.GetRootPageBase(CookieDordalixAuth);
        }

        ///<see cref="IThinClientService.GetStaticContent" />
        public Stream GetStaticContent(string path, string version)
        {
            // Static files are served from the ThinClient UI folder. Path and version are handed
            // unchanged to the base implementation.
            return this.GetStaticContentInternal(WebFolder, path, version);
        }

        ///<see cref="IThinClientService.GetLocalizationPackage" />
        public virtual LocalizeResponse GetLocalizationPackage()
        {
            // Resource lookups and the separators below use the culture chosen from the browser's
            // Accept-Language header until the block ends.
            using (var culture = this.PushCulture())
            {
                LocalizeResponse response = new LocalizeResponse();

                var localizedItems = this.GetLocalizationPackage(ThinClientResources.ResourceManager);
                var commonItems = this.GetLocalizationPackage(CommonResources.ResourceManager);

                // Thin-client strings come first, then common strings. If both sets share a key,
                // both pairs stay in the list, since Concat does not merge duplicates.
                response.localizedData = localizedItems.Concat(commonItems).ToList();
                // Two extra entries follow the resources: the browser's first culture name under
                // "BrowserCulture" and the chosen help folder under "HelpLanguage".
                response.localizedData.Add(new KeyValuePair<string, string>("BrowserCulture", getBrowserCulture().CultureInfo.Name));
                response.localizedData.Add(this.getHelpLanguages());
                // Separators come from the pushed culture, e.g. "," as decimal point and "." for
                // thousands under de-DE. The same culture is given to NumberHelper.ToInvariant
                // when values come back, so page and server agree on the format.
                response.decimalPoint = culture.SupportedCulture.NumberFormat.NumberDecimalSeparator;
                response.thousandsSeparator = culture.SupportedCulture.NumberFormat.NumberGroupSeparator;

                return response;
            }
        }

        /// <summary>
        /// Get Help languages
        /// </summary>
        private KeyValuePair<string, string> getHelpLanguages()
        {
            // Picks the first help folder whose name contains the browser's two-letter language
            // code, and otherwise falls back to "en". Example: Accept-Language "fr-CA,fr;q=0.9"
            // gives "fr", and with folders "de", "en" and "fr" the result is "fr". Contains is a
            // substring test, so a folder named "fr-ca" would also match "fr".
            var browserCulture = getBrowserCulture();
            var availableHelpFolders = GetAvaiableHelpFolders();

            // Directory.GetDirectories does not promise an order. When two folders contain the
            // code, the chosen one depends on the file system listing.
            var helpLanguageFolder = availableHelpFolders.FirstOrDefault(p => p.Contains(browserCulture.CultureInfo.TwoLetterISOLanguageName)) ?? DEFAULT_HELP_FOLDER;

            return new KeyValuePair<string, string>("HelpLanguage", helpLanguageFolder);
        }

        private IEnumerable<string> GetAvaiableHelpFolders()
        {
            // The installed help folder is scanned on every call. Directory.GetDirectories throws
            // if the folder does not exist, which makes GetLocalizationPackage fail as well.
            return GetSubdirectories(Path.Combine(DordalixPathUtil.GetInstallationDirectory(), HelpFolder));
        }

        private IEnumerable<string> GetSubdirectories(string path)
        {
            // Only the last path segment is kept, so full paths become bare folder names such as
            // "en".
            return Directory.GetDirectories(path).Select(subdirectory => Path.GetFileName(subdirectory));
        }

        private HttpAcceptLanguage getBrowserCulture()
        {
            HttpAcceptLanguageParser headerParser = new HttpAcceptLanguageParser();
            var browserCultures = headerParser.ParseAcceptLanguages(WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.AcceptLanguage]);
            // Only the first parsed entry is used. Indexing the first entry throws if the parser
            // returns an empty list.
            return browserCultures[0];
        }

        internal static IEnumerable<HttpAcceptLanguage> GetBrowserAcceptLanguages()
        {
            // Static variant that returns the whole parsed list. PushCulture passes it on so the
            // culture switch can choose among all the browser's languages.
            HttpAcceptLanguageParser headerParser = new HttpAcceptLanguageParser();
            var browserCultures = headerParser.ParseAcceptLanguages(WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.AcceptLanguage]);
            return browserCultures;
        }

        /// <summary>
        /// Looks up the user info by user ID, falling back to the user identity
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="useridentity"></param>
        internal static UserInfo GetUserInfo(string userID, string useridentity)
        {
            // Tries the user ID first and the identity only when that finds nothing. Returns null
            // when neither matches, and the preference methods branch on that null to insert a new
            // record.
            IUserInfoDAO userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
            UserInfo userInfo = userInfoDAO.GetByUserID(userID);
            if (userInfo == null)
            {
                userInfo = userInfoDAO.GetByIdentity(useridentity);
            }

            return userInfo;
        }

        private AuthenticateResponse AuthenticateLocalClient(AuthenticateRequest request)
        {
            // Instance entry point that passes no HttpContext to the static local-client
            // authentication.
            return AuthenticateLocalClientStatic(request, null);
        }


        /// <summary>
        /// Static, so that the static AuthorizeIWA can call it with the current HttpContext during
        /// Windows sign-in.
        /// </summary>
        private static AuthenticateResponse AuthenticateLocalClientStatic(AuthenticateRequest request, HttpContext httpListenerContext = null)
        {
            // Authentication is done via Db access in local client while normal scenario uses remote service call
            return LocalClientManager.AuthenticateLocalClientStatic(request, httpListenerContext);
        }

        /// <summary>
        /// Core authentication logic for thin client authentication
        /// </summary>
        /// <param name="request"></param>
        public AuthenticateResponse Authenticate(AuthenticateRequest request)
        {
            // On a server the license check runs first, then the credentials. A local client skips
            // both and authenticates through LocalClientManager instead. An exception on either
            // path ends as ErrorCode -1 carrying the exception message.
            try
            {
                if (!DordalixEnvironment.IsLocalClient)
                {
                    ThinClientLicenseValidator licenseValidator = new ThinClientLicenseValidator();
                    try
                    {
                        // A failure of any exception type stops sign-in here. It returns ErrorCode
                        // -1 with the insufficient-license text and the exception message.
                        licenseValidator.ValidateLicenses(new ThinClientInfo(false));
                    }
                    catch (Exception ex)
                    {
                        return new AuthenticateResponse()
                        {
                            ErrorCode = -1,
                            ErrorMessage = string.Format("{0} {2}", ThinClientResources.InsufficientLicenses, Environment.NewLine, ex.Message)
                        };
                    }

                    string sessionID;
                    // An empty session ID means the credentials were rejected. The returned
                    // response object is still used, and its error fields are set below.
                    var response = AuthenticateInternal(request.UserID, request.Password, DordalixSession.ModuleName.ThinClient, out sessionID);

                    // The cookie is added before the session ID is tested, so a rejected sign-in
                    // also sends the auth cookie, with an empty value.
                    string cookie = string.Format(CookieFormat, CookieDordalixAuth, sessionID);
                    WebOperationContext.Current.OutgoingResponse.Headers.Add(HttpResponseHeader.SetCookie, cookie);

                    // The success audit reads the user ID and name from
                    // DordalixSession.CurrentSession, not from the request.
                    if (!string.IsNullOrEmpty(sessionID))
                    {
                        // audit sucessful logon
                        RPReporting.Reporting.CreateOperationAudit().Logon(DordalixSession.CurrentSession.CurrentUserID, DordalixSession.CurrentSession.CurrentUserName, true);
                    }
                    else
                    {
                        // A failed logon is audited with the caller's remote IP, passed both as
                        // the address and as the fallback host name, and with the user ID as
                        // typed, since no session exists.
                        string remoteIP = this.GetRemoteIPAddress();

                        // audit failed logon
                        OperationAuditBase opAudit = RPReporting.Reporting.CreateOperationAudit(DordalixSession.ModuleName.ThinClient, this.GetHostName(remoteIP, remoteIP), string.Empty, string.Empty);
                        opAudit.Logon(request.UserID, string.Empty, false);

                        // response error
                        response.ErrorCode = -1;
                        // The error text is looked up under the browser culture so the message
                        // matches the page language.
                        using (var culture = this.PushCulture())
                        {
                            response.ErrorMessage = ThinClientResources.InvalidUserIdPassword;
                        }
                    }

                    return response;
                }

                return AuthenticateLocalClient(request);
            }
            catch (Exception ex)
            {
                return new AuthenticateResponse() { ErrorCode = -1, ErrorMessage = ex.Message };
            }
        }

        public GetDocumentListResponse GetDocumentList(string sessionID)
        {
            // Lists the current user's transactions in Scanning, Completed or QueueFailed state,
            // each with its button, index fields and documents. Shortcuts and destinations are
            // cached for the length of this call, so transactions that share a button cost one DAO
            // lookup between them.
            GetDocumentListResponse response = new GetDocumentListResponse();
            response.Transactions = new List<ContentTransaction>();
            String destinationName = "";

            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
            var destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();

            var transactionCollection = transactionDAO.GetTransactionsByUserID(
                DordalixSession.CurrentSession.CurrentUserIdentity,
                new[] { StatusType.Scanning, StatusType.Completed, StatusType.QueueFailed });

            List<Destination> destinationCache = new List<Destination>();
            List<Shortcut> shortcutCache = new List<Shortcut>();
            // Read once before the loop. The date fields of every transaction are converted with
            // this same user format.
            string dateFormat = ReadDateFormat(sessionID);

            using (var culture = this.PushCulture())
            {

                foreach (var transaction in transactionCollection)
                {
                    // Reset for each transaction. It stays the localized "no destination" text
                    // when neither a shortcut nor a destination resolves.
                    destinationName = ThinClientResources.NoDestinationSelected;
                    // serialize the data contract manually otherwise, the serializer inserts null values into the ARRAY
                    ThinclientButton button = null;
                    // A shortcut ID takes precedence. The destination ID is examined only when no
                    // shortcut is set.
                    if (!string.IsNullOrEmpty(transaction.ShortcutID))
                    {
                        // new Guid throws FormatException for a shortcut ID that is not a GUID
                        // string, and that fails the whole list.
                        var cachedShortcut = shortcutCache.FirstOrDefault<Shortcut>(p => p.GlobalID == new Guid(transaction.ShortcutID));
                        if (cachedShortcut == null)
                        {
                            // A null result is not cached, so a missing shortcut is queried again
                            // for every transaction that names it.
                            cachedShortcut = (Shortcut)shortcutDAO.Get(transaction.ShortcutID);
                            if (cachedShortcut != null)
                            {
                                shortcutCache.Add(cachedShortcut);
                            }
                        }
                        if (cachedShortcut != null)
                        {
                            // The converted button's fields are copied one by one into a
                            // ThinclientButton. A non-empty Namespace marks the shortcut as
                            // personal; CreatePersonalShortcut sets that Namespace to the owner's
                            // identity.
                            var convertedButton = ClientButtonConverter.Convert(cachedShortcut);
                            button = new ThinclientButton()
                            {
                                ButtonID = convertedButton.ButtonID,
                                ButtonContext = convertedButton.ButtonContext,
                                Name = convertedButton.Name,
                                IconUri = convertedButton.IconUri,
                                StaticIconUri = convertedButton.StaticIconUri,
                                ShowNotification = convertedButton.ShowNotification,
                                ActivitiesPermission = ThinClientActivitiesPermissionsHelper.Instance.GetActivitiesPermission(cachedShortcut),
                                PersonalShortcut = !string.IsNullOrEmpty(cachedShortcut.Namespace)
                            };
                        }
                    }
                    else
                    {
                        // Destination IDs are compared as Guids directly, while shortcut IDs are
                        // strings parsed on every comparison.
                        var cachedDestination = destinationCache.FirstOrDefault<Destination>(p => p.GlobalID == transaction.DestinationID);
                        if (cachedDestination == null)
                        {
                            cachedDestination = (Destination)destinationDAO.Get(transaction.DestinationID);
                            if (cachedDestination != null)
                            {
                                destinationCache.Add(cachedDestination);
                            }
                        }
                        if (cachedDestination != null)
                        {
                            var convertedButton = ClientButtonConverter.Convert(cachedDestination);

                            button = new ThinclientButton()
                            {
                                ButtonID = convertedButton.ButtonID,
                                ButtonContext = convertedButton.ButtonContext,
                                Name = convertedButton.Name,
                                IconUri = convertedButton.IconUri,
                                StaticIconUri = convertedButton.StaticIconUri,
                                ShowNotification = convertedButton.ShowNotification,
                                ActivitiesPermission = ThinClientActivitiesPermissionsHelper.Instance.GetActivitiesPermission(cachedDestination),
                                PersonalShortcut = false  //PersonalShortcuts can only be tied to a Shortcut, not a Destination
                            };
                        }
                    }
                    // When a button resolved, its name replaces the placeholder as the destination
                    // name.
                    if (null != button)
                    {
                        destinationName = button.Name;
                    }

                    var exportSettings = new List<AdminDestinationField>();
                    // Index fields exist only once a destination has been chosen. The stored XML
                    // is decrypted before it is deserialized into the export package.
                    if (!string.IsNullOrEmpty(transaction.DestinationXml))
                    {
                        ExportPackage exportPackage = XmlSerializerUtil.FromXmlDataContract<ExportPackage>(SecureDataHelper.DecryptXmlData(transaction.DestinationXml));
                        foreach (DestinationField field in exportPackage.RuntimeFields)
                        {
                            exportSettings.Add(AdminDestinationFieldHelper.Instance.Convert(field));
                        }
                    }

                    // convert to user format only when sending to client
                    exportSettings = DateHelper.ToUserFormat(dateFormat, exportSettings);

                    // HasError is true for the Failed, QueueFailed and Completed states. Of the
                    // three states queried above, only Scanning gives false.
                    var contentTransaction = new ContentTransaction()
                    {
                        ID = transaction.UniqueID,
                        Documents = new List<ContentDocument>(),
                        HasError = ((transaction.State == StatusType.Failed) || (transaction.State == StatusType.QueueFailed) || (transaction.State == StatusType.Completed)),
                        DestinationName = destinationName,
                        Button = button,
                        Name = transaction.Name ?? string.Empty,
                        DateCreated = transaction.Created,
                        Note = string.Empty,
                        IndexFields = NumberHelper.FromInvariant(culture.SupportedCulture, exportSettings)
                    };


                    // Each document is sent with its first page only, while PageCount carries the
                    // real page count. GetDocumentsByTransaction is the call that returns every
                    // page.
                    foreach (var pages in transaction.Documents)
                    {
                        var contentDocument = new ContentDocument()
                        {
                            ID = pages.GlobalID.ToString(),
                            Name = pages.Name ?? string.Empty,
                            Pages = new List<ContentPage>(),
                            Note = pages.Note ?? string.Empty,
                            PageCount = pages.Pages.Count
                        };
                        if ((pages.Pages != null) && (pages.Pages.Count > 0))
                        {
                            var contentPage = new ContentPage()
                            {
                                ID = pages.Pages[0].GlobalID.ToString(),
                                File = pages.Pages[0].OriginalFile,
                                Ordinal = pages.Pages[0].Ordinal,
                            };

                            contentDocument.Pages.Add(contentPage);
                        }
                        contentTransaction.Documents.Add(contentDocument);
                    }

                    Logger.Debug("Local transaction {0}", contentTransaction.ID);

                    response.Transactions.Add(contentTransaction);
                }
            }
            return response;
        }

        public GetTransactionHistoryListResponse GetTransactionHistoryList(string sessionID)
        {
            // History comes from the scan job service rather than the local DAO. The query asks
            // for the current user's logs with the today check, in the browser's first language.
            var request = new GetJobHistoryLogsRequest
            {
                User = DordalixSession.CurrentSession.CurrentUserID,
                QueryType = JobHistoryLogQuery.UserLogsWithTodayCheck,
                Language = this.getBrowserCulture().CultureInfo.Name
            };

            // The service proxy is disposed when the block ends, after the list has been built
            // from its reply.
            using (var serviceProxy = ServiceFactory.CreateScanJobService())
            {
                var response = serviceProxy.Service.GetJobHistoryLogs(request);

                var jobHistoryList = new GetTransactionHistoryListResponse();
                jobHistoryList.JobHistory = new List<TransactionHistory>();
                foreach (var historyItem in response.Logs)
                {
                    var historyTransaction = new TransactionHistory();
                    historyTransaction.DateCreated = historyItem.Date;
                    historyTransaction.DateSubmitted = historyItem.DateUpdated;
                    historyTransaction.DestinationName = historyItem.DestinationName;
                    historyTransaction.ID = historyItem.JobID;
                    // Each history row carries the job name in its UserName field.
                    historyTransaction.UserName = historyItem.JobName;
                    historyTransaction.Pages = historyItem.PageCount;
                    // Status is sent as the enum member's name.
                    historyTransaction.Status = historyItem.Status.ToString();
                    jobHistoryList.JobHistory.Add(historyTransaction);
                }

                return jobHistoryList;
            }
        }

        public Stream GetPreviewImage(string sessionID, string transactionID, string documentID, string pageID)
        {
            // The session ID is not used; the image is found from the transaction, document and
            // page IDs alone.
            return this.GetPreviewImage(false, transactionID, documentID, pageID);
        }

        public Stream GetPreviewImage2(string sessionID, string transactionID, string documentID, string pageID)
        {
            return this.GetPreviewImage(true, transactionID, documentID, pageID);
        }

        private Stream GetPreviewImage(bool processed, string transactionID, string documentID, string pageID)
        {
            // GetPreviewImage passes false and GetPreviewImage2 passes true as the processed flag.
            // ContentService performs the lookup in both cases.
            var service = new ContentService();
            var remote = service.GetPreviceImageRemoteInternal(processed, transactionID, documentID, pageID);
            // A null file extension means no page was found. Status 404 is set, but remote.Content
            // is still returned below.
            if (remote.FileExtension == null)
            {
                WebOperationContext.Current.OutgoingResponse.SetStatusAsNotFound(string.Format(ThinClientResources.GetPreviewImage_PageNotFound));
            }
            else
            {
                // Otherwise the response content type is mapped from the file extension by the
                // base class.
                SetContentType(GetContentType(remote.FileExtension));
            }

            Logger.Debug("returning content");

            // The try/finally only brackets debug logging. The stream is returned open for WCF to
            // write as the response body.
            try
            {
                Logger.Debug("Content is null: {0}", remote.Content == null);
                if (remote.Content != null)
                {
                    Logger.Debug("Typeof {0}", remote.Content.GetType().Name);
                }

                return remote.Content;
            }
            finally
            {
                Logger.Debug("returned content");
            }
        }

        /// <summary>
        /// Always returns 0, which GetAppInfo reports as historyCount.
        /// </summary>
        private int GetHistoryCount()
        {
            // hard coded for v1
            return 0;
        }

        private int GetActiveCount()
        {
            // Counts the same three states that GetDocumentList lists, for the same user identity.
            var dao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            return dao.GetTransactionCountByUserIdentity(DordalixSession.CurrentSession.CurrentUserIdentity, new[] { StatusType.Scanning, StatusType.Completed, StatusType.QueueFailed });
        }

        public AppInfoResponse GetAppInfo(string sessionID)
        {
            return new AppInfoResponse
            {
                activeCount = this.GetActiveCount(),
                historyCount = this.GetHistoryCount()
            };
        }

        public SessionIDResponse GetWebSessionID()
        {
            // Session details are filled only when the auth cookie maps to a live session. The
            // timeout and keep-alive values are sent in either case.
            SessionIDResponse responce = new SessionIDResponse();
            UserSession userSession = this.VerifyCookieSession(CookieDordalixAuth); 
            if (null != userSession)
            {
                responce.sessionID = userSession.Session.SessionID.ToString();
                responce.UserName = userSession.Name;
                responce.IsTaldeRoEnvironment = DordalixEnvironment.IsTaldeRo;
                // AzureEnv can be true only in a TaldeRo environment.
                responce.AzureEnv = responce.IsTaldeRoEnvironment && DordalixEnvironment.IsAzure;
            }

            var systemSetting = SettingsManager.Instance;
            // ClientSessionDuration expressed in seconds, e.g. 20 minutes gives 1200.
            // Convert.ToInt32 rounds any fractional seconds to the nearest whole number.
            responce.Timeout = Convert.ToInt32(systemSetting.DordalixSystem.ClientSessionDuration.TotalSeconds);
            responce.KeepAliveInterval = systemSetting.DordalixSystem.GetClientAliveNotificationInterval(0);
            return responce;
        }

        public GenericResponse DeleteTransactions(string sessionID)
        {
            // Loads every transaction in the store. The ownership check inside DeleteTransaction
            // skips those the current user is not associated with. Unlike the other delete
            // operations, no permission check is made here.
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transactionCollection = transactionDAO.GetAll();

            foreach (var transaction in transactionCollection)
            {
                this.DeleteTransaction(sessionID, transaction);
            }

            var response = new GenericResponse();
            return response;
        }


        public DeleteSelectedResponse DeleteSelectedTransactions(string sessionID, List<string> transactionIDS)
        {
            // Without the DeleteDocument permission the call returns ErrorCode -1 and deletes
            // nothing.
            if (!ThinClientPermissionsCheck.HasPermission(Galtarix.DORDALIX.Security.ThinClientPermission.DeleteDocument))
            {
                return new DeleteSelectedResponse()
                {
                    ErrorCode = -1,
                    ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_Delete
                };
            }
            // IDs that match no transaction are skipped without error. Ownership is checked per
            // transaction in the private DeleteTransaction.
            foreach (var id in transactionIDS)
            {
                var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                var transaction = transactionDAO.GetTransactionByUniqueID(id);
                if (null != transaction)
                {
                    this.DeleteTransaction(sessionID, transaction);
                }
            }
            var response = new DeleteSelectedResponse();
            // The reported count is the number of IDs received, not the number actually removed.
            response.itemsDeleted = transactionIDS.Count;
            response.ErrorCode = 0;
            return response;
        }

        private void DeleteTransaction(string sessionID, Transaction transaction)
        {
            // only a user of the transaction should be able to delete it
            if (transaction.AssociatedUsers == null || !transaction.AssociatedUsers.Contains(DordalixSession.CurrentSession.CurrentUserIdentity, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            // Scheduling the deletion and marking the job history as Deleted share one transaction
            // context, and the single Commit call covers both.
            using (var transContext = TransactionContextFactory.CreateTransactionContext())
            {
                QueueScheduler.Instance.ScheduleTransactionDeletion(transaction, true);

                var jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                jobHistoryDAO.UpdateStatus(transaction.UniqueID, StatusType.Deleted);
                transContext.Commit();
            }
        }

        public GenericResponse DeleteTransaction(string sessionID, string transactionID)
        {
            // Same DeleteDocument permission check as DeleteSelectedTransactions.
            if (!ThinClientPermissionsCheck.HasPermission(Galtarix.DORDALIX.Security.ThinClientPermission.DeleteDocument))
            {
                return new GenericResponse()
                {
                    ErrorCode = -1,
                    ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_Delete
                };
            }

            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            this.DeleteTransaction(sessionID, transactionDAO.GetTransactionByUniqueID(transactionID));

            var response = new GenericResponse();
            return response;
        }

        public GenericResponse SendTransaction(string sessionID, string transactionidstring)
        {
            // Looks up the transaction and passes it to the private DeleteTransaction, so the same
            // ownership check applies; no permission check is made.
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transaction = transactionDAO.GetTransactionByUniqueID(transactionidstring);
            this.DeleteTransaction(sessionID, transaction);

            var response = new GenericResponse();
            return response;

        }

        private void SafeDelete(string file)
        {
            // Does nothing for null or empty paths or for files that do not exist. File.Delete can
            // still throw, e.g. for a file in use.
            if (!String.IsNullOrEmpty(file))
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }

        private void RemoveUserInSyncTable(string userIdentity)
        {
            using (var client = new LocalSyncServiceProxy())
            {
                // we need to remove user from A_SYNC_USER table.
                // Then the sync thread will stop sync with that user.
                client.RemoveUser(userIdentity);
            }
        }

        public GenericResponse Logout(string sessionID)
        {
            // On a local client, the user is first removed from the sync list before the session
            // ends.
            if (DordalixEnvironment.IsLocalClient)
            {
                RemoveUserInSyncTable(DordalixSession.CurrentSession.CurrentUserIdentity);
            }

            // audit logoff
            RPReporting.Reporting.CreateOperationAudit().Logoff();
            // Overwrites the auth cookie with the value "deleted" and a 1970 expiry so that the
            // browser discards it.
            WebOperationContext.Current.OutgoingResponse.Headers.Add(HttpResponseHeader.SetCookie, string.Format(CookieExpiredFormat,
                CookieDordalixAuth, CookieDordalixAuth_Deleted));

            // Licenses are validated again with the third ThinClientInfo argument set to true. Any
            // exception is swallowed, so a license error cannot stop logout.
            ThinClientLicenseValidator licenseValidator = new ThinClientLicenseValidator();
            try
            {
                licenseValidator.ValidateLicenses(new ThinClientInfo(DordalixEnvironment.IsLocalClient, string.Empty, true));
            }
            catch { }

            // The session record is removed only after the logoff audit and the license step have
            // run.
            UserSessionHelper.Delete(sessionID);
            // RedirectURL names the login page for the client.
            return new GenericResponse { ErrorCode = 0, RedirectURL = LoginHtml };
        }


        public ThinclientConfigurationResponse GetConfiguration(string sessionID, ClientConfigurationRequest request)
        {
            // Builds the user's button list from three sources: destinations assigned to the user
            // or to their groups, global shortcuts assigned to their groups, and their personal
            // shortcuts. Each source is filtered by thin-client visibility, and the result is
            // sorted by name in the browser culture.
            using (DordalixThreadCultureSwitch culture = this.PushCulture())
            {
                IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                List<Destination> availableDestinations = new List<Destination>();

                IShortcutDAO shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                List<Shortcut> availableShortcuts = new List<Shortcut>();

                string userIdentity = DordalixSession.CurrentSession.CurrentUserIdentity;
                IEnumerable<string> aliases;
                // On a server, group aliases come from the authenticator. On a local client they
                // come from the group identities stored in the user's Options XML.
                if (!DordalixEnvironment.IsLocalClient)
                {
                    IAuthenticator authenticator = SecurityFactory.GetAuthenticator();

                    using (IAuthenticationToken user = authenticator.ResolveUser(new AuthCredential
                    {
                        UserId = DordalixSession.CurrentSession.CurrentUserID,
                        AuthenticateOnly = true
                    }))
                    {
                        // Only each group's Identity string is used as an alias.
                        aliases = user.Groups.Select(a => a.Identity);
                    }
                }
                else
                {
                    IUserInfoDAO userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                    UserInfo currentUser = userInfoDAO.GetByIdentity(userIdentity);
                    UserInfoXml optionsInfo = UserInfoXml.FromXml(currentUser.Options);
                    aliases = optionsInfo.GroupIdentities;
                }

                availableDestinations.AddRange(destinationDAO.GetDestinationsAssignedToGroups(aliases).Values);
                availableDestinations.AddRange(destinationDAO.GetDestinationsAssignedToUser(userIdentity).Values);
                // Filter available destinations that are not visible on the thin client
                availableDestinations = availableDestinations.Where(d => d.DestinationOptions.IsVisibleOnThinClient).ToList();

                availableShortcuts.AddRange(shortcutDAO.GetShortcutsAssignedToGroups(aliases).Values);
                // Filter available shortcuts that are not visible on the thin client
                availableShortcuts = availableShortcuts.Where(s => s.ShortcutOptions.IsVisibleOnThinClient).ToList();

                var personalShortcuts = new List<Shortcut>();

                // Personal shortcuts are those assigned to the user alone. They are kept only when
                // their parent global shortcut exists and is itself visible on the thin client.
                personalShortcuts.AddRange(shortcutDAO.GetShortcutsAssignedToUser(userIdentity).Values);
                // Only show personal shortcuts tied to visible global shortcuts
                personalShortcuts = personalShortcuts
                    .Where(p => p.ParentShortcut != null && p.ParentShortcut.ShortcutOptions.IsVisibleOnThinClient)
                    .ToList();

                // On a server with capture installed, the capture destination manager is handed
                // all three lists to filter.
                if (!DordalixEnvironment.IsLocalClient && CaptureEnvironment.IsCaptureInstalled)
                {
                    // UserIdentity and UserID are both set from the current user ID.
                    DordalixDestinationContext context = new DordalixDestinationContext
                    {
                        UserIdentity = DordalixSession.CurrentSession.CurrentUserID,
                        UserID = DordalixSession.CurrentSession.CurrentUserID
                    };
                    GaltarixCaptureDestination captureDestinationsManager = new GaltarixCaptureDestination(context);
                    captureDestinationsManager.FilterDestinations(availableDestinations);
                    captureDestinationsManager.FilterShortcuts(availableShortcuts);
                    captureDestinationsManager.FilterShortcuts(personalShortcuts);
                }

                // Permission names are sent as enum member names.
                HashSet<ThinClientPermission> permissions = ThinClientPermissionsCheck.GetUserPermissions();
                List<String> permissionList = permissions.Select(a => a.ToString()).ToList();

                // Destination buttons get no ButtonType, so they keep the type's default value.
                // Global shortcuts are marked GlobalShortcut, and personal ones PersonalShortcut
                // with PersonalShortcut set to true.
                var response = new ThinclientConfigurationResponse()
                {
                    PermissionList = permissionList,
                    Buttons = ClientButtonConverter.Convert(availableDestinations).Select(a =>
                        new ThinclientButton()
                        {
                            ButtonID = a.ButtonID,
                            ButtonContext = a.ButtonContext,
                            Name = a.Name,
                            IconUri = a.IconUri,
                            StaticIconUri = a.StaticIconUri,
                            ShowNotification = a.ShowNotification,
                            HasValidationScript = a.HasValidationScript,
                            FormVersion = a.FormVersion,
                            IsCoversheet = a.IsCoversheet
                        }).ToList()
                };

                // Add the Shortcut after the Destinations (this order is needed for the UI)
                response.Buttons.AddRange(ClientButtonConverter.Convert(availableShortcuts).Select(a =>
                    new ThinclientButton()
                    {
                        ButtonID = a.ButtonID,
                        ButtonContext = a.ButtonContext,
                        Name = a.Name,
                        IconUri = a.IconUri,
                        StaticIconUri = a.StaticIconUri,
                        ShowNotification = a.ShowNotification,
                        ButtonType = ButtonType.GlobalShortcut,
                        HasValidationScript = a.HasValidationScript,
                        FormVersion = a.FormVersion,
                        IsCoversheet = a.IsCoversheet
                    })
                );

                response.Buttons.AddRange(ClientButtonConverter.Convert(personalShortcuts).Select(a =>
                    new ThinclientButton()
                    {
                        ButtonID = a.ButtonID,
                        ButtonContext = a.ButtonContext,
                        Name = a.Name,
                        IconUri = a.IconUri,
                        StaticIconUri = a.StaticIconUri,
                        ShowNotification = a.ShowNotification,
                        ButtonType = ButtonType.PersonalShortcut,
                        PersonalShortcut = true,
                        HasValidationScript = a.HasValidationScript,
                        FormVersion = a.FormVersion,
                        IsCoversheet = a.IsCoversheet
                    })
                );

                // Runs before sorting. It trims the stored scan preferences to the button IDs in
                // this list.
                this.UpdateScanSetting(response.Buttons, sessionID);

                // OrderBy is stable, so buttons with equal names keep the destination, global
                // shortcut, personal shortcut order they were added in.
                response.Buttons = response.Buttons.OrderBy(p => p.Name, StringComparer.CurrentCulture).ToList();
                return response;
            }
        }

        private void UpdateScanSetting(List<ThinclientButton> buttons, string sessionID)
        {
            // Drops stored scan preferences for buttons the user no longer has. Example:
            // preferences saved for A, B and C, with buttons A and C in the list, leaves A and C.
            // The user record is written back on every call that finds preferences, even when
            // nothing was dropped.
            var session = this.VerifySession(sessionID);
            if (null != session)
            {
                var userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                var userInfo = GetUserInfo(session.UserID, session.Identity);
                if (null != userInfo)
                {
                    var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
                    if (null != userInfoXml && !string.IsNullOrEmpty(userInfoXml.ScanSettingsPreference))
                    {
                        var scanSettings = PreferenceScanSettings.FromXml(userInfoXml.ScanSettingsPreference);
                        Dictionary<string, PreferenceScanSetting> settings = new Dictionary<string, PreferenceScanSetting>();

                        foreach (var button in buttons)
                        {
                            // Button IDs are matched exactly against the stored preference keys.
                            if (scanSettings.Preferences.ContainsKey(button.ButtonID))
                            {
                                settings.Add(button.ButtonID, scanSettings.Preferences[button.ButtonID]);
                            }
                        }
                        scanSettings.Preferences = settings;
                        userInfoXml.ScanSettingsPreference = scanSettings.ToXml();
                        userInfo.Options = userInfoXml.ToXml();
                        userInfoDAO.Update(userInfo);
                    }
                }
            }
        }

        public ContentTransaction GetDocumentsByTransaction(string sessionID, string transactionID)
        {
            // Returns one transaction with every page of every document, each page marked as eDoc
            // or not. Unlike GetDocumentList, no button, name or note defaults are filled in.
            ContentTransaction response = null;

            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transaction = transactionDAO.GetTransactionByUniqueID(transactionID);

            response = new ContentTransaction()
            {
                ID = transaction.UniqueID,
                Documents = new List<ContentDocument>(),
                DateCreated = transaction.Created
            };

            // Destination XML only exists when the transaction has been associated with a destination
            if (!string.IsNullOrEmpty(transaction.DestinationXml))
            {
                var exportPackage = XmlSerializerUtil.FromXmlDataContract<ExportPackage>(SecureDataHelper.DecryptXmlData(transaction.DestinationXml));
                // Numbers are shown in the thread's current culture here rather than through
                // PushCulture, and no date conversion to the user's format is applied.
                response.IndexFields = NumberHelper.FromInvariant(System.Globalization.CultureInfo.CurrentCulture,
                    AdminDestinationFieldHelper.Instance.Convert(exportPackage.RuntimeFields));
            }

            foreach (var pages in transaction.Documents)
            {
                var contentDocument = new ContentDocument()
                {
                    ID = pages.GlobalID.ToString(),
                    Name = pages.Name,
                    Note = pages.Note, 
                    Pages = new List<ContentPage>(),
                    PageCount = pages.Pages.Count
                };

                foreach(var page in pages.Pages)
                {
                    var contentPage = new ContentPage()
                    {
                        ID = page.GlobalID.ToString(),
                        File = page.OriginalFile,
                        eDoc = PageCreator.IsPageEDoc(page),
                        Ordinal = page.Ordinal
                    };

                    contentDocument.Pages.Add(contentPage);
                }
                response.Documents.Add(contentDocument);
            }

            Logger.Debug("Local transaction {0}", response.ID);

            return response;
        }

        public CoversheetResponse CreateCoversheet(string sessionID, CoversheetRequest request)
        {
            // Builds an export package from the pressed button, puts the user's field values into
            // it and has CoversheetCreator store the coversheet. The response carries the new ID
            // and the barcode image size.
            var dateFormat = ReadDateFormat(sessionID);
            // One UTC timestamp serves both CreatedOn and the CreatedDate text.
            DateTime dateCreated = DateTime.UtcNow;

            Destination destination = DestinationServiceHelper.GetDestination(request.Button);
            Shortcut shortcut = DestinationServiceHelper.GetShortcut(request.Button);
            // Uses the thread's current UI culture, which has not been switched by PushCulture at
            // this point.
            ExportPackage exportPackage = DestinationService.CreateExportPackage(destination, shortcut, Thread.CurrentThread.CurrentUICulture);

            exportPackage.Session = DordalixSession.CurrentSession;
            using (var culture = this.PushCulture())
            {
                // Dates are converted to standard form first, then numbers to invariant form under
                // the browser culture, before the fields become runtime fields.
                request.Fields = DateHelper.ToStandardFormat(dateFormat, request.Fields);
                exportPackage.RuntimeFields = AdminDestinationFieldHelper.Instance.Convert(NumberHelper.ToInvariant(culture.SupportedCulture, request.Fields));
            }
            
            Coversheet coversheet = new Coversheet
            {
                CreatedBy = DordalixSession.CurrentSession.CurrentUserIdentity,
                CreatedOn = dateCreated,
                Package = exportPackage
            };

            var csCreator = new CoversheetCreator();

            var coversheetInfo = csCreator.CreateCoversheet(coversheet);

            // CreatedDate turns the lower-case month token into .NET's "M" and appends the time,
            // e.g. "yyyy-mm-dd" becomes "yyyy-MM-dd HH:mm:ss". The time shown is UTC.
            return new CoversheetResponse
            {
                CoversheetID = coversheetInfo.coversheetID,
                UserName = DordalixSession.CurrentSession.CurrentUserName,
                Button = request.Button,
                CreatedDate = dateCreated.ToString(dateFormat.Replace("m", "M") + " HH:mm:ss"),
                barcodeImageHeight = (coversheetInfo.barcodeImageSise.Height),
                barcodeImageWidth = (coversheetInfo.barcodeImageSise.Width)
            };
        }

        public EndTransactionResponse Submit(string sessionID, JobSubmitRequest request)
        {
            // Submits the whole transaction with page validation on.
            return this.DoSubmit(sessionID, request, true);
        }

        public EndTransactionResponse SubmitSelected(string sessionID, PageSubmitRequest request)
        {
            // Validate the selected pages before splitting
            if(null != request && request.SelectedPages != null)
            {
                var pageDAO = DAOClassFactory.DefaultClassFactory.GetPageDAO();
                // The selected pages are checked against the button's destination before they are
                // moved, so a refusal leaves the original transaction untouched.
                var selectedPages = pageDAO.GetByGlobalIDs(request.SelectedPages);
                var badSelectedPagesValidationResponse = this.ValidatePagesOnSubmit(selectedPages, request.Button);
                if (badSelectedPagesValidationResponse.ErrorCode != 0)
                {
                    return badSelectedPagesValidationResponse;
                }
            }

            // SplitPages moves the selected pages into a new transaction for the button. That
            // transaction is then submitted with page validation off, because its pages were
            // checked above.
            var transaction = ThinclientPageHelper.SplitPages(new PageSplitRequest()
            {
                SelectedPages = request.SelectedPages,
                Button = request.Button
            });

            if (transaction != null)
            {
                var submitRequest = new JobSubmitRequest()
                {
                    TransactionUniqueID = transaction.UniqueID,
                    Fields = request.Fields,
                    Button = request.Button,
                    SaveOnly = request.SaveOnly
                };

                return this.DoSubmit(sessionID, submitRequest, false);
            }

            // ErrorCode 1 with no message when the split produced no transaction.
            return new EndTransactionResponse()
            {
                ErrorCode = 1
            };
        }

        private EndTransactionResponse DoSubmit(string sessionID, JobSubmitRequest request, bool validatePages)
        {
            // Locale is set from the browser's first language before the stored fields are rebuilt
            // from the request.
            request.Locale = this.getBrowserCulture().CultureInfo.Name;

            // update Transaction
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transaction = transactionDAO.GetTransactionByUniqueID(request.TransactionUniqueID);
            // When no transaction matches, the update and validation steps are skipped and
            // EndTransaction is still called.
            if (null != transaction)
            {
                // Destination and shortcut are taken from the IDs stored on the transaction, not
                // from request.Button.
                var destination = DestinationServiceHelper.GetDestination(new ClientButton
                {
                    ButtonID = transaction.DestinationID.ToString(),
                    ButtonContext = DestinationContexts.Destination
                });

                var exportSettings = DestinationService.CreateExportPackage(destination, DestinationServiceHelper.GetShortcut(new ClientButton
                {
                    ButtonID = transaction.ShortcutID,
                    ButtonContext = DestinationContexts.Shortcut
                }), this.getBrowserCulture().CultureInfo);

                using (var culture = this.PushCulture())
                {
                    // Dates go to standard form, then numbers to invariant form, in the same order
                    // as in CreateCoversheet.
                    request.Fields = DateHelper.ToStandardFormat(this.ReadDateFormat(sessionID), request.Fields);
                    exportSettings.RuntimeFields = AdminDestinationFieldHelper.Instance.Convert(NumberHelper.ToInvariant(culture.SupportedCulture, request.Fields));
                }

                // The scan operator is taken from the transaction itself.
                exportSettings.ScanOperator = DestinationXMLHelper.GetTransactionScanOperator(transaction);
                
                // The package is serialized and then encrypted before storage. GetDocumentList and
                // GetDocumentsByTransaction decrypt and deserialize it in the reverse order.
                transaction.DestinationXml = SecureDataHelper.EncryptXmlData(XmlSerializerUtil.ToXmlDataContract<ExportPackage>(exportSettings));

                // Saved before validation, so the entered field values persist even when the
                // validation below rejects the submit.
                transactionDAO.Update(transaction);

                // Only the first document's pages are validated, and only when it has at least one
                // page.
                if (validatePages && transaction.Documents.Count > 0 && transaction.Documents[0].Pages.Count > 0)
                {
                    // these validations will not run if splitting pages
                    var badTransactionPagesValidationResponse = this.ValidatePagesOnSubmit(transaction.Documents[0].Pages, request.Button);
                    if (badTransactionPagesValidationResponse.ErrorCode != 0)
                    {
                        return badTransactionPagesValidationResponse;
                    }

                    // The loose-pages check receives the first document's note.
                    var badLoosePagesValidationResponse = this.ValidateLoosePagesOnSubmit(request, transaction.Documents[0].Note);
                    if (badLoosePagesValidationResponse.ErrorCode != 0)
                    {
                        return badLoosePagesValidationResponse;
                    }
                }
            }

            ScanJobService scanJobService = new ScanJobService();

            EndTransactionRequest endForm = new EndTransactionRequest();

            endForm.TransactionUniqueID = request.TransactionUniqueID;
            endForm.Fields = request.Fields;
            // The destination sent to EndTransaction comes from request.Button.
            endForm.DestinationUniqueID = DestinationServiceHelper.GetDestination(request.Button).GlobalID.ToString();
            endForm.SourceType = SourceType.ThinClient;
            endForm.Locale = this.getBrowserCulture().CultureInfo.ToString();
            endForm.SaveOnly = request.SaveOnly;

            return scanJobService.EndTransaction(endForm);
        }

        public SyncDataResponse SyncData(string sessionID, SyncDataRequest request)
        {
            // Runs a synchronization for the current user. An error reported through the out
            // parameter and a thrown exception both give ErrorCode 1 with the message. Statistics
            // are kept only when the error comes back through the out parameter.
            SyncDataResponse apiResponse = new SyncDataResponse();
            try
            {
                Exception errorMessage = null;
                apiResponse.SyncStatistics = Galtarix.DORDALIX.LocalClient.Synchronization.SynchronizationHelper.DoSync(
                    DordalixSession.CurrentSession.CurrentUserIdentity, out errorMessage);

                if (errorMessage != null)
                {
                    apiResponse.ErrorMessage = errorMessage.Message;
                    apiResponse.ErrorCode = 1;
                }
            }
            catch (Exception ex)
            {
                apiResponse.ErrorMessage = ex.Message;
                apiResponse.ErrorCode = 1;
            }

            return apiResponse;
        }

        public AdminObjectCreateResponse<AdminShortcut> CreatePersonalShortcut(string sessionID, AdminShortcutCreateRequest request)
        {
            // The name is logged before any lookup, so request.AdminObject must be non-null.
            Logger.Debug("Creating shortcut {0}", request.AdminObject.Name);

            var dao = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
            var shortcut = AdminShortcutHelper.Instance.Convert(request.AdminObject);
            // A fresh GlobalID is always assigned, replacing any ID in the converted object.
            shortcut.GlobalID = Guid.NewGuid();

            // The parent global shortcut is looked up by the ID carried in the request object.
            Shortcut parentShortcut = DestinationServiceHelper.GetShortcut(request.AdminObject.ID, true);

            // Options are rebuilt only when field values are sent. AdvancedPermissions come from
            // the parent when it is found, and otherwise from the converted shortcut.
            if (request.Fields != null && request.Fields.Count > 0)
            {
                // convert date to standard format before storage
                request.Fields = DateHelper.ToStandardFormat(this.ReadDateFormat(sessionID), request.Fields); // cannot convert here, since service doesnt have access to destination/shortcut
                var settingsParent = new ShortcutOptionsXml()
                {
                    Fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields),
                    CustomIcon = "icon-default-personalshortcut.png",
                    AdvancedPermissions = parentShortcut != null ? parentShortcut.ShortcutOptions.AdvancedPermissions : shortcut.ShortcutOptions.AdvancedPermissions
                };

                AdminShortcutHelper.Instance.ConvertOptions(shortcut, settingsParent);
            }

            // With a parent, the destination, export and scan settings are copied from it and
            // Namespace is set to the user's identity. The update and delete ownership checks
            // compare against that Namespace. Without a parent, none of these are set.
            if (parentShortcut != null)
            {
                shortcut.ParentShortcut = parentShortcut;
                shortcut.Destination = parentShortcut.Destination;
                shortcut.ExportSetting = parentShortcut.ExportSetting;
                shortcut.ScanSetting = parentShortcut.ScanSetting;
                shortcut.Namespace = DordalixSession.CurrentSession.CurrentUserIdentity;
            }

            shortcut = dao.Insert(shortcut);

            AdminObjectCreateResponse<AdminShortcut> response = new AdminObjectCreateResponse<AdminShortcut>()
            {
                AdminObject = AdminShortcutHelper.Instance.Convert(shortcut)
            };

            // Audited after the insert, using the stored shortcut.
            RPReporting.Reporting.CreateAdminAudit().ShortcutAdd(shortcut);

            return response;
        }

        public AdminObjectUpdateResponse<AdminShortcut> UpdatePersonalShortcut(string sessionID, AdminShortcutUpdateRequest request)
        {
            var dao = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
            var shortcutUpdate = AdminShortcutHelper.Instance.Convert(request.AdminObject);
            Shortcut shortcut = DestinationServiceHelper.GetShortcut(shortcutUpdate.GlobalID, true);
            if (shortcut.Namespace != DordalixSession.CurrentSession.CurrentUserIdentity)
            {
                // only the owning user should be able to update this personal shortcut
                return new AdminObjectUpdateResponse<AdminShortcut>()
                {
                    ErrorCode = 1,
                    ErrorMessage = ThinClientResources.PersonalShortcutError
                };
            }
            // When fields are sent, only the fields and the icon change, and scan, export,
            // validation-script and permission settings are copied from the stored options.
            // Without fields, the options of the converted request object are used as they are.
            if (request.Fields != null && request.Fields.Count > 0)
            {
                // convert date to standard format before storage
                request.Fields = DateHelper.ToStandardFormat(this.ReadDateFormat(sessionID), request.Fields); // cannot convert here, since service doesnt have access to destination/shortcut
                var existing = XmlSerializerUtil.FromXmlDataContract<ShortcutOptionsXml>(shortcut.Options);
                var settings = new ShortcutOptionsXml()
                {
                    Fields = AdminDestinationFieldHelper.Instance.Convert(request.Fields),
                    ScanSettings = existing.ScanSettings,
                    ExportSettings = existing.ExportSettings,
                    HasValidationScript = existing.HasValidationScript,
                    CustomIcon = request.CustomIcon ?? "icon-default-personalshortcut.png",
                    AdvancedPermissions = existing.AdvancedPermissions
                };

                AdminShortcutHelper.Instance.ConvertOptions(shortcutUpdate, settings);
            }

            // The audit receives both the stored and the updated shortcut, before the stored one
            // is changed.
            RPReporting.Reporting.CreateAdminAudit().ShortcutUpdate(shortcut, shortcutUpdate);

            // Only the name and options are copied onto the stored shortcut; its parent,
            // destination and namespace stay as they were.
            shortcut.Name = shortcutUpdate.Name;
            shortcut.Options = shortcutUpdate.Options;

            shortcut = dao.Update(shortcut);

            AdminObjectUpdateResponse<AdminShortcut> response = new AdminObjectUpdateResponse<AdminShortcut>()
            {
                AdminObject = AdminShortcutHelper.Instance.Convert(shortcut)
            };

            return response;
        }

        public AdminObjectDeleteResponse<AdminShortcut> DeletePersonalShortcut(string sessionID, string id)
        {
            var dao = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
            Shortcut personalShortcut = DestinationServiceHelper.GetShortcut(id);

            // The removal audit runs before the ownership check, so it is also written when the
            // delete is refused below.
            RPReporting.Reporting.CreateAdminAudit().ShortcutRemove(personalShortcut);

            var response = new AdminObjectDeleteResponse<AdminShortcut>();
            if (personalShortcut.Namespace == DordalixSession.CurrentSession.CurrentUserIdentity)
            {
                // only the owning user should be able to delete this personal shortcut
                dao.DeleteByPrimaryKey(id);
            }
            else
            {
                response.ErrorCode = 1;
                response.ErrorMessage = ThinClientResources.DeletePersonalShortcut_Error;
            }

            return response;
        }

        public GenericResponse UpdateTransaction(string sessionID, TransactionUpdateRequest request)
        {
            var dao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            Transaction transaction = dao.GetTransactionByUniqueID(request.ID);
            if (null != transaction)
            {
                // Choosing a destination clears the shortcut. Choosing a shortcut sets
                // DestinationID to Guid.Empty and keeps the old ShortcutID if the shortcut is not
                // found. Sending no button clears both.
                if (null != request.Button)
                {
                    if (request.Button.ButtonContext == DestinationContexts.Destination)
                    {
                        transaction.DestinationID = DestinationServiceHelper.GetDestination(request.Button).GlobalID;
                        transaction.ShortcutID = null;
                    }
                    else if (request.Button.ButtonContext == DestinationContexts.Shortcut)
                    {
                        Shortcut shortcut = DestinationServiceHelper.GetShortcut(request.Button);
                        if (null != shortcut)
                        {
                            transaction.ShortcutID = shortcut.GlobalID.ToString();
                        }
                        transaction.DestinationID = Guid.Empty;
                    }
                }
                else
                {
                    transaction.DestinationID = Guid.Empty;
                    transaction.ShortcutID = null;
                }
                // Index fields are cleared on every update, even when the same button is chosen
                // again.
                DestinationXMLHelper.ClearIndexFields(transaction);

                dao.Update(transaction);
            }
            else
            {
                return new GenericResponse()
                {
                    ErrorCode = 1,
                    ErrorMessage = ThinClientResources.UpdateTransaction_NotFoundError
                };
            }

            return new GenericResponse();
        }

        public IDestinationService GetDestinationService(ClientButton button)
        {
            // A server answers in-process. A local client gets a proxy to its parent server, and
            // uses the destination pool only for shortcut buttons.
            if (!DordalixEnvironment.IsLocalClient)
            {
                return new DestinationService();
            }
            else
            {
                bool useDestinationPool = button.ButtonContext == DestinationContexts.Shortcut;

                return LocalClientManager.Instance.GetDestinationServiceProxy(DordalixEnvironment.ParentUri, useDestinationPool);
            }
        }

        public ButtonConfigResponse GetButtonConfiguration(string sessionID, ButtonConfigurationRequest request)
        {
            // Fills in what the destination side needs: the server-side session ID, the browser
            // language, context value 1 and, when the session verifies, the user as credential.
            request.SessionID = GetDestinationSessionID(sessionID);

            request.Language = this.getBrowserCulture().CultureInfo.Name;
            request.DestinationContext = 1;

            var session = this.VerifySession(sessionID);

            if (null != session)
            {
                request.Credential = new ButtonConfigurationRequestUserCredential()
                {
                    User = session.UserID
                };
            }

            using (var culture = this.PushCulture())
            {

                IDestinationService destinationService = this.GetDestinationService(request.Button);
                // The destination service chosen for the button answers, and the reply is
                // converted to the thin-client form before its fields are localized.
                var response = ThinclientScanSettingHelper.Instance.Convert(destinationService.GetButtonConfiguration(request));

                //convert incoming date values to invariant format before incoming 
                //convert state country token
                response.Fields = NumberHelper.FromInvariant(culture.SupportedCulture, response.Fields);

                // convert the outbound Date fields, this allows the client to submit dates to the destination M D Y 
                response.Fields = DateHelper.ToUserFormat(this.ReadDateFormat(sessionID), response.Fields);
                // Activities permissions for the pressed button are attached last.
                response.ActivitiesPermission = ThinClientActivitiesPermissionsHelper.Instance.GetActivitiesPermission(request.Button);

                return response;
            }
        }

        public ButtonConfigResponse GetButtonConfigurationValueChange(string sessionID, ButtonOnValueChangeRequest request)
        {
            // Same round trip as GetButtonConfiguration for a changed field value. Inbound dates
            // go to standard form, and outbound numbers and dates go back to the user's form.
            // Inbound numbers are not converted here, unlike in ValidateBeforeSubmit.
            request.SessionID = GetDestinationSessionID(sessionID);

            var session = this.VerifySession(sessionID);
            if (null != session)
            {
                request.UserID = session.UserID;
            }

            request.Locale = this.getBrowserCulture().CultureInfo.Name;

            using (var culture = this.PushCulture())
            {
                // One date format read serves both directions.
                var dateFormat = this.ReadDateFormat(sessionID);
                request.Fields = DateHelper.ToStandardFormat(dateFormat, request.Fields); // server developers dont want to see local date format 
                IDestinationService destinationService = this.GetDestinationService(request.Button);
                var result = ThinclientScanSettingHelper.Instance.Convert(destinationService.GetButtonConfigurationOnValueChange(request));

                //convert incoming date values to invariant format before incoming 
                //convert state country token
                result.Fields = NumberHelper.FromInvariant(culture.SupportedCulture, result.Fields);

                // convert the outbound Date fields, this allows the client to submit dates to the destination M D Y 
                result.Fields = DateHelper.ToUserFormat(dateFormat, result.Fields);

                return result;
            }
        }

        public ButtonConfigResponse ValidateBeforeSubmit(string sessionID, ButtonOnValueChangeRequest request)
        {
            request.SessionID = GetDestinationSessionID(sessionID);
            
            var session = this.VerifySession(sessionID);
            if (null != session)
            {
                request.UserID = session.UserID;
            }

            request.Locale = this.getBrowserCulture().CultureInfo.Name;

            using (var culture = this.PushCulture())
            {
                var dateFormat = this.ReadDateFormat(sessionID);
                request.Fields = DateHelper.ToStandardFormat(dateFormat, request.Fields); // server developers dont want to see local date format 
                // Inbound fields become standard dates and invariant numbers before the offline
                // check and the destination call.
                request.Fields = NumberHelper.ToInvariant(culture.SupportedCulture, request.Fields);

                // A local client that cannot submit while disconnected gets ErrorCode -1 without
                // the destination being called.
                if (!LocalClientManager.CanSubmitInOfflineMode(request))
                {
                    return new ButtonConfigResponse
                    {
                        ErrorMessage = ThinClientResources.Error_Submitting_While_Disconnected,
                        ErrorCode = -1
                    };
                }

                IDestinationService destinationService = this.GetDestinationService(request.Button);
                var result = ThinclientScanSettingHelper.Instance.Convert(destinationService.ValidateBeforeSubmit(request));

                //convert incoming date values to invariant format before incoming 
                //convert state country token
                result.Fields = NumberHelper.FromInvariant(culture.SupportedCulture, result.Fields);
                // When exactly two fields arrive and the first is named "Internal:UserName", the
                // result is marked invalid whatever the destination replied.
                if (request.Fields.Count == 2 && request.Fields[0].Name == "Internal:UserName")
                    result.IsValid = false;

                // convert the outbound Date fields, this allows the client to submit dates to the destination M D Y 
                result.Fields = DateHelper.ToUserFormat(dateFormat, result.Fields);

                return result;
            }
        }

        private string GetDestinationSessionID(string sessionID)
        {
            // On a server, the caller's session ID is passed through. On a local client it is
            // replaced by the server session ID stored in the user's Options; if no user record
            // exists, the local ID is kept.
            string destinationSessionID = sessionID;

            //right now destination gets invoked with server sessionID
            if (DordalixEnvironment.IsLocalClient)
            {
                UserInfo userInfo = GetUserInfo(DordalixSession.CurrentSession.CurrentUserID, DordalixSession.CurrentSession.CurrentUserIdentity);
                if (userInfo != null)
                {
                    UserInfoXml optionsInfo = UserInfoXml.FromXml(userInfo.Options);
                    destinationSessionID = optionsInfo.ServerSessionID;
                }
            }

            return destinationSessionID;
        }

        public LookupResponse LookupDestination(string sessionID, LookupRequest request)
        {
            if (!DordalixEnvironment.IsLocalClient)
            {
                DestinationService service = new DestinationService();

                // The server path converts the index fields and asks DestinationService for search
                // results. A percent-encoded semicolon (%3B) in the field name is turned back into
                // ";".
                var destinationFields = AdminDestinationFieldHelper.Instance.Convert(request.IndexFields);

                LookupResponse response = new LookupResponse()
                {
                    LookupResults = service.GetSearchList(destinationFields, request.CurrentFieldName.Replace("%3B", ";"), request.LookupType,
                        request.SearchValue, request.Button, sessionID, null, request.UserID)
                };

                return response;
            }
            else
            {
                // The local client path sets the request's user from the verified session before
                // forwarding. On the server path, request.UserID is used as sent.
                UserSession session = this.VerifySession(sessionID);
                request.UserID = session.UserID;
                return LocalClientManager.LookupDestination(sessionID, request);
            }
        }

        public Stream GetCoversheet(string sessionID, string coversheetID)
        {
            // Streams the stored coversheet by its ID. The session ID is not used.
            return CoversheetCreator.ReadCoversheetBlob(coversheetID);
        }

        public ContentTransaction GetNewTransaction(string sessionID, ClientButton button)
        {
            // Creates an empty transaction in Scanning state, owned by the current user, with one
            // empty document (page collection). Both are returned as a ContentTransaction.
            List<string> users = new List<string>();
            users.Add(DordalixSession.CurrentSession.CurrentUserIdentity);

            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            var transaction = transactionDAO.CreateNewModelObject();
            transaction.UniqueID = Guid.NewGuid().ToString();
            transaction.State = StatusType.Scanning;
            // DestinationID is set from the button in both contexts. A shortcut button also
            // records its shortcut ID.
            transaction.DestinationID = DestinationServiceHelper.GetDestination(button).GlobalID;
            transaction.AssociatedUsers = users;
            if (button.ButtonContext == DestinationContexts.Shortcut)
            {
                transaction.ShortcutID = DestinationServiceHelper.GetShortcutID(button);
            }

            if (string.IsNullOrEmpty(transaction.Name))
            {
                // Path.GetFileName of a bare name returns it unchanged, so the name is
                // "scanFile.tif".
                transaction.Name = Path.GetFileName("scanFile.tif"); //using a temp name until document is scanned
            }

            // The object returned by Insert replaces the local one and supplies Created for the
            // response.
            transaction = transactionDAO.Insert(transaction);

            // Document collection
            var pageCollectionDAO = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
            var pageCollection = pageCollectionDAO.CreateNewModelObject();
            pageCollection.GlobalID = Guid.NewGuid();
            // The document takes the transaction's name and links back to the inserted
            // transaction.
            pageCollection.Name = transaction.Name;
            pageCollection.Transaction = transaction;

            pageCollection = pageCollectionDAO.Insert(pageCollection);

            var response = new ContentTransaction()
            {
                ID = transaction.UniqueID,
                Documents = new List<ContentDocument>(),
                DateCreated = transaction.Created
            };

            // add a document to the transaction
            var contentDocument = new ContentDocument()
            {
                ID = pageCollection.GlobalID.ToString(),
                Name = pageCollection.Name,
                Pages = new List<ContentPage>()
            };
            response.Documents.Add(contentDocument);

            return response;
        }

        public Stream GetCustomizationIcon(string sessionID, string iconFile, string isShortcut)
        {
            Customization customization = new Customization();
            // isShortcut is parsed as a ButtonType name or number, and Enum.Parse throws for any
            // other text. The remaining fixed arguments are passed unchanged to Customization.
            return customization.GetCustomizationIcon(sessionID, "service-thin-client", (ButtonType)System.Enum.Parse(typeof(ButtonType), isShortcut), iconFile, true, null, string.Empty, -1, -1, -1);
        }

        #endregion

        #region Integrated Windows Authentication

        protected override Stream GetMainPage()
        {
            // The main page after Windows sign-in is the thin-client home page.
            return this.GetStaticContentInternal(WebFolder, RootHtml);
        }

        protected override string GetFormLoginPagePath()
        {
            // Form login page used when Windows sign-in does not apply.
            return LoginHtml;
        }

        protected override void VerifyIwaHost(Stream retStream)
        {
            // Runs under the static lock, so only one request at a time negotiates or signs in
            // through Windows authentication.
            lock (staticLock)
            {
                HttpContext context = System.Web.HttpContext.Current;

                // WEB-42413 If we are authenticated use that, otherwise do negotiation.
                if (context.Request.IsAuthenticated)
                {
                    // When the host has already authenticated the request, the user goes straight
                    // to AuthorizeIWA, which also sets the redirect.
                    AuthorizeIWA(context.User, context);
                }
                else
                {
                    // Otherwise Negotiate handles the Windows challenge on the raw HttpContext,
                    // and the login page is written into retStream. Output is buffered before
                    // negotiation starts.
                    IntegratedWindowsAuthenticationListener listener = new IntegratedWindowsAuthenticationListener(
                        System.IO.Path.Combine(WebFolder, LoginHtml), "../login.html", false);
                    context.Response.BufferOutput = true;
                    listener.Negotiate(context);

                    this.SetContentType("text/html");
                    this.GenerateLoginPage(retStream, WebFolder, LoginHtml);
                }
            }
        }

        private static bool AuthorizeIWA(System.Security.Principal.IPrincipal principal, HttpContext context)
        {
            using (var manager = TransactionContextFactory.CreateTransactionContext())
            {
                // Rebuilds the request URL without its query string by resolving each path segment
                // onto scheme, host and port. For a request to /ThinClient/home.html, the segments
                // "/", "ThinClient/" and "home.html" give .../ThinClient/home.html. Resolving
                // "login.html" against that later gives .../ThinClient/login.html.
                var requestUri = context.Request.Url;
                var uriBuilder = new UriBuilder(requestUri.Scheme, requestUri.Host, requestUri.Port);
                var webUri = uriBuilder.Uri;

                var segments = requestUri.Segments;
                for (int i = 0; i < segments.Length; i++)
                {
                    webUri = new Uri(webUri, segments[i]);
                }

                var windowsIdentity = principal.Identity as System.Security.Principal.WindowsIdentity;
                // Anonymous, guest and system identities are refused just as unauthenticated ones
                // are.
                bool loginSucceeded = windowsIdentity.IsAuthenticated && !windowsIdentity.IsAnonymous && !windowsIdentity.IsGuest && !windowsIdentity.IsSystem;

                if (loginSucceeded)
                {
                    AuthenticateResponse callResult = null;
                    string sessionId;

                    if ( !DordalixEnvironment.IsLocalClient)
                    {
                        // check license
                        ThinClientLicenseValidator licenseValidator = new ThinClientLicenseValidator();
                        try
                        {
                            // On a license failure the client gets a 302 to the login page, with
                            // the license message URL-path-encoded in the error query parameter.
                            // The method returns before Commit.
                            licenseValidator.ValidateLicenses(new ThinClientInfo(false));
                        }
                        catch
                        {
                            webUri = new Uri(webUri, LoginHtml);
                            WebOperationContext.Current.OutgoingResponse.Location = webUri.AbsoluteUri + "?error=" + 
                                HttpUtility.UrlPathEncode( ThinClientResources.InsufficientLicenses);
                            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Found;

                            return false;
                        }

                        // Server sign-in uses the Windows account name with no password. The
                        // session cookie is set through HttpContext with the same path and
                        // HttpOnly settings as CookieFormat.
                        callResult = AuthenticateInternalStatic(principal.Identity.Name, null, DordalixSession.ModuleName.ThinClient, true, out sessionId, true);
                        if (!string.IsNullOrEmpty(sessionId))
                        {
                            HttpCookie cookie = new HttpCookie(CookieDordalixAuth, sessionId);
                            cookie.Path = "/";
                            cookie.HttpOnly = true;
                            context.Response.Cookies.Add(cookie);

                            // audit successful logon
                            RPReporting.Reporting.CreateOperationAudit().Logon(DordalixSession.CurrentSession.CurrentUserID, DordalixSession.CurrentSession.CurrentUserName, true);
                        }
                        else
                        {
                            // user migh not be synced in the server
                            loginSucceeded = false;
                            var remoteIP = GetRemoteIPAddressStatic();

                            // audit failed logon
                            OperationAuditBase opAudit = RPReporting.Reporting.CreateOperationAudit(DordalixSession.ModuleName.ThinClient, GetHostNameStatic(remoteIP, remoteIP), string.Empty, string.Empty);
                            opAudit.Logon(principal.Identity.Name, string.Empty, false);

                            // response error
                            callResult.ErrorCode = -1;
                            callResult.ErrorMessage = ThinClientResources.InvalidUserIdPassword;
                        }
                    }
                    else
                    {
                        AuthenticateRequest authRequest = new AuthenticateRequest()
                        {
                            UserID = windowsIdentity.Name,
                            Password = null
                        };
                        // A local client authenticates the Windows name through LocalClientManager
                        // with the current HttpContext. An empty SessionID means the user is
                        // unknown locally.
                        callResult = AuthenticateLocalClientStatic(authRequest, context);
                        sessionId = callResult.SessionID;
                        if ( string.IsNullOrEmpty( sessionId))
                        {
                            // user is not synced in the local client
                            loginSucceeded = false;

                            var remoteIP = GetRemoteIPAddressStatic();

                            // audit failed logon
                            OperationAuditBase opAudit = RPReporting.Reporting.CreateOperationAudit(DordalixSession.ModuleName.ThinClient, GetHostNameStatic(remoteIP, remoteIP), string.Empty, string.Empty);
                            opAudit.Logon(principal.Identity.Name, string.Empty, false);

                            // response error
                            callResult.ErrorCode = -1;
                            callResult.ErrorMessage = ThinClientResources.InvalidUserIdPassword;
                        }
                    }
                }

                // redirect to login page to start again
                if (!loginSucceeded)
                {
                    // Any failure sends the user to login.html in the same folder.
                    webUri = new Uri(webUri, LoginHtml);
                }

                // Every outcome that reaches this point answers with 302 Found to the rebuilt URL.
                WebOperationContext.Current.OutgoingResponse.Location = webUri.AbsoluteUri;
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Found;

                // The commit happens after the redirect headers have been set.
                manager.Commit();

                return loginSucceeded;
            }
        }

        #endregion

        public string GetCurrentVersion(string sessionID)
        {
            // Reports the installed version from DordalixUpdateService. The session ID is not
            // used.
            return DordalixUpdateService.GetARPVersion();
        }

        public Stream GetSystemDiagnostic()
        {
            // Writes the diagnostic HTML into a memory stream. The session may be null when no
            // auth cookie matches, and it is passed on as is.
            MemoryStream stream = new MemoryStream();
            UserSession session = this.VerifyCookieSession(CookieDordalixAuth); 
            DiagnosticUtil.GenerateDiagnosticPage(stream, session);

            SetContentType("text/html");
            return stream;
        }

        /// <summary>
        /// Return TRUE if DORDALIX service is running on local client
        /// else FALSE
        /// </summary>
        public bool IsLocalClient()
        {
            // Lets the page choose local-client behavior, such as sync and offline checks.
            return DordalixEnvironment.IsLocalClient;
        }

        public LastSyncTimeResponse GetLastSyncTime(string sessionID)
        {
            // The text stays empty on a server or when no sync time is stored.
            LastSyncTimeResponse response = new LastSyncTimeResponse()
            {
                LastSyncTimeText = ""
            };
            if (DordalixEnvironment.IsLocalClient)
            {
                var userSession = VerifySession(sessionID);
                IUserInfoDAO userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                // Looks up by user ID only, without the fallback to identity that GetUserInfo has.
                UserInfo userInfo = userInfoDAO.GetByUserID(userSession.UserID);

                UserInfoXml optionsInfo = UserInfoXml.FromXml(userInfo.Options);
                if (optionsInfo.LastSyncTime != null)
                {
                    string headerValue = WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.AcceptLanguage];
                    HttpAcceptLanguageParser parser = new HttpAcceptLanguageParser();
                    System.Collections.Generic.IList<HttpAcceptLanguage> languages = parser.ParseAcceptLanguages(headerValue);
                    // The stored time is converted to the server's local time and formatted with
                    // the first browser culture's long date and long time patterns, e.g. "dddd,
                    // MMMM d, yyyy h:mm:ss tt" for en-US.
                    DateTime lastSync = optionsInfo.LastSyncTime.Value.ToLocalTime();
                    System.Globalization.CultureInfo culture = languages[0].CultureInfo;
                    string lastSyncTimeText = lastSync.ToString(culture.DateTimeFormat.LongDatePattern + " " + culture.DateTimeFormat.LongTimePattern, culture);
                    response.LastSyncTimeText = lastSyncTimeText;
                }
            }

            return response;
        }


        /// <summary>
        /// Indicates whether the thinclient is connected to server
        /// </summary>
        public bool IsServerConnected()
        {
            return LocalClientManager.Instance.IsServerConnected();
        }

        public bool IsLocalClientInstallEnabled()
        {
            // Always true.
            return true; 
        }

        public bool IsLocalClientDatabaseInitialized()
        {
            // True on a server. On a local client, true only once SecureDataHelper.ReadKey2
            // returns a key.
            return !DordalixEnvironment.IsLocalClient || SecureDataHelper.ReadKey2() != null;
        }

        public VerifyConnectionResponse VerifyConnection(ThinclientButton button)
        {
            // Delegated to LocalClientManager for the given button.
            return LocalClientManager.Instance.VerifyConnection(button);
        }

        public WebScanGetLicenseResponse GetLicense(string sessionID, string cmd)
        {
            // The key stays empty unless the session verifies and cmd equals "getLicense" exactly.
            // ErrorCode is 0 in every case.
            WebScanGetLicenseResponse response = new WebScanGetLicenseResponse();
            response.key = string.Empty;

            UserSession userSession = this.VerifySession(sessionID);
            if ((null != userSession) && (string.Equals(WebScanGetLicenseCommand, cmd)))
            {
                response.key = GetWebScanLicenseKey();
            }

            response.ErrorCode = 0;
            return response;
        }

        private string GetWebScanLicenseKey()
        {
            bool hasUplinkProduct = true;
            bool hasScanPlugIn = true;

            // calculate web host uri
            string hostHeader = WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.Host];
            if (string.IsNullOrEmpty(hostHeader))
            {
                string remoteIP = this.GetRemoteIPAddress();
                hostHeader = this.GetHostName(remoteIP, remoteIP);
            }

            // clean up the hostname
            if (!string.IsNullOrEmpty(hostHeader) && hostHeader.Contains(":"))
            {
                // Any port is cut off, e.g. "scanhost:8080" becomes "scanhost".
                hostHeader = hostHeader.Substring(0, hostHeader.IndexOf(':'));
            }

            // The plain text joins with "&" the host, the UTC time in sortable "s" form, and the
            // two flags as "True". The "s" form is 19 characters long, so the field width of 10
            // adds no padding.
            string licenseKeyPlain = String.Format("{0}&{1,10:s}&{2}&{3}", hostHeader, System.DateTime.Now.ToUniversalTime(),
                hasUplinkProduct, hasScanPlugIn);

            string licenseKey = "";
            // Each character code is XORed with 18 to give the returned key.
            foreach (char ch in licenseKeyPlain)
                licenseKey += (char)(ch ^ 18);
            return licenseKey;  
        }

        public bool AreServerResourcesAvailable()
        {
            // A local client asks LocalClientManager. Otherwise the local system resource check
            // must report Success.
            if (DordalixEnvironment.IsLocalClient)
            {
                return LocalClientManager.Instance.AreServerResourcesAvailable();
            }

            // else environment is in client or standalone
            var systemResourcesChecker = DordalixSystemResourceChecker.CheckSystemResources();
            return systemResourcesChecker.Code == SystemResourcesCheckCode.Success;
        }

        private DordalixThreadCultureSwitch PushCulture()
        {
            // Passes every Accept-Language entry to the culture switch. Callers wrap the result in
            // using, so the switch ends with their block.
            IEnumerable<HttpAcceptLanguage> acceptLanguages = GetBrowserAcceptLanguages();
            return DordalixThreadCultureSwitch.PushCulture(acceptLanguages, false);
        }

        public GenericResponse KeepSessionAlive(string sessionID)
        {
            // only for the purpose of keeping session alive
            // return genericresponse and do nothing
            return new GenericResponse();
        }

        public GenericResponse CheckSessionStatus(string sessionID)
        {
            GenericResponse response = new GenericResponse();
            // Verify also sets the SSOAuthentication instance field through ref, recording whether
            // the session was signed in by Windows single sign-on; the field is read below.
            UserSession session = UserSessionHelper.Verify(sessionID, 
                ref this.SSOAuthentication);

            if (null == session)
            {
                response.ErrorCode = 3; // 3 for logout
                // The SSO timeout page is chosen only when Windows authentication is enabled in
                // system settings and the session was an SSO one. Every other dead session is sent
                // to login.html, and a live session keeps the default response.
                if (SettingsManager.Instance.DordalixSystem.IsIntegratedWindowsAuthenticationEnabled && SSOAuthentication)
                {
                    response.RedirectURL = SSOSessionTimeoutHtml;
                }
                else
                {
                    response.RedirectURL = LoginHtml;
                }
            }

            return response;
        }

        private EndTransactionResponse ValidatePagesOnSubmit(IList<Page> pages, ClientButton button)
        {
            // Checks whether the button's destination type accepts eDoc pages. If it does not, the
            // first eDoc page found raises an error naming the button. Any exception in the block,
            // including one from a missing destination or shortcut, becomes ErrorCode 1 with its
            // message.
            using (var culture = this.PushCulture())
            {
                EndTransactionResponse validationResponse = new EndTransactionResponse();

                try
                {
                    //****** Do not process JH if not supported
                    var destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                    var shortcutDAO = DAOClassFactory.DefaultClassFactory.GetShortcutDAO();
                    Destination destination = null;
                    Shortcut shortcut = null;

                    if (button.ButtonContext == DestinationContexts.Destination)
                    {
                        destination = destinationDAO.Get(button.ButtonID);
                    }
                    else if (button.ButtonContext == DestinationContexts.Shortcut)
                    {
                        shortcut = shortcutDAO.Get(button.ButtonID);
                        // For a shortcut button, the shortcut's destination is the one checked.
                        destination = shortcut.Destination;
                    }

                    var destinationCoordinator = new DestinationCoordinator();
                    // The destination type is found by its UniqueTypeName among the coordinator's
                    // available destinations.
                    if (!destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].SupportEDoc)
                    {
                        foreach (var page in pages)
                        {
                            if (PageCreator.IsPageEDoc(page))
                            {
                                throw new Exception(string.Format(ThinClientResources.EDoc_Submit_NotSupported, button.Name));
                            }
                        }
                    }

                }
                catch (Exception error)
                {
                    validationResponse.ErrorCode = 1;
                    validationResponse.ErrorMessage = error.Message;
                }
                return validationResponse;
            }
        }

        private EndTransactionResponse ValidateLoosePagesOnSubmit(JobSubmitRequest request, string documentNote)
        {
            using (var culture = this.PushCulture())
            {
                // Only notes longer than 80 characters are checked. A non-empty form type from
                // FormTypeValidation gives ErrorCode 1 with that type in the message, and an
                // exception also gives ErrorCode 1.
                EndTransactionResponse validationResponse = new EndTransactionResponse();

                try
                {
                    if (documentNote != null && documentNote.Length > 80)
                    {
                        string formType = FormTypeValidation.GetLoosePagesFormTypeOnSubmit(request);
                        if (!string.IsNullOrEmpty(formType))
                        {
                            validationResponse.ErrorCode = 1;
                            validationResponse.ErrorMessage = string.Format(ThinClientResources.ErrorMsgValidateLoosePages, formType);
                        }
                    }
                }
                catch (Exception error)
                {
                    validationResponse.ErrorCode = 1;
                    validationResponse.ErrorMessage = error.Message;
                }
                return validationResponse;
            }
        }

        public PreferenceScanSettingsResponse ReadScanSettingsPreference(string sessionID, string buttonID)
        {
            using (var culture = this.PushCulture())
            {
                // Returns the stored preference for this button. The response holds no settings
                // when the user record, the preference XML or the button's key is missing.
                var response = new PreferenceScanSettingsResponse();
                var session = this.VerifySession(sessionID);
                var userInfo = GetUserInfo(session.UserID, session.Identity);

                if (null != userInfo)
                {
                    var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
                    if (null != userInfoXml && !string.IsNullOrEmpty(userInfoXml.ScanSettingsPreference))
                    {
                        var scanSettings = PreferenceScanSettings.FromXml(userInfoXml.ScanSettingsPreference);
                        if (null != scanSettings && scanSettings.Preferences.ContainsKey(buttonID))
                        {
                            response.ClientScanSettings = scanSettings.Preferences[buttonID];
                        }
                    }
                }

                return response;
            }
        }

        public GenericResponse UpdateScanSettingsPreference(string sessionID, string buttonID, PreferenceScanSettingsRequest request)
        {
            using (var culture = this.PushCulture())
            {
                var response = new GenericResponse();
                var session = this.VerifySession(sessionID);
                var userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                var userInfo = GetUserInfo(session.UserID, session.Identity);

                // With no user record, a new one is inserted holding only the user name and this
                // single preference. Otherwise the button's entry is added or replaced in the
                // stored preferences and the record is updated, leaving other buttons' entries as
                // they are.
                if (null == userInfo)
                {
                    userInfo = userInfoDAO.CreateNewModelObject();
                    userInfo.UserID = session.UserID;
                    userInfo.UserIdentity = session.Identity;

                    PreferenceScanSettings scanSettings = new PreferenceScanSettings();
                    scanSettings.Preferences = new Dictionary<string, PreferenceScanSetting>();
                    scanSettings.Preferences[buttonID] = request.ClientScanSettings;

                    UserInfoXml userInfoXml = new UserInfoXml()
                    {
                        UserName = session.Name,
                        ScanSettingsPreference = scanSettings.ToXml()
                    };
                    userInfo.Options = userInfoXml.ToXml();
                    userInfoDAO.Insert(userInfo);
                }
                else
                {
                    var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
                    PreferenceScanSettings scanSettings;
                    if (null != userInfoXml && !string.IsNullOrEmpty(userInfoXml.ScanSettingsPreference))
                    {
                        scanSettings = PreferenceScanSettings.FromXml(userInfoXml.ScanSettingsPreference);
                        scanSettings.Preferences[buttonID] = request.ClientScanSettings;
                    }
                    else
                    {
                        scanSettings = new PreferenceScanSettings();
                        scanSettings.Preferences = new Dictionary<string, PreferenceScanSetting>();
                        scanSettings.Preferences[buttonID] = request.ClientScanSettings;
                    }
                    userInfoXml.ScanSettingsPreference = scanSettings.ToXml();
                    userInfo.Options = userInfoXml.ToXml();
                    userInfoDAO.Update(userInfo);
                }

                response.ErrorCode = 0;
                return response;
            }
        }

        public GenericResponse UpdateGridDisplaySettings(string sessionID, string gridType, GridDisplaySettingsRequest request)
        {
            using (var culture = this.PushCulture())
            {
                var response = new GenericResponse();
                var session = this.VerifySession(sessionID);
                var userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                var userInfo = GetUserInfo(session.UserID, session.Identity);

                // Same create-or-merge pattern as UpdateScanSettingsPreference, keyed by grid type
                // instead of button ID.
                if (null == userInfo)
                {
                    userInfo = userInfoDAO.CreateNewModelObject();
                    userInfo.UserID = session.UserID;
                    userInfo.UserIdentity = session.Identity;

                    GridDisplaySettings settings = new GridDisplaySettings();
                    settings.GridSettings = new Dictionary<string, GridSetting>();
                    settings.GridSettings[gridType] = request.GridDisplaySettings;

                    UserInfoXml userInfoXml = new UserInfoXml()
                    {
                        UserName = session.Name,
                        GridDisplaySettings = settings.ToXml()
                    };
                    userInfo.Options = userInfoXml.ToXml();
                    userInfoDAO.Insert(userInfo);
                }
                else
                {
                    var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
                    GridDisplaySettings displaySettings;
                    if (null != userInfoXml && !string.IsNullOrEmpty(userInfoXml.GridDisplaySettings))
                    {
                        displaySettings = GridDisplaySettings.FromXml(userInfoXml.GridDisplaySettings);
                        displaySettings.GridSettings[gridType] = request.GridDisplaySettings;
                    }
                    else
                    {
                        displaySettings = new GridDisplaySettings();
                        displaySettings.GridSettings = new Dictionary<string, GridSetting>();
                        displaySettings.GridSettings[gridType] = request.GridDisplaySettings;
                    }
                    userInfoXml.GridDisplaySettings = displaySettings.ToXml();
                    userInfo.Options = userInfoXml.ToXml();
                    userInfoDAO.Update(userInfo);
                }

                response.ErrorCode = 0;
                return response;
            }
        }

        public GridDisplaySettingsResponse ReadGridDisplaySettings(string sessionID, string gridType)
        {
            using (var culture = this.PushCulture())
            {
                // Returns the settings stored for the grid type, or none when nothing is stored
                // for it.
                var response = new GridDisplaySettingsResponse();
                var session = this.VerifySession(sessionID);
                var userInfo = GetUserInfo(session.UserID, session.Identity);

                if (null != userInfo)
                {
                    var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
                    if (null != userInfoXml && !string.IsNullOrEmpty(userInfoXml.GridDisplaySettings))
                    {
                        var displaySettings = GridDisplaySettings.FromXml(userInfoXml.GridDisplaySettings);
                        if (displaySettings.GridSettings.ContainsKey(gridType))
                        {
                            response.GridDisplaySettings = displaySettings.GridSettings[gridType];
                        }
                    }
                }

                return response;
            }
        }

        public DisplaySettingsResponse ReadDisplaySettings(string sessionID)
        {
            using (var culture = this.PushCulture())
            {
                var response = new DisplaySettingsResponse();
                var session = this.VerifySession(sessionID);
                var userInfo = GetUserInfo(session.UserID, session.Identity);

                if (null != userInfo)
                {
                    var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
                    if (null != userInfoXml && !string.IsNullOrEmpty(userInfoXml.DisplaySettings))
                    {
                        response.DisplaySettings = DisplaySettings.FromXml(userInfoXml.DisplaySettings);
                        // DateFormatValue is derived on every read from the stored display choice,
                        // under the browser culture.
                        response.DisplaySettings.DateFormatValue = GetSpecificDateFormatValue(culture, response.DisplaySettings.DateFormatDisplay);
                    }
                }

                return response;
            }
        }

        private string ReadDateFormat(string sessionID)
        {
            // Every date conversion in this service gets its format here. It falls back to
            // "yyyy-mm-dd" when nothing is stored, and each call reads the user record again.
            var response = this.ReadDisplaySettings(sessionID);
            if (response.DisplaySettings != null && !String.IsNullOrEmpty(response.DisplaySettings.DateFormatValue))
                return response.DisplaySettings.DateFormatValue;
            else
                return STANDARD_DATE_FORMAT;
        }
        
        private string GetSpecificDateFormatValue(DordalixThreadCultureSwitch culture, string dateFormatDisplay)
        {
            // An empty choice gives "yyyy-mm-dd". "defaultforlanguage" gives the culture's short
            // date pattern in lower case, e.g. "M/d/yyyy" for en-US becomes "m/d/yyyy". Any other
            // value is returned as stored.
            if (string.IsNullOrEmpty(dateFormatDisplay))
            {
                return STANDARD_DATE_FORMAT;
            }

            if (IsUseDefaultFormatForlanguage(dateFormatDisplay))
            {
                return culture.SupportedCulture.DateTimeFormat.ShortDatePattern.ToLower();
            }

            return dateFormatDisplay;
        }

        private bool IsUseDefaultFormatForlanguage(string customerDateFormat)
        {
            // Exact, case-sensitive comparison.
            return customerDateFormat.Equals(DATE_FORMAT_DEFAULT_LANGUAGE);
        }

        public GenericResponse UpdateDisplaySettings(string sessionID, DisplaySettingsRequest request)
        {
            using (var culture = this.PushCulture())
            {
                var response = new GenericResponse();
                var session = this.VerifySession(sessionID);
                var userInfoDAO = DAOClassFactory.DefaultClassFactory.GetUserInfoDAO();
                var userInfo = GetUserInfo(session.UserID, session.Identity);

                // Display settings are replaced as a whole, not merged. A missing user record is
                // created holding the user name and these settings.
                if (null == userInfo)
                {
                    userInfo = userInfoDAO.CreateNewModelObject();
                    userInfo.UserID = session.UserID;
                    userInfo.UserIdentity = session.Identity;

                    UserInfoXml userInfoXml = new UserInfoXml()
                    {
                        UserName = session.Name,
                        DisplaySettings = request.DisplaySettings.ToXml()
                    };
                    userInfo.Options = userInfoXml.ToXml();
                    userInfoDAO.Insert(userInfo);
                }
                else
                {
                    var userInfoXml = UserInfoXml.FromXml(userInfo.Options);
                    userInfoXml.DisplaySettings = request.DisplaySettings.ToXml();
                    userInfo.Options = userInfoXml.ToXml();
                    userInfoDAO.Update(userInfo);
                }

                response.ErrorCode = 0;
                return response;
            }
        }

        public ProxyServerSettingResponse ReadProxyServerSettings(string sessionID)
        {
            using (var culture = this.PushCulture())
            {
                // Values come straight from system settings, and the session is not checked.
                var response = new ProxyServerSettingResponse()
                {
                    ProxyServer = SettingsManager.Instance.DordalixSystem.ProxyServer,
                    ProxyServerPort = SettingsManager.Instance.DordalixSystem.ProxyServerPort,
                    ProxyServerProtocol = SettingsManager.Instance.DordalixSystem.ProxyServerProtocol,
                    ProxyServerPath = SettingsManager.Instance.DordalixSystem.ProxyServerPath,
                    ErrorCode = 0
                };

                return response;
            }
        }

        public Stream DownloadWebCaptureServiceInstaller(string sessionID)
        {
            using (var culture = this.PushCulture())
            {
                string dordalixDirectory = DordalixPathUtil.GetInstallationDirectory();

                string strPath = string.Format("{0}\\{1}\\{2}",
                    dordalixDirectory, BIN_FOLDER, GALTARIX_WEB_CAPTURE_SERVICE_MSI);

                // Returns null when the installer file is not present under ThinClient\bin in the
                // installation directory.
                if (!File.Exists(strPath))
                {
                    return null;
                }

                // The file is opened read-only and handed to WCF as the response body.
                Stream retStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);

                WebOperationContext.Current.OutgoingResponse.ContentType = MimeType.Get("msi");
                // "attachment" makes the browser save the file under the MSI name instead of
                // displaying it.
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", "attachment; filename=" + GALTARIX_WEB_CAPTURE_SERVICE_MSI);
                // Adds a cookie fileDownload=true that expires two minutes from now, with the
                // expiry written in RFC 1123 form by the "R" format.
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Set-Cookie: fileDownload=true; path=/; expires=" + DateTime.UtcNow.AddMinutes(2).ToString("R") + ";");

                return retStream;
            }
        }
    }
}
