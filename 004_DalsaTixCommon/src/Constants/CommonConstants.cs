using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// Container for constants.
    /// </summary>
    public static class CommonConstants
    {

        /// <summary>
        /// The password mask.
        /// </summary>
        public const string PasswordMask = "***************";

        #region keyvaluepair constants

        /// <summary>
        /// The item.
        /// </summary>
        public const string Item = "item";

        /// <summary>
        /// The key.
        /// </summary>
        public const string Key = "key";

        /// <summary>
        /// The value.
        /// </summary>
        public const string Value = "value";

        /// <summary>
        /// The operator.
        /// </summary>
        public const string Operator = "operator";
        #endregion

        #region DateFormat
        /// <summary>
        /// The date format.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        ///  ISO DateTime format is yyyyMMddTHHmmss example- 20181105T160025
        /// </summary>
        public const string IsoDateTimeFormat = "yyyyMMddTHHmmss";
        #endregion

        #region others
        /// <summary>
        /// The space.
        /// </summary>
        public const string Space = " ";

        /// <summary>
        /// The colon.
        /// </summary>
        public const string Colon = ":";

        /// <summary>
        /// The global error code owner id.
        /// </summary>
        public const string GlobalErrorCodeOwnerId = "CA5133D56D1D47CCC68F358816398AA4";

        /// <summary>
        /// The content type of zip files.
        /// </summary>
        public const string ZipContentType = "application/x-zip-compressed";

        /// <summary>
        /// The hyphen.
        /// </summary>
        public const string Hyphen = "-";

        /// <summary>
        /// The date time separator.
        /// </summary>
        public const string DateTimeSeparator = "T";

        /// <summary>
        /// The Underscore
        /// </summary>
        public const string Underscore = "_";

        /// <summary>
        /// String zero.
        /// </summary>
        public const string Zero = "00";
        /// <summary>
        /// The zero number.
        /// </summary>
        public const short ZeroNumber = 0;

        /// <summary>
        /// The passcode cookie name
        /// </summary>
        public const string PasscodeCookie = "PasscodeCookie=";

        /// <summary>
        /// This prefix is added because the PasscodeCookie is too long if the GUID is appended
        /// </summary>
        public const string PasscodeCookieHeader = "PasscodeCookie_";

        /// <summary>
        /// The header key to retrieve the access control request.
        /// </summary>
        public const string AccessControlRequestHeaders = "Access-Control-Request-Headers";

        /// <summary>
        /// The batch id header
        /// </summary>
        public const string BatchIdHeader = "BatchId";

        /// <summary>
        /// The key
        /// </summary>
        public const string HttpRequestUrlHeader = "RequestUrlHeader";

        /// <summary>
        /// The siteName from the HttpRequestUrlHeader and from the header allocated in Origin (is the referrer service)
        /// </summary>
        public const string SiteNameFromRequestUrlReferrerHeader = "SiteNameFromRequestUrlReferrerHeader";
        /// <summary>
        /// Buffer length for reading from the stream.
        /// </summary>
        public const int BufferLength = 4096;

        /// <summary>
        /// The azure secure vm initialization registry file
        /// </summary>
        public const string AzureSecureVMInitializationRegistryFile = "Azure_Secure_VM_Initialise.reg";

        /// <summary>
        /// The azure secure vm cipher suite initialization registry file
        /// </summary>
        public const string AzureCipherSuiteVMInitializationRegistryFile = "Azure_CipherSuite_VM_Initialise.reg";

        /// <summary>
        /// The azure secure vm initialized check file
        /// </summary>
        public const string AzureVMInitializedCheckFile = "Azure_VM_Initialised.txt";

        /// <summary>
        /// The azure secure vm cipher suite initialized check file
        /// </summary>
        public const string AzureVMCipherSuiteInitializedCheckFile = "Azure_VM_CipherSuite_Initialised.txt";

        /// <summary>
        /// The ccm project settings
        /// </summary>
        public const string CCMProjectSettings = "CCMProjectSettings";

        /// <summary>
        /// The Localisation Export File
        /// </summary>
        public const string LocalisationExportFile = "LanguageFiles";

        /// <summary>
        /// The secure cipher suite placeholder
        /// </summary>
        public const string SecureCipherSuitePlaceholder = "@CIPHER_SUITE@";

        /// <summary>
        /// The tenant global settings class.
        /// </summary>
        public const string TenantGlobalSettingsClass = "#TenantGlobalSettings";

        /// <summary>
        /// The business calendar cache class
        /// </summary>
        public const string BusinessCalendarCacheClass = "#BusinessCalendarCache";

        /// <summary>
        /// The export document max page count.
        /// </summary>
        public const int ExportDocumentMaxPageCount = 10;

        /// <summary>
        /// The Enable partial export, if this variable value is false then any export which has page count more than ExportDocumentMaxPageCount( 10 ) will not be splitted.
        /// </summary>
        public const bool EnablePartialExport = false;

        /// <summary>
        /// The append encrypt.
        /// </summary>
        public const string AppendEncrypt = ";Encrypt=false;";

        /// <summary>
        /// The content type header
        /// </summary>
        public const string ContentTypeHeader = "Content-Type";

        /// <summary>
        /// The css extension
        /// </summary>
        public const string CssExtension = "CSS";

        /// <summary>
        /// The dot
        /// </summary>
        public const string Dot = ".";

        /// <summary>
        /// The space.
        /// </summary>
        public const char CharSpace = ' ';

        /// <summary>
        /// The process test.
        /// </summary>
        public const string ProcessTest = "ProcessTest";

        /// <summary>
        /// The process.
        /// </summary>
        public const string Process = "Process";

        /// <summary>
        /// The Json Content Type
        /// </summary>
        public const string JsonContentType = "application/json; charset=utf-8";

        /// <summary>
        /// The ccm proxy rules for azure placeholder
        /// </summary>
        public const string CCMProxyRulesForAzurePlaceholder = "<!--{CCMPROXY_AZURE_RULES}-->";

        /// <summary>
        /// The ccm proxy rules for azure
        /// </summary>
        public const string CCMProxyRulesForAzure = "<rule name=\"CCMInteractiveProxy\" stopProcessing=\"true\">" +
                                                        "<match url=\"CCM/Proxy/Interactive/(.*)\" />" +
                                                        "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/ccm/Interactive/{R:1}\" />" +
                                                        "</rule>" +

                                                        "<rule name=\"CCMDesignerProxy\" stopProcessing=\"true\">" +
                                                        "<match url=\"CCM/Proxy/Repository/(.*)\" />" +
                                                        "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/ccm/Repository/{R:1}\" />" +
                                                        "</rule>" +

                                                         "<rule name=\"ComposerUIJavascriptProxyRule\" stopProcessing=\"true\">" +
                                                         "<match url=\"CCM/Proxy/ccmcomposerui.js\" />" +
                                                         "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/proxy/ccmcomposerui.js\" />" +
                                                         "</rule>" +

                                                        "<rule name=\"ComposerUICssProxyRule\" stopProcessing=\"true\">" +
                                                         "<match url=\"CCM/Proxy/ccmcomposerui.css\" />" +
                                                         "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/proxy/ccmcomposerui.css\" />" +
                                                         "</rule>" +

                                                         "<rule name=\"ComposerTinyMCEProxyRule\" stopProcessing=\"true\">" +
                                                         " <match url=\"CCM/Proxy/tinymce/(.*)\" />" +
                                                         "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/proxy/tinymce/{R:1}\" />" +
                                                         "</rule>" +

                                                         "<rule name=\"ComposerUIImgProxyRule\" stopProcessing=\"true\">" +
                                                         "<match url=\"CCM/Proxy/img/(.*)\" />" +
                                                         "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/proxy/img/{R:1}\" />" +
                                                         "</rule>" +

                                                         "<rule name=\"CCMDesignerStaticProxyRule\" stopProcessing=\"true\">" +
                                                         "<match url=\"CCM/Proxy/static/(.*)\" />" +
                                                         "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/ccm/static/{R:1}\" />" +
                                                         "</rule>" +

                                                         "<rule name=\"ComposerUIFontProxyRule\" stopProcessing=\"true\">" +
                                                         "<match url=\"CCM/Proxy/fonts/(.*)\" />" +
                                                         "<action type=\"Rewrite\" url=\"{http://ccmserver:port}/proxy/fonts/{R:1}\" />" +
                                                         "</rule>";

        /// <summary>
        /// The ccm proxy out bound rules for azure placeholder
        /// </summary>
        public const string CCMProxyOutboundRulesForAzurePlaceholder = "<!--{CCMPROXY_AZURE_OUTBOUND_RULES}-->";

        /// <summary>
        /// The ccm proxy out bound rules for azure
        /// </summary>
        public const string CCMProxyOutboundRulesForAzure = "<rule name=\"HTTPCookie\" preCondition=\"IncomingNoSSLSecureCookie\">" +
                                                             "<match serverVariable=\"RESPONSE_Set_Cookie\" pattern=\"(.*); Secure(.*)\" />" +
                                                             "<action type=\"Rewrite\" value=\"{R:1}{R:2}\" />" +
                                                            "</rule>" +

                                                            "<rule name=\"HTTPSCookie\" preCondition=\"IncomingSSLNoSecureCookie\">" +
                                                            "<match serverVariable=\"RESPONSE_Set_Cookie\" pattern=\"(.*); HttpOnly\" />" +
                                                            "<action type=\"Rewrite\" value=\"{R:1}; Secure; HttpOnly\" />" +
                                                            "</rule>" +

                                                             "<preConditions>" +
                                                              "<preCondition name=\"IncomingNoSSLSecureCookie\">" +
                                                              "<add input=\"{CACHE_URL}\" pattern=\"^http://\" />" +
                                                              "<add input=\"{RESPONSE_Set_Cookie}\" pattern=\".*; Secure.*\" />" +
                                                              "</preCondition>" +

                                                              "<preCondition name=\"IncomingSSLNoSecureCookie\">" +
                                                              "<add input=\"{CACHE_URL}\" pattern=\"^https://\" />" +
                                                              "<add input=\"{RESPONSE_Set_Cookie}\" pattern=\".*; Secure.*\" negate=\"true\"/>" +
                                                              "</preCondition>" +
                                                               "</preConditions>" +

                                                              "<rule name=\"UpdateCCMCookiePath\">" +
                                                              "  <match serverVariable=\"RESPONSE_Set_Cookie\" pattern=\"(.*); Path=.+?;(.*)\" />" +
                                                              "  <conditions>" +
                                                                "\t  <add input=\"{CACHE_URL}\" pattern=\"https?://[^/]+(/[^/]*)?/CCM/Proxy/.*\" />" +
                                                              "  </conditions>" +
                                                              "  <action type=\"Rewrite\" value=\"{R:1}; Path={C:1}/CCM/Proxy;{R:2}\" />" +
                                                              "</rule>";

        /// <summary>
        /// The CCM server placeholder in CCM proxy rules
        /// </summary>
        public const string CCMServerPlaceholder = "{http://ccmserver:port}";

        /// <summary>
        /// The ccm string
        /// </summary>
        public const string CCM = "ccm";

        /// <summary>
        /// The Default cache expiration interval in seconds
        /// </summary>
        public const double DefaultCacheExpirationIntervalInSeconds = 300.0;

        /// <summary>
        /// The command timeout value for Upgrade SQL operations.
        /// </summary>
        public const int CommandTimeoutForUpgrade = 0;

        /// <summary>
        /// The command timeout value for deployment SQL operations.
        /// </summary>
        public const int CommandTimeoutForScriptExecution = 90;

        /// <summary>
        /// Waiting interval of scriptexecutor before it execute the next script
        /// </summary>
        public const int DefaultScriptExecutorWaitIntervalInSeconds = 60;

        /// <summary>
        /// The dll extension
        /// </summary>
        public const string DllExtension = ".dll";

        /// <summary>
        /// The comma delimiter for split process
        /// </summary>
        public const string CommaDelimiter = ",";

        /// <summary>
        /// The request IP address
        /// </summary>
        public const string RequestIPAddress = "RequestIpAddress";

        /// <summary>
        /// Percenage in HTML
        /// </summary>
        public const string HtmlWidthPercentage = "%";

        /// <summary>
        /// Point in HTML
        /// </summary>
        public const string HtmlWidthPoint = "pt";

        /// <summary>
        /// Html width style
        /// </summary>
        public const string HtmlSetStyleAttributes = "{0}: {1};";

        /// <summary>
        /// The Certificate format
        /// </summary>
        public const string CertificateDataFormat = "-----BEGIN CERTIFICATE-----{0}{1}{0}-----END CERTIFICATE-----";

        /// <summary>
        /// the default machine id
        /// </summary>
        public const short DefaultMachineId = 1;

        /// <summary>
        /// The perceptive content capture profile URL.
        /// </summary>
        public const string PerceptiveContentCaptureProfileUrl = @"v1/captureProfile/";

        /// <summary>
        /// Default wait time in minutes for document cleanup process
        /// </summary>
        public const int DefaultDocumentCleanupWaitTimeInMinutes = 120;

        /// <summary>
        /// The number of records to be deleted by the job document cleanup.
        /// </summary>
        public const int RecordsToDelete = 10000;

        /// <summary>
        /// The maximum Sql parameter limit.
        /// </summary>
        public const int MaximumSQLParameterLimit = 2095;

        /// <summary>
        /// The work Queue filter id.
        /// </summary>
        public const string WorkQueueFilterId = "85EB061030144AF2A025CE9FAA987E10";

        /// <summary>
        /// The regex to match css comments
        /// </summary>
        public const string RegexToMatchCssComments = "(/\\*(.|[\r\n])*?\\*/)|(//.*)";

        /// <summary>
        /// The number of records to be archived.
        /// </summary>
        public const int RecordsToArchive = 100;

        #region Transformation Designer

        /// <summary>
        /// The input prefix.
        /// </summary>
        public const string InputPrefix = "_%INPUT_PREFIX%_";

        /// <summary>
        /// The input postfix.
        /// </summary>
        public const string InputPostfix = "_%INPUT_POSTFIX%_";

        /// <summary> The json format.</summary>
        public const string JsonFormat = "/?format=json";
        #endregion

        #region AdaptiveDocumentRecognition

        /// <summary>
        /// The current date
        /// </summary>
        public const string CurrentDate = "&lt;Start&gt;Current Date&lt;End&gt;";

        #endregion

        #region Script

        /// <summary>
        /// The exchange server get attachments async begin method name
        /// </summary>
        public const string ExchangeServerGetAttachmentsMethodName = "GetEmailAttachments2";

        /// <summary>
        /// The share point create folder method name
        /// </summary>
        public const string SharePointCreateFolderMethodName = "CreateFolder2";

        /// <summary>
        /// The cmis add document.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const string CmisAddDocumentMethodName = "AddDocument3";

        /// <summary>
        /// The AutoStore Node Method Name
        /// </summary>
        public const string ExecuteAutoStoreNodeMethodName = "ExecuteAutoStoreNode";

        /// <summary>
        /// The cmis update document name
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const string CmisUpdateDocumentMethodName = "UpdateMetadata2";

        /// <summary>
        /// The Cmis check inDocument.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const string CmisCheckInDocumentMethodName = "CheckinDocument3";

        /// <summary>
        /// The Cmis create folder method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const string CmisCreateFolderMethodName = "CreateFolder2";

        /// <summary>
        /// The Cmis find document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const string CmisFindDocumentMethodName = "FindDocuments4";

        /// <summary>
        /// The Cmis Get document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const string CmisGetDocumentMethodName = "GetDocument2";

        /// <summary>
        /// The Cmis CancelCheckout document method name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const string CmisCancelCheckoutDocumentMethodName = "CancelCheckout2";

        #endregion
        #endregion

        /// <summary>
        /// The timeout period for each sync worker task in seconds
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Reviewed")]
        public const int DefaultSystemWorkertaskTimeoutInSeconds = 300;

        /// <summary>
        /// The upgrade task timeout period in seconds
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Reviewed")]
        public const int UpgradeTaskTimeoutPeriodInSeconds = 86400;

        /// <summary>
        /// The Time to wait before next attempt.
        /// </summary>
        public const int TimeToWaitBeforeNextAttempt = 100;

        /// <summary>
        /// The retry max limit.
        /// </summary>
        public const int RetryMaxLimit = 8;

        /// <summary>
        /// The name max length.
        /// </summary>
        public const int NameMaxLength = 40;

        /// <summary>
        /// The zero guid.
        /// </summary>
        public const string ZeroGuid = "00000000000000000000000000000000";

        #region Task
        /// <summary>
        /// The RPA.
        /// </summary>
        public const string RPA = "RPA";

        /// <summary>
        /// default node size
        /// </summary>
        public const double DefaultNodeSize30 = 30.0;

        /// <summary>
        /// default node size
        /// </summary>
        public const double DefaultNodeSize60 = 60.0;

        /// <summary>
        /// default node size
        /// </summary>
        public const double DefaultNodeSize90 = 90.0;

        #endregion Task

        #region FileExtensions
        /// <summary>
        /// The dot zip.
        /// </summary>
        public const string DotZip = ".zip";

        /// <summary>
        /// The dot text.
        /// </summary>
        public const string DotTxt = ".txt";

        /// <summary>
        /// The dot Xml.
        /// </summary>
        public const string DotXml = ".xml";

        /// <summary>
        /// The dot json
        /// </summary>
        public const string DotJson = ".json";
        #endregion FileExtensions

        /// <summary>
        /// The idle wait time in TMS which last longer, the session will be timeout
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "TMS is product name")]
        public const int TMSUserSessionTimeoutIntervalInMinutes = 15;

        /// <summary>
        /// The CSRF designer token.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CSRF", Justification = "CSRF Stands for Cross Site Request Frogery, so this is Ok")]
        public const string CSRFDesignerToken = "CSRFDesignerToken";

        /// <summary>
        /// The CSRF generic token.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CSRF", Justification = "CSRF Stands for Cross Site Request Frogery, so this is Ok")]
        public const string CSRFGenericToken = "CSRFGenericToken";

        /// <summary>
        /// The tenant session cookie identifier.
        /// </summary>
        public const string TenantSessionCookieIdentifier = "TMS_SESSION_ID";
        /// <summary>
        /// The custom error page path.
        /// </summary>
        public const string CustomErrorPagePath = "ErrorPage.aspx?aspxerrorpath=";

        /// <summary>
        /// Slash.
        /// </summary>
        public const string Slash = "/";

        /// <summary>
        /// Double Slash.
        /// </summary>
        public const string DoubleSlash = "//";

        /// <summary>
        /// TodayDateExpression
        /// </summary>
        public const string TodayDateExpression = "@Today";

        /// <summary>
        /// Get Date Function
        /// </summary>
        public const string GetDateFunction = "GETDATE()";

        /// <summary>
        /// DateTime Datatype
        /// </summary>
        public const string DateTimeDataType = "datetime";

        /// <summary>
        /// Date Datatype
        /// </summary>
        public const string DateDataType = "Date";

        /// <summary>
        /// Plus symbol
        /// </summary>
        public const string Plus = "+";

        /// <summary>
        /// Encoded plus symbol
        /// </summary>
        public const string EncodedPlus = "%20";

        /// <summary>
        /// Minus symbol
        /// </summary>
        public const string Minus = "-";
        /// <summary>
        /// Date Expression Valid Format
        /// </summary>
        public const string DateExpressionValidFormat = @"^@Today[\-,\+][0-9]+$";

        /// <summary>
        /// Is Custom Service Group For Custom Service Type and custom sub-type
        /// </summary>
        public const int IsCustomServiceGroupCustom = 1;

        /// <summary>
        /// Custom Service Group, Custom Service Designtime Type
        /// </summary>
        public const int CustomServiceGroupDesignTimeType = 10001;

        /// <summary>
        /// The Azure Sql Server Suffix
        /// </summary>
        public const string AzureSqlServerSuffix = ".database.windows.net";

        /// <summary>
        /// The password blacklist file
        /// </summary>
        /// <remarks>This file is included in releases and only updated periodically</remarks>
        public const string PasswordBlacklistFile = "TaldeRoPasswordBlacklist.txt";

        /// <summary> The data object. </summary>
        public const string DataObject = "DataObject";

        /// <summary> The parameters tag. </summary>
        public const string ParametersTag = @"<parameters>";

        /// <summary> The param tag. </summary>
        public const string ParamTag = @"<param ";

        /// <summary> The authorization header name. </summary>
        public const string AuthorizationHeaderName = @"Authorization";

        /// <summary> The cloud extract security key. </summary>
        public const string CloudExtractSecurityKey = "YOUR_CLOUD_EXTRACT_SECURITY_KEY";

        /// <summary>
        /// The OAuth access token header format.
        /// </summary>
        public const string OAuthAccessTokenHeaderValueFormat = "Bearer {0}";

        /// <summary>
        /// The test case name length
        /// </summary>
        public const int TestCaseNameLength = 40;

        /// <summary>
        /// The Https String.
        /// </summary>
        public const string Https = "https";

        /// <summary> The delimiter. </summary>
        public const string PieDelimiter =  "¶";

        /// <summary>
        /// The xml script assertion action tag.
        /// </summary>
        public const string XmlScriptAssertionActionTag = "<ScriptAssertionAction";

        /// <summary>
        /// The xml variable value action tag.
        /// </summary>
        public const string XmlVariableValueActionTag = "<VariableValueAction";

        /// <summary>
        /// The xml event script action tag.
        /// </summary>
        public const string XmlEventScriptActionTag = "<EventScriptAction";

        /// <summary>
        /// The Xml state script action tag.
        /// </summary>
        public const string XmlStateScriptActionTag = "<StateScriptAction";

        /// <summary>
        /// Null token
        /// </summary>
        public const string Null = "null";

        /// <summary>
        /// XML Id format template.
        /// </summary>
        public const string Id = "%<Id>{0}</Id>%";

        /// <summary>
        /// Process Documentation Web Page Folder Name.
        /// </summary>
        public const string ProcessDocumentationFolder = "Additional Files\\Process Documentation\\";

        /// <summary>
        /// The process documentation XSL folder.
        /// </summary>
        public const string ProcessDocumentationXslFolder = "Xsl\\";

        /// <summary>
        /// The process documentation cascating style-sheets folder.
        /// </summary>
        public const string ProcessDocumentationStyleSheetsFolder = "StyleSheets\\";

        /// <summary>
        /// The process documentation images folder.
        /// </summary>
        public const string ProcessDocumentationImagesFolder = "Images\\";

        /// <summary> The json media type. </summary>
        public const string JsonMimeType = "application/json";

        /// <summary> The xml media type. </summary>
        public const string XmlMimeType = "text/xml";

        /// <summary> The csv media type. </summary>
        public const string CsvMimeType = "text/csv";

        /// <summary>
        /// Gets the Common Apikey header
        /// </summary>
        public const string CustomApiKeyHeader = "x-api-key";

        /// <summary> The cloud OCR controller name. </summary>
        public const string CloudOCRControllerName = "CloudOCR";

        /// <summary>
        /// The user controller name
        /// </summary>
        public const string UserControllerName = "User";

        /// <summary> The cloud extract controller name. </summary>
        public const string CloudExtractControllerName = "CloudExtract";

        /// <summary> The cloud extract method name. </summary>
        public const string CloudExtractDeleteSecretMethodName = "CloudExtract_DeleteSecret";

        /// <summary> The license client controller name. </summary>
        public const string LicenseClientControllerName = "LicenseClient";

        /// <summary>
        /// The UseDevelopmentStorage connection string used to connect azure storage emulator
        /// </summary>
        public const string AzureUserDevStorageString = "UseDevelopmentStorage=true";

        /// <summary>
        /// The link to the TaldeRo Online Help
        /// </summary>
        public const string OnlineHelpLink = "/help/Workspace/index.html";

        /// <summary>
        /// The link to the TaldeRo Offline Help
        /// </summary>
        public const string OfflineHelpLink = "./custom/Help.html";

        /// <summary>
        /// SVG File type
        /// </summary>
        public const string Svg = "svg";

        /// <summary>
        /// The JavaScript script tag
        /// </summary>
        public const string JSScriptTag = "<SCRIPT";

        /// <summary>
        /// A lazy capture group that matches as few characters as possible, including none at all.
        /// Because it can match the empty string, it does not check anything on its own. It only
        /// constrains input once it is combined with the anchors and tokens defined next to it.
        /// </summary>
        public const string PercentageValidFormat = @"(.*?)";

        /// <summary>
        /// A single asterisk. Inside a regular expression it is a quantifier, so it has to be
        /// escaped there if a literal asterisk is meant. The same character also appears in
        /// IllegalNameCharacters.
        /// </summary>
        public const string Asterisk = "*";

        /// <summary>
        /// A single dollar sign. Inside a regular expression it is the end anchor, so it has to be
        /// escaped there if a literal dollar sign is meant.
        /// </summary>
        public const string Dollar = "$";

        /// <summary>
        /// A single caret. Inside a regular expression it is the start anchor, or negates a
        /// character class when it comes first in brackets. It has to be escaped there if a literal
        /// caret is meant.
        /// </summary>
        public const string CaretSymbol = "^";

        /// <summary>
        /// Gets the Query Syntax
        /// </summary>
        public const string QuestionMark = "?";

        /// <summary> The apikey header. </summary>
        public const string ApiKeyHeader = "api-key";

        /// <summary> The OpenAI Content Type header. </summary>
        public const string ContentType = "ContentType";

        /// <summary>
        /// The literal "function" is kept lowercase. String comparisons in .NET are ordinal and
        /// case-sensitive by default, so changing the case would change whatever is matched or
        /// sent.
        /// </summary>
        public const string AIToolType = "function";

        /// <summary>
        /// The link description max length.
        /// </summary>
        public const int LinkDescriptionMaxLength = 255;

        /// <summary> File Name in Blob </summary>
        public const string AzureBlobFileName = "Job_{0}.zip";

        /// <summary> File Name in Blob </summary>
        public const string AzureBlobStringFileName = "Job_{0}.txt";

        /// <summary> File Name in Blob </summary>
        public const string AzureBlobDataObjectFileName = "Job_{0}.json";

        /// <summary> File Name in Blob </summary>
        public const string AzureBlobXmlFileName = "Job_{0}.xml";

        /// <summary> Streaming service config file name </summary>
        public const string StreamingServiceConfigFileName = "DalsaTix.StreamingService.exe.config";

        /// <summary> Streaming service error logfile name </summary>
        public const string ErrorLogFileName = "ErrorLog.txt";

        /// <summary> -1 </summary>
        public const string All = "-1";

        /// <summary>
        /// The character used to seperate rows in a configuration value
        /// </summary>
        public const char NewlineSeperator = '\n';

        /// <summary>
        /// The Tungsten Machine Learning provider Id.
        /// </summary>
        public const string TungstenProviderUniqueId = "64764AFA26104A1BAB01CED3D4F4C4B7";
        /// <summary>
        /// Like the other unique ids in this class, this is 32 uppercase hex characters with no
        /// hyphens, which is the same shape as ZeroGuid. It is the same hex string that forms the
        /// tail of TungstenOCRProviderName.
        /// </summary>
        public const string TungstenOCRProviderUniqueId = "452D39DCDD7B411ABAD4618D633C71F8";
        /// <summary>
        /// The name is the literal prefix "Tungsten" followed by exactly the same 32 hex characters
        /// as TungstenOCRProviderUniqueId. If that id ever changes, this name has to change with
        /// it, or the two will stop referring to the same provider.
        /// </summary>
        public const string TungstenOCRProviderName = "Tungsten452D39DCDD7B411ABAD4618D633C71F8";
        /// <summary>
        /// Unlike the other provider unique ids, this one carries the "Tungsten" prefix ahead of
        /// its 32 hex characters. A check that expects a bare 32-character hex id will therefore
        /// reject it. It also does not share its hex part with TungstenOCRProviderUniqueId.
        /// </summary>
        public const string TungstenOCRWithLayoutProviderUniqueId = "Tungsten69ABF8C27ABD4E958FF91ACF3390BCBD";
        /// <summary>
        /// This is a display name, not an id. Unlike TungstenOCRProviderName, it does not embed a
        /// unique id, so it must not be used where an id is expected.
        /// </summary>
        public const string TungstenOCRWithLayoutProviderName = "Tungsten with Layout";

        /// <summary>
        /// A two-letter value used as it stands. Any comparison made against it will be
        /// case-sensitive unless the caller chooses otherwise.
        /// </summary>
        public const string SerialNumberWithAA = "AA";
        /// <summary>
        /// The Tungsten Knowledge Base provider Id.
        /// </summary>
        public const string TungstenKnowledgeBaseProviderUniqueId = "951337EDF6124CC48EB026BBFC02E4B8";
        /// <summary>
        /// A 32-character uppercase hex id with no hyphens, which matches the format of the other
        /// unique ids in this class.
        /// </summary>
        public const string TaldeRoDefaultMCPServerUniqueId = "3AF775B56D37434CBA96B2A8E20309FD";

        /// <summary>
        /// /The AI Act image file name
        /// </summary>
        public const string AIActImage = "mark_ai.png";
        /// <summary>
        /// Kept as a string of decimal digits, so it is compared against text, such as an error
        /// code rendered as a string, and not against a number. Because it is negative, the leading
        /// minus sign is part of the value, and any comparison against it has to keep that sign.
        /// </summary>
        public const string NoAvailableLicenseException = "-2147198848";

        /// <summary>
        /// The directory separator.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Reviewed")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
        public static string DirectorySeparator = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// The illegal name characters.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
        public static char[] IllegalNameCharacters = { '?', '*', '<', '>', '|', '%', '#', '&'};

        /// <summary>
        /// The SVG Files which act as invalid resulted  output in web browser/client 
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Should be public and static")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Must be public.")]
        public static List<string> SvgDisallowed = new List<string>()
                      {"<a ",
                       "<animate",
                       "color-profile",
                       "<cursor",
                       "<discard",
                       "<fedropshadow",
                       "<font-face",
                       "<font-face-format",
                       "<font-face-name",
                       "<font-face-src",
                       "<font-face-uri",
                       "<foreignobject",
                       "<hatch"  ,
                       "<hatchpath",
                       "<mesh"    ,
                       "<meshgradient",
                       "<meshpatch",
                       "<meshrow",
                       "<missing-glyph",
                       "<script",
                       "<set"    ,
                       "<solidcolor",
                       "<unknown",
                       "<use",
                       "<iframe",
                       "<foreignObject",
                       "XMLHttpRequest"};

        /// <summary>
        /// Gets a value indicating whether read from file stream.
        /// </summary>
        public static bool ReadFromFileStream => true;
    }
}
