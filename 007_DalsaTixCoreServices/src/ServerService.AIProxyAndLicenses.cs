/*
 * Handles server-level requests: QuickApp access settings and the caller's permission on them,
 * reporting escalation settings, station and volume license usage, certificate checks, and the AI
 * proxy service API key. It also starts an escalation job and posts a secret request to the cloud
 * extract server. Most public members validate the session, and some also check an ACL permission,
 * before reading through ServerReader, AuditReader or ProductLicenseHelper. Every public member
 * turns failures into faults through ExceptionHandler. GetAIProxyServiceInfo checks LLM and
 * page-count volume licenses first, then takes the API key from GlobalSettings.ServerSettings, the
 * database or a newly generated one, in that order, and clears the settings caches after saving a
 * new key.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.Sharepoint;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Reports;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System.Security.Cryptography.X509Certificates;
#endregion Using Directives
using System.Net.Http;
using System.Text;
using DalsaTix.Core.Model.DeploymentSchedules;
using DalsaTix.Core.Model.Interfaces.Services;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.AccountManagement;
using System.Reflection;
using DalsaTix.Core.Security;
using System.Data;
using System.Security.Authentication;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Security;
using Newtonsoft.Json;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Services
{
    using Sdk = Agility.Sdk;
    using Exception = System.Exception;
    using UserErrors = DalsaTix.Common.ErrorHandling.ErrorCode;
    public partial class ServerService : DefaultServiceBehavior, IServerService
    {
        //Private Members
        private DeploymentScheduleHistory deploymentScheduleHistory = new DeploymentScheduleHistory();

        #region Extraction Server Methods

        /// <summary>
        /// Posts the generate secret request to cloud extract server.
        /// </summary>
        /// <param name="licenseSerialNumber">The license serial number.</param>
        /// <param name="encryptedCustomerLicenseData">The encrypted customer license data.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        private string PostGenerateSecretRequestToCloudExtractServer(string licenseSerialNumber, string encryptedCustomerLicenseData)
        {
            // A client is built for each call and disposed with the response. The call is
            // synchronous because .Result blocks on PostAsync and on reading the body, so a
            // transport failure surfaces as an AggregateException and, with no catch here, goes
            // straight to the caller.
            using (HttpClient client = new HttpClient())
            {
                // The trailing slash makes the relative path below append to the configured URL.
                // Without it, a base ending in a path segment would lose that segment when the
                // relative path is resolved.
                client.BaseAddress = new System.Uri(ApplicationSettings.ExtractServerUrl + "/");
                // The license serial number travels as a request header, separate from the
                // encrypted license data in the body.
                client.DefaultRequestHeaders.Add("If-Match-1", licenseSerialNumber);

                // JsonConvert.ToString turns the encrypted data into a quoted, escaped JSON string
                // literal, so the body is a single JSON string rather than the raw text.
                using (var content = new StringContent(JsonConvert.ToString(encryptedCustomerLicenseData), Encoding.UTF8, "application/json"))
                using (HttpResponseMessage response = client.PostAsync("services/sdk/extract/v1/generateSecret", content).Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        // Only the Secret field of the deserialized GeneratedSecret response is
                        // returned to the caller.
                        return JsonConverter.ConvertFromJson<Sdk.Model.CloudExtract.GeneratedSecret>(response.Content.ReadAsStringAsync().Result).Secret;
                    }
                    // The null-conditional covers a failed response without a Content-Type header,
                    // which falls through to the generic error below.
                    if (response.Content.Headers.ContentType?.MediaType == "application/json")
                    {
                        // A JSON error body is read as an ApplicationError and its numeric code is
                        // cast to ErrorCode, so the caller sees the server's own error instead of
                        // a generic one.
                        throw ExceptionHandler.CreateUserException((ErrorCode)JsonConverter.ConvertFromJson<ApplicationError>(response.Content.ReadAsStringAsync().Result).ErrorCode);
                    }
                    // Any other failure, such as a non-JSON error page, becomes the generic
                    // proxy-request-failed user error.
                    throw ExceptionHandler.CreateUserException(UserErrors.CloudExtractServerProxyRequestFailed);
                }
            }
        }

        /// <summary>
        /// Gets the quick app access settings.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <returns>QuickAppAccessSettings.</returns>
        public QuickAppAccessSettings GetQuickAppAccessSettings(string sessionId)
        {
            // Reads the QuickApp access settings for the resource behind the session, then adds
            // the caller's permission on them, worked out from the WhoCanModifyQuickApp access
            // list.
            var retValue = new QuickAppAccessSettings();

            try
            {
                // The plain validation runs first and may rewrite sessionId by reference.
                // Validate3 then requires Read on the server QuickApps ACL and supplies the
                // session data whose ResourceIdentity drives both reads below.
                SessionValidator.Validate(ref sessionId);
                var sessionData = SessionValidator.Validate3
                ( ref sessionId, 
                  AclType.ServerQuickApps,
                  PermissionType.Read
                );

                ServerReader serverReader = new ServerReader();
                retValue = serverReader.GetQuickAppAccessSettings(sessionData.ResourceIdentity);

                // A null WhoCanModifyQuickApp list fails the argument check in
                // GetResourceQuickAppAccessPermission and is rethrown from here as a fault.
                retValue.LoggedOnUserPermissionType = GetResourceQuickAppAccessPermission(sessionData.ResourceIdentity, retValue.QuickAppAccessDefaultSettings.WhoCanModifyQuickApp);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retValue;
        }

        /// <summary>
        /// Gets the reporting escalation settings.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public ReportingEscalationSettings GetReportingEscalationSettings()
        {
            // Starts from a fresh default instance, so a server without ReportingSettings still
            // returns a non-null object. No session is validated in this method.
            var retValue = new ReportingEscalationSettings();

            try
            {
                if (GlobalSettings.ServerSettings.ReportingSettings != null)
                {
                    // When ReportingSettings exists, its escalation settings are returned as they
                    // are held in GlobalSettings.
                    retValue = GlobalSettings.ServerSettings.ReportingSettings.ReportingEscalationSettings;
                }

            }
            catch(Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return retValue;
        }

        /// <summary>
        /// Gets the resource QuickApp access permission.
        /// </summary>
        /// <param name="identity">Identifier.</param>
        /// <param name="resourceAccesses">The resource accesses.</param>
        /// <returns>PermissionType.</returns>
        public PermissionType GetResourceQuickAppAccessPermission(ResourceIdentity identity, ResourceAccessCollection resourceAccesses)
        {
            // Resolves the permission in two passes. The first looks for an entry whose
            // ResourceIdentity.Id equals the given identity. Failing that, the second checks the
            // resource summaries that ServerReader returns for the identity, in the order
            // returned, and the first one with an entry wins.
            try
            {
                bool permissionFound = false;
                // CommitChange is the result when neither pass finds an entry, which includes an
                // empty access collection.
                PermissionType retPermissionType = PermissionType.CommitChange;
                // This placeholder is overwritten by Find in the second pass before it is ever
                // read.
                ResourceAccess innerResourceAccess = new ResourceAccess();
                // The checks sit inside the try, so a null argument is also turned into a fault by
                // the catch.
                ArgumentValidator.ValidateForNotNull("resourceAccesses", resourceAccesses);
                ArgumentValidator.ValidateForNotNull("identity", identity);

                foreach (ResourceAccess resourceAccess in resourceAccesses)
                {
                    if (resourceAccess.ResourceIdentity.Id == identity.Id)
                    {
                        permissionFound = true;
                        retPermissionType = resourceAccess.PermissionType;
                        // Only the first matching entry counts; later entries with the same Id are
                        // ignored.
                        break;
                    }
                }
                if (!permissionFound)
                {
                    ServerReader serverReader = new ServerReader();

                    //find parent identity
                    List<ResourceSummary> resources = serverReader.GetResourceQuickAppAccessPermission(identity);
                    foreach (ResourceSummary resource in resources)
                    {
                        // A null from Find means this resource has no entry, and the loop moves on
                        // to the next summary.
                        innerResourceAccess = resourceAccesses.Find(x => x.ResourceIdentity.Id == resource.Identity.Id);
                        if (innerResourceAccess != null)
                        {
                            retPermissionType = innerResourceAccess.PermissionType;
                            break;
                        }
                    }
                }

                return retPermissionType;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Starts a job for the given process with five input variables under
        /// GlobalSettings.SystemSessionId. No caller session or permission is checked here.
        /// </summary>
        public void LaunchEscalationProcess(ProcessIdentity process, string escalationReasonValue,
            int maxSingleIncreaseValue,
            int consecutiveIncreaseValue,
            int numberOfWSAMessagesValue,
            int numberOfETLJobsValue)
        {
            try
            {
                // Each variable is keyed by its Id string; the escalation reason is typed as a
                // string variable and the four counts as numbers.
                JobVariableCollection inputVariables = new JobVariableCollection();

                JobVariable LowESCALATION_REASONVariable = new JobVariable();
                LowESCALATION_REASONVariable.Id = "ESCALATION_REASON";
                LowESCALATION_REASONVariable.VariableType = VariableType.StringVariable;
                LowESCALATION_REASONVariable.Value = escalationReasonValue;
                inputVariables.Add(LowESCALATION_REASONVariable);

                JobVariable MAX_SINGLE_INCREASEVariable = new JobVariable();
                MAX_SINGLE_INCREASEVariable.Id = "MAX_SINGLE_INCREASE";
                MAX_SINGLE_INCREASEVariable.VariableType = VariableType.Number;
                MAX_SINGLE_INCREASEVariable.Value = maxSingleIncreaseValue;
                inputVariables.Add(MAX_SINGLE_INCREASEVariable);

                JobVariable CONSECUTIVE_INCREASEVariable = new JobVariable();
                CONSECUTIVE_INCREASEVariable.Id = "CONSECUTIVE_INCREASE";
                CONSECUTIVE_INCREASEVariable.VariableType = VariableType.Number;
                CONSECUTIVE_INCREASEVariable.Value = consecutiveIncreaseValue;
                inputVariables.Add(CONSECUTIVE_INCREASEVariable);

                JobVariable NO_OF_WSA_MESSAGESVariable = new JobVariable();
                NO_OF_WSA_MESSAGESVariable.Id = "NO_OF_WSA_MESSAGES";
                NO_OF_WSA_MESSAGESVariable.VariableType = VariableType.Number;
                NO_OF_WSA_MESSAGESVariable.Value = numberOfWSAMessagesValue;
                inputVariables.Add(NO_OF_WSA_MESSAGESVariable);
                
                JobVariable NO_OF_ETL_JOBSVariable = new JobVariable();
                NO_OF_ETL_JOBSVariable.Id = "NO_OF_ETL_JOBS";
                NO_OF_ETL_JOBSVariable.VariableType = VariableType.Number;
                NO_OF_ETL_JOBSVariable.Value = numberOfETLJobsValue;
                inputVariables.Add(NO_OF_ETL_JOBSVariable);

                //Create process initialization to pass variables in. 
                ProcessInitialization processInit = new ProcessInitialization();
                // The variables reach the job only through this ProcessInitialization.
                processInit.InputVariables = inputVariables;

                //Create Job
                using (var cs = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    // The channel factory is disposed by the using block after the single
                    // CreateJob call. The job is created with File data format and Normal
                    // evaluation.
                    cs.CreateChannel().CreateJob(GlobalSettings.SystemSessionId, process, processInit, DataFormat.File, JobEvaluationType.Normal);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the station license usage.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="licenseUsageFilter">The license usage filter.</param>
        /// <returns></returns>
        public StationLicenseUsage GetStationLicenseUsage(string sessionId, LicenseUsageFilter licenseUsageFilter)
        {
            // Returns the maximum concurrent logged-on user count for the filter's category, as
            // counted by AuditReader.
            StationLicenseUsage retVal = new StationLicenseUsage();
            try
            {
                #region SessionValidation

                // The filter and its Category are checked before the session, so a malformed
                // filter is reported even when the session is invalid.
                ArgumentValidator.ValidateForNotNull("licenseUsageFilter", licenseUsageFilter);
                ArgumentValidator.ValidateForNotNull("licenseUsageFilter.Category", licenseUsageFilter.Category);

                // A category that is present but has a null or empty Id is rejected as an
                // undefined identity.
                if (string.IsNullOrEmpty(licenseUsageFilter.Category.Id))
                {
                    throw ExceptionHandler.CreateUserException(UserErrors.IdentityNotDefined);
                }

                // Only the session is validated; no ACL permission is required for usage figures.
                SessionValidator.Validate(ref sessionId);
                #endregion SessionValidation

                //Get AuditReader Object
                AuditReader auditReader = new AuditReader();
                //Gets User Session Count
                retVal.MaxConcurrentLoggedOnUsers = auditReader.GetUserSessionCountByCategory(licenseUsageFilter);
            }
            catch (Exception e)
            {
                //Process FAULT
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the volume license usage.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="licenseUsageFilter">The license usage filter.</param>
        /// <returns></returns>
        public VolumeLicenseUsage GetVolumeLicenseUsage(string sessionId, LicenseUsageFilter licenseUsageFilter)
        {
            // Fills three page counts for the filter's category, each read from AuditReader with a
            // VolumeLicenseType value cast to int.
            VolumeLicenseUsage retVal = new VolumeLicenseUsage();
            try
            {
                #region SessionValidation

                // Same order as station usage: filter checks first, then the session, with no ACL
                // check.
                ArgumentValidator.ValidateForNotNull("licenseUsageFilter", licenseUsageFilter);
                ArgumentValidator.ValidateForNotNull("licenseUsageFilter.Category", licenseUsageFilter.Category);

                if (string.IsNullOrEmpty(licenseUsageFilter.Category.Id))
                {
                    throw ExceptionHandler.CreateUserException(UserErrors.IdentityNotDefined);
                }

                SessionValidator.Validate(ref sessionId);
                #endregion SessionValidation

                //Get AuditReader Object
                AuditReader auditReader = new AuditReader();
                //Gets Indexing Page Count
                retVal.IndexingPageCount = auditReader.GetLicenseVolumeUsedByCategory((int)VolumeLicenseType.IndexingPageCount, licenseUsageFilter);
                //Gets Imaging Page Count
                retVal.ImagingPageCount = auditReader.GetLicenseVolumeUsedByCategory((int)VolumeLicenseType.LTFXTransformationPageCount, licenseUsageFilter);
                //Gets Transformation Page Count
                retVal.TransformationPageCount = auditReader.GetLicenseVolumeUsedByCategory((int)VolumeLicenseType.TransformationPageCount, licenseUsageFilter);
            }
            catch (Exception e)
            {
                //Process FAULT
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return retVal;
        }

        #region Security Settings
        /// <summary>
        /// Validate Certificate
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="base64Cert">Base64Cert</param>
        /// <param name="certPassword"></param>
        /// <returns></returns>
        public void ValidateCertificate(string sessionId, string base64Cert, string certPassword)
        {
            try
            {
                // Requires Read on the server security settings ACL before the certificate and
                // password are passed on. The method returns nothing, so an invalid certificate is
                // signalled only by an exception, which arrives as a fault.
                SessionValidator.Validate3
                (  ref sessionId,
                   AclType.ServerSecuritySettings,
                   PermissionType.Read
                );

                new ServerReader().ValidateCertificate(base64Cert, certPassword);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets Certificate Details
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="base64Cert">Base64 Certificate</param>
        /// <param name="certPassword">Certificate Password</param>
        /// <returns>CertificateSummary</returns>
        public CertificateSummary GetCertificateDetails(string sessionId, string base64Cert, string certPassword)
        {
            var certificateSummary = new CertificateSummary();
            try
            {
                // Unlike ValidateCertificate, only the session is validated here, with no ACL type
                // or permission passed.
                SessionValidator.Validate3(ref sessionId);

                ServerReader serverReader = new ServerReader();

                certificateSummary = serverReader.GetCertificateSummary(base64Cert, certPassword);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return certificateSummary;
        }

        #endregion

        #region AIProxyServices

        /// <summary>
        /// Gets the AI proxy service API key
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="generateNewAPIKey">If true generate a new API key for the AI Proxy Service</param>
        /// <param name="validateLLMLicense">Whether or not to throw exceptions are license limits are met</param>
        /// <param name="suppressUserExceptionLogging">Whether or not to suppress logging UserExceptions.  The AI Extraction Designer sets this property because it handles these exceptions itself and logging them as Faults will display them in a most unintuitive way</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public AIProxyServiceInfo GetAIProxyServiceInfo(string sessionId, bool generateNewAPIKey, bool validateLLMLicense = true, bool suppressUserExceptionLogging = false)
        {
            // Returns the AI proxy API key. When validateLLMLicense is true, it also returns the
            // remaining development and extraction token equivalents; when license validation is
            // skipped, this method leaves those fields at their defaults.
            var aiProxyServiceInfo = new AIProxyServiceInfo();

            var apiKey = string.Empty;

            try
            {
                SessionValidator.Validate3(ref sessionId);

                //Validate License
                if (validateLLMLicense)
                {
                    // The license check runs before any key work, so a missing or exhausted LLM
                    // license throws before a key is read or generated.
                    GetLLMLicenseTokens(aiProxyServiceInfo);
                }
                
                // The key is looked up first in the in-memory server entity, then in the database
                // server settings. A new key is generated only when both are empty or the caller
                // asks for one.
                if (string.IsNullOrEmpty(GlobalSettings.ServerSettings.ServerEntity.AIProxyServiceAPIKey))
                {
                    //Check if the key was previously saved in the database
                    var serverReader = new ServerReader();
                    var serverDBKey = serverReader.GetServerSettingsKey("AIProxyServiceAPIKey");

                    //If not generate new key/jwt
                    if (string.IsNullOrEmpty(serverDBKey))
                    {
                        generateNewAPIKey = true;
                    }
                    else
                    {
                        // A key found only in the database is copied into GlobalSettings, so later
                        // calls skip the database read.
                        GlobalSettings.ServerSettings.ServerEntity.AIProxyServiceAPIKey = serverDBKey;
                    }
                }

                // When generateNewAPIKey is true, an existing key is replaced even if one is
                // already cached.
                if (generateNewAPIKey)
                {
                    // The new key comes from AICommunicatorUtility. This method does not assign it
                    // to GlobalSettings; it saves the key and clears both caches below instead.
                    apiKey = AICommunicatorUtility.PostGenerateAIProxyAPIKey();

                    // The database write happens before the caches are cleared, so anything that
                    // reloads the settings after the clear finds the new key.
                    var serverWriter = new ServerWriter();

                    //Add to database
                    serverWriter.UpdateAIProxyServiceAPIKey(apiKey);

                    //Clears MTSA Cache first
                    ApplicationSettings.ClearTenantCache();

                    //Clears this nodes cache
                    ServerSettingsCache.RemoveItem();
                }
                else
                {
                    apiKey = GlobalSettings.ServerSettings.ServerEntity.AIProxyServiceAPIKey;
                }

                aiProxyServiceInfo.APIKey = apiKey;
            }
            catch (Exception e)
            {
                // Only UserException instances are considered for logging. Any other exception
                // gives null here and takes the plain fault path.
                var ex = e as UserException;

                //Do not clog logs as this is expected until license is added or usage resets
                if (!suppressUserExceptionLogging && ex != null && 
                   (
                      ex.ErrorCode == UserErrors.TransformationPageCountLicenseLimitReached ||
                      ex.ErrorCode == UserErrors.LLMTokenLicenseLimitReached ||
                      ex.ErrorCode == UserErrors.LLMTokenLicenseIsExpired ||
                      ex.ErrorCode == UserErrors.LLMTokenLicenseLimitIsInvalid
                   )
                )
                {
                    // The exception is logged before becoming a fault only when
                    // suppressUserExceptionLogging is false and the error is one of the four
                    // license codes. Every other case, including suppressed ones, becomes a fault
                    // without that logging.
                    throw ExceptionHandler.LogUserExceptionAndProcessAsFault(e);
                }

                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return aiProxyServiceInfo;
        }

        /// <summary>
        /// Checks the LLM licenses and fills both token fields of aiProxyServiceInfo. It throws a
        /// user exception, rather than returning, when development tokens are unavailable.
        /// </summary>
        private void GetLLMLicenseTokens(AIProxyServiceInfo aiProxyServiceInfo)
        {
            var volumeLicenses = new ProductLicenseHelper().GetProductVolumeLicenses();

            long remainingTokensForDevelopment = 0;

            //Check Main LLM License
            var volLic = volumeLicenses.Where(x => x.LicenseId == GeneralConstants.LLMLicenseID);

            // An empty match means no license with the LLM license ID exists, which is reported as
            // an invalid limit rather than a reached one.
            if (volLic == null || volLic.Count() <= 0)
            {
                throw ExceptionHandler.CreateUserException(UserErrors.LLMTokenLicenseLimitIsInvalid);
            }

            foreach (var vol in volLic)
            {
                // The Remaining values of all matching licenses are summed, so several LLM
                // licenses pool their balances.
                remainingTokensForDevelopment += vol.Remaining;
            }

            // A total of zero or less means the limit is reached, even when licenses are present.
            if (remainingTokensForDevelopment <= 0)
            {
                throw ExceptionHandler.CreateUserException(UserErrors.LLMTokenLicenseLimitReached);
            }

            //Convert to InMTokenEquivalentUnits (1 MToken = 100 Pages)
            aiProxyServiceInfo.RemainingTokensForDevelopment = remainingTokensForDevelopment * 100;

            // For example, LLM licenses with Remaining 3 and 2 total 5, giving
            // RemainingTokensForDevelopment of 500. The extraction total never raises an
            // exception: with no page-count licenses it stays 0 and its field is set to 0.
            long remainingTokensForExtraction = 0;
            // Check Page Count Licenses
            var pageCountVolLic = volumeLicenses.FindAll(x => x.LicenseId == GeneralConstants.TransformationPageCountAnnualLicense);
            // Annual and reserve annual page-count licenses add into the same total. For example,
            // Remaining 4 and 1 give 5, so the field below becomes 5 × 1100 = 5500.
            if (pageCountVolLic != null && pageCountVolLic.Count > 0)
            {
                foreach (var vol in pageCountVolLic)
                {
                    remainingTokensForExtraction += vol.Remaining;
                }
            }

            var pageCountReserveVolLic = volumeLicenses.FindAll(x => x.LicenseId == GeneralConstants.TransformationPageCountReserveAnnualLicense);
            if (pageCountReserveVolLic != null && pageCountReserveVolLic.Count > 0)
            {
                foreach (var vol in pageCountReserveVolLic)
                {
                    remainingTokensForExtraction += vol.Remaining;
                }
            }

            //Convert to InMTokenEquivalentUnits (1 MToken = 1,100 Pages (10 for each input image file and 1,000 for each output JSON file))
            aiProxyServiceInfo.RemainingTokensForExtraction = remainingTokensForExtraction * 1100;
        }

        /// <summary>
        /// Gets the total remaining LLM volume license units.
        /// </summary>
        /// <returns>Total remaining units.</returns>
        private long CheckForLLMVolumeLicenses()
        {
            var productLicenseHelper = new ProductLicenseHelper();
            // Unlike GetLLMLicenseTokens, this takes one aggregated TotalRemaining from
            // RequestVolumeLicense instead of summing the entries from GetProductVolumeLicenses.
            return productLicenseHelper.RequestVolumeLicense(GeneralConstants.LLMLicenseID, 0, 0).TotalRemaining;
        }

        #endregion AIProxyServices

        #region Version Checking

        private string GetSPPVersionInternal()
        {
            // Reads ProductVersion from the file of the assembly that contains this code, so the
            // result follows that file's version resource, not the calling program's.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string sVersion = fileVersionInfo.ProductVersion;
            return sVersion;
        }

        #endregion Version Checking
    }
}

#endregion Model Services Methods
