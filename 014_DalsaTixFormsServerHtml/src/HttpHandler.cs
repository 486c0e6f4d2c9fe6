/*
 * Serves every HTTP request routed to the forms web application. ProcessRequest tests the URL
 * against a fixed sequence of route checks and hands it to one branch, which builds or refreshes a
 * file on disk, calls a core service, or streams stored bytes. Form pages, form scripts, style
 * sheets, process documents, custom pages and images are cached as files under the output folders
 * and regenerated when they are missing or older than a configured age. SendResponse then answers
 * with Last-Modified handling and fills @NAME@ placeholders in HTML and script text. Upload
 * branches read parallel JSON arrays from the query string and reply with JSON, and errors are
 * logged and written to the response as encoded text.
 */
namespace DalsaTix.FormsServer.Html
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Script.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Http;
    using DalsaTix.Common.Localization;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.FormsServer;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Server;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.Integration.Common;
    using DalsaTix.Integration.Common.Utilities;
    using Galtarix.CEBPM.ThinClient.DocumentServices;

    /// <summary>
    /// This class caters to the processing of all http requests and responds accordingly.
    /// </summary>    
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Necessary until refactor")]
    public class HttpHandler : IHttpHandler
    {
        /// <summary>
        /// Gets a value indicating whether another request can use the MyHandler instance.
        /// </summary>
        /// <value><c>true</c> if this handler is reusable; otherwise, <c>false</c>.</value>
        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request
                // instead of pooling one instance across requests.
                return false;
            }
        }

        /// <summary>
        /// This is the default implementation of the ASP.NET interface method to handle requests.
        /// </summary>
        /// <param name="context">The HttpContext of the current request for which the handler is processing.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        public void ProcessRequest(HttpContext context)
        {
            ArgumentValidator.ValidateForNotNull("context", context);

            try
            {
                // Runs before any routing branch, so it takes effect for every kind of request
                // handled below, including the multitenant checks.
                Localizer.Localize();
                // In a multitenant deployment a tenant management URL must be configured; without
                // one the request ends with a plain-text message and no route is tried.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    if (string.IsNullOrEmpty(ApplicationSettings.TenantManagementUrl))
                    {
                        context.Response.Write("TenantManagement cannot be accessed from this site. Please contact your administrator for the correct site.");
                        return;
                    }

                    // Runs for every request before routing; only URLs outside tenant management
                    // trigger the tenant connection lookup.
                    VerifyTenantFromURL(context.Request.Url);
                }

                // Computed once here because the device is needed by the form and form script
                // branches and again by the device cookie written after routing.
                var formTargetDevice = HttpUtilities.GetTargetDevice(context);
                // The branches are tried in order and only the first match runs, so a forms URL
                // with a form target is never treated as an upload or web document, and the
                // physical-file test further down only applies when no generated-content route has
                // claimed the URL.
                if (HttpUtilities.DoesUrlTargetForms(context.Request.Url) && HttpUtilities.DoesUrlHaveFormTarget(context.Request.Url))
                {
                    this.ProcessFormRequest(context, formTargetDevice);
                }
                else if (HttpUtilities.DoesUrlTargetForms(context.Request.Url) && HttpUtilities.DoesUrlHaveUploadTarget(context.Request.Url))
                {
                    this.ProcessUploadRequest(context);
                }
                else if (HttpUtilities.DoesUrlTargetProcessDocuments(context.Request.Url))
                {
                    this.ProcessDocumentRequest(context);
                }
                else if (HttpUtilities.DoesUrlHaveFormJSTarget(context.Request.Url))
                {
                    this.ProcessFormJsRequest(context, formTargetDevice);
                }
                else if (HttpUtilities.DoesUrlHaveFormCssTarget(context.Request.Url))
                {
                    this.ProcessFormCssRequest(context);
                }
                else if (HttpUtilities.DoesUrlHasDeployedImages(context.Request.Url) || HttpUtilities.DoesUrlHaveImageExtensions(context.Request.Url))
                {
                    this.ProcessImageRequest(context);
                }
                else if (HttpUtilities.DoesUrlHaveTrimDocumentTarget(context.Request.Url))
                {
                    this.ProcessTrimDocumentRequest(context);
                }
                else if (HttpUtilities.DoesUrlTargetForms(context.Request.Url) && HttpUtilities.DoesUrlHaveWebDocumentTarget(context.Request.Url))
                {
                    this.ProcessWebDocRequest(context);
                }
                else if (File.Exists(context.Request.PhysicalPath))
                {
                    if (context.Request.PhysicalPath.EndsWith(".js", StringComparison.OrdinalIgnoreCase))
                    {
                        context.Response.ContentType = "text/javascript";
                        this.SetCacheControlSettings(context);
                    }

                    // Tenant management HTML pages are never cached by browsers, so changes to
                    // them show at once, while every other static file gets the seven-day public
                    // caching policy.
                    if (ApplicationSettings.IsMultitenantDeployment && IsTenantManagementURL(context.Request.Url) && context.Request.PhysicalPath.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
                    {
                        context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    }
                    else
                    {
                        this.SetCacheControlSettings(context);
                    }

                    this.SendResponse(context, context.Request.PhysicalPath, context.Response.ContentType);
                }
                else
                {
                    // Anything not matched above and not on disk is treated as a custom page
                    // stored as an asset, which answers 404 when neither the site nor the page
                    // exists.
                    this.ProcessCustomPageRequest(context);
                }

                // When the device was chosen explicitly through the query string it is remembered
                // in a cookie as the integer value of the enum, so later requests without the
                // parameter can use the same device.
                if (!string.IsNullOrEmpty(context.Request.QueryString["FormTargetDevice"]))
                {
                    WebRequestHelper.AddCookie("deviceConfigurationCookie", ((int)formTargetDevice).ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (ThreadAbortException)
            {
                // Response.End in ProcessTrimDocumentRequest ends the request by raising this
                // exception after the document has been flushed, so it is returned quietly here
                // instead of being logged and written as an error.
                return;
            }
            catch (Exception exception)
            {
                // Any other failure in any branch is logged and its message is HTML-encoded so
                // that it is shown as text rather than interpreted as markup in the page.
                ExceptionHandler.ProcessException(exception);
                context.Response.Write(HttpUtility.HtmlEncode(exception.Message));
            }
        }
        
        /// <summary>
        /// Processes the capture form.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <returns>custom JS form url</returns>
        public string ProcessCaptureForm(string formName, string siteName)
        {
            // Builds the same identity as ProcessFormRequest, but with the version fixed at 0 and
            // the browser target, and returns the form server's script name instead of serving an
            // HTML file.
            RuntimeFormIdentity formIdentity = new RuntimeFormIdentity();

            formIdentity.FormIdentity = new FormIdentity();
            formIdentity.SiteIdentity = new SiteIdentity();
            formIdentity.FormIdentity.Name = formName;
            formIdentity.SiteIdentity.Name = siteName;
            if (string.IsNullOrEmpty(formIdentity.SiteIdentity.Name))
            {
                // An empty site name falls back to the default workspace site, and the
                // IsDefaultSite flag tells the form server which case applies.
                formIdentity.SiteIdentity.Name = "TaldeRoWorkspace";
                formIdentity.IsDefaultSite = true;
            }
            else
            {
                formIdentity.IsDefaultSite = false;
            }

            formIdentity.FormIdentity.Version = 0.0;

            HtmlFormsServer formServer = new HtmlFormsServer();

            DeployOptions options = new DeployOptions();

            formServer.GetForm(formIdentity, FormTargetDevice.Browser, null, options);

            return formServer.FormJSName;
        }

        /// <summary>
        /// This method replaces the place holders with the actual data.
        /// </summary>
        /// <param name="context">The request context.</param>
        /// <param name="content">html content read from the file. This should contain the placeholders which will be replaced by actual values.</param>
        /// <returns>modified html content.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ok")]
        private string ReplaceGlobalVariablePlaceHolders(HttpContext context, string content)
        {
            // The @UICulture@ marker acts as the switch: only content carrying it receives the
            // full set of settings placeholders and a no-cache response, while other content only
            // gets @USEFEDERATEDSECURITY@ set to the text False.
            if (content.IndexOf("@UICulture@", StringComparison.Ordinal) > -1)
            {
                // en-US is used only when the browser sends no Accept-Language list; when it sends
                // one, the current thread culture name is used instead of the list itself.
                string userLanguage = "en-US";
                if (context.Request.UserLanguages != null)
                {
                    userLanguage = Thread.CurrentThread.CurrentCulture.Name;
                }

                content = content.Replace("@UICulture@", userLanguage);
                content = content.Replace("@WEBSITEBASENAME@", ApplicationSettings.WebsiteBaseName);
                content = content.Replace("@FORMSROOTFOLDER@", ApplicationSettings.FormsRootFolder);
                content = content.Replace("@FORMCACHESETTINGS@", this.CreateFormCacheSettingsString(context));
                content = content.Replace("@TIMEOUTSETTINGS@", this.CreateTimeoutSettingsString());
                // The debug flag is lower-cased so that it reads as a script boolean, true or
                // false, inside the page.
                content = content.Replace("@DEBUGMODE@", Convert.ToString(ApplicationSettings.DebugForms, CultureInfo.InvariantCulture).ToLowerInvariant());

                // The federated security flag and the localization file list are only filled in
                // when the common localization folder exists; without the folder those two markers
                // stay in the text.
                if (Directory.Exists(FileAccessor.GetWebFolder + "\\Forms\\Common\\Localization"))
                {
                    content = content.Replace("@USEFEDERATEDSECURITY@", GlobalSettings.ServerSettings.UseFederatedSecurity.ToString().ToLowerInvariant());

                    string[] fileNames = Directory.GetFiles(FileAccessor.GetWebFolder + "\\Forms\\Common\\Localization");
                    StringBuilder localizationFiles = new StringBuilder();
                    // Builds a comma-separated list of quoted file names without their folders;
                    // for example files a.js and B.js give 'a.js','b.js' once the whole list is
                    // lower-cased below.
                    foreach (string file in fileNames)
                    {
                        if (localizationFiles.Length > 0)
                        {
                            localizationFiles.Append(",");
                        }

                        localizationFiles.Append("'" + file.Substring(file.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase) + 1) + "'");
                    }

                    content = content.Replace("@GLOBALLOCALIZATIONFILES@", localizationFiles.ToString().ToLowerInvariant());
                }

                // The page now carries per-request culture and current server settings, so the
                // response must not be reused from a browser or proxy cache.
                context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            }
            else
            {//case to handle Login form
                content = content.Replace("@USEFEDERATEDSECURITY@", bool.FalseString);
            }

            // Content without @UICulture@ skips the block above, so this is where such content
            // gets its form cache settings; content that had the marker already has none left to
            // replace.
            content = content.Replace("@FORMCACHESETTINGS@", this.CreateFormCacheSettingsString(context));
            // Cordova markers are handled last and may throw for a user agent that yields no
            // platform.
            content = ReplaceMobileCapturePlaceHolders(context, content);
            return content;
        }

        private string ReplaceThemePlaceHolder(HttpContext context, string content)
        {
            // The core form service is only called when the page actually contains the theme
            // marker, so pages without it cost no service round trip.
            if (content.IndexOf("@THEMEOVERRIDE@", StringComparison.Ordinal) > -1)
            {
                string siteName = context.Request.QueryString["site"];
                SiteIdentity siteIdentity = new SiteIdentity
                {
                    Name = !string.IsNullOrEmpty(siteName) ? siteName : "TaldeRoWorkspace"
                };

                SiteSummary siteSummary = null;

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService svc = factory.CreateChannel();
                    siteSummary = svc.GetSiteSummary(DalsaTix.Core.Model.GlobalSettings.SystemSessionId, siteIdentity, FormTargetDevice.Browser);
                }

                // The stylesheet path is built from folders named after the site and the theme
                // with their last-modified stamps formatted yyyyMMddTHHmmss, e.g. site S and theme
                // T give Deployed/S_stamp/T_stamp.formcss, so a newer site or theme yields a new
                // path. The .formcss extension routes the browser's later request to
                // ProcessFormCssRequest, and the appended @PRODUCTVERSION@ marker is filled by
                // ReplaceProductVersionPlaceHolders, which SendResponse runs after this method.
                if (!string.IsNullOrEmpty(siteSummary.SiteIdentity.Name))
                {
                    string customCssFile = string.Empty;
                    string siteFolderName = siteSummary.SiteIdentity.Name + "_" + siteSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
                    string themeFolderName = siteSummary.ThemeSummary.Identity.Name + "_" + siteSummary.ThemeSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);

                    DeployerHelper deployerHelper = new DeployerHelper();
                    customCssFile = deployerHelper.GetFullFolderLocation("Deployed") + "/" + siteFolderName + "/" + themeFolderName + ".formcss" + "?productVersion=" + "@PRODUCTVERSION@";

                    content = content.Replace("@THEMEOVERRIDE@", customCssFile);
                }
            }

            return content;
        }

        private string ReplaceProductVersionPlaceHolders(string content, bool isTenantManagementUrl)
        {
            if (content.IndexOf("@PRODUCTVERSION@", StringComparison.Ordinal) > -1)
            {
                // Ordinary pages take the configured product version, so a new version changes
                // script and stylesheet URLs and makes browsers fetch fresh copies.
                if (!isTenantManagementUrl)
                {
                    content = content.Replace("@PRODUCTVERSION@", GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion);
                }
                else
                {
                    // Tenant management pages read the file product version of the loaded core
                    // services assembly; if that assembly is not loaded in this application domain
                    // the marker is left unchanged.
                    Assembly coreServiceAssembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(assembly => assembly.GetName().Name == "DalsaTix.Core.Services");
                    if (coreServiceAssembly != null)
                    {
                        FileVersionInfo coreServiceVersionInfo = FileVersionInfo.GetVersionInfo(coreServiceAssembly.Location);
                        content = content.Replace("@PRODUCTVERSION@", coreServiceVersionInfo.ProductVersion);
                    }
                }
            }

            return content;
        }

        /// <summary>
        /// This method replaces the place holders of cordova with the actual data.
        /// </summary>
        /// <param name="context">The request context.</param>
        /// <param name="content">html content read from the file. This should contain the placeholders which will be replaced by actual values.</param>
        /// <returns>modified html content.</returns>
        private string ReplaceMobileCapturePlaceHolders(HttpContext context, string content)
        {
            // Either Cordova marker triggers the replacement, and both markers are replaced
            // together.
            if (content.IndexOf("@CORDOVAVERSION@", StringComparison.Ordinal) > -1 ||
                content.IndexOf("@CORDOVAPLATFORM@", StringComparison.Ordinal) > -1)
            {
                var formTargetDevice = HttpUtilities.GetTargetDevice(context);
                string cordovaVersion = null;
                string platform = null;
                HttpCookie httpCookie = null;

                // For iOS and Android the version comes from the cordovaVersion query value, which
                // is also stored in a cookie; without the query value the cookie from an earlier
                // request is used, and when neither gives a value a fixed default applies.
                if (formTargetDevice == FormTargetDevice.iOS || formTargetDevice == FormTargetDevice.Android)
                {
                    cordovaVersion = HttpUtilities.ExtractQueryStringFromUrl(context.Request.Url, "cordovaVersion");
                    platform = HttpUtilities.ExtractPlatform(context.Request.UserAgent);

                    if (!string.IsNullOrWhiteSpace(cordovaVersion))
                    {
                        WebRequestHelper.AddCookie("CordovaCookie", cordovaVersion);
                    }
                    else
                    {
                        httpCookie = WebRequestHelper.GetCookie("CordovaCookie");
                    }

                    if (httpCookie != null)
                    {
                        cordovaVersion = httpCookie.Value;
                    }

                    if (string.IsNullOrWhiteSpace(cordovaVersion))
                    {
                        cordovaVersion = "5.4";
                    }
                }

                // The platform is only set in the iOS or Android branch, so for any other device,
                // or when the user agent yields no platform, the request fails with an
                // InvalidUserAgent user exception instead of leaving the markers in place.
                if (null == platform)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidUserAgent, null);
                }

                content = content.Replace("@CORDOVAVERSION@", cordovaVersion);
                content = content.Replace("@CORDOVAPLATFORM@", platform);
            }

            return content;
        }

        /// <summary>
        /// This method would process the upload request.
        /// </summary>
        /// <param name="context">the http context.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "required")]
        private void ProcessUploadRequest(HttpContext context)
        {
            // Every query parameter read here is a JSON array of strings and the arrays are
            // parallel: index i of storeinrepository, overwrite, target, folderid,
            // uploadconfirmed, allowed and restricted all describe the control at index i of name.
            // All of them must be present, since ToString is called on each value.
            JavaScriptSerializer deserializer = new JavaScriptSerializer();
            string storeInRepository = context.Request.QueryString["storeinrepository"].ToString();
            string[] storeInRepositoryArray = deserializer.Deserialize<string[]>(storeInRepository);
            // Overwrite values are lower-cased before parsing so that True and true give the same
            // flag in UploadFileToPhysicalLocation.
            string overwrite = context.Request.QueryString["overwrite"].ToString().ToLower(CultureInfo.InvariantCulture);
            string[] overwriteArray = deserializer.Deserialize<string[]>(overwrite);
            string target = context.Request.QueryString["target"].ToString();
            string[] destinationArray = deserializer.Deserialize<string[]>(target.ToString().Replace("\\", "\\\\"));
            string folderId = context.Request.QueryString["folderid"].ToString();
            string[] folderIdArray = deserializer.Deserialize<string[]>(folderId);
            string controlNames = context.Request.QueryString["name"].ToString();
            string[] controlNamesArray = deserializer.Deserialize<string[]>(controlNames);
            string uploadState = context.Request.QueryString["uploadconfirmed"].ToString();
            string[] uploadStateArray = deserializer.Deserialize<string[]>(uploadState);
            string allowTypes = context.Request.QueryString["allowed"].ToString();
            string[] allowedArray = deserializer.Deserialize<string[]>(allowTypes);
            string restrictedTypes = context.Request.QueryString["restricted"].ToString();
            string[] restrictedArray = deserializer.Deserialize<string[]>(restrictedTypes);

            string msg = string.Empty;

            // A control is processed only when its confirmation value is true or undefined. Posted
            // file keys have any [] suffix removed before comparing, so several files posted under
            // docs[] all match the control named docs and each one is handled.
            for (int i = 0; i < controlNamesArray.Length; i++)
            {
                if (uploadStateArray[i] == "true" || uploadStateArray[i] == "undefined")
                {
                    for (int j = 0; j < context.Request.Files.Count; j++)
                    {
                        var controlname = context.Request.Files.Keys[j].Replace("[]",string.Empty);
                        if (controlname == controlNamesArray[i])
                        {
                            HttpPostedFile fileupload = context.Request.Files[j];

                            // The allowed and restricted lists of the same control index decide
                            // the check; a file that fails it is skipped silently and adds nothing
                            // to the result.
                            bool validFileType = this.IsValidFileType(fileupload.FileName, allowedArray[i], restrictedArray[i]);

                            if (validFileType)
                            {
                                bool isMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;

                                // Files are written to a disk path only when storeinrepository[i]
                                // parses as false and the deployment is single-tenant; multitenant
                                // deployments always use the repository.
                                if (!bool.Parse(storeInRepositoryArray[i].ToString()) && !isMultitenantDeployment)
                                {
                                    msg = msg + this.UploadFileToPhysicalLocation(fileupload, controlNamesArray[i].ToString(), destinationArray[i].ToString(), overwriteArray[i].ToString());
                                }
                                else
                                {
                                    msg = msg + this.UploadFileToRepository(fileupload, controlNamesArray[i].ToString(), folderIdArray[i].ToString());
                                }
                            }
                        }
                    }
                }
            }

            // Each upload helper returns a JSON object followed by a comma, so only the last comma
            // is removed before wrapping; for example {a},{b}, becomes {a},{b}.
            msg = msg.Length > 0 ? msg.Substring(0, msg.Length - 1) : string.Empty;

            // The reply carries the success text even when no file matched, in which case result
            // is an empty array.
            context.Response.Write("{\"msg\":\"File Uploaded Successfully.\",\"success\":\"true\",\"result\":[" + msg + "] }");
        }

        /// <summary>
        /// The file's extension is upper-cased with its dot, e.g. .PDF for report.pdf, and searched
        /// for as a substring of each list string. An empty allowed list accepts any extension and
        /// an empty restricted list rejects none; a match in the restricted list rejects the file
        /// even when the allowed list also contains it.
        /// </summary>
        private bool IsValidFileType(string fileName, string allowedFileTypes, string restrictedFileTypes)
        {
            bool isValidFileType = true;

            // if allowed type is not empty, result file should be in the list.
            if (!string.IsNullOrEmpty(allowedFileTypes) &&
                !allowedFileTypes.Contains(Path.GetExtension(fileName).ToUpperInvariant()))
            {
                isValidFileType = false;
            }

            // if restricted type is not empty, result file should not be in the list.
            if (!string.IsNullOrEmpty(restrictedFileTypes) &&
                restrictedFileTypes.Contains(Path.GetExtension(fileName).ToUpperInvariant()))
            {
                isValidFileType = false;
            }

            return isValidFileType;
        }

        private void ProcessWebDocRequest(HttpContext context)
        {
            // Only the first posted file is used. Without a query string batchInfo stays null and
            // the system session id is passed to the capture service.
            HttpPostedFile fileupload = context.Request.Files[0];
            BatchInfo batchInfo = null;
            string sessionId = GlobalSettings.SystemSessionId;

            if (context.Request.QueryString.Count > 0)
            {
                // batchId, folderId, documentId, isNewFileUpload, documentTypeId, folderTypeId and
                // insertIndex must all be present once any query value exists, since each is read
                // with ToString.
                string batchId = context.Request.QueryString["batchId"].ToString();
                string folderId = context.Request.QueryString["folderId"].ToString();

                string sessionIdFromRequest = Convert.ToString(context.Request.QueryString["sessionId"], CultureInfo.InvariantCulture);
                // A session id sent with the request replaces the system session for the document
                // creation call; an empty one keeps the system session.
                sessionId = string.IsNullOrEmpty(sessionIdFromRequest) ? sessionId : sessionIdFromRequest;

                string documentId = context.Request.QueryString["documentId"].ToString();
                bool isNewFileUpload = Convert.ToBoolean(context.Request.QueryString["isNewFileUpload"].ToString().ToUpperInvariant(), CultureInfo.InvariantCulture);
                string documentTypeId = context.Request.QueryString["documentTypeId"].ToString();
                string folderTypeId = context.Request.QueryString["folderTypeId"].ToString();
                int insertIndex = 0;
                // An empty insertIndex leaves the pages at position 0; otherwise it must be an
                // integer or Convert throws.
                if (!string.IsNullOrEmpty(context.Request.QueryString["insertIndex"].ToString()))
                {
                    insertIndex = Convert.ToInt32(context.Request.QueryString["insertIndex"].ToString(), CultureInfo.InvariantCulture);
                }

                // Batch details are only built when at least one id or the file name is given;
                // otherwise a null batchInfo goes to the service.
                if ((!string.IsNullOrEmpty(batchId)) || (!string.IsNullOrEmpty(folderId)) || (!string.IsNullOrEmpty(documentId)) || (!string.IsNullOrEmpty(documentTypeId)) || (!string.IsNullOrEmpty(folderTypeId)) || (!string.IsNullOrEmpty(fileupload.FileName)))
                {
                    batchInfo = new BatchInfo();
                    batchInfo.BatchId = batchId;
                    batchInfo.FolderId = folderId;
                    batchInfo.InsertIndex = insertIndex;
                    batchInfo.SaveDocumentToFileSystem = false;

                    DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                    batchInfo.DocumentTypeIdentity = documentTypeIdentity;
                    FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
                    batchInfo.FolderTypeIdentity = folderTypeIdentity;

                    if (!string.IsNullOrEmpty(documentTypeId))
                    {
                        batchInfo.DocumentTypeIdentity.Id = documentTypeId;
                    }

                    if (!string.IsNullOrEmpty(folderTypeId))
                    {
                        batchInfo.FolderTypeIdentity.Id = folderTypeId;
                    }

                    // For an existing document the upload adds pages to DocumentId, while a new
                    // upload records only the source file name without any client folder part.
                    if (!isNewFileUpload)
                    {
                        batchInfo.DocumentId = documentId;
                        batchInfo.AddPagesToExistingDocument = true;
                    }
                    else
                    {
                        batchInfo.SourceFileName = Path.GetFileName(fileupload.FileName);
                    }
                }
            }

            // Nothing is created and nothing is written to the response when the posted file has
            // no name.
            if (!string.IsNullOrEmpty(fileupload.FileName))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    fileupload.InputStream.CopyTo(ms);

                    using (CoreServiceChannelFactory<ICaptureRuntimeService> runtimeChannelFactory = CoreServicesCommunicator.CreateCoreCaptureRuntimeServiceChannelFactory())
                    {
                        ICaptureRuntimeService captureRuntimeService = runtimeChannelFactory.CreateChannel();
                        // The service returns the updated batch info, whose document, batch and
                        // folder ids are echoed in the JSON reply so the page can keep adding to
                        // the same batch.
                        batchInfo = captureRuntimeService.CreateDocumentUsingStreamWithBatchId(sessionId, ms, fileupload.ContentType, batchInfo);
                    }
                }

                context.Response.Write(string.Format(CultureInfo.InvariantCulture, "{{\"msg\":\"File Uploaded Successfully.\",\"success\":\"true\",\"DocId\":\"{0}\",\"batchid\":\"{1}\",\"folderid\":\"{2}\"}}", batchInfo.DocumentId, batchInfo.BatchId, batchInfo.FolderId));
            }
        }

        /// <summary>
        /// This method uploads file to a physical location.
        /// </summary>
        /// <param name="fileupload">file upload object.</param>
        /// <param name="controlName">name of the control on the form mapped to the file.</param>
        /// <param name="destination">full path where file has to be uploaded.</param>
        /// <param name="overWrite">Setting whether the file we are uploading to can overwrite existing file(s)</param>
        /// <returns>JSON structure string.</returns>
        private string UploadFileToPhysicalLocation(
            HttpPostedFile fileupload,
            string controlName,
            string destination,
            string overWrite)
        {
            // A file part without a name is ignored and yields an empty string, which adds nothing
            // to the combined result in ProcessUploadRequest.
            if (!string.IsNullOrEmpty(fileupload.FileName))
            {
                string actualFileName = Path.GetFileName(fileupload.FileName);
                // A missing destination fails the whole upload request with a NoUploadLocation
                // error that names the control.
                if (string.IsNullOrWhiteSpace(destination))
                {
                    throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.NoUploadLocation, controlName));
                }

                // Destinations outside the allowed folder rules are rejected before anything is
                // written to disk.
                if (!WhitelistValidator.ValidatePathForRestrictedFolder(destination))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Integration_Invalid_Restricted_Folder, null);
                }

                if (destination.IndexOf("\"", destination.Length - 1, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    destination = destination.Replace("\\", "\\\\\\\\") + "\\\\\\\\";
                }

                string fileDestination = Path.Combine(destination, actualFileName);
                // An existing file is only replaced when the overwrite value allows it. The value
                // may be numeric or boolean text: 1 parses as a short and converts to true, 0 to
                // false, and true or false go through Convert.ToBoolean; any other text makes that
                // conversion throw.
                if (File.Exists(fileDestination))
                {
                    string sOverWrite = Convert.ToString(overWrite, CultureInfo.InvariantCulture).ToLower(System.Globalization.CultureInfo.CurrentCulture);

                    short result = 0;
                    bool oWrite = false;

                    if (short.TryParse(sOverWrite, out result))
                    {
                        oWrite = Convert.ToBoolean(result, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        oWrite = Convert.ToBoolean(sOverWrite, CultureInfo.InvariantCulture);
                    }

                    if (oWrite)
                    {
                        fileupload.SaveAs(fileDestination);
                    }
                    else
                    {
                        // The IOException ends the whole upload request, including controls that
                        // would have been handled later; files saved for earlier controls remain
                        // on disk.
                        throw new IOException("File " + actualFileName + " already exists.");
                    }
                }
                else
                {
                    fileupload.SaveAs(fileDestination);
                }

                // The trailing comma is part of the contract with ProcessUploadRequest, which
                // joins the fragments and removes only the last comma.
                return "{\"Name\":\"" + controlName + "\",\"FileLocation\":\"" + fileDestination + "\",\"FileSize\":" + fileupload.ContentLength + "},";
            }

            return string.Empty;
        }

        /// <summary>
        /// This method uploads file to repository.
        /// </summary>
        /// <param name="fileupload">file upload object.</param>
        /// <param name="controlName">name of the control on the form mapped to the file.</param>
        /// <param name="folderId">folder id of the primary folder the document needs to be attached to.</param>
        /// <returns>JSON structure string.</returns>
        private string UploadFileToRepository(HttpPostedFile fileupload, string controlName, string folderId)
        {
            // A file part without a name is ignored and yields an empty string.
            if (!string.IsNullOrEmpty(fileupload.FileName))
            {
                // The posted stream is read completely into memory, and the bytes from the copy
                // are what get sent to the document service.
                byte[] documentData = new byte[fileupload.ContentLength];
                using (MemoryStream ms = new MemoryStream())
                {
                    fileupload.InputStream.CopyTo(ms);
                    documentData = ms.ToArray();
                }

                string fileContentType = string.Empty;
                // The MIME type is looked up from the extension, and the browser-supplied content
                // type is used only when the lookup gives nothing.
                fileContentType = Utils.ToMimeType(System.IO.Path.GetExtension(fileupload.FileName));
                fileContentType = string.IsNullOrEmpty(fileContentType) ? fileupload.ContentType : fileContentType;
                CaptureObject documentData1 = new CaptureObject();

                RuntimeFieldCollection userFieldValues = new RuntimeFieldCollection();
                RuntimeFieldCollection systemFieldValues = new RuntimeFieldCollection();

                // The document is created inside the folder given for this control; the only field
                // set is the system FileName field, holding the name without any client folder
                // part, and the user fields stay empty.
                CaptureObject document = new CaptureObject() { FolderId = folderId };

                RuntimeField documentNameField;
                documentNameField = new RuntimeField();
                documentNameField.Id = CaptureConfigurationConstants.FileName.Key;
                documentNameField.Value = Path.GetFileName(fileupload.FileName);

                systemFieldValues.Add(documentNameField);
                using (CoreServiceChannelFactory<ICaptureDocumentService> documentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService captureDocumentService = documentServiceFactory.CreateChannel();

                    // The document is created under the system session, and the returned object
                    // supplies the new DocumentId for the reply.
                    documentData1 = captureDocumentService.CreateDocumentUsingStream(GlobalSettings.SystemSessionId, null, document, userFieldValues, systemFieldValues, documentData, 0, null, fileContentType, null, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.Validation);
                }

                // FileLocation is empty because repository documents have no disk path; the
                // fragment ends with a comma like the disk upload fragment.
                return "{\"Name\":\"" + controlName + "\",\"DocId\":\"" + documentData1.DocumentId + "\",\"FileLocation\":\"" + string.Empty + "\",\"FileSize\":" + fileupload.ContentLength + "},";
            }

            return string.Empty;
        }

        /// <summary>
        /// This method would prcess the document request.
        /// </summary>
        /// <param name="context">http context.</param>
        private void ProcessDocumentRequest(HttpContext context)
        {
            if (context.Request.QueryString.Count > 0)
            {
                // id, version and locale must all be present once any query value exists, since
                // each is read with ToString.
                string processId = context.Request.QueryString["id"].ToString();
                string version = context.Request.QueryString["version"].ToString();
                string locale = context.Request.QueryString["locale"].ToString();
                // A non-empty locale switches both cultures of the current request thread;
                // otherwise the thread's current culture name is used for the cached file name.
                if (!string.IsNullOrEmpty(locale))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(locale);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(locale);
                }
                else
                {
                    locale = Thread.CurrentThread.CurrentCulture.Name;
                }

                double processVersion = double.Parse(version, CultureInfo.InvariantCulture);
                // Version 0 means the latest version, which is resolved through the process
                // service; if the service returns nothing the version stays 0.
                if (processVersion == 0)
                {
                    processVersion = this.GetProcessLatestVersionFromCore(processId);
                }

                string processDocumentFolder = FileAccessor.GetOutputFolder + "Process Documents" + "\\";
                if (!Directory.Exists(processDocumentFolder))
                {
                    Directory.CreateDirectory(processDocumentFolder);
                }

                // One cached HTML file per process, version and locale; for example id P1, version
                // 2 and locale en-US give P1_2_en-US.html in the Process Documents folder.
                string fileName = processId + "_" + processVersion + "_" + locale + ".html";

                fileName = Path.Combine(processDocumentFolder, fileName);
                // The document is rebuilt when its cached file is missing or whenever the request
                // asked for version 0, so a request for the latest version always fetches a fresh
                // document even when a file for the resolved version already exists.
                if (!File.Exists(fileName) || double.Parse(version, CultureInfo.InvariantCulture) == 0.0)
                {
                    string processDocument = this.GetProcessDocumentFromCore(processId, processVersion);
                    using (StreamWriter sw = new StreamWriter(fileName))
                    {
                        sw.Write(processDocument);
                    }
                }

                // Served through SendResponse, so If-Modified-Since checks against the cached
                // file's write time still apply.
                this.SetCacheControlSettings(context);
                this.SendResponse(context, fileName, "text/html");
            }
        }

        /// <summary>
        /// This method gets the latest version of the process from core.
        /// </summary>
        /// <param name="processId">name of the process.</param>
        /// <returns>process version</returns>
        private double GetProcessLatestVersionFromCore(string processId)
        {
            using (CoreServiceChannelFactory<IProcessService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService service = serviceChannelFactory.CreateChannel();
                ProcessIdentity processIdentity = new ProcessIdentity { Id = processId };
                // Returns 0 when the service has no version record for the process, which
                // ProcessDocumentRequest then uses as the version in its file name.
                ProcessVersion processVersion = service.GetProcessLatestVersion(DalsaTix.Core.Model.GlobalSettings.SystemSessionId, processIdentity);

                if (processVersion != null)
                {
                    return processVersion.LatestVersion;
                }
            }

            return 0;
        }

        private void ProcessTrimDocumentRequest(HttpContext context)
        {
            if (context.Request.QueryString.Count > 0)
            {
                // Url, DatasetId and UniqueId identify the stored document for the integration
                // service; UniqueId is parsed with the current culture.
                string urlString = context.Request.QueryString["Url"].ToString();
                string datasetId = context.Request.QueryString["DatasetId"].ToString();
                int uniqueId = Convert.ToInt32(context.Request.QueryString["UniqueId"], CultureInfo.CurrentCulture);

                string documentTitle = string.Empty;
                using (CoreServiceChannelFactory<ITrimIntegrationService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    ITrimIntegrationService service = serviceChannelFactory.CreateChannel();

                    TrimDocument document = service.GetDocument(GlobalSettings.SystemSessionId, urlString, uniqueId, datasetId);

                    documentTitle = document.Title;

                    // Clearing the buffered output ensures only the document bytes reach the
                    // client, with nothing written earlier in the request ahead of them.
                    context.Response.Buffer = false;
                    context.Response.BufferOutput = true;
                    context.Response.Clear();
                    context.Response.ClearContent();

                    // Known upper-case document type codes map to their MIME types; any other
                    // code, including a lower-case one, is sent as a generic binary stream.
                    switch (document.DocumentType)
                    {
                        case "PDF":
                            context.Response.ContentType = "APPLICATION/PDF";
                            break;
                        case "DOC":
                            context.Response.ContentType = "APPLICATION/MSWORD";
                            break;
                        case "DOCX":
                            context.Response.ContentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                            break;
                        case "RTF":
                            context.Response.ContentType = "APPLICATION/RTF";
                            break;
                        case "XLS":
                            context.Response.ContentType = "APPLICATION/VND.MS-EXCEL";
                            break;
                        case "XLSX":
                            context.Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                            break;
                        case "SWF":
                            context.Response.ContentType = "APPLICATION/X-SHOCKWAVE-FLASH";
                            break;
                        case "ZIP":
                            context.Response.ContentType = "APPLICATION/ZIP";
                            break;
                        case "JPG":
                        case "JPE":
                        case "JPEG":
                            context.Response.ContentType = "IMAGE/JPEG";
                            break;
                        case "TIFF":
                        case "TIF":
                            context.Response.ContentType = "IMAGE/TIFF";
                            break;
                        default:
                            context.Response.ContentType = "APPLICATION/OCTET-STREAM";
                            break;
                    }

                    // The document title becomes the download file name, with embedded double
                    // quotes escaped so the header value stays quoted; a null title gives an empty
                    // name.
                    context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + (documentTitle ?? string.Empty).Replace("\"", "\\\"") + "\"");
                    context.Response.OutputStream.Write(document.DocumentStream, 0, document.DocumentStream.Length);
                    context.Response.Flush();
                    // Response.End ends the request by raising a ThreadAbortException, which
                    // ProcessRequest catches; nothing after this point runs, including the device
                    // cookie at the end of ProcessRequest.
                    context.Response.End();
                }
            }
        }

        /// <summary>
        /// This method gets the xml document representation of the process.
        /// </summary>
        /// <param name="processId">name of the process.</param>
        /// <param name="version">version of the process.</param>
        /// <returns>xml document.</returns>
        private string GetProcessDocumentFromCore(string processId, double version)
        {
            ProcessDocument processDocument = null;

            using (CoreServiceChannelFactory<IProcessService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService service = serviceChannelFactory.CreateChannel();

                // Requests HTML output for the one process at the given version, with both
                // associated and parent map data displayed.
                ProcessDocumentSettings documentSettings = new ProcessDocumentSettings();
                documentSettings.OutputFormat = MapDocumentFormat.Html;
                documentSettings.AssociatedDataToDocument = AssociatedMapDocument.Display;
                documentSettings.DataToDocument = ParentMapDocument.Display;

                ProcessIdentity processIdentity = new ProcessIdentity { Id = processId, Version = version };

                documentSettings.Processes = new ProcessIdentityCollection();
                documentSettings.Processes.Add(processIdentity);
                processDocument = service.GetProcessDocument(DalsaTix.Core.Model.GlobalSettings.SystemSessionId, documentSettings);
            }

            // The returned text is what ProcessDocumentRequest writes into its cached HTML file.
            return processDocument.DocumentOutput;
        }

        /// <summary>
        /// This method would process the form request.
        /// </summary>
        /// <param name="context">http context.</param>
        /// <param name="formTargetDevice">target device identifier.</param>
        private void ProcessFormRequest(HttpContext context, FormTargetDevice formTargetDevice)
        {
            RuntimeFormIdentity formIdentity = new RuntimeFormIdentity();

            formIdentity.FormIdentity = new FormIdentity();
            formIdentity.SiteIdentity = new SiteIdentity();
            double formVersion = 0;
            // The form name and version both come from the URL; the version is returned through
            // the ref argument.
            formIdentity.FormIdentity.Name = HttpUtilities.ExtractFormNameVersionFromUrl(context.Request.Url, ref formVersion);
            formIdentity.SiteIdentity.Name = HttpUtilities.GetSiteNameFromUrl(context.Request.Url, true); 
            // An empty site name falls back to the default workspace site, flagged so the form
            // server knows the default site was used.
            if (string.IsNullOrEmpty(formIdentity.SiteIdentity.Name))
            {
                formIdentity.SiteIdentity.Name = "TaldeRoWorkspace";
                formIdentity.IsDefaultSite = true;
            }
            else
            {
                formIdentity.IsDefaultSite = false;
            }

            formIdentity.FormIdentity.Version = formVersion;

            HtmlFormsServer formServer = new HtmlFormsServer();

            DeployOptions options = new DeployOptions();

            // The form server deploys or reuses the form and reports the HTML file to serve; that
            // file then goes through SendResponse, which fills its placeholders.
            string filename = formServer.GetForm(formIdentity, formTargetDevice, null, options).HtmlFilePath;

            // Form pages are never cached because placeholder values such as culture and settings
            // are filled in per request.
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            this.SendResponse(context, filename, "text/html");
        }

        /// <summary>
        /// Processes the custom page request.
        /// </summary>
        /// <param name="context">the context.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "we want to ignore the request if site does not exist")]
        private void ProcessCustomPageRequest(HttpContext context)
        {
            bool isSuccess = false;
            string response = null;

            FormTargetDevice formTargetDevice = HttpUtilities.GetTargetDevice(context);
            string pageName = HttpUtilities.ExtractCustomPageNameFromUrl(context.Request.Url);
            string path = FileAccessor.GetOutputFolder + "Deployed" + "\\";
            // The Deployed folder is created on demand so the custom page file can be written
            // under it.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string siteName = HttpUtilities.GetSiteNameFromUrl(context.Request.Url, true);
            bool isDefaultSite = false;

            if (string.IsNullOrEmpty(siteName))
            {
                siteName = "TaldeRoWorkspace";
                isDefaultSite = true;
            }

            SiteIdentity siteIdentity = new SiteIdentity { Name = siteName };
            SiteSummary site;
            try
            {
                // Any failure while looking up the site, such as a site that does not exist, ends
                // the request with 404 and no body; the exception is not logged.
                site = new DeployerHelper().GetSite(siteIdentity, formTargetDevice);
            }
            catch (Exception)
            {
                // storing the error 404 to reset http status.
                context.Response.StatusCode = 404;
                return;
            }

            SiteDeployer siteDeployer = new SiteDeployer(site, FileAccessor.GetDeployedFormsFolderPath());

            bool autoFormCacheCleanup = false;
            // Deploying the site returns the folder name under which its files live, and the
            // custom page is cached inside that folder.
            string siteFolderName = siteDeployer.Deploy(true, isDefaultSite, true, ref autoFormCacheCleanup);

            string customPageFileName = path + siteFolderName + "\\" + pageName;

            // The page is fetched from the asset store when the file is missing or older than the
            // configured refresh duration; for example with a 30-minute duration a file written 45
            // minutes ago is rebuilt while one written 10 minutes ago is served as is.
            if (!File.Exists(customPageFileName))
            {
                isSuccess = this.CreateCustomPage(pageName, customPageFileName);
            }
            else
            {
                DateTime fileLastModified = File.GetLastWriteTime(customPageFileName);
                if ((System.DateTime.Now - fileLastModified).TotalMinutes > Convert.ToDouble(GlobalSettings.ServerSettings.ServerEntity.CustomPageRefreshDurationInMinutes))
                {
                    isSuccess = this.CreateCustomPage(pageName, customPageFileName);
                }
                else
                {
                    isSuccess = true;
                }
            }

            // The cached text is written as is, without the placeholder replacement that
            // SendResponse performs for other pages.
            if (isSuccess)
            {
                using (StreamReader sr = File.OpenText(customPageFileName))
                {
                    response = sr.ReadToEnd();
                }

                if (context.Request.PhysicalPath.EndsWith(".js", StringComparison.OrdinalIgnoreCase))
                {
                    context.Response.ContentType = "text/javascript";
                    this.SetCacheControlSettings(context);
                }

                context.Response.Write(response);
            }
            else
            {
                //// Added object not found error. This would have happened when an image that is included in the html form is requested from core but core cannot find it
                //// IIS automatically produces the server 503 - gateway not available. That would erroneously not be informative.
                context.Response.StatusCode = 404;
            }

            // Applies to every path that reaches here, both the served page and the 404.
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
        }

        /// <summary>
        /// This method would process form js request.
        /// </summary>
        /// <param name="context">http context.</param>
        /// <param name="formTargetDevice">target device type.</param>
        private void ProcessFormJsRequest(HttpContext context, FormTargetDevice formTargetDevice)
        {
            // The .formjs request maps onto a .js file, and any query text left in the path is cut
            // off before the file name is used.
            string filename = context.Request.PhysicalPath.Replace(".formjs", ".js");

            // Ignoring all the parameters after the original file extension to check if that files exists or not
            if (filename.Contains("?"))
            {
                filename = filename.Substring(0, filename.IndexOf("?", StringComparison.Ordinal));
            }

            // Custom form localization files keep their physical path; every other script is
            // looked up in the deployed site folder.
            if (!HttpUtilities.IsCustomFormLocalizationFile(context.Request.Url))
            {
                filename = this.GetDeployedFilePath(filename, context.Request.Url);
            }

            // The same path rules are applied again inside DoesFormNeedRedeployment to decide
            // whether the script is missing or out of date.
            if (this.DoesFormNeedRedeployment(context.Request))
            {
                HtmlFormsServer formServer = new HtmlFormsServer();
                bool isDefaultSite = false;
                string siteName = HttpUtilities.GetSiteNameFromFormJSUrl(context.Request.Url, ref isDefaultSite);

                string jsfileName = filename.Substring(filename.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase) + 1);
                // Generic document and folder form scripts are named with underscore-separated
                // parts: the form type id first, then an identifier, then the version, followed by
                // the entity id. The form server builds the script for the site and device,
                // choosing the localization variant when the script is under a Loc folder, and
                // returns the path served below.
                if (this.IsGenericDocumnetOrFolderForm(jsfileName))
                {
                    formServer.IsGenericDocumentOrFolderForm = true;
                    jsfileName = jsfileName.Replace(".js", string.Empty);
                    string[] splitFileName = jsfileName.Split(new char[] { '_' });
                    string entityId = jsfileName.Substring(67 + splitFileName[2].Length);
                    FormType formType = FormConstants.GetFormTypeBasedOnFormTypeId(splitFileName[0]);

                    filename = formServer.GetGenericDocumentOrFolderTypeForm(
                                                                                    formType,
                                                                                    splitFileName[1],
                                                                                    entityId,
                                                                                    Convert.ToDouble(splitFileName[2], CultureInfo.InvariantCulture),
                                                                                    siteName,
                                                                                    formTargetDevice,
                                                                                    this.IsLocalizationJSFileRequest(context.Request.Url));
                }
                else
                {
                    RuntimeFormIdentity formIdentity = new RuntimeFormIdentity();

                    formIdentity.FormIdentity = new FormIdentity();
                    formIdentity.SiteIdentity = new SiteIdentity();
                    // Ordinary form scripts carry their version after the last underscore; for
                    // example Order_abc_2 gives version 2, and the name is the part before the
                    // next underscore to the left, here Order, so the middle segment is dropped.
                    // Text without any underscore is taken whole as the name and the version stays
                    // 0 unless the whole text parses as a number.
                    string formDetails = HttpUtilities.ExtractFormNameVersionFromFormJSUrl(context.Request.Url).Replace(".main", string.Empty);
                    int separatorIndex = formDetails.LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
                    double formVersion;
                    if (double.TryParse(formDetails.Substring(separatorIndex + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out formVersion))
                    {
                        formIdentity.FormIdentity.Version = formVersion;
                    }

                    if (separatorIndex > 0)
                    {
                        string formNamePart = formDetails.Substring(0, separatorIndex);
                        separatorIndex = formNamePart.LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
                        formIdentity.FormIdentity.Name = formNamePart.Substring(0, separatorIndex);
                    }
                    else
                    {
                        formIdentity.FormIdentity.Name = formDetails;
                    }

                    formIdentity.SiteIdentity.Name = siteName;
                    formIdentity.IsDefaultSite = isDefaultSite;

                    DeployOptions options = new DeployOptions();

                    // GetForm deploys the form script; the response below still reads the path
                    // computed at the top of this method.
                    formServer.GetForm(formIdentity, formTargetDevice, null, options);
                }
            }

            // Scripts get public caching for seven days, so a changed form is picked up through a
            // new URL or the redeployment check rather than cache expiry.
            this.SetCacheControlSettings(context);
            this.SendResponse(context, filename, "application/x-javascript;charset=utf-8");
        }

        private bool IsLocalizationJSFileRequest(Uri uri)
        {
            // Keeps the directory part of the path including its trailing slash; for example
            // /x/Site/Loc/f.js gives /x/Site/Loc/, which matches.
            string path = uri.AbsolutePath.Substring(0, uri.AbsolutePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
            return path.EndsWith("/" + "Loc" + "/", StringComparison.OrdinalIgnoreCase);
        }

        private bool DoesFormNeedRedeployment(HttpRequest request)
        {
            bool isRedeploymentRequired = false;

            // Custom form localization files are never redeployed by this handler.
            if (HttpUtilities.IsCustomFormLocalizationFile(request.Url))
            {
                isRedeploymentRequired = false;
                return isRedeploymentRequired;
            }

            // The path is built the same way ProcessFormJsRequest builds it, so both methods look
            // at the same file.
            string filePath = request.PhysicalPath.Replace(".formjs", ".js");

            // Ignoring all the parameters after the original file extension to check if the files exist or not
            if (filePath.Contains("?"))
            {
                filePath = filePath.Substring(0, filePath.IndexOf("?", StringComparison.Ordinal));
            }

            if (!HttpUtilities.IsCustomFormLocalizationFile(request.Url))
            {
                filePath = this.GetDeployedFilePath(filePath, request.Url);
            }

            // A missing deployed file always requires deployment.
            if (!File.Exists(filePath))
            {
                isRedeploymentRequired = true;
                return isRedeploymentRequired;
            }

            DateTime formLastModifieDate;
            // A FormLastModifiedDate query value later than the file's write time requires
            // deployment; a missing or unparseable value leaves the existing file in use.
            if (DateTime.TryParse(request.QueryString["FormLastModifiedDate"], out formLastModifieDate))
            {
                if (formLastModifieDate > File.GetLastWriteTime(filePath))
                {
                    isRedeploymentRequired = true;
                    return isRedeploymentRequired;
                }
            }

            return isRedeploymentRequired;
        }

        private void ProcessFormCssRequest(HttpContext context)
        {
            // Stylesheets are only mapped into the deployed site folder and never regenerated
            // here; a missing file becomes a 404 in SendResponse.
            string filename = context.Request.PhysicalPath.Replace(".formcss", ".css");

            // Ignoring all the parameters after the original file extension to check if that files exists or not
            if (filename.Contains("?"))
            {
                filename = filename.Substring(0, filename.IndexOf("?", StringComparison.Ordinal));
            }

            filename = this.GetDeployedFilePath(filename, context.Request.Url);
            this.SetCacheControlSettings(context);
            this.SendResponse(context, filename, "text/css");
        }

        private void ProcessImageRequest(HttpContext context)
        {
            string imageName = HttpUtilities.ExtractImageNameFromUrl(context.Request.Url);
            // The name is URL-decoded first so that encoded characters such as %20 become the
            // actual file name on disk.
            imageName = HttpUtility.UrlDecode(imageName);
            if (!Directory.Exists(FileAccessor.GetImagesOutputFolder))
            {
                Directory.CreateDirectory(FileAccessor.GetImagesOutputFolder);
            }

            string imagePath = FileAccessor.GetImagesOutputFolder + imageName;
            // Both paths are made absolute before comparing, so a name that resolves outside the
            // images output folder, for example one containing ..\\, gets 404 instead of a file.
            if (!Path.GetFullPath(imagePath).StartsWith(Path.GetFullPath(FileAccessor.GetImagesOutputFolder), StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = 404;
                return;
            }

            bool isSuccess = false;
            // The image is fetched from the asset store when it is missing or older than the
            // configured image refresh duration; a fresher file is served as is.
            if (!File.Exists(imagePath))
            {
                isSuccess = this.CreateImage(imageName);
            }
            else
            {
                DateTime fileLastModified = File.GetLastWriteTime(imagePath);
                if ((System.DateTime.Now - fileLastModified).TotalMinutes > Convert.ToDouble(GlobalSettings.ServerSettings.ServerEntity.ImageRefreshDurationInMinutes))
                {
                    isSuccess = this.CreateImage(imageName);
                }
                else
                {
                    isSuccess = true;
                }
            }

            if (isSuccess)
            {
                context.Response.ContentType = HttpUtilities.GetImageContentType(imagePath);

                context.Response.TransmitFile(imagePath);
                this.SetCacheControlSettings(context);
            }
            else
            {
                // Images the asset store does not have are looked for relative to the current
                // request folder instead.
                this.ProcessCustomImageRequest(context, imageName);
            }

            if (context.ApplicationInstance != null)
            {
                // Skips the remaining pipeline events for this request; the rest of ProcessRequest
                // still runs after this method returns.
                context.ApplicationInstance.CompleteRequest();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "path", Justification = "required")]
        private void ProcessCustomImageRequest(HttpContext context, string imageName)
        {
            // The folder is resolved relative to the current request, so the same image name maps
            // to different files for different request paths.
            string path = HttpContext.Current.Server.MapPath(".");
            path = path + "\\" + imageName;

            // Requests under the ExtJS plugins path are transmitted without checking that the file
            // exists; others get 404 when the file is missing.
            if (HttpUtilities.DoesUrlHaveExtJSPluginsPath(context.Request.Url) || File.Exists(path))
            {
                context.Response.ContentType = HttpUtilities.GetImageContentType(path);
                context.Response.TransmitFile(path);
                this.SetCacheControlSettings(context);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
        }

        private MemoryStream LoadImageFromStore(string imageName)
        {
            using (CoreServiceChannelFactory<IAssetService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
            {
                IAssetService service = serviceChannelFactory.CreateChannel();
                AssetIdentity assetIdentity = new AssetIdentity();
                assetIdentity.Name = imageName;
                assetIdentity.AssetType = AssetType.Image;

                // Returns null when the asset service has no image with that name; otherwise the
                // stream wraps the stored bytes and starts at position 0, ready for copying.
                Asset image = service.GetAsset(DalsaTix.Core.Model.GlobalSettings.SystemSessionId, assetIdentity);
                MemoryStream imageStream = null;
                if (image != null)
                {
                    imageStream = new MemoryStream(image.AssetData);
                }

                return imageStream;
            }
        }

        private Asset GetCustomPage(string customPage)
        {
            using (CoreServiceChannelFactory<IAssetService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
            {
                IAssetService service = serviceChannelFactory.CreateChannel();
                AssetIdentity assetIdentity = new AssetIdentity();
                // Custom pages are stored as CustomHtml assets looked up by page name; the result
                // may be null when the page does not exist.
                assetIdentity.AssetType = AssetType.CustomHtml;
                assetIdentity.Name = customPage;

                return service.GetAsset(DalsaTix.Core.Model.GlobalSettings.SystemSessionId, assetIdentity);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "IOException is the one specific for us; all the other exceptions needs thrown and written in event viewer")]
        private bool CreateImage(string imageName)
        {
            // Returns true when the image was written, or when writing failed with an IOException
            // such as another request writing the same file at the same moment, and false when the
            // store has no image or any other error occurred, which is logged.
            using (MemoryStream stream = this.LoadImageFromStore(imageName))
            {
                if (stream != null)
                {
                    try
                    {
                        using (FileStream fileStream = File.Create(FileAccessor.GetImagesOutputFolder + "\\" + imageName))
                        {
                            stream.CopyTo(fileStream);
                        }
                    }
                    catch (IOException)
                    {
                        // There is more then one request coming for creating an image so ignoring concurrent save
                    }
                    catch (Exception e)
                    {
                        ExceptionHandler.ProcessException(e);
                        return false;
                    }

                    return true;
                }

                return false;
            }
        }

        private bool CreateCustomPage(string customPageName, string customPageFilePath)
        {
            Asset asset = this.GetCustomPage(customPageName);
            if (asset != null)
            {
                // Overwrites the cached file, which also resets its write time and so restarts the
                // refresh period checked in ProcessCustomPageRequest.
                File.WriteAllBytes(
                                   customPageFilePath,
                                   asset.AssetData);
                return true;
            }

            return false;
        }

        private void SendResponse(HttpContext context, string fileName, string contentType)
        {
            // Implements conditional GET: when the browser sends If-Modified-Since, its value is
            // compared with the file's write time field by field down to whole seconds, and a
            // match gives 304 with no body. For example a file written at 10:15:30.700 matches a
            // header of 10:15:30.
            DateTime fileLastModified = File.GetLastWriteTime(fileName);
            string isNotModifiedSince = context.Request.Headers.Get("If-Modified-Since");
            DateTime dIsNotModifiedSince;

            if (string.IsNullOrEmpty(isNotModifiedSince))
            {
                // A write time in the future is replaced by the current time, because ASP.NET does
                // not accept a Last-Modified value later than now.
                if (fileLastModified > DateTime.Now)   // if file's last modified date is in the future
                {
                    context.Response.Cache.SetLastModified(DateTime.Now);
                }
                else
                {
                    context.Response.Cache.SetLastModified(fileLastModified);    // setting the last modified date of the file
                }
            }
            else
            {
                dIsNotModifiedSince = DateTime.Parse(isNotModifiedSince, CultureInfo.InvariantCulture);
                if ((fileLastModified.Year == dIsNotModifiedSince.Year) &&
                    (fileLastModified.Month == dIsNotModifiedSince.Month) &&
                    (fileLastModified.Day == dIsNotModifiedSince.Day) &&
                    (fileLastModified.Hour == dIsNotModifiedSince.Hour) &&
                    (fileLastModified.Minute == dIsNotModifiedSince.Minute) &&
                    (fileLastModified.Second == dIsNotModifiedSince.Second))
                {
                    context.Response.StatusCode = 304;
                    return;
                }
            }

            StringBuilder content = new StringBuilder();

            // A missing file gives 404 but processing continues with empty content, so the preview
            // message below can still be written.
            if (File.Exists(fileName))
            {
                try
                {
                    ReadFileContent(content, fileName);
                }
                catch (IOException ex)
                {
                    // A read that fails with an IOException, such as a file still being written by
                    // a deployment, is retried a few times before the error propagates.
                    RetryReadFileOnIOException(content, fileName, ex);
                }
            }
            else
            {
                //// Added object not found error. This would have happened when an image that is included in the html form is requested from core but core cannot find it
                //// IIS automatically produces the server 503 - gateway not available. That would erroneously not be informative.
                context.Response.StatusCode = 404;
            }

            context.Response.ContentType = contentType;

            string fileContent = content.ToString();
            bool isGlobalTenantUrl = IsTenantManagementURL(context.Request.Url);
            // Settings and theme placeholders are only filled in HTML pages outside tenant
            // management; script files such as localization files are left as they are here.
            if (!isGlobalTenantUrl)
            {
                // calling Global variable replacement method in this section, this is to avoid other js files which will need data from this replacement; for e.g. localization files
                if (fileName.EndsWith(".html", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".htm", StringComparison.OrdinalIgnoreCase))
                {
                    fileContent = ReplaceGlobalVariablePlaceHolders(context, fileContent);
                    fileContent = ReplaceThemePlaceHolder(context, fileContent);
                }
            }

            // Runs after the theme replacement so that the @PRODUCTVERSION@ marker inserted into
            // the theme stylesheet link is filled as well.
            if (fileName.EndsWith(".js", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".html", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".htm", StringComparison.OrdinalIgnoreCase))
            {
                fileContent = ReplaceProductVersionPlaceHolders(fileContent, isGlobalTenantUrl);
            }

            // Tenant management pages skip the global placeholder step, so their @UICulture@
            // marker is filled here from the first Accept-Language entry, or en-US when the
            // browser sends none.
            if (isGlobalTenantUrl && fileContent.IndexOf("@UICulture@", StringComparison.Ordinal) > -1)
            {
                // For TM header and footer content replacing the locale
                string userLanguage = "en-US";
                if (context.Request.UserLanguages != null)
                {
                    userLanguage = context.Request.UserLanguages[0];
                }

                fileContent = fileContent.Replace("@UICulture@", userLanguage);
            }

            // Check for query in formversion to see if the request arrived with a preview mode
            string queryForFormVersion = context.Request.QueryString["formversion"];
            // A preview request, marked by the formversion query value, whose file is missing or
            // empty gets a short notice instead of a blank page.
            if (!string.IsNullOrEmpty(queryForFormVersion) && string.IsNullOrEmpty(fileContent))
            {
                // Preview is being loaded, but form version to show has not been selected or created
                // Show information to user on the preview panel.
                context.Response.Write("<html><body><h2>Preview is unavailable.</h2></body></html>");
                return;
            }

            context.Response.Write(fileContent);
        }

        private void ReadFileContent(StringBuilder fileContent, string fileName)
        {
            using (StreamReader sr = new StreamReader(fileName))
            {
                fileContent.Append(sr.ReadToEnd());
            }
        }

        private void RetryReadFileOnIOException(StringBuilder fileContent, string fileName, IOException ex)
        {
            // Tries up to three more reads, each after a 100 millisecond pause and with any
            // partial text cleared first; the first successful read breaks out, and when all three
            // fail the loop reaches i equal to 3 and throws the original exception.
            int retryCount = 3;
            for (int i = 0; i <= retryCount; i++)
            {
                if (i == retryCount)
                {
                    throw ex;
                }
                else
                {
                    try
                    {
                        Thread.Sleep(100);
                        fileContent.Clear();
                        ReadFileContent(fileContent, fileName);
                    }
                    catch (IOException)
                    {
                        continue;
                    }

                    break;
                }
            }
        }

        private void VerifyTenantFromURL(Uri uri)
        {
            // Runs only for URLs outside tenant management; the connection string it returns is
            // discarded here.
            if (!IsTenantManagementURL(uri))
            {
                GlobalSettings.GetTenantConnectionString();
            }
        }

        private bool IsTenantManagementURL(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string originalUri = uri.OriginalString.ToUpperInvariant();
            string url = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
            if (uri.Port != -1)
            {
                url += ":" + uri.Port;
            }

            url += string.IsNullOrEmpty(ApplicationSettings.WebsiteBaseName) ? string.Empty : "/" + ApplicationSettings.WebsiteBaseName;

            if (!uri.AbsolutePath.EndsWith(".js", StringComparison.OrdinalIgnoreCase))
            {
                if (ApplicationSettings.TenantManagementUrl.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    url += ApplicationSettings.TenantManagementUrl;
                }
                else
                {
                    url = url + "/" + ApplicationSettings.TenantManagementUrl;
                }
            }

            return originalUri.Contains(url.ToUpperInvariant());
        }

        private bool IsGenericDocumnetOrFolderForm(string jsfileName)
        {
            // A file name with no underscore, or one starting with an underscore, is never treated
            // as a generic document or folder form.
            if (jsfileName.IndexOf("_", StringComparison.OrdinalIgnoreCase) > 0)
            {
                string formtype = jsfileName.Substring(0, jsfileName.IndexOf("_", StringComparison.OrdinalIgnoreCase));

                // use form type method to check if first part of file name is form type or not
                return FormConstants.GetFormTypeBasedOnFormTypeId(formtype) != FormType.CustomerProcessStartEnd ? true : false;
            }

            return false;
        }

        private string GetDeployedFilePath(string filename, Uri requestUrl)
        {
            string physicalPath = string.Empty;

            // Only the file name of the given path is kept; the folder is rebuilt from the request
            // URL instead.
            string relativePath = filename.Substring(filename.LastIndexOfAny(new[] { '\\', '/' }) + 1);

            string path = FileAccessor.GetOutputFolder + "Deployed" + "\\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string siteFolderName = string.Empty;
            bool isTranslatedForm = false;

            ////for form.js request, site name will not be on the url or on form type filename request siteFolder will not be there.
            //// The site folder keeps the case the deployer wrote it in, for a .formjs and for the page's .formcss.
            siteFolderName = this.GetSiteFolderName(requestUrl, ref isTranslatedForm);

            // URLs without a site folder fall back to the default workspace site folder.
            if (string.IsNullOrEmpty(siteFolderName))
            {
                siteFolderName = "TaldeRoWorkspace";
            }

            if (isTranslatedForm)
            {
                siteFolderName += "\\" + "Loc";
            }

            physicalPath = path + siteFolderName + "\\" + relativePath;
            return physicalPath;
        }

        /// <summary>
        /// Gets the name of the site on which the form is going to be deployed along with the siteName.
        /// </summary>
        /// <param name="uri">The requested URI.</param>
        /// <param name="isLocalisedForm">If the requested form is a localized form from a sub forlder it would be true; else false</param>
        /// <returns>the id of the TM if multitenancy else empty string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is fine here")]
        private string GetSiteFolderName(Uri uri, ref bool isLocalisedForm)
        {
            // Returns the URL segment just before the file name, or the one before that when the
            // segment before the file name is Loc. For example /base/Site1/Loc/f.js gives Site1
            // and sets the localized flag, while /base/Site1/f.js gives Site1 with the flag false.
            ArgumentValidator.ValidateForNotNull("uri", uri);
            isLocalisedForm = false;

            string folderName = string.Empty;
            string path = uri.AbsolutePath;

            // Ignoring all the parameters after the original file extension to check if that files exists or not
            if (path.Contains("?"))
            {
                path = path.Substring(0, path.IndexOf("?", StringComparison.Ordinal));
            }

            if (!string.IsNullOrEmpty(path))
            {
                // Segments are URL-decoded so that a site name with spaces or other encoded
                // characters matches its folder on disk.
                string[] pathParts = HttpUtility.UrlDecode(path).Split(new string[] { "/" }, StringSplitOptions.None);

                if (string.Equals(pathParts[pathParts.Length - 2].ToLowerInvariant(), "Loc".ToLowerInvariant(), StringComparison.Ordinal))
                {
                    folderName = pathParts[pathParts.Length - 3];
                    isLocalisedForm = true;
                }
                else
                {
                    folderName = pathParts[pathParts.Length - 2];
                }
            }

            return folderName;
        }

        private string CreateFormCacheSettingsString(HttpContext context)
        {
            string activityFormCacheMaxSize, documentFormCacheMaxSize, folderFormCacheMaxSize;
            // Produces the three form cache limits as script arguments, for example activity 10,
            // document 20 and folder 30 give 10, 20, 30.
            activityFormCacheMaxSize = GlobalSettings.ServerSettings.ServerEntity.FormCacheSettings.ActivityFormCacheMaxSize.ToString(CultureInfo.InvariantCulture);
            documentFormCacheMaxSize = GlobalSettings.ServerSettings.ServerEntity.FormCacheSettings.DocumentFormCacheMaxSize.ToString(CultureInfo.InvariantCulture);
            folderFormCacheMaxSize = GlobalSettings.ServerSettings.ServerEntity.FormCacheSettings.FolderFormCacheMaxSize.ToString(CultureInfo.InvariantCulture);

            FormTargetDevice formTargetDevice = HttpUtilities.GetTargetDevice(context);

            // Mobile devices always get an activity form cache size of 0, so with the same
            // settings Android gives 0, 20, 30.
            if (formTargetDevice == FormTargetDevice.iOS || formTargetDevice == FormTargetDevice.Android)
            {
                activityFormCacheMaxSize = "0";
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", activityFormCacheMaxSize, documentFormCacheMaxSize, folderFormCacheMaxSize);
        }

        private string CreateTimeoutSettingsString()
        {
            string batchTimeoutInterval, actualBatchTimeoutInterval, timeoutWarningPeriod, javascriptMessageName;
            batchTimeoutInterval = GlobalSettings.ServerSettings.WQSettings.SessionTimeoutInterval.ToString(CultureInfo.InvariantCulture);
            actualBatchTimeoutInterval = GlobalSettings.ServerSettings.ServerEntity.BatchTimeoutIntervalInMins.ToString(CultureInfo.InvariantCulture);
            timeoutWarningPeriod = GlobalSettings.ServerSettings.ServerEntity.SessionTimeoutWarningPeriod.ToString(CultureInfo.InvariantCulture);
            // The timeout form is named by its form name plus .form when a name is set, otherwise
            // by its target URL; for example intervals 20, 30 and 5 with form Timeout give 20, 30,
            // 5, 'Timeout.form'.
            javascriptMessageName = !string.IsNullOrEmpty(GlobalSettings.ServerSettings.ServerEntity.SessionTimeoutForm.TargetForm.Name) ? GlobalSettings.ServerSettings.ServerEntity.SessionTimeoutForm.TargetForm.Name + ".form" : Convert.ToString(GlobalSettings.ServerSettings.ServerEntity.SessionTimeoutForm.TargetUrl, CultureInfo.InvariantCulture);

            string timeoutSettings = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, '{3}'", batchTimeoutInterval, actualBatchTimeoutInterval, timeoutWarningPeriod, javascriptMessageName.ToString(CultureInfo.InvariantCulture));

            return timeoutSettings;
        }

        /// <summary>
        /// This method would set the cache settings.
        /// </summary>
        /// <param name="context">http context.</param>
        private void SetCacheControlSettings(HttpContext context)
        {
            // Used for scripts, stylesheets, images, process documents and plain static files;
            // allows any cache to keep the response for seven days, computed from the text 7 as
            // whole days.
            context.Response.Cache.SetCacheability(HttpCacheability.Public);

            int maxCacheTimeInDays = Convert.ToInt32("7", CultureInfo.InvariantCulture);
            context.Response.Cache.SetMaxAge(new TimeSpan(maxCacheTimeInDays, 0, 0, 0));
        }
    }
}
