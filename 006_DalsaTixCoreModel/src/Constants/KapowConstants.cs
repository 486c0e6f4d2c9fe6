/*
 * Supplies fixed names, XML fragments, URL paths, format templates and numeric settings, grouped
 * into static classes by the feature that uses them. Most strings are pieces that callers join
 * together or pass to string.Format to build XML requests, JSON-RPC messages, OAuth form fields,
 * header values and REST URLs. A piece's leading or trailing spaces, quotes, dots and slashes are
 * therefore part of what it means. Because each member is const, C# copies its value into every
 * calling assembly at build time, so a changed value reaches other assemblies only after they are
 * rebuilt. The SuppressMessage attributes only silence code-analysis naming rules and leave the
 * values unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Strings for XML and REST calls to a robot repository and run service: data-type names,
    /// request and response tags, bare element names, credential setting keys, type and member
    /// names as text, and path pieces.
    /// </summary>
    public static class KapowConstants
    {
        public const string Binary = "Binary";
        public const string Boolean = "Boolean";
        public const string Character = "Character";
        public const string Country = "Country";
        public const string Currency = "Currency";
        public const string Date = "Date";
        public const string Html = "Html";
        public const string Image = "Image";
        public const string Integer = "Integer";
        /// <summary>
        /// LongText and ShortText hold two words with a space between them, so under an ordinal
        /// comparison they are not equal to "LongText" or "ShortText".
        /// </summary>
        public const string LongText = "Long Text";
        public const string Language = "Language";
        public const string Number = "Number";
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
         Justification = "Ok")]
        public const string PDF = "PDF";
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "EXCEL",
        Justification = "Ok")]
        public const string EXCEL = "EXCEL";
        public const string Properties = "Properties";
        /// <summary>
        /// The text has a space between its two words, unlike the identifier.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "No change needed")]
        public const string RefindKey = "Refind Key";
        public const string ShortText = "Short Text";
        public const string Xml = "Xml";
        public const string Session = "Session";
        public const string KapowPrefix = "Kapow_";
        /// <summary>
        /// In a verbatim string each doubled quote becomes one quote in the value. The value ends
        /// with a line break, so a request element appended after it starts on its own line.
        /// </summary>
        public const string RepositoryCallHeader =
@"<?xml version=""1.0"" encoding=""UTF-8""?>
<!DOCTYPE repository-request PUBLIC ""-//Kapow Technologies//DTD Repository 1.3//EN"" ""http://www.kapowtech.com/robosuite/repository_1_3.dtd"">
";
        /// <summary>
        /// Holds only the XML declaration and a line break, with no DOCTYPE; unlike
        /// RepositoryCallHeader, it sets standalone="yes".
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public const string RoboServerCallHeader =
@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>
";
        /// <summary>
        /// Holds only the request element, so a complete document needs RepositoryCallHeader in
        /// front of it.
        /// </summary>
        public const string GetProjects = @"<repository-request>
<get-projects/>
</repository-request>";
        /// <summary>
        /// A path from the server root that includes its query string, so the scheme and host go in
        /// front of it.
        /// </summary>
        public const string RepositoryRead = "/secure/RepositoryAPI?format=xml";
        /// <summary>
        /// The trailing slash lets a robot path follow directly: "/rest/run/" + "Library:/a.robot"
        /// gives "/rest/run/Library:/a.robot".
        /// </summary>
        public const string RobotExecute = "/rest/run/";
        /// <summary>
        /// This is an opening tag only, and no constant here holds its closing tag. The names from
        /// ExecuteTypeName through ExecuteValueAttribute are bare names without angle brackets.
        /// </summary>
        public const string ExecuteValues = "<values>";
        public const string ExecuteTypeName = "typeName";
        public const string InnerType = "type";
        public const string InnerName = "name";
        public const string ExecuteValuesList = "values";
        public const string ExecuteValueList = "value";
        public const string ExecuteValueAttribute = "attribute";
        /// <summary>
        /// These are bracketed start and end tags. ProjectList holds the same element name without
        /// brackets. ProjectListClass and ProjectNamesMember hold Pascal-case identifier text
        /// rather than XML names.
        /// </summary>
        public const string ProjectListStart = "<project-list>";
        public const string ProjectListEnd = "</project-list>";
        public const string ProjectList = "project-list";
        public const string ProjectName = "project-name";
        public const string ProjectListClass = "ProjectList";
        public const string ProjectNamesMember = "ProjectNames";
        /// <summary>
        /// RobotListStart has no matching end-tag constant in this class.
        /// </summary>
        public const string RobotListStart = "<robot-list>";
        public const string RobotList = "robot-list";
        public const string RobotListClass = "RobotList";
        public const string RobotName = "robot-name";
        public const string RobotNameMember = "RobotName";
        public const string Robot = "robot";
        /// <summary>
        /// RobotExtension includes its leading dot, so "Load" + ".robot" gives "Load.robot" with no
        /// extra separator.
        /// </summary>
        public const string RobotExtension = ".robot";
        /// <summary>
        /// Each start and end pair wraps a value between them: GetRobots + "P" + GetRobotsEnd gives
        /// &lt;get-robots-in-project&gt;P&lt;/get-robots-in-project&gt;.
        /// </summary>
        public const string GetRobots = "<get-robots-in-project>";
        public const string GetRobotsEnd = "</get-robots-in-project>";
        public const string GetRobotSignature = "<get-robot-signature>";
        public const string GetRobotSignatureEnd = "</get-robot-signature>";
        public const string RobotSignatureStart = "<robot-signature>";
        public const string RobotSignature = "robot-signature";
        public const string RobotSignatureClass = "RobotSignature";
        /// <summary>
        /// These are bare hyphenated element names without angle brackets, unlike the Start and End
        /// tag constants.
        /// </summary>
        public const string InputObjectList = "input-object-list";
        public const string ReturnedTypeList = "returned-type-list";
        public const string ReturnedType = "returned-type";
        public const string ReturnedAttribute = "returned-attribute";
        public const string InputObject = "input-object";
        public const string InputAttribute = "input-attribute";
        public const string AttributeName = "attribute-name";
        public const string AttributeType = "attribute-type";
        public const string VariableName = "variable-name";
        public const string TypeName = "type-name";
        public const string InputAttributeList = "input-attribute-list";
        public const string ReturnedAttributeList = "returned-attribute-list";
        /// <summary>
        /// LastModified is the hyphenated element name, and LastModifiedMember is the Pascal-case
        /// member text.
        /// </summary>
        public const string LastModified = "last-modified";
        public const string LastModifiedMember = "LastModified";
        public const string RepositoryResponseStart = "<repository-response>";
        public const string RepositoryResponseEnd = "</repository-response>";
        public const string RepositoryRequestStart = "<repository-request>";
        public const string RepositoryRequestEnd = "</repository-request>";
        /// <summary>
        /// The trailing space means this text appears only in an opening error tag that carries
        /// attributes. Neither "&lt;error&gt;" nor "&lt;errorMessage&gt;" contains it, because in
        /// those the character after "&lt;error" is not a space.
        /// </summary>
        public const string ErrorResponse = "<error ";
        public const string ErrorMessage = "<errorMessage>";
        public const string ErrorMessageEnd = "</errorMessage>";
        /// <summary>
        /// RobotErrorResponse is a complete opening tag with no attributes, so it matches only
        /// "&lt;robot-error&gt;" written exactly that way.
        /// </summary>
        public const string RobotErrorResponse = "<robot-error>";
        public const string ErrorResponseEnd = "</error>";
        public const string Post = "POST";
        /// <summary>
        /// The body should be encoded as UTF-8 to agree with this charset and with the encoding
        /// declared in RepositoryCallHeader.
        /// </summary>
        public const string RepositoryContentType = "text/xml;charset=utf-8";
        /// <summary>
        /// These hold key names, not credential values, and EncryptedPassword and Password are
        /// distinct keys.
        /// </summary>
        public const string EncryptedPassword = "EncryptedPassword";
        public const string Password = "Password";
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public const string EncryptedRoboServerPassword = "EncryptedRoboServerPassword";
        /// <summary>
        /// These are display-style key names with spaces. The identifier RoboServerUserName holds
        /// the text "Robo Server Credentials", not a user name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public const string RoboServerUserName = "Robo Server Credentials";
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public const string RoboServerHostName = "Robo Server Host Name";
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public const string RoboServerPort = "Robo Server Port";
        /// <summary>
        /// This is the same port as DefaultPortNumber but held as text. The two are separate
        /// literals, so changing one leaves the other as it was.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public const string RoboServerDefaultPort = "50000";
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Is the correct spelling")]
        public const string ClusterName = "Cluster";
        /// <summary>
        /// Type holds a label made of several words, not a type name.
        /// </summary>
        public const string Type = "Kapow Communication Type";
        /// <summary>
        /// RobotNamespace and RobotClass hold identical text.
        /// </summary>
        public const string RobotNamespace = "DalsaTix.Integration.Kapow.Robot";
        public const string ExecuteRobot = "ExecuteRobot";
        /// <summary>
        /// The identifier ExecuteRpaRobot holds the text "ExecuteRPANode", so any lookup by this
        /// value searches for a name ending in Node, not Robot.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa",
         Justification = "Ok")]
        public const string ExecuteRpaRobot = "ExecuteRPANode";
        public const string ExecuteRobot2 = "ExecuteRobot2";
        public const string ExecuteRobot3 = "ExecuteRobot3";
        public const string KapowRobot = "KapowRobot";
        public const string KapowDelegatesRobotActivityHandler = "KapowDelegates.RobotActivityHandler";
        public const string DalsaTixWeb = "DalsaTix.Web";
        /// <summary>
        /// In a regular string "\\" is one backslash, so this value is two folder names joined by a
        /// single backslash. Root below is likewise one backslash character.
        /// </summary>
        public const string RobotFolderName = "Generated Assemblies\\Robot Assemblies";
        public const string Root = "\\";
        public const string Dll = ".dll";
        /// <summary>
        /// The value ends in a slash, so a relative path can follow without another separator.
        /// </summary>
        public const string RepositoryLibrary = "Library:/";
        /// <summary>
        /// These are start and end tags in matching pairs, each with its angle brackets.
        /// </summary>
        public const string RestRequestStart = "<rest-request>";
        public const string RestResultStart = "<rest-result>";
        public const string RestResultEnd = "</rest-result>";
        public const string RestRequestEnd = "</rest-request>";
        public const string ParametersStart = "<parameters>";
        public const string ParametersEnd = "</parameters>";
        /// <summary>
        /// The value stops right after "=", so the caller writes the quoted variable name and the
        /// closing "&gt;" itself.
        /// </summary>
        public const string VariableStart = "<variable variableName=";
        public const string VariableEnd = "</variable>";
        /// <summary>
        /// AttributeStart, a type, AttributesName and a name join into one tag: "&lt;attribute
        /// type=\"" + "text" + "\" name=\"" + "title" gives &lt;attribute type="text" name="title.
        /// The caller then adds the closing quote, "&gt;", the value and AttributeEnd.
        /// </summary>
        public const string AttributeStart = "<attribute type=\"";
        public const string AttributesName = "\" name=\"";
        /// <summary>
        /// The XPath starts with "//", so it finds parameters elements at any depth in the
        /// document.
        /// </summary>
        public const string ParametersNode = "//parameters";
        /// <summary>
        /// Despite their identifiers, SchemaElement and NamespaceUri hold the attribute names of
        /// the xsd and xsi namespace declarations, not an element or a URI.
        /// </summary>
        public const string SchemaElement = "xmlns:xsd";
        public const string NamespaceUri = "xmlns:xsi";
        public const string AttributeEnd = "</attribute>";
        public const string RobotClass = "DalsaTix.Integration.Kapow.Robot";
        public const string RobotSettings = "robotSettings";
        public const string IntegrationSiteIdentity = "IntegrationSiteIdentity";
        public const string ProjectIdentity = "ProjectIdentity";
        /// <summary>
        /// NameMember, IdMember and AddInId hold Pascal-case member names, distinct from the
        /// lower-case XML names above.
        /// </summary>
        public const string NameMember = "Name";
        public const string IdMember = "Id";
        public const string AddInId = "AddInId";
        public const int DefaultPortNumber = 50000;
        public const string SocketProtocol = "http://";
        public const string SecureSocketProtocol = "https://";
        /// <summary>
        /// Pilcrow characters wrap "%2F", the percent-encoded form of "/".
        /// </summary>
        public const string SlashReplacementString = "¶%2F¶";
        /// <summary>
        /// The hex literal is larger than int.MaxValue, so unchecked is needed to reinterpret its
        /// bits as an int. Because the top bit is set, the resulting int is negative.
        /// </summary>
        public const int ClusterNotDefined = unchecked((int)0x80131600);
        public const string AddToQueue = "AddToQueue";
        /// <summary>
        /// The doubled quotes of the verbatim string give name="AddToQueue" with its own quotes,
        /// whereas AddToQueue above holds the bare name.
        /// </summary>
        public const string AddToQueueName = @"name=""AddToQueue""";
        public const string RobotHandler = "RobotActivityHandler";
        public const string DotNetControllerHandler = "DotNetControllerHandler";
        public const string MethodParameters = "methodParameters";
        /// <summary>
        /// These are fully qualified type names held as text in namespace.type form.
        /// </summary>
        public const string KapowDelegates = "DalsaTix.Core.Model.Integration.Kapow.KapowDelegates";
        public const string KapowRobotHandler = "robotHandler";
        public const string KapowControllerHandler = "controllerHandler";
        public const string AssemblyMethodParameters = "DalsaTix.Scripting.DotNetAssembly.AssemblyMethodParameters";
        /// <summary>
        /// This is token text delimited by percent signs.
        /// </summary>
        public const string CallbackHandler = "%DOTNETCONTROLLER_HANDLER%";
    }

    /// <summary>
    /// Names and fixed values for a JSON-RPC 2.0 client: method names, request ids, parameter and
    /// result member names, and the line markers of an event-stream reply.
    /// </summary>
    public static class MCPConstants
    {
        //General
        public const string JsonRpcVersion = "2.0";
        /// <summary>
        /// This is an HTTP header name, and HTTP compares header names without regard to case.
        /// </summary>
        public const string MCPSessionID = "Mcp-Session-Id";

        //Request Ids
        public const int InitializeRequestId = 1;
        /// <summary>
        /// There is one fixed id per request kind. Under JSON-RPC a reply carries the id of its
        /// request, so ids 1, 2 and 3 tell replies apart only while each kind has at most one
        /// request outstanding.
        /// </summary>
        public const int ToolsListRequestId = 2;
        public const int ToolsCallRequestId = 3;

        //initialize Request Methods
        public const string InitializeMethod = "initialize";
        /// <summary>
        /// JSON-RPC method names are compared as exact, case-sensitive strings, including the
        /// slash.
        /// </summary>
        public const string ToolsListMethod = "tools/list";
        public const string ToolsCallMethod = "tools/call";

        //initialize Request Attributes
        public const string ProtocolVersionName = "protocolVersion";
        /// <summary>
        /// This is the value sent under protocolVersion in the initialize request.
        /// </summary>
        public const string ProtocolVersion = "2025-03-26";
        public const string ClientCapabilities = "capabilities";
        public const string ClientInfo = "clientInfo";
        public const string Name = "name";
        public const string Version = "version";
        /// <summary>
        /// These are the client name and version reported inside clientInfo.
        /// </summary>
        public const string MCPClientName = "TaldeRoMCPClient";
        public const string MCPClientVersion = "1.0";

        //Tools/Call request attributes
        public const string ToolNameParameter = "name";
        /// <summary>
        /// ToolNameParameter, ToolName and Name all hold "name", because each names the same member
        /// in a different JSON object.
        /// </summary>
        public const string ToolArgumentsParameter = "arguments";

        //Response constants
        public const string Code = "code";
        public const string Error = "error";
        public const string Message = "message";
        public const string Result = "result";
        public const string IsError = "isError";
        public const string Content = "content";
        public const string Text = "text";
        /// <summary>
        /// A dotted path: the tools member inside the result member of a reply.
        /// </summary>
        public const string ResultTools = "result.tools";
        public const string ToolName = "name";
        public const string ToolDescription = "description";
        public const string ToolInputSchema = "inputSchema";
        /// <summary>
        /// A reply can arrive as plain JSON or as an event stream whose lines carry
        /// ResponseEventMessage and ResponseData.
        /// </summary>
        public const string ApplicationJson = "application/json";
        public const string TextEventStream = "text/event-stream";
        /// <summary>
        /// In an event stream, the text after "data:" on a line is that event's payload. "event:
        /// message" is the line that names the event type.
        /// </summary>
        public const string ResponseData = "data:";
        public const string ResponseEventMessage = "event: message";
        /// <summary>
        /// Single brace characters held as strings, so they take part in string operations rather
        /// than char ones.
        /// </summary>
        public const string StartBracket = "{";
        public const string EndBracket = "}";

        // Common values
        public const int Zero = 0;
    }
    /// <summary>
    /// OAuth 2.0 names: ids of variables that hold client settings and tokens, form field names and
    /// grant types for token requests, JWT client-assertion claim and header names, and
    /// Authorization header templates.
    /// </summary>
    public static class OAuthConstants
    {
        // Environment Variables
        public const string ClientIdVariableId = "CLIENT_ID";
        /// <summary>
        /// The variable ids are upper case with underscores and are separate from the lower-case
        /// form field names below, such as CLIENT_ID versus client_id.
        /// </summary>
        public const string ClientSecretVariableId = "CLIENT_SECRET";
        public const string AccessTokenUrlVariableId = "ACCESS_TOKEN_URL";
        public const string ScopeVariableId = "SCOPE";
        public const string AuthCodeVariableId = "AUTHORIZATION_CODE";
        public const string RedirectUriVariableId = "REDIRECT_URI";
        public const string CodeVerifierVariableId = "CODE_VERIFIER";
        public const string PostParamsVariableId = "POST_PARAMETERS";
        public const string QueryParamsVariableId = "QUERY_PARAMETERS";
        public const string AccessTokenVariableId = "ACCESS_TOKEN";
        public const string ResourceIdVariableId = "RESOURCE_ID";
        public const string AccessTokenExpiryVariableId = "ACCESS_TOKEN_EXPIRY_IN_SECONDS";
        public const string RefreshTokenVariableId = "REFRESH_TOKEN";
        public const string UserNameVariableId = "USER_NAME";
        public const string PasswordVariableId = "PASSWORD";

        /// <summary>
        /// A short holds values up to 32767, so 1000 fits; the type fixes no unit.
        /// </summary>
        public const short SleepTimeBetweenRetriesForLock = 1000;

        public const string AuthorizationHeaderName = "Authorization";

        /// <summary>
        /// These are string.Format templates: TokenAuthorizationHeaderValue with "abc" gives
        /// "Bearer abc". The Basic scheme expects the base64 of "user:password" as its argument.
        /// </summary>
        public const string BasicAuthorizationHeaderValue = "Basic {0}";
        public const string TokenAuthorizationHeaderValue = "Bearer {0}";
        /// <summary>
        /// The prefix includes its trailing space, so removing these seven characters from "Bearer
        /// abc" leaves "abc".
        /// </summary>
        public const string TokenAuthorizationHeaderValuePrefix = "Bearer ";
        /// <summary>
        /// The value has a space on both sides, so it joins text before and after it without adding
        /// separators.
        /// </summary>
        public const string CertificationAuthorizationHeaderValuePrefix = " CertificateThumbnail ";

        /// <summary>
        /// These are the standard grant_type values for authorization code, client credentials and
        /// resource owner password grants.
        /// </summary>
        public const string AuthorizationCodeGrantType = "authorization_code";
        public const string ClientCredentialsGrantType = "client_credentials";
        public const string ResourceOwnerPasswordGrantType = "password";

        /// <summary>
        /// These are form field names for token requests. RefreshGrantType and
        /// RefreshTokenParamName share the text "refresh_token", but one is a grant_type value and
        /// the other a field name.
        /// </summary>
        public const string UsernameParamName = "username";
        public const string PasswordParamName = "password";
        public const string RefreshGrantType = "refresh_token";
        public const string RefreshTokenParamName = "refresh_token";
        public const string GrantTypeParamName = "grant_type";
        public const string ScopeParamName = "scope";
        public const string ClientIdParamName = "client_id";
        public const string ClientSecretParamName = "client_secret";
        public const string RedirectUriParamName = "redirect_uri";
        public const string CodeParamName = "code";
        /// <summary>
        /// code_verifier is the PKCE field that carries the verifier matching an earlier code
        /// challenge.
        /// </summary>
        public const string CodeVerifierParamName = "code_verifier";


        /// <summary>
        /// A client can authenticate with a signed JWT: client_assertion carries the token, and
        /// client_assertion_type carries the jwt-bearer URN below.
        /// </summary>
        public const string ClientAssertionTypeParamName = "client_assertion_type";
        public const string ClientAssertionParamName = "client_assertion";
        public const string ClientAssertionTypeParamValue = "urn:ietf:params:oauth:client-assertion-type:jwt-bearer";
        /// <summary>
        /// Registered JWT claim names for audience, expiry, issuer, token id, not-before, subject
        /// and issued-at. The exp, nbf and iat claims are counted in seconds since the Unix epoch.
        /// </summary>
        public const string AUDClaimName = "aud";
        public const string EXPClaimName = "exp";
        public const string ISSClaimName = "iss";
        public const string JTIClaimName = "jti";
        public const string NBFClaimName = "nbf";
        public const string SUBClaimName = "sub";
        public const string IATClaimName = "iat";
        /// <summary>
        /// JWT header names and values: RS256 means RSA signing with SHA-256, and kid names the key
        /// that signed.
        /// </summary>
        public const string AlgHeaderName = "alg";
        public const string AlgHeaderValue = "RS256";
        public const string KidHeaderName = "kid";
        public const string TypHeaderName = "typ";
        public const string TypeHeaderValue = "JWT";
        /// <summary>
        /// These minutes count toward the expiry check and are held in a short.
        /// </summary>
        public const short RefreshTokenExpiryCheckBufferInMinutes = 10;

        public const int DefaultMinimumAccessTokenValidityDurationInSeconds = 300; // 5 minutes

        public const string OAuthTokenEndpointUrl = "/oauth/token";

        /// <summary>
        /// These are values of the error member in an OAuth error reply; invalid_grant and
        /// invalid_client are standard OAuth 2.0 codes.
        /// </summary>
        public const string OAuthInvalidGrantErrorName = "invalid_grant";
        public const string OAuthInvalidClientErrorName = "invalid_client";
        public const string OAuthInternalErrorName = "internal_error";

        /// <summary>
        /// These hold the same text as ClientAssertionParamName, ClientAssertionTypeParamName and
        /// ClientAssertionTypeParamValue, so either set of names produces identical form fields.
        /// </summary>
        public const string OAuthClientAssertionParamName = "client_assertion";
        public const string OAuthClientAssertionTypeParamName = "client_assertion_type";
        public const string OAuthClientAssertionTypeParamValue = "urn:ietf:params:oauth:client-assertion-type:jwt-bearer";

        /// <summary>
        /// A minimum length held in a short; the type fixes no unit.
        /// </summary>
        public const short SharedSecretMinimumLength = 32;
    }

    /// <summary>
    /// Names for where a property gets its value from.
    /// </summary>
    public static class PropertyValueSourceConstants
    {
        public const string Dynamic = "Dynamic";
        /// <summary>
        /// DocumentType holds two words with a space, spelled as shown, so comparisons must use the
        /// text exactly as it stands rather than the identifier.
        /// </summary>
        public const string DocumentType = "Docuemnt Type";
        public const string Static = "Static";
        public const string ScanVrsProfile = "ScanVrsProfile";
        public const string FormVariable = "FormVariable";
    }

    /// <summary>
    /// Upper-case keys for a report's id and version.
    /// </summary>
    public static class ReportConstants
    {
        public const string ReportId = "REPORTID";
        public const string ReportVersion = "REPORTVERSION";
    }

    /// <summary>
    /// Role defaults: zero fixed and unit charge rates, a unit charge of 1, and the short codes 0
    /// for a fixed role and 1 for a floating one.
    /// </summary>
    public static class RoleConstants
    {
        public const double FixedChargeRate = 0.0;
        public const double UnitChargeRate = 0.0;
        public const int UnitCharge = 1;
        /// <summary>
        /// The value 99 also appears as mangeriallevel in RuntimeConstants.ResourceDetailsTag, but
        /// the two are separate literals.
        /// </summary>
        public const int NotASupervisor = 99;
        public const short RoleFloating = 1;
        public const short RoleFixed = 0;
        /// <summary>
        /// The XPath has no leading slash, so it is resolved from the context node; from the
        /// document node it starts at a processmaps root element.
        /// </summary>
        public const string RolesXPath = "processmaps/processmap/roleslist/role";
    }

    /// <summary>
    /// Runtime names: map template file names and hex ids, entity instance parameter names,
    /// WordprocessingML-style element names, XML escapes, field type names, XPaths and table-name
    /// prefixes.
    /// </summary>
    public static class RuntimeConstants
    {
        /// <summary>
        /// The verbatim string ends in one backslash, so a file name appends straight on:
        /// MapTemplates + AlertProcessBaseMap gives "MapTemplates\AlertProcessingBaseMap.xml".
        /// </summary>
        public const string MapTemplates = @"MapTemplates\";
        public const string AlertProcessBaseMap = "AlertProcessingBaseMap.xml";
        /// <summary>
        /// The hex ids are held as text and are compared or substituted exactly as written.
        /// </summary>
        public const string AlertMapProcessingId = "E3738FBA82AC49EFA4B56B42D9885718";
        public const string AlertProcessBaseMapName = "AlertProcessingBaseMap";
        public const string CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
        public const string CategoryName = "NameOfCategory";
        public const string ServerIdPlaceholder = "4E29697611C7A4499C4CC6346A25CB03";
        public const string CreatedByResource = "C9F4C397D984EC4EB08A16C84F65DBD9";
        /// <summary>
        /// The event processing map takes one more parameter than the processing map.
        /// </summary>
        public const int ProcessingMapParams = 4;
        public const int EventProcessingMapParams = 5;
        public const int MaximumBulkAuditEntryLimit = 230;

        public const string EveryoneResourceID = "7DF43CCDF24611D2804B00104B71BD15";

        /// <summary>
        /// Each S-prefixed constant is its partner with a leading "p": SPrevious is "p" + Previous.
        /// Each pair has to be changed together.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]

        public const string SPrevious = "pPREVIOUS_ENTITY_INSTANCE";
        public const string Previous = "PREVIOUS_ENTITY_INSTANCE";
        /// <summary>
        /// EntityType and XMLType are short values, and 32767 is short.MaxValue.
        /// </summary>
        public const short EntityType = 32761;

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const string SCurrent = "pCURRENT_ENTITY_INSTANCE";
        public const string Current = "CURRENT_ENTITY_INSTANCE";


        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const string SAction = "pACTION";
        public const string Action = "ACTION";

        [SuppressMessage("Microsoft.Naming", "CA1709:ConstantsMustStartWithUpperCaseLetter", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "SA1303:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const string SResource = "pRESOURCEID";
        public const string Resource = "RESOURCEID";
        /// <summary>
        /// The instance action names are each a verb followed by a space and "Instance".
        /// </summary>
        public const string AddInstance = "Add Instance";
        public const string ModifyInstance = "Modify Instance";
        public const string DeleteInstance = "Delete Instance";
        /// <summary>
        /// The trailing underscore lets a suffix attach directly: "SPP_PROCESS_DATA_" + "X".
        /// </summary>
        public const string ProcessData = "SPP_PROCESS_DATA_";
        public const short XMLType = 32767;
        public const string ResourceDisplayName = "ResourceID";
        public const string ActionDisplayName = "Action";
        public const string Url = "http";
        /// <summary>
        /// With the "w" prefix, these local names match WordprocessingML: tc, tr and tbl for cell,
        /// row and table; r and t for run and text; p for paragraph; br and cr for breaks; pPr and
        /// rPr for properties.
        /// </summary>
        public const string TextPrefix = "w";
        public const string TableColumnNode = "tc";
        public const string TableRowNode = "tr";
        public const string TableNode = "tbl";
        /// <summary>
        /// The two guillemets are non-ASCII characters that form an opening and closing pair.
        /// </summary>
        public const string LeftAngleQuote = "«";
        public const string RightAngleQuote = "»";
        public const string RuntimeManagerPrefix = "RPFX";
        public const string BusParamPrefix = "bp";
        public const string RuleVarsPrefix = "rv";
        /// <summary>
        /// XmlPrefix, SpaceAttribute and Preserve together make xml:space="preserve", which tells
        /// XML processors to keep leading and trailing spaces in an element's text.
        /// </summary>
        public const string Preserve = "preserve";
        public const string XmlPrefix = "xml";
        public const string SpaceAttribute = "space";
        public const string CarriageReturn = "cr";
        public const string TextNode = "t";
        public const string RowNode = "r";
        public const string LineBreakNode = "br";
        public const string ParaNode = "p";
        public const string ParaPropertiesNode = "pPr";
        public const string RowPropertiesNode = "rPr";
        public const string FieldSample = "fldsimple";
        /// <summary>
        /// Each character is paired with its XML entity. When escaping, "&amp;" must be replaced
        /// first; replacing it later would turn "&amp;lt;" into "&amp;amp;lt;".
        /// </summary>
        public const string GreaterThanCharacter = ">";
        public const string XmlGreaterThanCharacter = "&gt;";
        public const string LessThanCharacter = "<";
        public const string XmlLessThanCharacter = "&lt;";
        public const string AmpCharacter = "&";
        public const string XmlAmpCharacter = "&amp;";
        /// <summary>
        /// These are the two file names, and EntityProcessBaseMapName is the first one without
        /// ".xml".
        /// </summary>
        public const string EntityProcessBaseMap = "EventProcessingBaseMap.xml";
        public const string EntityProcessBaseSPPMap = "EventProcessingSPPBaseMap.xml";
        public const string EventMapProcessingId = "92E8F8EC6FD14DE68A44ED65C20DCCB0";
        public const string EntityProcessBaseMapName = "EventProcessingBaseMap";
        public const string DefinitionIdPlaceholder = "402051D5415648778C653657B0630BE0";
        /// <summary>
        /// A string.Format template: {0} is the resource id, {1} the name, {2} the category id and
        /// {3} the server id. Because {3} appears before {2} in the text, arguments go by index,
        /// not by order of appearance. The template contains no literal braces, so nothing needs
        /// escaping; every other element is fixed.
        /// </summary>
        public const string ResourceDetailsTag =
@"<resourcedetails>
                <resourceid>{0}</resourceid>
                <resourcename>{1}</resourcename>
                <resourcetype>3</resourcetype>
                <serverid>{3}</serverid>
                <categoryid>{2}</categoryid>
                <workingcategoryid />
                <workinggroupid />
                <emailaddress />
                <securitylevel>1</securitylevel>
                <skilllevelmin>10</skilllevelmin>
                <skilllevelmax>1</skilllevelmax>
                <fixedcost>0.000000</fixedcost>
                <varcostperiod>1</varcostperiod>
                <varcostrate>0.000000</varcostrate>
                <supervisorid />
                <userid />
                <encryptedpassword />
                <mangeriallevel>99</mangeriallevel>
                <associatedresources />
                </resourcedetails>";
        public const string EveryoneResourceName = "Everyone";
        public const string EventProcessingReplaceAdminID = "DA5EE8CE7A2F48638F7A3BCE88D59B29";
        public const string AdministratorsName = "Administrators";
        public const short AdminGroupResourceType = 3;
        /// <summary>
        /// Field type names with their xsd: counterparts. AttributeType, "xsi:type", is the
        /// standard attribute that names an element's schema type, as in xsi:type="xsd:double".
        /// </summary>
        public const string FieldTypeNumber = "Number";
        public const string FieldTypeDateTime = "DateTime";
        public const string FieldTypeDocument = "Document";
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSD",
         Justification = "porting as is is")]
        public const string FieldTypeXSDDouble = "xsd:double";
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSD",
         Justification = "porting as is is")]
        public const string FieldTypeXSDDateTime = "xsd:dateTime";
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSD",
         Justification = "porting as is is")]
        public const string FieldTypeXSDDocument = "xsd:DocumentData";
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSD",
         Justification = "porting as is is")]
        public const string FieldTypeXSDString = "xsd:string";
        public const string AttributeType = "xsi:type";
        public const string ProcessDataFieldValue = "Value";
        public const string FieldTypeYesNo = "YesNo";
        /// <summary>
        /// These are upper-case truth strings, unlike ScriptConstants.BooleanTrue and BooleanFalse.
        /// </summary>
        public const string IdsTrue = "TRUE";
        public const string IdsFalse = "FALSE";
        /// <summary>
        /// ProcessDataFieldsIds and ProcessDataField select from any depth because they start with
        /// "//". ID, Name, Type and Value/ValueMember are paths relative to a single Field element.
        /// </summary>
        public const string ProcessDataFieldsIds = "//Fields/ProcessDataFieldEntity/Field/ID";
        public const string ProcessDataField = "//Fields/ProcessDataFieldEntity/Field";
        public const string ProcessDataFieldId = "ID";
        public const string ProcessDataFieldName = "Name";
        public const string ProcessDataFieldType = "Type";
        public const string ProcessDataFieldChoiceValue = "Value/ValueMember";
        public const string EntityConstraint = "Constraints";
        public const string FieldTypeChoice = "Choice";
        /// <summary>
        /// This holds minus one as text, not as a number.
        /// </summary>
        public const string StringNumberMinus1 = "-1";
        public const string NumberOfRowsRequired = "NUMBER_OF_ROWS_REQUIRED";
        public const string EqualsCharacter = "=";
        /// <summary>
        /// The format gives a four-digit year, two-digit month and two-digit day joined by hyphens;
        /// "MM" means month, whereas "mm" would mean minutes.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
         Justification = "This is Ok")]
        public const string CmisDateFormat = "yyyy-MM-dd";
        public const string ExpressionNodeMethodSearchString = "public ExpressionNodeVariableCollection";
        public const short SuspendReasonLength = 50;

        /// <summary>
        /// Each table name ends in a dot so a column name can follow: "LIVE_ACTIVITY." + "ID" gives
        /// "LIVE_ACTIVITY.ID".
        /// </summary>
        public const string LiveActivityTable = "LIVE_ACTIVITY.";
        public const string JobHistoryTable = "JOB_HISTORY.";
        public const string FinishedJobHistoryTable = "FINISHED_JOB_HISTORY.";
    }

    /// <summary>
    /// Script names: logical operator keywords, boolean text, language codes and file naming.
    /// </summary>
    public static class ScriptConstants
    {
        public const string LogicalOperatorAnd = "AND";
        public const string LogicalOperatorOr = "OR";
        public const string LogicalOperatorNot = "NOT";
        /// <summary>
        /// "True" and "False" match what bool.ToString() returns in .NET.
        /// </summary>
        public const string BooleanTrue = "True";
        public const string BooleanFalse = "False";
        /// <summary>
        /// The language codes are 0 for C# and 1 for VB; CSharp and Vbnet are the matching text
        /// names.
        /// </summary>
        public const short LanguageIsCSharp = 0;
        public const short LanguageIsVBDotNet = 1;
        public const string ScriptLanguages = "AllScripts";
        /// <summary>
        /// The suffix has no separator, so "Rule" + "Script.dll" gives "RuleScript.dll".
        /// </summary>
        public const string ScriptDllSuffix = "Script.dll";
        /// <summary>
        /// A fixed string in GUID form, used as exact text.
        /// </summary>
        public const string ScriptNewLineGuid = "ED8DE806-C610-49E7-A488-D06C8AFED1A3";
        public const short MaximumErrors = 10;
        public const string CSharp = "C#";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vbnet",
         Justification = "ok")]
        public const string Vbnet = "VB";
    }

    /// <summary>
    /// Security names: passcode length and character groups, SAML query names and signing
    /// templates, relay-state cookie naming and XML signature algorithm URIs.
    /// </summary>
    public static class SecurityConstants
    {
        /// <summary>
        /// The passcode length is 8. The numeric group leaves out 0 and 1, the upper group leaves
        /// out I, O, U and V, and the lower group leaves out h, l, u and v. The special group
        /// includes "&amp;", "=", "?" and "/", so a passcode placed in a URL needs encoding.
        /// </summary>
        public const int PasscodeLength = 8;
        public const string PasscodeLowerCharactersGroup = "abcdefgijkmnopqrstwxyz";
        public const string PasscodeUpperCharactersGroup = "ABCDEFGHJKLMNPQRSTWXYZ";
        public const string PasscodeNumericCharactersGroup = "23456789";
        public const string PasscodeSpecialCharactersGroup = "*$-+?_&=!%{}/";
        public const string PasscodeNotificationProcessResourceIdInitVarId = "RESOURCEID";
        public const string PasswordNotificationProcessUrl = "FORMNAME";
        public const string SessionId = "SESSIONID";
        /// <summary>
        /// An enum value can be const; the PasswordHashingAlgorithm enum comes from
        /// DalsaTix.Common.
        /// </summary>
        public const PasswordHashingAlgorithm PasswordHashingAlgorithmForCurrentVersion = PasswordHashingAlgorithm.SHA1;
        public const string DefaultTenantUserPasswordForUpgrade = "password";
        public const string FederatedSecurityRelayStatesCookieNamePrefix = "_RELAY_STATE_";
        /// <summary>
        /// Formatting with "7" gives "_RELAY_STATE_7", which begins with
        /// FederatedSecurityRelayStatesCookieNamePrefix; the two values have to be changed
        /// together.
        /// </summary>
        public const string FederatedSecurityRelayStatesCookieNameFormat = "_RELAY_STATE_{0}";
        public const int FederatedSecurityRelayStatesCookieExpiryInMinutes = 5;
        public const string SamlRelayStateQueryStringName = "RelayState";
        public const string SamlSigAlgQueryStringName = "SigAlg";
        public const string SamlSignatureQueryStringName = "Signature";
        public const string SamlRequestQueryStringName = "SAMLRequest";
        /// <summary>
        /// These are templates for the query string that gets signed, in the order SAMLRequest,
        /// RelayState, SigAlg. The signature covers this exact text, so reordering the fields or
        /// changing how the arguments are encoded gives a different signature.
        /// </summary>
        public const string SamlRequestQueryStringFormatToSign = "SAMLRequest={0}&SigAlg={1}";
        public const string SamlRequestQueryStringFormatToSignWithRelayState = "SAMLRequest={0}&RelayState={1}&SigAlg={2}";
        public const string SamlLogoffBindingTypeQueryStringParameterName = "TASamlBindingType";
        /// <summary>
        /// A JSON fragment in the "__type":"Name:#Namespace" form that DataContractJsonSerializer
        /// writes as a type hint.
        /// </summary>
        public const string RelayStateJsonTypeProperty = @"""__type"":""RelayState:#DalsaTix.Core.Model.Authentication.Saml""";
        /// <summary>
        /// Algorithm identifier URIs defined by the XML Signature specifications; they are compared
        /// as exact strings.
        /// </summary>
        public const string RsaSha1XmlDsigUri = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
        public const string RsaSha256XmlDsigUri = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
        public const string RsaSha384XmlDsigUri = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384";
        public const string RsaSha512XmlDsigUri = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512";
        public const string DsaSha1XmlDsigUri = "http://www.w3.org/2000/09/xmldsig#dsa-sha1";
        public const string DsaSha256XmlDsigUri = "http://www.w3.org/2009/xmldsig11#dsa-sha256";
        public const string ECDsaSha1XmlDsigUri = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha1";
        public const string ECDsaSha256XmlDsigUri = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256";
        public const string ECDsaSha384XmlDsigUri = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha384";
        public const string ECDsaSha512XmlDsigUri = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha512";

        /// <summary>
        /// This holds the same text as the RESOURCEID keys in the other classes.
        /// </summary>
        public const string ResourceId = "RESOURCEID";

    }

    /// <summary>
    /// Simulation defaults: one occurrence per job and a timeframe of 60 seconds.
    /// </summary>
    public static class SimulationConstants
    {
        public const int DefaultJobNoOfOccurrences = 1;
        public const int SimulationTimeframeInSeconds = 60;
    }

    /// <summary>
    /// Relative REST paths, query and header names, and fixed codes for a signing-package service.
    /// </summary>
    public static class GarrotixConstants
    {
        /// <summary>
        /// These paths have no leading slash, so they join a base address that ends in "/".
        /// </summary>
        public const string RestBaseUrl = "cirrus/rest/v8";

        public const string RestUrlForPackages = "cirrus/rest/v8/packages";
        public const string RestUrlForNewPackage = "cirrus/rest/v8/package";
        public const string RestUrlForAccounts = "cirrus/rest/v8/accounts";
        public const string RestUrlForUser = "cirrus/rest/v8/configuration";
        /// <summary>
        /// Format templates: RestUrlForSigners with "p1" and "s2" gives
        /// "cirrus/rest/v8/packages/p1/signers/s2".
        /// </summary>
        public const string RestUrlForDocumentSignerFields = "cirrus/rest/v8/packages/{0}/documents/{1}";
        public const string RestUrlForSigners = "cirrus/rest/v8/packages/{0}/signers/{1}";
        public const string RestUrlForDocumentContent = "cirrus/rest/v8/packages/documents/{0}";

        public const string RestUrlForTextField = "cirrus/rest/v8/packages/documents/textfields/{0}";
        public const string RestUrlForCheckBoxField = "cirrus/rest/v8/packages/documents/checkboxes/{0}";

        /// <summary>
        /// The get and delete paths have identical text, so which action is taken depends on the
        /// HTTP method used with them.
        /// </summary>
        public const string RestUrlForPackage = "cirrus/rest/v8/packages/{0}";
        public const string RestDeleteUrlForPackage = "cirrus/rest/v8/packages/{0}";

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "API",
         Justification = "needed")]
        public const string APIKeyRequestHeaderName = "api_key";
        public const string PackageTypeFilterQueryStringParameter = "packageTypeFilter";

        /// <summary>
        /// These are fixed upper-case codes sent to and read from the service.
        /// </summary>
        public const string TemplatePackageType = "TEMPLATE";
        public const string TextBoxSigningDocumentFieldType = "TextField";
        public const string CheckBoxSigningDocumentFieldType = "CheckBox";
        public const string EmailRecipientSignerType = "SIGNER";
        public const string EmailRecipientReviewerType = "REVIEWER";
        public const string PackageNameSeparator = "-";
        /// <summary>
        /// SEQ and PAR are the signing order codes; C2S, HW, PH and IMG are the signing mode codes.
        /// </summary>
        public const string SequentialSigningOrder = "SEQ";
        public const string ParallelSigningOrder = "PAR";
        public const string RestPackageType = "PACKAGE";
        public const string SignerRole = "SIGNER";
        public const string SigningModeClickToSign = "C2S";
        public const string SigningModeHandwritten = "HW";
        public const string SigningModePhoto = "PH";
        public const string SigningModeImage = "IMG";
        public const string PackageCheckBoxSignedState = "SIGNED";
        public const string ContentTypeJson = "application/json";
        public const string PackageIdQueryParameter = "packageid";
        public const string SourceTemplateIdQueryParameter = "src_id";
        public const string SchedulePackageQueryParameter = "schedule";
        public const string DeletePackageQueryParameter = "delete_existing";

        public const string StartsWithQueryParameter = "startswith";

        /// <summary>
        /// These hold dotted keys rather than sentence text.
        /// </summary>
        public const string DefaultEmailSubject = "mail.message.signing.subject.default";
        public const string DefaultEmailBody = "mail.message.signing.text.default";

        /// <summary>
        /// A prefix of image media types, so "image/png" starts with it.
        /// </summary>
        public const string ImagePart = "image/";


        /// <summary>
        /// Despite its identifier, this holds the PDF media type.
        /// </summary>
        public const string ApplicationImagePart = "application/pdf";
        /// <summary>
        /// The leading space stays in the output: formatting with "P" gives " P deletion".
        /// </summary>
        public const string PackageDeletion = " {0} deletion";
        public const string PackageCreation = "creation";
        public const string WordDocumentFormat = "MS_WORD";
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "PDF",
         Justification = "ok")]
        public const string PDFDocumentFormat = "PDF";
        /// <summary>
        /// The upper bound on a package name's length, as an int.
        /// </summary>
        public const int PackageNameMaxLength = 128;
    }
}
