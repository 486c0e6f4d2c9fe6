/*
 * Exposes part of the server service: the server settings summary; generating or setting security,
 * thin client, recovery mode and telemetry keys; the capture projects to preload; lookups and
 * audit categorisations; job upgrades; scan VRS profiles and their associations; asset data; rule
 * logging configuration; and listing and deleting capture profiles. Most methods check their
 * arguments, validate the session through SessionValidator (some also demand an ACL type and
 * permission), then create a fresh reader or writer for that one call and delegate to it. No state
 * is kept between calls in this code. Any exception raised inside a method's try block is rethrown
 * as the result of ExceptionHandler.ProcessExceptionAsFault, while checks placed before the try
 * propagate unconverted.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tenants;
using DalsaTix.Core.Users;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// A service for getting or setting the user preferences and auditing preferences.
    /// </summary>
    public partial class ServerService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IServerService
    {
        #region IServerService Members

        /// <summary>
        /// Gets the Server Settings Summary
        /// </summary>
        /// <param name="sessionId">The session id of the user retrieving the Server Settings.</param>
        /// <returns>Returns the Collection of Server Settings Summary</returns>
        public Model.Server.ServerSettingsSummary GetServerSettingsSummary(string sessionId)
        {
            ServerSettingsSummary serverEntitySettingsSummaryToReturn = new ServerSettingsSummary();
            try
            {
                // The session id is passed by ref, so the validator can reassign it, and any later
                // use of sessionId in a method sees the reassigned value; every method here that
                // validates this way relies on the same behaviour.
                SessionValidator.Validate(ref sessionId);
                DalsaTix.Core.Server.ServerReader serverReader = new ServerReader();

                // The reader is given null as its argument, and the reporting tags come from a
                // second reader call that is attached to the summary afterwards, so a summary is
                // returned only when both calls succeed.
                serverEntitySettingsSummaryToReturn = serverReader.GetServerSettingsSummary(null);
                serverEntitySettingsSummaryToReturn.ReportingTags = serverReader.GetReportingTags();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return serverEntitySettingsSummaryToReturn;
        }

        /// <summary>
        /// Generates a new security key on the server.
        /// </summary>
        /// <param name="sessionId">The session id of the user generating the key.</param>
        /// <param name="updateArtefactsToUseNewKey">Whether the artefacts are updated to use the new key.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Agreed with Arch Team")]
        public void GenerateNewSecurityKey(string sessionId, bool updateArtefactsToUseNewKey = false)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.ServerSetting, PermissionType.ReadWrite);

                ServerWriter serverWriter = new ServerWriter();
                // The flag is forwarded unchanged; when a caller omits it the writer receives
                // false. The session must hold ReadWrite permission on the ServerSetting ACL
                // before the writer is reached.
                serverWriter.GenerateNewSecurityKey(updateArtefactsToUseNewKey);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Generates and updates thin client security keys in the database.
        /// </summary>
        /// <param name="sessionId">The system session id.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public void GenerateAndUpdateThinClientSecurityKeys(string sessionId)
        {
            try
            {
                // Only a system session triggers key generation; any other session id returns
                // normally, without writing anything and without raising an error, so the outcome
                // alone does not tell a caller whether keys were updated.
                if (SessionValidator.IsSystemSession(sessionId))
                {
                    ServerWriter serverWriter = new ServerWriter();
                    serverWriter.GenerateAndUpdateThinClientSecurityKeys();
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Generates a recovery mode session id
        /// </summary>
        /// <param name="sessionId">The session id of the user.</param>
        public void GenerateRecoveryModeSessionId(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.GenerateRecoveryModeSessionId();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Generates a new Telemetry API Key from the serial number and product code and stores it in the server settings.
        /// </summary>
        /// <param name="sessionId">Sessionid of non expired session.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="isDatacenterSessionID">Whether the session id is a data center system session id.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public void GenerateNewTelemetryAPIKey(string sessionId, string serialNumber, string productCode, bool isDatacenterSessionID = false)
        {
            try
            {
                // The flag, not the content of the session id, chooses the check: a data center
                // system session is checked by TenantSessionValidator, any other session by
                // SessionValidator, so callers must set the flag to match the kind of id they
                // pass.
                if (isDatacenterSessionID)
                { 
                    TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                }
                else
                {
                    SessionValidator.Validate(ref sessionId);
                }

                // The key is computed from serialNumber and productCode before anything is
                // written, so a failure while computing it leaves the stored key as it was.
                string key = GenerateTelemetryKeyHash(serialNumber, productCode);
                // Update key in server settings table.
                new ServerWriter().UpdateTelemetryAPIKey(key);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        ///    Persists the security key.
        /// </summary>
        /// <param name="sessionId">The sessionID of the session.</param>
        /// <param name="securityKey">Plaintext security key</param>
        public void SetSecurityKey(string sessionId, string securityKey)
        {
            try
            {
                // The key is checked before the session, so a null or empty key fails even for a
                // valid session; because this check sits inside the try, that failure is also
                // returned as a fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("securityKey", securityKey);

                // Setting the key needs the same ReadWrite permission on the ServerSetting ACL as
                // generating one.
                SessionValidator.Validate(ref sessionId, false, AclType.ServerSetting, PermissionType.ReadWrite);

                ServerWriter serverWriter = new ServerWriter();
                serverWriter.SetSecurityKey(securityKey);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the list of Capture Projects to Preload
        /// </summary>
        /// <param name="sessionId">The session id of the user retrieving the Capture Projects.</param>
        /// <returns>Returns the Capture Projects to Preload.</returns>        
        public ProjectIdentityCollection GetCaptureProjectsToPreload(string sessionId)
        {
            ServerSettings serverSettings = null;
            ProjectIdentityCollection projectIdentitiesToReturn = new ProjectIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);

                ServerReader serverReader = new ServerReader();
                serverSettings = serverReader.GetServerSettings();
                // When no preload list is configured the method returns an empty collection rather
                // than null.
                if (serverSettings.ServerEntity.CaptureProjectsToPreload != null)
                {
                    var captureProjectsToPreload = serverSettings.ServerEntity.CaptureProjectsToPreload;
                    // Classification group identities and document group identities are flattened
                    // into the same ProjectIdentity shape by copying Id, Name and Version, so
                    // callers get one list without the group type; classification groups are added
                    // first, then document groups.
                    foreach (var classificationGroupIdentity in captureProjectsToPreload.ClassificationGroupIdentities)
                    {
                        var projectIdentity = new ProjectIdentity()
                        {
                            Id = classificationGroupIdentity.Id,
                            Name = classificationGroupIdentity.Name,
                            Version = classificationGroupIdentity.Version
                        };
                        // AddUnique keeps an entry that appears twice, in one list or across both,
                        // only once, as judged by that collection's own comparison.
                        projectIdentitiesToReturn.AddUnique(projectIdentity);
                    }

                    foreach (var documentGroupIdentity in captureProjectsToPreload.DocumentGroupIdentities)
                    {
                        var projectIdentity = new ProjectIdentity()
                        {
                            Id = documentGroupIdentity.Id,
                            Name = documentGroupIdentity.Name,
                            Version = documentGroupIdentity.Version
                        };
                        projectIdentitiesToReturn.AddUnique(projectIdentity);
                    }
                }

                return projectIdentitiesToReturn;

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        public LookupCollection GetLookupsForLookupIdentityCollection(LookupIdentityCollection lookupIdentityCollection)
        {
            // The null check sits outside the try, so a null collection raises the validator's
            // exception directly rather than a fault; this method takes no session id and calls no
            // session validation.
            ArgumentValidator.ValidateForNotNull("lookupIdentityCollection", lookupIdentityCollection);
            LookupCollection returnLookupCollection = new LookupCollection();

            try
            {
                ServerReader serverReader = new ServerReader();

                // One reader serves every identity and lookups are added in input order; an empty
                // input gives an empty collection, and if any single lookup throws, the whole call
                // fails and no partial collection is returned.
                foreach (LookupIdentity lookupIdentity in lookupIdentityCollection)
                {
                    returnLookupCollection.Add(serverReader.GetLookup(lookupIdentity));
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return returnLookupCollection;
        }

        /// <summary>
        /// Retrieves the audit categorisations.
        /// </summary>
        /// <param name="sessionId">The session id of the user retrieving the audit categorization.</param>
        /// <returns>Collection of audit categorisations.</returns>
        public AuditCategorisations GetAuditCategorisations(string sessionId)
        {
            AuditCategorisations auditCategorisationsToReturn = new AuditCategorisations();
            try
            {
                SessionValidator.Validate(ref sessionId);

                // Plain session validation is enough here, and the categorisations come from
                // AuditReader rather than ServerReader.
                auditCategorisationsToReturn = new AuditReader().GetAuditCategorisations();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return auditCategorisationsToReturn;
        }

        /// <summary>
        /// This method will begin upgrading the jobs selected by the supplied filter to use the supplied resource.
        /// </summary>
        /// <param name="sessionId">The session id of the user performing the action</param>
        /// <param name="resource">The resource to upgrade the jobs to use. This may not be null</param>
        /// <param name="upgradeJobFilter">The filter selecting the jobs to upgrade.</param>
        public void UpgradeJobsAsync(string sessionId, ResourceIdentity resource, UpgradeJobFilter upgradeJobFilter)
        {
            // Only the resource is checked, and outside the try, so a null resource surfaces
            // unconverted; the filter is passed on as given, including null.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            
            try
            {
                SessionValidator.Validate(ref sessionId);

                JobWriter jobWriter = new JobWriter();
                // The writer takes its arguments in the opposite order to this method, filter
                // first and resource second.
                jobWriter.UpgradeJobsAsync(upgradeJobFilter, resource);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Get the Vrs Profile configurations.
        /// </summary>
        /// <param name="sessionId">The session id of the user making the request.</param>
        /// <param name="vrsProfileIdentities">The VRS profiles.</param>
        /// <returns>The VRS profiles.</returns>
        public ScanVrsProfileCollection GetScanVrsProfilesConfiguration(string sessionId, ScanVrsProfileIdentityCollection vrsProfileIdentities)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                // The identities are passed to the reader as given, without a null check in this
                // method.
                return new ServerReader().GetScanVrsProfilesConfiguration(vrsProfileIdentities);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// List of Scan VRS Profile Associations.
        /// </summary>
        /// <param name="sessionId">The session id of the user making the request.</param>
        /// <param name="scanVrsProfileIdentity">The Scan VRS profile.</param>
        /// <returns>The Scan VRS profile Associations.</returns>
        public ScanVrsProfileAssociations GetScanVrsProfileAssociations(string sessionId, ScanVrsProfileIdentity scanVrsProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                // Associations come from ProcessReader rather than ServerReader, behind the same
                // plain session validation.
                return new ProcessReader().GetScanVrsProfileAssociations(scanVrsProfileIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the asset data for the supplied identity
        /// </summary>
        /// <param name="sessionId">The session id of the user getting the asset. (or the system user).</param>
        /// <param name="assetId">The id of the asset to be obtained.</param>
        /// <returns>The data of the asset for this id.</returns>        
        public byte[] GetAssetData(string sessionId, string assetId)
        {
            // A null or empty asset id is rejected before the session is validated, and outside
            // the try, so this error is not converted into a fault.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assetId", assetId);
            try
            {
                SessionValidator.Validate(ref sessionId);
                byte[] dataToReturn = null;

                AssetIdentity assetIdentity = new AssetIdentity();
                assetIdentity.Id = assetId;

                // The asset is fetched from the asset service through a channel made by this
                // factory, reusing the caller's session id; the using block disposes the factory
                // when the call ends, including when an exception leaves it.
                using (CoreServiceChannelFactory<IAssetService> channelFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    Asset asset = channelFactory.CreateChannel().GetAsset(sessionId, assetIdentity);
                    // A null asset becomes a user exception with AssetNotFound; since it is thrown
                    // inside the try, it too passes through ProcessExceptionAsFault before
                    // reaching the caller.
                    if (asset != null)
                    {
                        dataToReturn = asset.AssetData;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.AssetNotFound, null);
                    }
                }

                return dataToReturn;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the rule logging configuration for the supplied category
        /// </summary>
        /// <param name="sessionId">The session id of the user getting the rule logging data.</param>
        /// <param name="categoryIdentity">The category to get logging config for</param>
        /// <returns>A collection of logging configuration.</returns>
        public RuleLoggingConfigCollection GetLoggingConfig(string sessionId, CategoryIdentity categoryIdentity)
        {
            try
            {
                // The identity returned by validation, that is the calling resource, is passed to
                // the reader together with the category.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                return new ServerReader().GetLoggingConfig(resourceIdentity, categoryIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Updates the logging config of the supplied collection of rules
        /// </summary>
        /// <param name="sessionId">The session id of the user updating the rule logging data.</param>
        /// <param name="coreBusinessRuleLoggingCollection">The collection of rule logging config to update the logging config for</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void UpdateLoggingConfig(string sessionId, RuleLoggingConfigCollection coreBusinessRuleLoggingCollection)
        {
            // The null check sits outside the try, so a null collection is not converted into a
            // fault.
            ArgumentValidator.ValidateForNotNull("coreBusinessRuleLoggingCollection", coreBusinessRuleLoggingCollection);

            try
            {
                // The caller's identity from validation is stamped on each rule below as its last
                // modifier.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                ServerWriter serverWriter = new ServerWriter();

                // The message grows as rules succeed; for rules named A and B it reads "Updated
                // rule(s): A, B".
                StringBuilder updatedRuleLog = new StringBuilder("Updated rule(s): ");
                bool isFirstUpdate = true;

                foreach (RuleLoggingConfig logging in coreBusinessRuleLoggingCollection)
                {
                    try
                    {
                        // Each rule is updated through RetryHandler with the Database retry type,
                        // up to ApplicationSettings.DatabaseRetryCount attempts; the
                        // LastModifiedResourceId assignment is inside the retried action, so it is
                        // set again on every attempt.
                        RetryHandler.ExecuteAction(() =>
                        {
                            logging.LastModifiedResourceId = resourceIdentity.Id;
                            serverWriter.UpdateLoggingConfig(logging);
                        }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);

                        // A separator goes before every name except the first, so no trailing
                        // comma is left.
                        if (!isFirstUpdate)
                        {
                            updatedRuleLog.Append(", ");
                        }

                        updatedRuleLog.Append(logging.Name);
                        isFirstUpdate = false;
                    }
                    catch (Exception exception)
                    {
                        // When a rule still fails after its retries, a newline and a detailed
                        // error naming that rule and the exception text are appended and a
                        // UserException ends the loop; rules already updated stay updated here and
                        // later rules are not attempted. Example: for A, B and C with C failing,
                        // the message is "Updated rule(s): A, B", a newline, then the detail for
                        // C.
                        updatedRuleLog.Append("\n");
                        updatedRuleLog.Append(ErrorStrings.GetErrorString(ErrorCode.UpdateLoggingFailedDetailedMessage, logging.Name, exception.Message));
                        throw new UserException(updatedRuleLog.ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                // The UserException from the inner catch also lands here and is processed as a
                // fault like any other exception.
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Deletes the logging of supplied collection of rules
        /// </summary>
        /// <param name="sessionId">The session id of the user.</param>
        /// <param name="loggingCollection">The collection of rule logging configs to be deleted.</param>
        public string DeleteLogging(string sessionId, RuleLoggingConfigCollection loggingCollection)
        {
            ArgumentValidator.ValidateForNotNull("loggingCollection", loggingCollection);
            try
            {
                // Deleting logging requires ReadWrite permission on the Logging ACL.
                SessionValidator.Validate(ref sessionId, false, AclType.Logging, PermissionType.ReadWrite);

                StringBuilder returnValueStringBuilder = new StringBuilder();
                bool atLeastOneLoggingScheduled = false;
                bool isLoggingScheduleFailed = false;
                foreach (RuleLoggingConfig loggingItem in loggingCollection)
                {
                    // The format places the name and "', " after the opening quote, so each item
                    // adds "'Name', "; items X and Y build "'X', 'Y', ". Every item is listed,
                    // whether or not it has jobs.
                    returnValueStringBuilder.AppendFormat("'{0}", loggingItem.Name + "', " );
                    ServerReader serverReader = new ServerReader();
                    // A new reader is made for each item, and the jobs linked to that rule's
                    // logging come from GetBusinessRuleJobs.
                    BusinessRuleJobDetailsCollection ruleJobCollection = serverReader.GetBusinessRuleJobs(loggingItem);

                    foreach (BusinessRuleJobDetails ruleJob in ruleJobCollection)
                    {
                        try
                        {
                            // The flag is set before the scheduling call, so it becomes true as
                            // soon as any item has a job, even if that call then throws.
                            atLeastOneLoggingScheduled = true;
                            // Each job is queued as a Job delete item with a retry count of 4;
                            // this schedules the deletion for a worker task rather than deleting
                            // the job here.
                            AddDeleteItemWorkerTask(ruleJob.JobId, DeleteItemType.Job, 4 /*retryCount*/);
                        }
                        catch (Exception exception)
                        {
                            // An exception whose message equals the localized
                            // JobAlreadyScheduledToBeDeleted text is ignored, so an already queued
                            // job counts as scheduled; any other failure appends a line with the
                            // item name and error text, marks the result failed, and the loops
                            // carry on with the remaining jobs and items.
                            if(ErrorStrings.GetErrorString(ErrorCode.JobAlreadyScheduledToBeDeleted) != exception.Message)
                            {
                                returnValueStringBuilder.Append("\n");
                                returnValueStringBuilder.Append(ErrorStrings.GetErrorString(ErrorCode.UpdateLoggingFailedDetailedMessage, loggingItem.Name, exception.Message));
                                isLoggingScheduleFailed = true;
                            }
                        }
                    }
                }

                // Three outcomes follow: after any failure, the raw text is returned with names
                // and error lines interleaved; if at least one job was scheduled, the name list is
                // tidied and formatted into a summary; otherwise no item had jobs, which includes
                // an empty collection, and a fixed message without names is returned.
                if (isLoggingScheduleFailed)
                {
                    return returnValueStringBuilder.ToString();
                }
                else if (atLeastOneLoggingScheduled)
                {
                    // Trimming removes the final space and the next step removes the comma left
                    // behind, so "'X', 'Y', " becomes "'X', 'Y'," and then "'X', 'Y'".
                    string messageToReturn = returnValueStringBuilder.ToString().Trim();
                    if (messageToReturn.EndsWith(",", StringComparison.OrdinalIgnoreCase))
                    {
                        messageToReturn = messageToReturn.Substring(0, messageToReturn.Length - 1);
                    }

                    // The localized text is used as a format string, with the name list as its
                    // first argument, formatted with the invariant culture.
                    string localString = Strings.GetString(StringName.RemoveLoggingScheduledSummaryMessage);
                    localString = string.Format(CultureInfo.InvariantCulture, localString, messageToReturn);

                    return localString;
                }
                else
                {
                    // This uses a different string name from the summary above, and no names are
                    // inserted into it.
                    return Strings.GetString(StringName.RemoveLoggingsScheduledSummaryMessage);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets capture profiles for the Start Capture dropdowns
        /// </summary>
        /// <param name="sessionId">The session id of the user getting the application settings.</param>
        /// <param name="captureProfileType">What capture profile we are retrieving</param>
        /// <param name="ignoreMaintenanceAccess">Whether the access permissions of the PDF generation profiles are ignored.</param>
        /// <returns>The capture profiles summary.</returns>
        public CaptureProfilesSummary GetCaptureProfilesSummary(string sessionId, CaptureProfileType captureProfileType, bool ignoreMaintenanceAccess)
        {
            try
            {
                ResourceIdentity resourceId = new ResourceIdentity();
                // Validation requires Read permission on the Capture ACL; only the Id of the
                // returned identity is copied, and it is used for the per-profile permission
                // checks below.
                resourceId.Id = SessionValidator.Validate(ref sessionId, false, AclType.Capture, PermissionType.Read).Id;

                // Settings are loaded through this service's GetServerSettings with the validated
                // session id, and every profile list below comes from its
                // ServerEntity.CaptureProfiles.
                ServerSettings serverSettings = this.GetServerSettings(sessionId, false, true, false);
                CaptureProfilesSummary captureProfilesToReturn = null;
                ServerReader serverReader = new ServerReader();
                // Each case builds a new summary filled from a single profile list, using
                // AddUniqueRange so that collection drops duplicates; a type with no case here
                // leaves the result null, and null is returned.
                switch (captureProfileType)
                {
                    case CaptureProfileType.Scanning:
                        ScanVrsProfileCollection scanProfiles = serverSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles;
                        captureProfilesToReturn = new CaptureProfilesSummary();

                        captureProfilesToReturn.ScanVrsProfilesSummary.AddUniqueRange(scanProfiles);
                        break;
                    case CaptureProfileType.Separation:
                        SeparationProfileCollection searationProfiles = serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles;
                        captureProfilesToReturn = new CaptureProfilesSummary();

                        captureProfilesToReturn.SeparationProfileSummary.AddUniqueRange(searationProfiles);
                        break;
                    case CaptureProfileType.PdfGeneration:
                        PdfGenerationProfileCollection pdfProfiles = serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles;
                        captureProfilesToReturn = new CaptureProfilesSummary();
                        // With ignoreMaintenanceAccess set, every PDF profile is added without any
                        // permission lookup.
                        if (ignoreMaintenanceAccess)
                        {
                            captureProfilesToReturn.PdfGenerationProfilesSummary.AddUniqueRange(pdfProfiles);
                        }
                        else
                        {
                            foreach (PdfGenerationProfile profile in pdfProfiles)
                            {
                                // Otherwise the caller's Capture access is looked up for each
                                // profile in turn; a profile with None is left out, and the others
                                // are added as summaries carrying description, identity and the
                                // permission found. Example: three profiles with Read, None and
                                // ReadWrite give two summaries, marked Read and ReadWrite.
                                PermissionType permissionType = serverReader.GetAccessPermissionForCaptureProfile(profile.Identity.Id, resourceId.Id, AccessType.Capture);
                                if (permissionType != PermissionType.None)
                                {
                                    PdfGenerationProfileSummary pdfGenerationProfileSummary = new PdfGenerationProfileSummary();
                                    pdfGenerationProfileSummary.Description = profile.Description;
                                    pdfGenerationProfileSummary.Identity = profile.Identity;
                                    pdfGenerationProfileSummary.PermissionType = permissionType;

                                    captureProfilesToReturn.PdfGenerationProfilesSummary.AddUniqueProfile(pdfGenerationProfileSummary);
                                }
                            }
                        }
                        break;
                    case CaptureProfileType.DocumentConversion:
                        DocConversionProfileCollection docConversionProfiles = serverSettings.ServerEntity.CaptureProfiles.DocConversionProfiles;
                        captureProfilesToReturn = new CaptureProfilesSummary();

                        captureProfilesToReturn.DocumentConversionProfiles.AddUniqueRange(docConversionProfiles);
                        break;
                    case CaptureProfileType.BarcodePatchcode:
                        BarcodePatchcodeProfileCollection barcodeProfiles = serverSettings.ServerEntity.CaptureProfiles.BarcodePatchcodeProfiles;
                        captureProfilesToReturn = new CaptureProfilesSummary();

                        captureProfilesToReturn.BarcodePatchcodeProfiles.AddUniqueRange(barcodeProfiles);    
                        break;                
                }
                return captureProfilesToReturn;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }


        /// <summary>
        /// Delete a capture profile.
        /// </summary>
        /// <param name="sessionId">The session id of the user getting the application settings.</param>
        /// <param name="profileId">The id of the profile to be deleted.</param>
        /// <param name="profileName">The name of the profile to be deleted.</param>
        /// <param name="captureProfileType">The type of the profile to be deleted.</param>
        /// <param name="force">Whether the profile is deleted even if it is in use.</param>
        public void DeleteCaptureProfile(string sessionId, string profileId, string profileName, CaptureProfileType captureProfileType, bool force)
        {
            try
            {
                // Deleting needs ReadWrite permission on the Capture ACL, and the returned
                // identity is then used for the per-profile access check.
                ResourceIdentity currentUserIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Capture, PermissionType.ReadWrite);
                bool isProfileInUse = false;
                if (captureProfileType == CaptureProfileType.Separation || captureProfileType == CaptureProfileType.PdfGeneration)
                {
                    // Separation and PDF generation profiles also have per-profile access: the
                    // caller needs at least ReadWrite on that profile, or NoModifyRightsError is
                    // thrown before any in-use check or change; the other types rely only on the
                    // ACL check above.
                    if(Enums.IsPermissionAtLeastReadWrite(SessionValidator.GetArtifactAccess(currentUserIdentity, AccessType.Capture, profileId, 0)) == false) 
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoModifyRightsError);
                    }
                }

                // With force set, the in-use check is skipped and isProfileInUse stays false, so
                // deletion goes ahead; without force, a profile in use ends in
                // ConfigurationIsBeingUsed.
                if (force == false)
                {
                    isProfileInUse = IsCaptureProfileInUse(profileId, captureProfileType);
                }

                // If it is force or not in use then execute operation to remove profile
                if (isProfileInUse == false )
                {
                    // The settings object is changed in memory by the switch and then written back
                    // whole by UpdateServerSettings, so the removal takes effect only through that
                    // save.
                    ServerSettings serverSettings = this.GetServerSettings(sessionId, false, true, true);

                    switch (captureProfileType)
                    {
                        case CaptureProfileType.Scanning:
                            // Each case finds the first profile whose Identity.Id equals profileId
                            // using string ==, which is ordinal and case-sensitive, and removes
                            // it; if none matches, the type's not-found error is thrown with
                            // profileName, before the save, so nothing is written.
                            ScanVrsProfile scanVrsProfile = serverSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles.FirstOrDefault(profile => profile.Identity.Id == profileId);
                            if (scanVrsProfile != null)
                            {
                                serverSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles.Remove(scanVrsProfile);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ScanVrsProfileNotFoundWithDetailedInfo, null, profileName);
                            }
                            break;

                        case CaptureProfileType.Separation:
                            SeparationProfile separationProfile = serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles.FirstOrDefault(profile => profile.Identity.Id == profileId);
                            if (separationProfile != null)
                            {
                                serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles.Remove(separationProfile);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.SeparationProfileNotFoundWithDetailedInfo, null, profileName);
                            }
                            break;

                        case CaptureProfileType.BarcodePatchcode:
                            BarcodePatchcodeProfile barcodePatchcodeProfile = serverSettings.ServerEntity.CaptureProfiles.BarcodePatchcodeProfiles.FirstOrDefault(profile => profile.Identity.Id == profileId);
                            if (barcodePatchcodeProfile != null)
                            {
                                serverSettings.ServerEntity.CaptureProfiles.BarcodePatchcodeProfiles.Remove(barcodePatchcodeProfile);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.BarcodePatchcodeProfileNotFoundWithDetailedInfo, null, profileName);
                            }
                            break;
                            
                        case CaptureProfileType.PdfGeneration:
                            PdfGenerationProfile pdfGenerationProfile = serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles.FirstOrDefault(profile => profile.Identity.Id == profileId);
                            if (pdfGenerationProfile != null)
                            {
                                serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles.Remove(pdfGenerationProfile);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.PdfGenerationProfileNotFoundWithDetailedInfo, null, profileName);
                            }
                            break;

                        case CaptureProfileType.DocumentConversion:
                            DocumentConversionProfile documentConversionProfile = serverSettings.ServerEntity.CaptureProfiles.DocConversionProfiles.FirstOrDefault(profile => profile.Identity.Id == profileId);
                            if (documentConversionProfile != null)
                            {
                                serverSettings.ServerEntity.CaptureProfiles.DocConversionProfiles.Remove(documentConversionProfile);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.DocumentConversionProfileNotFoundNotFoundWithDetailedInfo, null, profileName);
                            }
                            break;
                            
                        // A type with no case here removes nothing, yet the unchanged settings are
                        // still saved below.
                        default:
                            // no-op
                            break;
                    }

                    // Saving the ServerSettings object after removing this profile so that it gets reflected in the database as well.
                    UpdateServerSettings(sessionId, serverSettings, true);
                    // Resource access tokens are deleted only for PDF generation and separation
                    // profiles, the two types with per-profile access checked above, and only
                    // after the settings save; if the save throws, the tokens are left in place.
                    if (captureProfileType == CaptureProfileType.PdfGeneration || captureProfileType == CaptureProfileType.Separation)
                    {
                        new ServerWriter().DeleteCaptureProfileResourceAccessTokens(profileId);
                    }
                }
                else
                {
                    // This is reached only without force, when the in-use check reported the
                    // profile as in use.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConfigurationIsBeingUsed);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion IServerService Members

    }
}
