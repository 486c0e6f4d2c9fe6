using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Integration.Common.Utilities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Capture.Validation;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Text;
using System.Web;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The DordalixServiceValidator Service Class
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CaptureDordalixService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ICaptureDordalixService
    {
        /// <summary>
        /// Save the changes for DordalixServiceValidator Module
        /// </summary>
        /// <param name="sessionId">Autherisation token</param>
        /// <param name="commonInfo">Common Information of the aspects</param>
        /// <param name="inputs">Inputs such as image database, session Id, and image ID</param>
        /// <returns>FieldValidationResultCollection</returns>
        public FieldValidationResultCollection SaveChanges(string sessionId, CommonInfo commonInfo, DordalixSaveChangesInputs inputs)
        {
            DalsaTix.Core.Model.Capture.CommonInfo coreCommonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs coreDordalixSaveChangesInputs = new DalsaTix.Core.Model.Capture.DordalixSaveChangesInputs();
            DalsaTix.Core.Model.Capture.Validation.FieldValidationResultCollection coreFieldValidationResultCollection = new DalsaTix.Core.Model.Capture.Validation.FieldValidationResultCollection();
            FieldValidationResultCollection fieldValidationResultCollection = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("commonInfo", commonInfo);
                ArgumentValidator.ValidateForNotNull("inputs", inputs);

                using (CoreServiceChannelFactory<ICaptureDordalixService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDordalixServiceChannelFactory())
                {
                    ICaptureDordalixService communicatorClient = commServiceChannelFactory.CreateChannel();

                    coreCommonInfo = commonInfo.ConvertToCoreModel();
                    coreDordalixSaveChangesInputs = inputs.ConvertToCoreModel();

                    coreFieldValidationResultCollection = communicatorClient.SaveChanges(sessionId, coreCommonInfo, coreDordalixSaveChangesInputs);

                    if (coreFieldValidationResultCollection != null)
                    {
                        fieldValidationResultCollection = new FieldValidationResultCollection();
                        fieldValidationResultCollection.ConvertFromCoreModel(coreFieldValidationResultCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return fieldValidationResultCollection;
        }

        /// <summary>
        /// Create a new job for DordalixServiceValidator Module
        /// </summary>
        /// <param name="sessionId">This is Autherisation token</param>
        /// <param name="dordalixCreateNewJobInputs">Inputs to create a new job</param>
        /// <returns>DordalixScanCreateNewJobOutputs</returns>
        public DordalixScanCreateNewJobOutputs ScanCreateNewJob(string sessionId, DordalixScanCreateNewJobInputs dordalixCreateNewJobInputs)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("dordalixCreateNewJobInputs", dordalixCreateNewJobInputs);

                using (CoreServiceChannelFactory<ICaptureDordalixService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDordalixServiceChannelFactory())
                {
                    ICaptureDordalixService communicatorClient = commServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.DordalixScanCreateNewJobInputs coreInputs = dordalixCreateNewJobInputs.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.DordalixScanCreateNewJobOutputs coreDordalixScanCreateNewJobOutputs = null;

                    coreDordalixScanCreateNewJobOutputs = communicatorClient.ScanCreateNewJob(sessionId, coreInputs);

                    DordalixScanCreateNewJobOutputs sdkDordalixScanCreateNewJobOutputs = null;

                    if (coreDordalixScanCreateNewJobOutputs != null)
                    {
                        sdkDordalixScanCreateNewJobOutputs = new DordalixScanCreateNewJobOutputs();
                        sdkDordalixScanCreateNewJobOutputs.ConvertFromCoreModel(coreDordalixScanCreateNewJobOutputs);
                    }
                    return sdkDordalixScanCreateNewJobOutputs;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Performs Device Separation
        /// </summary>
        /// <param name="sessionId">Autherisation token</param>
        /// <param name="scanVrsProfile">Profiles to separate the messages</param>
        /// <param name="separationProfile">Profiles to separate the messages</param>
        /// <param name="classificationGroupIdentity">Classification group Infomration</param>
        /// <param name="folderId">FolderId of the messages</param>
        public void PerformDeviceSeparation(string sessionId, ScanVrsProfile scanVrsProfile, SeparationProfile separationProfile, ClassificationGroupIdentity classificationGroupIdentity, string folderId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                using (CoreServiceChannelFactory<ICaptureDordalixService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDordalixServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile coreScanVrsProfile = null;
                    if (scanVrsProfile != null)
                    {
                        coreScanVrsProfile = scanVrsProfile.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Capture.Separation.SeparationProfile coreSeparationProfile = null;
                    if (separationProfile != null)
                    {
                        coreSeparationProfile = separationProfile.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreClassificationGroupIdentity = null;
                    if (classificationGroupIdentity != null)
                    {
                        coreClassificationGroupIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    }

                    ICaptureDordalixService communicatorClient = commServiceChannelFactory.CreateChannel();
                    communicatorClient.PerformDeviceSeparation(sessionId, coreScanVrsProfile, coreSeparationProfile, coreClassificationGroupIdentity, folderId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the print resource as a string. Associated with the capture controller endpoint api/capture/projects/{projectId}/prints/{filename}. This generates a Swagger mapping which we do not use but to prevent exceptions we update
        /// the controller to treat it as a raw url which is what it is.
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="url"> The Uri of the print location</param>
        /// <returns>Returns a string for the resource</returns>
        /// <seealso>We are suppressing the CA1054:UriParametersShouldNotBeStrings because we're not incurring the use case where we need a relative uri so it's not necessary to use a URI over a string</seealso>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Url parameter is coming from an external source")]
        public Stream GetPrintResource(string sessionId, string url)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateUrl(url);

                using (CoreServiceChannelFactory<IUserService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    IUserService communicatorClient = commServiceChannelFactory.CreateChannel();
                    bool isValidSession = communicatorClient.ValidateSession(sessionId, false, DalsaTix.Core.Model.Enumerations.AclType.View, DalsaTix.Core.Model.Enumerations.PermissionType.Read, DalsaTix.Core.Model.Enumerations.LogOnProtocol.Internal, false).IsValid;

                    if (!isValidSession)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.OperationFailed, null);
                    }
                }

                DalsaTix.Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(url);
                var webRequest = WebRequest.CreateHttp(new Uri(url));

                // We're logging in Full-Auth mode as a local process so we need not be concerned about using the webrequest credentials for print use
                webRequest.UseDefaultCredentials = true;
                var response = webRequest.GetResponse();

                string contentType = NeutralizeCRLFSequences(response.ContentType);

                if (WebOperationContext.Current != null)
                {
                    WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
                }
                else if (HttpContext.Current != null)
                {
                    HttpContext.Current.Response.ContentType = contentType;
                }

                return response.GetResponseStream();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the optimized mfp root form. This creates an endpoint to return the optimized root form if it needs to redirect.
        /// </summary>
        /// <param name="form">Form name. </param>
        /// <returns>Returns a message for the optimized root form.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2241:Provide correct arguments to formatting methods", Justification = "Format string contains a newline - this is not a printed string, so that is acceptable")]
        public Stream GetOptimizedMfpRootForm(string form)
        {
            // Keep this cookie
            CookieHelper.AddCookie("deviceConfigurationCookie", Convert.ToString(2, CultureInfo.InvariantCulture)); // Multi-card configuration

            if (WebOperationContext.Current != null)
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
            }
            else if (HttpContext.Current != null)
            {
                HttpContext.Current.Response.ContentType = "text/html";
            }

            string resultMessage;

            // Environment variable file overrides custom message...this is an advanced option to adjust the message as needed.
            string landingFormFile = Environment.GetEnvironmentVariable("Galtarix.TaldeRo.cSFLandingForm", EnvironmentVariableTarget.Machine);

            if (!string.IsNullOrEmpty(landingFormFile) && File.Exists(landingFormFile))
            {
                resultMessage = File.ReadAllText(landingFormFile);
            }
            else
            {
                // This is the Default
                resultMessage =
"<html><head><title>Redirect</title></head><body>\r\n" +
"<script type='text/javascript'>\r\n" +
"    var origin = window.location.toString();\r\n" +
"    var redirect = origin.replace('/Services/SDK/CaptureDordalixService.svc/json/GetOptimizedMfpRootForm', '/{0}/{1}');\r\n" +
"    if (origin !== redirect) {{\r\n" +
"        window.location.replace(redirect);\r\n" +
"    }}\r\n" +
"    \r\n" +
"</script>\r\n" +
"</body></html>";
            }

            return new MemoryStream(Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, resultMessage, "Forms", HttpUtility.JavaScriptStringEncode(form))));
        }

        /// <summary>
        /// Looks for possible CRLF escape sequences and neutralizes them
        /// </summary>
        /// <param name="httpHeader">HTTP header source </param>
        /// <returns>Neutralized HTTP header source</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2241:Provide correct arguments to formatting methods", Justification = "Format string contains a newline - this is not a printed string, so that is acceptable")]
        private string NeutralizeCRLFSequences(string httpHeader)
        {
            if (!string.IsNullOrEmpty(httpHeader))
            {
                return httpHeader
                    .Replace("\n", string.Empty)
                    .Replace("\r", string.Empty)
                    .Replace("%0d", string.Empty)
                    .Replace("%0a", string.Empty)
                    .Replace("%0D", string.Empty)
                    .Replace("%0A", string.Empty);
            }

            return httpHeader;
        }
    }
}
