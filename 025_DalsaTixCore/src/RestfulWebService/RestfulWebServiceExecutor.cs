/*
 * Runs a configured REST call and turns its reply into output values. ExecuteMethod and
 * ExecuteRestfulServiceMethod both go through InternalExecuteRestfulService, which loads the web
 * service's settings, substitutes input values into the request body and URI, checks the base URL
 * against the whitelist, and dispatches on the HTTP verb. Each verb method builds its request with
 * SetUpRequest, records request debug info on the shared output, sends the request, and hands the
 * reply to GetResponseData. In single-response mode the body goes to output.Response and
 * expressions are evaluated on it afterwards. In multi-response mode values are collected per
 * response mapping, and placeholder markers keep their positions when a status or call does not
 * match.
 */
using System;
using System.Net;
using System.Xml;
using System.Collections;
using System.Globalization;
using System.Xml.XPath;

using System.IO;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using System.Security.Cryptography.X509Certificates;

using System.Security.Cryptography;
using Microsoft.IdentityModel.JsonWebTokens;
using DalsaTix.Core.Model.SecureStorage;
using Microsoft.IdentityModel.Tokens;

namespace DalsaTix.Core.RestfulWebService
{
    using RestfulWebService = DalsaTix.Core.Model.References.WebServices.RestfulWebService;

    public partial class RestfulWebServiceExecutor
    {
        /// <summary>
        /// Runs the call in single-response mode. The returned output carries the raw response, the
        /// debug info and any expression values. ErrorCode stays 0 unless the server answered with
        /// an HTTP error.
        /// </summary>
        public RestfulWebServiceOutput ExecuteMethod(RestfulWebService restfulWebService, RestfulWebServiceInputCollection restfulWebServiceInputs, RestfulServiceExpressionCollection expressionVariableCollection)
        {
            #region Validation

            ArgumentValidator.ValidateForNotNull("restfulWebService", restfulWebService);
            ArgumentValidator.ValidateForNotNull("restfulWebServiceInputs", restfulWebServiceInputs);
            // Expressions must be non-null here, but an empty collection is allowed and simply
            // yields no expression values.
            ArgumentValidator.ValidateForNotNull("expressionVaraibles", expressionVariableCollection);

            #endregion

            RestfulWebServiceOutput data = new RestfulWebServiceOutput
            {
                ErrorCode = 0
            };

            // Single-response mode passes no response mappings or response headers, because
            // GetResponseData only reads them when returnMultipleResponses is true.
            InternalExecuteRestfulService(restfulWebService, restfulWebServiceInputs, expressionVariableCollection, false, null, null, ref data);

            return data;
        }

        /// <summary>
        /// Shared core of both public entry points. The caller's output is filled through the ref
        /// parameter, and the returned output data only matters in multi-response mode.
        /// WebExceptions become either a thrown UserException, when SuspendJobOnError is set, or
        /// recorded error data. UserExceptions pass through unchanged, and any other exception is
        /// wrapped as RestWebServiceException.
        /// </summary>
        private RestfulWebServiceOutputData InternalExecuteRestfulService(RestfulWebService restfulWebService, RestfulWebServiceInputCollection restfulWebServiceInputs, RestfulServiceExpressionCollection expressionVariableCollection, bool returnMultipleResponses, RestfulServiceResponseMappingCollection responseMappings, HttpHeaderCollection responseHeaders, ref RestfulWebServiceOutput output)
        {
            WebService webService = null;
            // Starts as an empty result, so a verb outside the four handled cases, or a failure
            // before any reply, returns empty mapping data.
            var restfulWebServiceOutputData = new RestfulWebServiceOutputData();
            try
            {
                var reader = new ServerReader();

                WebServiceIdentity identity = new WebServiceIdentity
                {
                    Id = restfulWebService.WebServiceId,
                    Name = restfulWebService.WebServiceName
                };

                // A new channel factory is opened and disposed for this single lookup; the second
                // argument of GetWebServiceReference is true.
                using (CoreServiceChannelFactory<IServerService> channelService = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    webService = channelService.CreateChannel().GetWebServiceReference(identity, true);
                }

                if (webService != null)
                {
                    // Substitutes inputs into the request template. The result is a string, or the
                    // raw byte array of the first byte[] input that is reached.
                    object request = ProcessInput(restfulWebServiceInputs, restfulWebService.Request.ToString());
                    // The processed body text becomes the payload for any JSON Web Signature
                    // header, so the signature covers the same body that is sent.
                    HttpHeaderCollection headers = ProcessInputForHeaders(restfulWebServiceInputs, request.ToString());

                    // Only the base URL is checked, before the verb-specific relative URI is
                    // appended.
                    WhitelistValidator.ValidateForServiceUrlWhitelist(webService.Url.AbsoluteUri);

                    // The URI template is processed per verb, and the processed body is stored
                    // only for POST and PUT. Both assignments overwrite the caller's
                    // RestfulWebService object.
                    switch (restfulWebService.HttpVerb)
                    {
                        case HttpVerb.GET:
                            restfulWebService.Uri = ProcessInput(restfulWebServiceInputs, restfulWebService.Uri).ToString();
                            restfulWebServiceOutputData = GenerateGetRequest(restfulWebService, webService, headers, responseMappings, responseHeaders, returnMultipleResponses, ref output);
                            break;

                        case HttpVerb.POST:
                            restfulWebService.Uri = ProcessInput(restfulWebServiceInputs, restfulWebService.Uri).ToString();
                            restfulWebService.Request = request;
                            restfulWebServiceOutputData = GeneratePostRequest(restfulWebService, webService, headers, responseMappings, responseHeaders, returnMultipleResponses, ref output);
                            break;

                        case HttpVerb.PUT:
                            restfulWebService.Uri = ProcessInput(restfulWebServiceInputs, restfulWebService.Uri).ToString();
                            restfulWebService.Request = request;
                            restfulWebServiceOutputData = GeneratePutRequest(restfulWebService, webService, headers, responseMappings, responseHeaders, returnMultipleResponses, ref output);
                            break;

                        case HttpVerb.DELETE:
                            restfulWebService.Uri = ProcessInput(restfulWebServiceInputs, restfulWebService.Uri).ToString();
                            restfulWebServiceOutputData = GenerateDeleteRequest(restfulWebService, webService, headers, responseMappings, responseHeaders, returnMultipleResponses, ref output);
                            break;
                    }

                    // Expressions are only evaluated in single-response mode. Multi-response mode
                    // evaluates its own expressions per mapping inside GetResponseData.
                    if (!returnMultipleResponses)
                    {
                        EvaluateExpressions(restfulWebService, ref output, expressionVariableCollection);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWebServiceRequest);
                }
            }
            catch (WebException ex)
            {
                // An HTTP error status, such as 404 or 500, arrives here with a response attached,
                // so its body and headers can still be read.
                if (ex.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)ex.Response)
                    {
                        // The status code is stored both on the caller's output and on the local
                        // result. For example, a 404 sets ErrorCode to 404.
                        output.ErrorCode = restfulWebServiceOutputData.StatusCode = (short)errorResponse.StatusCode;
                        if (restfulWebService.SuspendJobOnError)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.RestWebServiceException, null, errorResponse.StatusDescription, errorResponse.StatusCode, errorResponse.StatusCode);
                        }
                        else
                        {
                            // When the job continues, the error body is processed like a normal
                            // reply and returned at once. In single-response mode expression
                            // evaluation is skipped.
                            restfulWebServiceOutputData = GetResponseData(errorResponse, restfulWebService, output, returnMultipleResponses, responseMappings, responseHeaders);
                            return restfulWebServiceOutputData;
                        }
                    }
                }

                // Only reached when there was no HTTP response, for example on a connection
                // failure or timeout, because every response-bearing path above either throws or
                // returns.
                if (ex.Status != WebExceptionStatus.Success)
                {
                    var errorMessage = Strings.GetString(StringName.RestfulServiceResponse, (short)ex.Status, ex.Status, ex.Message);
                    // The result being written to here is the fresh object from the start, because
                    // the verb method threw before it could return.
                    restfulWebServiceOutputData.RestfulServiceDebugInfo.ResponseData = output.RestfulServiceDebugInfo.ResponseData = errorMessage;
                    // Sets the reply to the reserved marker string, the same one used for
                    // unmatched mappings, so consumers can tell there was no real response.
                    output.Response = "_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170";
                    if (restfulWebService.SuspendJobOnError)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RestWebServiceException, ex.InnerException, ex.Message, ex.Source, ex.Status.ToString());
                    }

                    else
                    {
                        if (returnMultipleResponses)
                        {
                            // Fills every mapping position with the marker and clears the
                            // requested response headers, because there is no response to read
                            // them from.
                            SetDefaultValuesWhenProceedJobOnError(responseMappings, responseHeaders, restfulWebServiceOutputData, output, null);
                        }

                    }
                }


            }
            catch (UserException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.RestWebServiceException, null, ex.Message, ex.Source, ex.Source);
            }

            return restfulWebServiceOutputData;
        }

        /// <summary>
        /// Multi-response entry point. It converts the service info into a RestfulWebService entity
        /// and returns positional mapping values plus response headers. No expression collection is
        /// passed, since this mode never calls EvaluateExpressions.
        /// </summary>
        public RestfulWebServiceOutputData ExecuteRestfulServiceMethod(RestfulServiceInputData restfulServiceInput)
        {
            #region Validation

            ArgumentValidator.ValidateForNotNull("restfulServiceInput", restfulServiceInput);

            #endregion

            RestfulWebServiceOutput output = new RestfulWebServiceOutput();
            RestfulWebService restfulWebService = new RestfulWebService();
            restfulWebService.ConvertFromRestfulServiceInfo(restfulServiceInput.RestfulService);


            return InternalExecuteRestfulService(restfulWebService, restfulServiceInput.RequestParametersAndHeaders, null, true, restfulServiceInput.ResponseMappings, restfulServiceInput.ResponseHeaders, ref output);
        }

        /// <summary>
        /// Gets a token from the OAuth server service using the system session id. Each call opens
        /// its own channel, so every outgoing request to an OAuth-protected service makes one token
        /// call.
        /// </summary>
        public static AccessTokenInfo GetAccessToken(OAuthServerIdentity serverIdentity)
        {
            #region Validation

            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            #endregion

            using (CoreServiceChannelFactory<IOAuthServerService> channelService = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
            {
                return channelService.CreateChannel().GetAccessToken(GlobalSettings.SystemSessionId, serverIdentity, (int)OAuthServiceOperationType.AccessToken);
            }
        }

        /// <summary>
        /// Fills each expression's Value from output.Response, using XPath when the request type is
        /// XML and a JSON path otherwise. output.RestExpressions is set to the same collection
        /// being iterated. For each path, the inner loop writes the value to the first expression
        /// with that path, so a later duplicate path never receives its own value.
        /// </summary>
        private static void EvaluateExpressions(RestfulWebService restWebServiceEntity, ref RestfulWebServiceOutput output, RestfulServiceExpressionCollection exprVariables)
        {
            if ((exprVariables != null) && (exprVariables.Count > 0))
            {
                output.RestExpressions = exprVariables;
                object obj = null;

                foreach (var restExpr in exprVariables)
                {
                    if (restWebServiceEntity.RequestType == DataFormat.Xml)
                    {
                        obj = XPathSelect(output.Response, restExpr.Path);
                    }
                    else
                    {
                        obj = JsonConverter.Select(output.Response, restExpr.Path);
                    }
                    foreach (var expression in output.RestExpressions)
                    {
                        if (expression.Path == restExpr.Path)
                        {
                            expression.Value = obj;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the content type and the accepted type from the service's data format, and the bearer token of the
        /// service's OAuth server when it has one.
        /// </summary>
        private static void AddRequiredHeaders(HttpWebRequest request, WebService webservice, DataFormat requestType, RestfulWebService restWebServiceEntity)
        {
            // The same media type is used for Content-Type and Accept. XML gives application/xml,
            // and every other format gives application/json.
            string mediaType = requestType == DataFormat.Xml ? "application/xml" : "application/json";
            request.ContentType = mediaType;
            request.Accept = mediaType;

            if (webservice.WebServiceSettingsEntity != null && webservice.WebServiceSettingsEntity.OAuthServerIdentity != null)
            {
                // The token is fetched on every request and sent as a Bearer Authorization header.
                AccessTokenInfo accessTokenInfo = GetAccessToken(webservice.WebServiceSettingsEntity.OAuthServerIdentity);
                request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + accessTokenInfo.AccessToken);
            }
        }

        /// <summary>
        /// Builds the HttpWebRequest: URL, method, content headers, Basic or OAuth authorization,
        /// configured custom headers with input overrides, and an optional client certificate. As a
        /// fallback it can use the process's default credentials. It can change the settings
        /// entity: it replaces UserName and Password from external storage, and it writes override
        /// values into the configured headers.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
        private static HttpWebRequest SetUpRequest(RestfulWebService restWebServiceEntity, WebService webservice, HttpHeaderCollection overriddenHeaders)
        {
            HttpWebRequest request;
            Uri url = null;

            if (String.IsNullOrEmpty(restWebServiceEntity.Uri))
            {
                url = webservice.Url;
            }
            else
            {
                url = new Uri(webservice.Url.AbsoluteUri + restWebServiceEntity.Uri);
            }

            request = WebRequest.Create(url) as HttpWebRequest;
            // The method is the enum member's name, and it is upper-cased below so the request
            // line uses GET, POST, PUT or DELETE.
            request.Method = Enum.GetName(typeof(HttpVerb), restWebServiceEntity.HttpVerb);
            HttpUtilities.SetHttpRequestLimit(ref request);

            if (!string.IsNullOrWhiteSpace(request.Method))
            {
                request.Method = request.Method.ToUpperInvariant();
            }


            AddRequiredHeaders(request, webservice, restWebServiceEntity.RequestType, restWebServiceEntity);

            if (webservice.WebServiceSettingsEntity != null)
            {
                if (webservice.WebServiceSettingsEntity.CredentialsExternalStorage)
                {
                    // Two secret names are read from the first two CredentialsSecretNameVars, and
                    // the fetched values replace UserName and Password, in that order.
                    var reader = new RetrieveSecureStorageHelper().GetTwoValuesFromExternalStorage(webservice.WebServiceSettingsEntity.CredentialsSecretNameVars[0].Value.ToString(), webservice.WebServiceSettingsEntity.CredentialsSecretNameVars[1].Value.ToString());
                    webservice.WebServiceSettingsEntity.UserName = reader[0];
                    webservice.WebServiceSettingsEntity.Password = reader[1];
                }

                if (!string.IsNullOrEmpty(webservice.WebServiceSettingsEntity.UserName))
                {
                    string username = webservice.WebServiceSettingsEntity.UserName;
                    string password = webservice.WebServiceSettingsEntity.Password;
                    // Credentials are set for challenge-based authentication, and the
                    // Authorization header below also sends Basic authentication on the first
                    // request. For example, "user" and "pw" encode "user:pw" as ASCII and then
                    // Base64.
                    request.Credentials = new NetworkCredential(username, password);
                    byte[] encoded = System.Text.Encoding.ASCII.GetBytes(username + ":" + password);
                    request.Headers.Add("Authorization", string.Format(CultureInfo.InvariantCulture, "Basic {0}", Convert.ToBase64String(encoded)));
                }

                if ((webservice.WebServiceSettingsEntity.HttpHeaders != null) && (webservice.WebServiceSettingsEntity.HttpHeaders.Count > 0))
                {
                    // Input headers only override configured headers whose names match exactly.
                    // Input headers with no configured counterpart are not added, and none are
                    // applied when the service has no configured headers.
                    foreach (var header in overriddenHeaders)
                    {
                        var index = webservice.WebServiceSettingsEntity.HttpHeaders.FindIndex(item => item.Name == header.Name);
                        if (index > -1)
                        {
                            webservice.WebServiceSettingsEntity.HttpHeaders[index].Value = header.Value;
                        }
                    }
                    WebServiceHeaderProcessor webServiceHeaderProcessor = new WebServiceHeaderProcessor();
                    webServiceHeaderProcessor.PopulateRestServiceHeaders(request, webservice.WebServiceSettingsEntity.HttpHeaders);
                }

                if (webservice.WebServiceSettingsEntity.UseClientCertificate)
                {
                    var reader = new ServerReader();
                    var certificateSettings = reader.GetCertificateSettingsForWebService(webservice.WebServiceIdentity);
                    // The certificate is only attached when the stored Base64 string is non-blank.
                    // Otherwise the request goes out without one even though UseClientCertificate
                    // is set.
                    if (!string.IsNullOrWhiteSpace(certificateSettings.Base64CertificateString))
                    {
                        certificateSettings.Certificate = Convert.FromBase64String(certificateSettings.Base64CertificateString);
                        certificateSettings.CertificatePassword = certificateSettings.DecryptCertificatePassword("");
                        request.ClientCertificates.Add(new X509Certificate2(certificateSettings.Certificate, certificateSettings.CertificatePassword));
                    }
                }
            }

            // Default process credentials apply only when no user name, no OAuth server, no client
            // certificate on the settings and no external credential storage are configured.
            if (string.IsNullOrEmpty(webservice.WebServiceSettingsEntity.UserName))
            {
                if (webservice.WebServiceSettingsEntity.OAuthServerIdentity == null)
                {
                    if ((webservice.WebServiceSettingsEntity.ClientCertificate == null) || (webservice.WebServiceSettingsEntity.ClientCertificate.Certificate == null))
                    {
                        if (!webservice.WebServiceSettingsEntity.CredentialsExternalStorage)
                        {
                            request.Credentials = CredentialCache.DefaultCredentials;
                        }
                    }
                }
            }

            return request;
        }

        /// <summary>
        /// Returns the string value of the last node the XPath selects, or an empty string when
        /// nothing matches. Invalid XML or an invalid expression throws from XPathDocument or
        /// Compile.
        /// </summary>
        private static string XPathSelect(string xmlValue, string path)
        {
            string toReturn = string.Empty;

            using (StringReader reader = new StringReader(xmlValue))
            {
                XPathDocument xmlDoc = new XPathDocument(reader);
                XPathNavigator xmlNavigator = xmlDoc.CreateNavigator();
                XPathExpression xExpr = xmlNavigator.Compile(path);
                XPathNodeIterator xpathNodeIterator = xmlNavigator.Select(xExpr);

                while (xpathNodeIterator.MoveNext())
                {
                    // Each match overwrites the previous one, so with three matching nodes only
                    // the third value is returned.
                    toReturn = xpathNodeIterator.Current.Clone().Value;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Replaces each delimited input name in inputValue with that input's value and returns the
        /// result. If the matched input holds a byte array, that array is returned on its own
        /// instead of any string.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is ok")]
        private object ProcessInput(RestfulWebServiceInputCollection restfulWebServiceInputs, string inputValue)
        {
            ArrayList uniqueInputList = new ArrayList();

            string prefix = string.Empty;
            string postFix = string.Empty;

            try
            {
                // When the text parses as a rule script, the ~d; and ~dv; markers are removed and
                // names are delimited by the same character on both sides. When parsing throws
                // InvalidOperationException, the older prefix and postfix tokens are used on the
                // unparsed text.
                inputValue = new ConditionRuleParser().TryParseRuleToNewFormat(inputValue).Script;
                inputValue = inputValue.Replace("~d;", string.Empty);
                inputValue = inputValue.Replace("~dv;", string.Empty);
                prefix = "¬";
                postFix = "¬";
            }
            catch (InvalidOperationException)
            {
                prefix = "_%INPUT_PREFIX%_";
                postFix = "_%INPUT_POSTFIX%_";
            }

            StringBuilder procesedInputValue = new StringBuilder(inputValue);

            // Positions are found in the unchanged inputValue while replacements go into the
            // builder, so substituted values never shift the search or get scanned themselves.
            int inputPrefixIndex = inputValue.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);
            int inputPostfixIndex = 0;
            while ((inputPrefixIndex != -1) && (inputPostfixIndex != -1))
            {
                // The postfix search starts one character after the prefix start, so when prefix
                // and postfix are the same character it finds the closing delimiter. For example,
                // "id=¬x¬" gives the name "x".
                inputPostfixIndex = inputValue.IndexOf(postFix, inputPrefixIndex + 1, StringComparison.OrdinalIgnoreCase);

                if (inputPostfixIndex != -1)
                {
                    string inputParamName = inputValue.Substring(inputPrefixIndex + prefix.Length, inputPostfixIndex - inputPrefixIndex - prefix.Length);

                    // Despite its name, exists is true when the name has not been handled yet.
                    // Each name is processed once, because StringBuilder.Replace already replaces
                    // every occurrence.
                    bool exists = true;
                    foreach (string inputname in uniqueInputList)
                    {
                        if (inputParamName == inputname)
                        {
                            exists = false;
                            break;
                        }
                    }

                    if (exists)
                    {
                        uniqueInputList.Add(inputParamName);
                        foreach (var item in restfulWebServiceInputs)
                        {
                            if (item.Name == inputParamName)
                            {
                                VariableType inputType = VariableConverter.GetTypeOfValue(item.Value);
                                if (inputType == VariableType.Boolean)
                                {
                                    // Booleans are written in lower case, so true becomes "true"
                                    // rather than "True", as JSON and XML expect.
                                    procesedInputValue.Replace(prefix + inputParamName + postFix, Convert.ToString(item.Value, CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                                    break;
                                }
                                else if (inputType == VariableType.DateTime)
                                {
                                    // Date values are converted to universal time using the
                                    // dd_MM_yyyy_HH_mm_ss format before being written.
                                    procesedInputValue.Replace(prefix + inputParamName + postFix, Convert.ToString(VariableConverter.ConvertToUniversalTime(item.Value, VariableDateFormat.dd_MM_yyyy_HH_mm_ss), CultureInfo.InvariantCulture));
                                    break;
                                }
                                else
                                {
                                    // A byte-array input ends processing at once and becomes the
                                    // whole request, which lets POST and PUT send binary content
                                    // unchanged.
                                    if (item.Value is byte[])
                                        return item.Value;
                                    else
                                        procesedInputValue.Replace(prefix + inputParamName + postFix, Convert.ToString(item.Value, CultureInfo.InvariantCulture));
                                    break;
                                }
                            }
                        }
                    }

                    // Scanning continues after the closing delimiter. The loop ends when no
                    // further prefix is found, or when a prefix has no closing postfix.
                    inputPrefixIndex = inputValue.IndexOf(prefix, inputPostfixIndex + 1, StringComparison.OrdinalIgnoreCase);
                }
            }

            return procesedInputValue.ToString();
        }

        /// <summary>
        /// Builds a header for each input marked IsHeader. JSON Web Signature headers get a token
        /// signed over payload, and all others get the input value as invariant-culture text. A
        /// null input collection yields an empty header collection.
        /// </summary>
        private HttpHeaderCollection ProcessInputForHeaders(RestfulWebServiceInputCollection restfulWebServiceInputs, string payload)
        {
            var processedHeaderCollection = new HttpHeaderCollection();
            if (restfulWebServiceInputs != null)
            {
                var headers = restfulWebServiceInputs.FindAll((header) => header.IsHeader);
                var serverReader = new ServerReader();

                foreach (var input in headers)
                {
                    HttpHeader header = new HttpHeader
                    {
                        Name = input.Name
                    };

                    if (input.CustomHeaderType == CustomHeaderType.JsonWebSignature)
                    {
                        try
                        {
                            // The certificate is checked before signing. A CryptographicException
                            // from either step is reported as CertificateCannotBeLoaded.
                            serverReader.ValidateCertificate(input.JsonWebSignature.Base64CertificateRawData, input.JsonWebSignature.CertificatePassword);
                            string tokenId = string.Empty;
                            if (input.JsonWebSignature.TokenKeyId != null)
                            {
                                tokenId = input.JsonWebSignature.TokenKeyId.ToString();
                            }
                            // Token generation runs through RetryHandler with
                            // RetryType.OAuthUpdate and a count of 5. The closure writes straight
                            // into the header being built.
                            RetryHandler.ExecuteAction(() =>
                        {
                            header.Value = GenerateToken(input.JsonWebSignature.Base64CertificateRawData, input.JsonWebSignature.CertificatePassword, tokenId, payload);
                        }, RetryType.OAuthUpdate, 5);

                        }
                        catch (CryptographicException ex)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.CertificateCannotBeLoaded, ex);
                        }
                    }
                    else
                    {
                        header.Value = Convert.ToString(input.Value, CultureInfo.InvariantCulture);
                    }

                    processedHeaderCollection.Add(header);
                }
            }

            return processedHeaderCollection;
        }

        /// <summary>
        /// Signs payload with the certificate's RSA private key using RS256 and returns a JWS with
        /// the payload segment removed. A certificate without a private key throws
        /// CertificateCannotBeLoaded.
        /// </summary>
        private string GenerateToken(string base64Cert, string certPassword, string tokenKeyId, string payload)
        {
            string token = string.Empty;

            using (var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(base64Cert), certPassword, X509KeyStorageFlags.Exportable))
            {
                if (cert.HasPrivateKey)
                {
                    using (var privateKey = cert.GetRSAPrivateKey() as RSACng)
                    {
                        var securityKey = new RsaSecurityKey(privateKey);
                        // The key id goes into the token header as kid, and an empty string is
                        // used when no TokenKeyId was supplied.
                        securityKey.KeyId = tokenKeyId;

                        var signingCredentials = new Microsoft.IdentityModel.Tokens.SigningCredentials(securityKey, SecurityAlgorithms.RsaSha256);
                        var jsonWebTokenHandler = new JsonWebTokenHandler();
                        // Stops the handler from adding issued-at, not-before and expiry claims,
                        // so the signed content is exactly the payload given.
                        jsonWebTokenHandler.SetDefaultTimesOnTokenCreation = false;
                        token = jsonWebTokenHandler.CreateToken(payload, signingCredentials);

                        var tokenSegments = token.Split('.');
                        // A compact JWS has the form header.payload.signature. Keeping
                        // header..signature gives the detached form, and the receiver checks the
                        // signature against the request body it already has.
                        token = tokenSegments[0] + ".." + tokenSegments[2];
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CertificateCannotBeLoaded);
                }
            }

            return token;
        }

        private RestfulWebServiceOutputData GenerateGetRequest(RestfulWebService restWebServiceEntity, WebService webservice, HttpHeaderCollection overriddenHeaders, RestfulServiceResponseMappingCollection responseMappings, HttpHeaderCollection responseHeaders, bool returnMultipleResponses, ref RestfulWebServiceOutput output)
        {
            var outputData = new RestfulWebServiceOutputData();

            HttpWebRequest request = SetUpRequest(restWebServiceEntity, webservice, overriddenHeaders);

            output.RestfulServiceDebugInfo =
                new RestfulServiceDebugInfo
                {
                    RequestData = string.Empty,
                    RequestUrl = restWebServiceEntity.HttpVerb.ToString().ToUpperInvariant() + " " + request.RequestUri.ToString()
                };

            // Headers are captured after SetUpRequest, so the debug info shows the content,
            // authorization and custom headers actually set.
            foreach (string headerName in request.Headers.Keys)
            {
                output.RestfulServiceDebugInfo.RequestHeaders.Add(new HttpHeader { Name = headerName, Value = request.Headers[headerName] });
            }

            // HTTP error statuses throw WebException from GetResponse, which
            // InternalExecuteRestfulService handles.
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                outputData = GetResponseData(response, restWebServiceEntity, output, returnMultipleResponses, responseMappings, responseHeaders);
            }
            return outputData;
        }

        /// <summary>
        /// Reads the whole reply into memory, records it in the debug info, and then either sets
        /// output.Response (single-response mode) or builds positional mapping values and response
        /// headers (multi-response mode).
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Need to Check")]
        private RestfulWebServiceOutputData GetResponseData(HttpWebResponse webresponse, RestfulWebService restWebServiceEntity, RestfulWebServiceOutput output, bool returnMultipleResponses, RestfulServiceResponseMappingCollection responseMappings, HttpHeaderCollection responseHeaders)
        {
            var memoryStream = new MemoryStream();
            string responseData = string.Empty;
            var outputData = new RestfulWebServiceOutputData();

            var source = webresponse.GetResponseStream();
            // Buffering into a MemoryStream lets the body be read twice: first as text, then again
            // as raw bytes for Base64 document mappings.
            source.CopyTo(memoryStream);
            memoryStream.Position = 0;

            responseData = new StreamReader(memoryStream).ReadToEnd();

            output.RestfulServiceDebugInfo.ResponseData = Strings.GetString(StringName.RestfulServiceResponse, Convert.ToInt16(webresponse.StatusCode), webresponse.StatusCode, responseData);


            // In single-response mode, Document mapping replaces the text with the Base64 of the
            // raw bytes, so binary replies survive the trip through a string.
            if (returnMultipleResponses == false)
            {
                if (restWebServiceEntity.ResponseMappingType == DocumentMappingType.Document)
                {
                    memoryStream.Position = 0;
                    responseData = Convert.ToBase64String(ReadBinaryStream(memoryStream));
                }

                output.Response = responseData;
            }
            else
            {
                short statusCode = Convert.ToInt16(webresponse.StatusCode);
                outputData.RestfulServiceDebugInfo.StatusCode = outputData.StatusCode = statusCode;

                foreach (RestfulServiceResponseMapping responseMapping in responseMappings)
                {
                    // The status range is inclusive at both ends. For example, StatusFrom 200 and
                    // StatusTo 299 match 200, 204 and 299, but not 300.
                    if (statusCode >= responseMapping.StatusFrom && statusCode <= responseMapping.StatusTo)
                    {
                        if (responseMapping.ResponseMappingType == ResponseMappingType.Variable)
                        {
                            if (responseMapping.ResponseVariableMappingType == DocumentMappingType.Document)
                            {
                                memoryStream.Position = 0;
                                responseData = Convert.ToBase64String(ReadBinaryStream(memoryStream));
                            }
                            // A variable mapping adds exactly one entry: the whole body, or its
                            // Base64 form for document mappings.
                            outputData.ResponseMappings.Add(responseData);
                        }
                        else
                        {
                            string value = string.Empty;
                            foreach (var item in responseMapping.ResponseExpressions)
                            {
                                if (restWebServiceEntity.RequestType == DataFormat.Xml)
                                {
                                    value = XPathSelect(responseData, item.Path);

                                }
                                else
                                {
                                    value = JsonConverter.Select(responseData, item.Path);
                                }

                                // An expression mapping adds one entry per expression, in order,
                                // using XPath for XML requests and a JSON path otherwise.
                                outputData.ResponseMappings.Add(value);
                            }
                        }
                    }
                    else
                    {
                        // Unmatched mappings add the same number of entries as a match would, so
                        // positions stay aligned. For example, with status 404, a 200–299 variable
                        // mapping followed by a 400–499 mapping with two expressions gives
                        // [marker, value1, value2].
                        SetDefaultValuesForUnMatchedResponseStatus(responseMapping, outputData);
                    }
                }

                // Each requested header's Value is overwritten with the reply's header value. The
                // caller's collection is changed in place and then returned as ResponseHeaders.
                foreach (var item in responseHeaders)
                {
                    item.Value = webresponse.GetResponseHeader(item.Name);
                }


                outputData.RestfulServiceDebugInfo.ResponseHeaders = outputData.ResponseHeaders = responseHeaders;

                // Request debug details are copied from the shared output, where the verb method
                // recorded them, because the multi-response caller only gets outputData.
                outputData.RestfulServiceDebugInfo.ResponseData = output.RestfulServiceDebugInfo.ResponseData;

                outputData.RestfulServiceDebugInfo.RequestUrl = output.RestfulServiceDebugInfo.RequestUrl.ToString();

                outputData.RestfulServiceDebugInfo.RequestHeaders = output.RestfulServiceDebugInfo.RequestHeaders;

                outputData.RestfulServiceDebugInfo.RequestData = output.RestfulServiceDebugInfo.RequestData;
            }

            memoryStream.Close();

            return outputData;
        }

        /// <summary>
        /// Adds the reserved marker: once for each expression of an expression mapping, or once for
        /// a variable mapping. This matches how many values a matched mapping would add.
        /// </summary>
        private void SetDefaultValuesForUnMatchedResponseStatus(RestfulServiceResponseMapping responseMapping, RestfulWebServiceOutputData restfulWebServiceOutputData)
        {
            if (responseMapping.ResponseMappingType == ResponseMappingType.Expression)
            {
                foreach (var item in responseMapping.ResponseExpressions)
                {
                    restfulWebServiceOutputData.ResponseMappings.Add("_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170");
                }
            }
            else
            {
                restfulWebServiceOutputData.ResponseMappings.Add("_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170");
            }
        }

        /// <summary>
        /// Fills every mapping position with markers. Header values are read from errorResponse
        /// when there is one, and cleared otherwise. ResponseHeaders itself is only set when
        /// errorResponse is present, while the debug info always gets the headers.
        /// </summary>
        private void SetDefaultValuesWhenProceedJobOnError(RestfulServiceResponseMappingCollection responseMappings, HttpHeaderCollection responseHeaders, RestfulWebServiceOutputData restfulWebServiceOutputData, RestfulWebServiceOutput output, HttpWebResponse errorResponse)
        {
            foreach (var item in responseMappings)
            {
                SetDefaultValuesForUnMatchedResponseStatus(item, restfulWebServiceOutputData);
            }
            foreach (var item in responseHeaders)
            {
                if (errorResponse != null)
                {
                    item.Value = errorResponse.GetResponseHeader(item.Name);
                }
                else
                {
                    item.Value = string.Empty;
                }
            }

            restfulWebServiceOutputData.RestfulServiceDebugInfo.ResponseHeaders = responseHeaders;
            if (errorResponse != null)
            {
                restfulWebServiceOutputData.ResponseHeaders = responseHeaders;
            }
            // Request details come from the shared output, so a verb method must have recorded
            // them before the failure.
            restfulWebServiceOutputData.RestfulServiceDebugInfo.RequestUrl = output.RestfulServiceDebugInfo.RequestUrl.ToString();
            restfulWebServiceOutputData.RestfulServiceDebugInfo.RequestHeaders = output.RestfulServiceDebugInfo.RequestHeaders;
            restfulWebServiceOutputData.RestfulServiceDebugInfo.RequestData = output.RestfulServiceDebugInfo.RequestData;
        }

        /// <summary>
        /// Copies the stream from its current position to the end in 16 KB chunks. Callers reset
        /// Position to 0 first, because the text read has already reached the end.
        /// </summary>
        private byte[] ReadBinaryStream(Stream stream)
        {
            byte[] buffer = new byte[16384];
            using (var memoryStream = new MemoryStream())
            {
                int read = 0;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                }
                return memoryStream.ToArray();
            }
        }

        private RestfulWebServiceOutputData GeneratePostRequest(RestfulWebService restWebServiceEntity, WebService webservice, HttpHeaderCollection overriddenHeaders, RestfulServiceResponseMappingCollection responseMappings, HttpHeaderCollection responseHeaders, bool returnMultipleResponses, ref RestfulWebServiceOutput output)
        {
            var request = SetUpRequest(restWebServiceEntity, webservice, overriddenHeaders);
            RestfulWebServiceOutputData outputData = new RestfulWebServiceOutputData();

            // A byte-array request is sent as is; any other request is sent as the UTF-8 bytes of
            // its string form.
            byte[] postData = null;
            if (restWebServiceEntity.Request is byte[])
            {
                postData = (byte[])restWebServiceEntity.Request;
            }
            else
            {
                postData = System.Text.Encoding.UTF8.GetBytes(restWebServiceEntity.Request.ToString());
            }

            // ContentLength must be set before the body is written, because write-stream buffering
            // is turned off below and the request cannot work out the length itself.
            request.ContentLength = postData.Length;
            output.RestfulServiceDebugInfo = new RestfulServiceDebugInfo { RequestData = restWebServiceEntity.Request.ToString(), RequestUrl = restWebServiceEntity.HttpVerb.ToString().ToUpperInvariant() + " " + request.RequestUri.ToString() };

            if (restWebServiceEntity.RequestMappingType == DocumentMappingType.Document)
            {
                // For document mappings, the debug data shows the body decoded as UTF-8 instead of
                // the request object's ToString text, which for a byte array is only its type
                // name.
                output.RestfulServiceDebugInfo.RequestData = System.Text.Encoding.UTF8.GetString(postData);
            }

            foreach (string headerName in request.Headers.Keys)
            {
                output.RestfulServiceDebugInfo.RequestHeaders.Add(new HttpHeader { Name = headerName, Value = request.Headers[headerName] });
            }

            // The setting applies to the shared ServicePoint for the host, so it is set in both
            // directions to avoid reusing a value left by an earlier request.
            if (webservice.WebServiceSettingsEntity.RemoveExpect100ContinueHeader)
            {
                request.ServicePoint.Expect100Continue = false;
            }
            else
            {
                request.ServicePoint.Expect100Continue = true;
            }

            // The connection is closed after the reply, and the body streams out directly without
            // being buffered in memory.
            request.KeepAlive = false;
            request.AllowWriteStreamBuffering = false;

            // The body is written and the stream closed before GetResponse, which sends the
            // request and waits for the reply.
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(postData, 0, postData.Length);
            requestStream.Close();

            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                outputData = GetResponseData(response, restWebServiceEntity, output, returnMultipleResponses, responseMappings, responseHeaders);
            }
            return outputData;
        }

        /// <summary>
        /// Works like POST, except that keep-alive and write buffering keep their defaults.
        /// Expect100Continue is only ever switched off here, and it is set after the body is
        /// written, so otherwise the service point's existing value applies.
        /// </summary>
        private RestfulWebServiceOutputData GeneratePutRequest(RestfulWebService restWebServiceEntity, WebService webservice, HttpHeaderCollection overriddenHeaders, RestfulServiceResponseMappingCollection responseMappings, HttpHeaderCollection responseHeaders, bool returnMultipleResponses, ref RestfulWebServiceOutput output)
        {
            var request = SetUpRequest(restWebServiceEntity, webservice, overriddenHeaders);
            RestfulWebServiceOutputData outputdata = new RestfulWebServiceOutputData();

            byte[] postData = null;

            if (restWebServiceEntity.Request is byte[])
            {
                postData = (byte[])restWebServiceEntity.Request;
            }
            else
            {
                postData = System.Text.Encoding.UTF8.GetBytes(restWebServiceEntity.Request.ToString());
            }

            request.ContentLength = postData.Length;

            output.RestfulServiceDebugInfo = new RestfulServiceDebugInfo
            {
                RequestData = restWebServiceEntity.Request.ToString(),
                RequestUrl = restWebServiceEntity.HttpVerb.ToString().ToUpperInvariant() + " " + request.RequestUri.ToString()
            };

            foreach (string headerName in request.Headers.Keys)
            {
                output.RestfulServiceDebugInfo.RequestHeaders.Add(new HttpHeader { Name = headerName, Value = request.Headers[headerName] });
            }

            Stream requestStream = request.GetRequestStream();
            requestStream.Write(postData, 0, postData.Length);
            requestStream.Close();

            if (webservice.WebServiceSettingsEntity.RemoveExpect100ContinueHeader)
            {
                request.ServicePoint.Expect100Continue = false;
            }

            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                outputdata = GetResponseData(response, restWebServiceEntity, output, returnMultipleResponses, responseMappings, responseHeaders);
            }
            return outputdata;
        }

        /// <summary>
        /// DELETE sends no body. In multi-response mode the reply goes through GetResponseData. In
        /// single-response mode it is read directly as text, so Document mapping has no Base64
        /// conversion and the returned output data stays empty.
        /// </summary>
        private RestfulWebServiceOutputData GenerateDeleteRequest(RestfulWebService restfulWebService, WebService webservice, HttpHeaderCollection overriddenHeaders, RestfulServiceResponseMappingCollection responseMappings, HttpHeaderCollection responseHeaders, bool returnMultipleResponses, ref RestfulWebServiceOutput output)
        {
            var outputData = new RestfulWebServiceOutputData();
            string responseData = string.Empty;

            HttpWebRequest request = SetUpRequest(restfulWebService, webservice, overriddenHeaders);

            output.RestfulServiceDebugInfo =
                new RestfulServiceDebugInfo
                {
                    RequestData = string.Empty,
                    RequestUrl = restfulWebService.HttpVerb.ToString().ToUpperInvariant() + " " + request.RequestUri.ToString()
                };


            foreach (string headerName in request.Headers.Keys)
            {
                output.RestfulServiceDebugInfo.RequestHeaders.Add(new HttpHeader { Name = headerName, Value = request.Headers[headerName] });
            }

            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                if (returnMultipleResponses)
                {
                    outputData = GetResponseData(response, restfulWebService, output, returnMultipleResponses, responseMappings, responseHeaders);
                }
                else
                {
                    // The response text is recorded in the same status-formatted debug message
                    // that GetResponseData produces.
                    responseData = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    output.Response = responseData;
                    output.RestfulServiceDebugInfo.ResponseData = Strings.GetString(StringName.RestfulServiceResponse, Convert.ToInt16(response.StatusCode), response.StatusCode, responseData);
                }
            }

            return outputData;
        }
    }

}
