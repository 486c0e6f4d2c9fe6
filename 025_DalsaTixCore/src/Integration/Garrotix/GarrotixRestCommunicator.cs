/*
 * Talks to a remote document-signing service over its REST API, whose paths sit under
 * cirrus/rest/v8. It checks that a site is reachable, lists and reads templates, reads default
 * email text, and creates and deletes signing packages. Each public method loads the integration
 * site, checks its URL against the whitelist, builds an HttpWebRequest carrying an api_key header
 * and decodes the JSON reply. Read calls go through GetResponse. Create and delete go through
 * ConstructRequestObject and then ProcessRequest inside RetryHandler, and ProcessWebException
 * turns their failures into user exceptions. Creating from a template first copies processing
 * type, signer stages and widgets from the template before the body is serialized.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Integration.Garrotix.JsonClasses;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Integration.Garrotix.Package;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Server;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using JsonSerializer = DalsaTix.Common.Utilities.JsonSerializer;

namespace DalsaTix.Core.Integration.Garrotix
{
    /// <summary>
    /// The class has no fields: every call loads site settings again and builds new requests, so an
    /// instance carries nothing from one call to the next.
    /// </summary>
    public class GarrotixRestCommunicator : IGarrotixCommunicator
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationsite", integrationSite);

            IntegrationSiteValidationResults providerValidationResults = new IntegrationSiteValidationResults();
            // The result starts as invalid, so it stays invalid unless GetResponse returns.
            providerValidationResults.IsValidSite = false;

            if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
            }

            var baseUri = new Uri(integrationSite.WebServiceUrl);
            var uriBuilder = new UriBuilder(baseUri);
            // The relative path is added to whatever path the base URL already has, so a base URL
            // ending in "/" gives ".../cirrus/rest/v8/packages".
            uriBuilder.Path = uriBuilder.Path + "cirrus/rest/v8/packages";
            var request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            request.Method = "GET";
            HttpUtilities.SetHttpRequestLimit(ref request);
            AddAPIKeyToRequestHeader(request, integrationSite);
            try
            {
                request.GetResponse().Close();
                providerValidationResults.IsValidSite = true;

            }
            catch (WebException ex)
            {
                ExceptionHandler.ProcessException(ex);
                providerValidationResults.IsValidSite = false;
                // Connection-type failures (see IsConnectionException) get the localized
                // connection-failed text; any other web error, such as an HTTP error status,
                // reports the raw exception message.
                providerValidationResults.ErrorSummery = IsConnectionException(ex) ? ErrorStrings.GetErrorString(ErrorCode.IntegrationConnectionFailedError, ex, ex.Message) : ex.Message;
            }

            return providerValidationResults;
        }

        /// <summary>
        /// Lists template packages by adding packageTypeFilter=TEMPLATE to the packages query and
        /// converting each returned PackageIdentity into a template identity, keeping the service's
        /// order.
        /// </summary>
        public SignDocTemplateIdentityCollection GetGarrotixTemplates(IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSiteIdentity), integrationSiteIdentity);
            var templateIdentities = new SignDocTemplateIdentityCollection();
            // The site is looked up by name only; any Id in the identity is not used here.
            var integrationSite = this.GetIntegrationSiteUsingName(integrationSiteIdentity);
            if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
            }

            var baseUri = new Uri(integrationSite.WebServiceUrl);
            var uriBuilder = new UriBuilder(baseUri);
            uriBuilder.Path += "cirrus/rest/v8/packages";
            uriBuilder.Query = this.AddQueryStringParameter(uriBuilder.Query, "packageTypeFilter", "TEMPLATE");
            var request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            request.Method = "GET";
            HttpUtilities.SetHttpRequestLimit(ref request);
            this.AddAPIKeyToRequestHeader(request, integrationSite);
            // GetResponse does not catch errors, so an HTTP error status reaches the caller as the
            // WebException raised by HttpWebRequest.GetResponse.
            List<PackageIdentity> results = this.GetResponse<List<PackageIdentity>>(request);
            results.ForEach(x => templateIdentities.Add(x.ConvertToGarrotixTemplateIdentity()));
            return templateIdentities;
        }

        /// <summary>
        /// Reads a template with one request for the package plus one request per document, then
        /// fills each document's Fields list before converting the package.
        /// </summary>
        public SignDocTemplateSettings GetGarrotixTemplate(IntegrationSiteIdentity integrationSiteIdentity, SignDocTemplateIdentity templateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(templateIdentity), templateIdentity);

            var garroTixServer = GetIntegrationSiteUsingName(integrationSiteIdentity);
            if (!string.IsNullOrEmpty(garroTixServer.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(garroTixServer.WebServiceUrl);
            }

            Package packageObj = this.GetPackage(garroTixServer, templateIdentity.Id);

            foreach (var document in packageObj.DocumentEntries)
            {
                GarroTixDocumentData documentData = this.GetDocumentData(garroTixServer, templateIdentity.Id, document.Id);
                // Fields is rebuilt from scratch, holding text fields first and then check boxes;
                // either group may be missing from the reply and is then skipped.
                document.Fields = new List<JsonClasses.SigningDocumentField>();

                if (documentData.TextFields != null)
                {
                    foreach (var field in documentData.TextFields)
                    {
                        // FieldType is set here because the text and check-box lists arrive
                        // separately and lose that distinction once merged into one list.
                        field.FieldType = "TextField";
                        document.Fields.Add(field);
                    }
                }

                if (documentData.CheckBoxFields != null)
                {
                    foreach (var field in documentData.CheckBoxFields)
                    {
                        field.FieldType = "CheckBox";
                        document.Fields.Add(field);
                    }
                }
            }

            // The conversion runs on the package changed in the loop above, so the fields
            // collected there are part of the result.
            return packageObj.ConvertToGarrotixTemplateSettings();
        }

        /// <summary>
        /// Fetches configuration entries whose keys start with mail.message.signing and keeps only
        /// the default signing subject and body.
        /// </summary>
        public GarrotixUserSettings GetGarrotixUserSettings(IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
            var garroTixServer = GetIntegrationSiteUsingName(integrationSiteIdentity);

            if (!string.IsNullOrEmpty(garroTixServer.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(garroTixServer.WebServiceUrl);
            }

            var baseUri = new Uri(garroTixServer.WebServiceUrl);
            var uriBuilder = new UriBuilder(baseUri);
            uriBuilder.Path = uriBuilder.Path + "cirrus/rest/v8/configuration";

            var signingConfigParameters = new List<RequestQueryParameter>();
            signingConfigParameters.Add(new RequestQueryParameter("startswith", "mail.message.signing"));
            // AddQueryParameters replaces the whole query string, so this request's query is
            // exactly startswith=mail.message.signing.
            this.AddQueryParameters(signingConfigParameters, uriBuilder);

            var request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            request.Method = "GET";
            HttpUtilities.SetHttpRequestLimit(ref request);
            this.AddAPIKeyToRequestHeader(request, garroTixServer);

            var configSettings = this.GetResponse<UserConfigurationSettings[]>(request);

            var jsonUserSettings = new UserSettings();
            // Keys other than the two checked below are ignored; if a key appears twice, the later
            // value wins, and a missing key leaves that UserSettings property at its initial
            // value.
            foreach (var setting in configSettings)
            {
                if (setting.Key == "mail.message.signing.subject.default")
                {
                    jsonUserSettings.DefaultEmailSubject = setting.Value;
                }
                else if (setting.Key == "mail.message.signing.text.default")
                {
                    jsonUserSettings.DefaultEmailBody = setting.Value;
                }
            }

            return jsonUserSettings.ConvertToGarrotixUserSettings();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch exception to abort request")]
        public string CreateSigningPackage(IntegrationSiteIdentity integrationSiteIdentity, SignDocumentsActivitySettings activitySettings, JobActivityIdentity jobActivity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(activitySettings), activitySettings);

            var garroTixServer = this.GetIntegrationSiteUsingName(integrationSiteIdentity);
            if (!string.IsNullOrEmpty(garroTixServer.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(garroTixServer.WebServiceUrl);
            }

            var signingPackage = new RestSigningPackage(activitySettings, jobActivity);
            // Template data must be merged before ConvertToJson below, because the body text holds
            // the package state as it is at that moment.
            if (signingPackage.TemplateId != null)
            {
                this.UpdateSigningPackage(garroTixServer, signingPackage);
            }

            string path = string.Format(CultureInfo.InvariantCulture, "cirrus/rest/v8/package");
            var parmeters = new List<RequestQueryParameter>();
            string bodyText = JsonSerializer.ConvertToJson(signingPackage);
            // The template is named as src_id only when at least one document has no inline
            // Content. For example, TemplateId "T1" with documents whose Content is "abc" and ""
            // sends src_id=T1, while all-filled documents send no src_id.
            if (!string.IsNullOrEmpty(signingPackage.TemplateId) && signingPackage.Documents.Find((RestDocument doc) => string.IsNullOrEmpty(doc.Content)) != null)
            {
                parmeters.Add(new RequestQueryParameter("src_id", signingPackage.TemplateId));
            }

            // schedule and delete_existing are sent on every create, after any src_id, giving a
            // query such as src_id=T1&schedule=true&delete_existing=true.
            parmeters.Add(new RequestQueryParameter("schedule", "true"));
            parmeters.Add(new RequestQueryParameter("delete_existing", "true"));
            var request = this.ConstructRequestObject(garroTixServer, path, "POST", parmeters, bodyText, "creation");
            var response = this.ProcessRequest(request, "creation");
            // ProcessRequest keeps the parsed body only for a 201 Created reply; an OK reply
            // yields a fresh object with no Id, which also ends here.
            if (response == null || string.IsNullOrEmpty(response.Id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SignDocumentsCreationError, null, (int)HttpStatusCode.BadRequest, "creation", string.Empty);
            }

            return response.Id;
        }

        /// <summary>
        /// Deletes a package by Id with a DELETE request; the site may be found by Id or by name,
        /// and the URL whitelist check happens inside ConstructRequestObject.
        /// </summary>
        public void DeleteSigningPackage(IntegrationSiteIdentity integrationSiteIdentity, string packageId)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
            var garroTixServer = this.GetIntegrationSiteUsingNameOrId(integrationSiteIdentity);
            string path = string.Format(CultureInfo.InvariantCulture, "cirrus/rest/v8/packages/{0}", packageId);
            RestResponse responseObj = null;

            // The label starts with a space and carries the package Id, so error and log text
            // reads like "... abc deletion".
            string type = string.Format(CultureInfo.CurrentCulture, " {0} deletion", packageId);
            // The body is empty and the parameter list is null, so no request stream is written
            // and no query string is set.
            HttpWebRequest request = this.ConstructRequestObject(garroTixServer, path, "DELETE", null, string.Empty, type);
            responseObj = this.ProcessRequest(request, type);
            // Success is set by ProcessRequest for 200 OK and 201 Created; any other outcome that
            // gets back to here is reported as an error.
            if (responseObj != null && responseObj.Success)
            {
                Logger.LogMessage(Strings.GetString(StringName.GarrotixPackageDeletionSuccessful, packageId), LogCategory.Information);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SignDocumentsCreationError, null, (int)HttpStatusCode.BadRequest, type, string.Empty);
            }
        }

        /// <summary>
        /// Copies data from the stored template package into the outgoing package: the processing
        /// type, each signer's stage and each document's widgets and signature fields.
        /// </summary>
        private void UpdateSigningPackage(IntegrationSite garroTixServer, RestSigningPackage signingPackage)
        {
            var package = this.GetPackage(garroTixServer, signingPackage.TemplateId);
            signingPackage.ProcessingType = package.ProcessingType;
            foreach (var signer in signingPackage.Signers)
            {
                // Signers are matched by template signer Id against SignerId; a signer with no
                // match keeps its own Stage.
                var signObj = package.Signers.Find((Signer sign) => sign.Id == signer.SignerId);
                if (signObj != null)
                {
                    signer.Stage = signObj.Stage;
                }
            }

            foreach (var document in signingPackage.Documents)
            {
                this.UpdateWidgetData(garroTixServer, signingPackage, document);
            }
        }

        /// <summary>
        /// For each template field that has a field with the same FieldId in this document, copies
        /// the template widgets onto it. Document fields with no template match, and template
        /// fields with no document match, are left as they are.
        /// </summary>
        private void UpdateWidgetData(IntegrationSite garroTixServer, RestSigningPackage signingPackage, RestDocument document)
        {
            GarroTixDocumentData documentData = this.GetDocumentData(garroTixServer, signingPackage.TemplateId, document.DocumentId);
            if (documentData.TextFields != null)
            {
                foreach (var documentField in documentData.TextFields)
                {
                    if (document.TextFields != null)
                    {
                        RestTextField textField = document.TextFields.Find((RestTextField t) => t.FieldId == documentField.Id);
                        if (textField != null)
                        {
                            textField.Widgets = documentField.Widgets;
                        }
                    }
                }
            }

            if (documentData.CheckBoxFields != null)
            {
                foreach (var documentField in documentData.CheckBoxFields)
                {
                    if (document.CheckBoxFields != null)
                    {
                        RestCheckboxField chkField = document.CheckBoxFields.Find((RestCheckboxField t) => t.FieldId == documentField.Id);
                        if (chkField != null)
                        {
                            chkField.Widgets = documentField.Widgets;
                        }
                    }
                }
            }

            // Signature fields are taken from the template whole, replacing whatever the document
            // had, even when the template has none.
            document.SignatureFields = documentData.SignatureFields;
        }

        /// <summary>
        /// GETs one package by Id; the Id is joined to the path as given.
        /// </summary>
        private Package GetPackage(IntegrationSite garroTixServer, string templateId)
        {
            var baseUri = new Uri(garroTixServer.WebServiceUrl);
            var uriBuilder = new UriBuilder(baseUri);
            uriBuilder.Path = uriBuilder.Path + "cirrus/rest/v8/packages/" + templateId;
            var request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            request.Method = "GET";
            HttpUtilities.SetHttpRequestLimit(ref request);
            this.AddAPIKeyToRequestHeader(request, garroTixServer);
            return this.GetResponse<Package>(request);
        }

        private GarroTixDocumentData GetDocumentData(IntegrationSite garroTixServer, string templateId, string documentId)
        {
            string path = string.Format(CultureInfo.InvariantCulture, "cirrus/rest/v8/packages/{0}/documents/{1}", templateId, documentId);
            var baseUri = new Uri(garroTixServer.WebServiceUrl);
            var uriBuilder = new UriBuilder(baseUri);
            // This appends to the base path as the other calls do, so any path segment in the
            // configured WebServiceUrl is kept for this request.
            uriBuilder.Path += path;
            var request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            request.Method = "GET";
            HttpUtilities.SetHttpRequestLimit(ref request);
            this.AddAPIKeyToRequestHeader(request, garroTixServer);
            return this.GetResponse<GarroTixDocumentData>(request);
        }

        /// <summary>
        /// Sends the request, reads the whole body as UTF-8 and deserializes it with Json.NET into
        /// T; the response and reader are disposed before parsing.
        /// </summary>
        private T GetResponse<T>(HttpWebRequest request)
        {
            string result = string.Empty;
            using (var response = (HttpWebResponse)request.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                result = sr.ReadToEnd();
            }

            return JsonConvert.DeserializeObject<T>(result);
        }

        private void AddAPIKeyToRequestHeader(HttpWebRequest request, IntegrationSite integrationSite)
        {
            // Every request to the service authenticates through this api_key header.
            request.Headers.Add("api_key", this.GetAPIKey(integrationSite));
        }

        /// <summary>
        /// Adds one name=value pair, inserting "&amp;" only when the existing query is non-empty
        /// and does not already end with one. For example, an empty query gives
        /// "packageTypeFilter=TEMPLATE".
        /// </summary>
        private string AddQueryStringParameter(string queryString, string parameterName, string parameterValue)
        {
            if (!string.IsNullOrEmpty(queryString) && !queryString.EndsWith("&", StringComparison.OrdinalIgnoreCase))
            {
                queryString += "&";
            }

            return queryString + parameterName + "=" + parameterValue;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "API", Justification = "needed")]
        private string GetAPIKey(IntegrationSite site)
        {
            string apikey = string.Empty;
            var apikeySettings = site.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "APIKey");
            if (apikeySettings != null)
            {
                apikey = apikeySettings.Value;
            }
            else
            {
                apikeySettings = site.IntegrationSiteSettings.First(x => x.Name == "EncryptedAPIKey");
                apikey = PasswordEncryption.Decrypt(apikeySettings.Value, site.Identity.Id, GlobalSettings.SecurityKey);
            }

            return apikey;
        }

        private IntegrationSite GetIntegrationSiteUsingName(IntegrationSiteIdentity siteIdentity)
        {
            // Builds a new identity that carries only the name and a fixed add-in Id, so the
            // reader looks the site up by name within that add-in.
            return new IntegrationReader().GetIntegrationSiteUsingNameAndAddIn(new IntegrationSiteIdentity { Name = siteIdentity.Name, AddInId = new IntegrationAddInIdentity { Id = "A2B41603C4D4499DABA1D5AC71C20C0C" } });
        }

        private IntegrationSite GetIntegrationSiteUsingNameOrId(IntegrationSiteIdentity siteIdentity)
        {
            // An identity with no Id falls back to the name lookup; otherwise the site is read by
            // its Id.
            if (string.IsNullOrEmpty(siteIdentity.Id))
            {
                return this.GetIntegrationSiteUsingName(siteIdentity);
            }
            else
            {
                return new IntegrationReader().GetIntegrationSite(siteIdentity);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private HttpWebRequest ConstructRequestObject(IntegrationSite garroTixServer, string uriPath, string methodType, List<RequestQueryParameter> parmeters, string bodyText, string requestType)
        {
            // Declared outside the retry action so that the catch below can pass the last request
            // built to ProcessWebException for aborting.
            HttpWebRequest request = null;

            try
            {
                if (!string.IsNullOrEmpty(garroTixServer.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(garroTixServer.WebServiceUrl);
                }

                RetryHandler.ExecuteAction(() =>
                {
                    var baseUri = new Uri(garroTixServer.WebServiceUrl);
                    var uriBuilder = new UriBuilder(baseUri);
                    uriBuilder.Path += uriPath;
                    this.AddQueryParameters(parmeters, uriBuilder);
                    request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
                    request.Method = methodType;
                    HttpUtilities.SetHttpRequestLimit(ref request);
                    // The content type is set on every request built here, including ones with no
                    // body such as DELETE.
                    request.ContentType = "application/json";
                    this.AddAPIKeyToRequestHeader(request, garroTixServer);
                    if (!string.IsNullOrEmpty(bodyText))
                    {
                        using (StreamWriter sw = new StreamWriter(request.GetRequestStream()))
                        {
                            sw.Write(bodyText);
                        }
                    }
                }, RetryType.RestService, ApplicationSettings.RestServiceRetryCount);
            }
            catch (WebException ex)
            {
                // ProcessWebException always throws, so a failed build never reaches the return
                // with a half-built request.
                this.ProcessWebException(request, ex, requestType);
            }

            return request;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private void AddQueryParameters(List<RequestQueryParameter> parmeters, UriBuilder uriBuilder)
        {
            if (parmeters != null)
            {
                string query = string.Empty;
                foreach (RequestQueryParameter param in parmeters)
                {
                    if (!string.IsNullOrEmpty(query))
                    {
                        query += "&";
                    }

                    query += param.ParameterName + "=" + param.ParameterValue;
                }

                uriBuilder.Query = query;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "serialization errors can be ignored")]
        private RestResponse ProcessRequest(HttpWebRequest request, string requestType)
        {
            RestResponse responseObject = new RestResponse();

            try
            {
                RetryHandler.ExecuteAction(() =>
                {
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // The body is parsed before the status is checked, so a body that is not
                        // valid JSON raises an error even for a success status.
                        responseObject = (RestResponse)this.ReadResponse(response, responseObject.GetType(), requestType);
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.OK:
                                // On 200 OK the parsed body is thrown away and a bare success
                                // object is returned, so fields such as Id are kept only for 201
                                // Created.
                                responseObject = new RestResponse();
                                responseObject.Success = true;
                                break;
                            case HttpStatusCode.Created:
                                responseObject.Success = true;
                                break;
                            default:
                                throw ExceptionHandler.CreateUserException(ErrorCode.SignDocumentsCreationError, null, (int)response.StatusCode, requestType, responseObject.Message);
                        }
                    }
                }, RetryType.RestService, ApplicationSettings.RestServiceRetryCount);
            }
            catch (WebException webEx)
            {
                this.ProcessWebException(request, webEx, requestType);
            }

            return responseObject;
        }

        private object ReadResponse(HttpWebResponse response, Type type, string requestType)
        {
            if (response == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationConnectionFailedError, null);
            }

            object responseObject = null;
            string responseText = string.Empty;

            // The error and creation bodies are decoded as UTF-8, like GetResponse.
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                responseText = sr.ReadToEnd();
            }

            try
            {
                responseObject = JsonSerializer.ConvertFromJson(responseText, type);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // Only a SerializationException is turned into a user error here, with status 400
                // and the raw body text; other exceptions from ConvertFromJson pass through.
                throw ExceptionHandler.CreateUserException(ErrorCode.SignDocumentsCreationError, null, (int)HttpStatusCode.BadRequest, requestType, responseText);
            }

            return responseObject;
        }

        /// <summary>
        /// Treats connect failure, a closed connection, name-resolution failure and timeout as
        /// connection problems; every other WebExceptionStatus is not one.
        /// </summary>
        private bool IsConnectionException(WebException ex)
        {
            switch (ex.Status)
            {
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.Timeout:
                    return true;

                default:
                    return false;
            }
        }

        private void ProcessWebException(HttpWebRequest request, WebException ex, string requestType)
        {
            if (request != null)
            {
                request.Abort();
            }

            // When the exception has no response, ReadResponse throws the connection-failed error
            // here, before IsConnectionException is checked.
            var response = (HttpWebResponse)ex.Response;
            RestErrors responseObject = new RestErrors();
            responseObject = (RestErrors)this.ReadResponse(response, responseObject.GetType(), requestType);

            if (this.IsConnectionException(ex))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationConnectionFailedError, ex, responseObject.ErrorMessage);
            }

            // 403, 405 and 415 each map to their own error code; every other status, including
            // 401, 404 and 500, becomes SignDocumentsCreationError with the service's error
            // message.
            switch (((HttpWebResponse)ex.Response).StatusCode)
            {
                case HttpStatusCode.Forbidden:
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessDeniedError, null, (int)response.StatusCode, requestType, responseObject.ErrorMessage);

                case HttpStatusCode.MethodNotAllowed:
                    throw ExceptionHandler.CreateUserException(ErrorCode.MethodNotAllowedError, null, (int)response.StatusCode, requestType, responseObject.ErrorMessage);

                case HttpStatusCode.UnsupportedMediaType:
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedMediaTypeError, null, (int)response.StatusCode, requestType, responseObject.ErrorMessage);

                default:
                    throw ExceptionHandler.CreateUserException(ErrorCode.SignDocumentsCreationError, null, (int)response.StatusCode, requestType, responseObject.ErrorMessage);
            }
        }
    }
}
