/*
 * Copies one named settings section from an incoming ServerSettings2 onto the current settings
 * object, then records who changed that section and when.
 * PopulateServerSettingsForSpecifiedSection picks the copy method for the section. Each copy
 * method shown here finishes by calling SetSectionIdentity, which rejects the update if the
 * section changed since the caller last read it. The remaining helpers reset license counts when
 * API keys change, bump form versions, add or remove the reporting server's process reference,
 * rehash a default password for users, and add worker tasks inside a transaction.
 */
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Resource;
using DalsaTix.Integration.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Scripting;
using MimeKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text.RegularExpressions;
using System.Threading;
using System.Transactions;
using System.Web.Security;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using ProcessIdentity = DalsaTix.Core.Model.Processes.ProcessIdentity;

namespace DalsaTix.Core.Server
{
    public partial class ServerWriter
    {
        /// <summary>
        /// Copies only the session-related fields, so settings that belong to other sections keep
        /// their current values. Some fields sit under WQSettings and some under ServerEntity, and
        /// TimeframeSettings is assigned as one whole value.
        /// </summary>
        private void PopulateSystemAndUserSessionsSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.SystemSessionId = serverSettings2.ServerSettings.SystemSessionId;
            currentServerSettings.ServerSettings.ServerEntity.RecoveryModeSessionId = serverSettings2.ServerSettings.ServerEntity.RecoveryModeSessionId;
            currentServerSettings.ServerSettings.ServerEntity.LimitedUserSessionId = serverSettings2.ServerSettings.ServerEntity.LimitedUserSessionId;
            // WQSettings is shared with the system settings section: this method copies only
            // SessionTimeoutInterval, and PopulateSystemSettingsSection copies MaxWorkQueueRows.
            currentServerSettings.ServerSettings.WQSettings.SessionTimeoutInterval = serverSettings2.ServerSettings.WQSettings.SessionTimeoutInterval;
            currentServerSettings.ServerSettings.ServerEntity.BatchTimeoutIntervalInMins = serverSettings2.ServerSettings.ServerEntity.BatchTimeoutIntervalInMins;
            currentServerSettings.ServerSettings.ServerEntity.SessionTimeoutWarningPeriod = serverSettings2.ServerSettings.ServerEntity.SessionTimeoutWarningPeriod;
            currentServerSettings.ServerSettings.ServerEntity.SessionTimeoutForm = serverSettings2.ServerSettings.ServerEntity.SessionTimeoutForm;
            currentServerSettings.ServerSettings.TimeframeSettings = serverSettings2.ServerSettings.TimeframeSettings;

            // The concurrency check and stamping run after the field copies, so when
            // SetSectionIdentity throws, currentServerSettings has already been changed in memory.
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Copies the general system fields field by field. JobAccess, RTTSWarmUpSettings and
        /// QuerySettings are assigned as whole values, not merged member by member.
        /// </summary>
        private void PopulateSystemSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            // WorkAllocationSettings is split between sections: only UseBusinessCalendar belongs
            // here, and SkillLevel, AssignWorkAllocation and AllocationAlgorithm are copied by
            // PopulateWorkProcessSettingsSection.
            currentServerSettings.ServerSettings.WorkAllocationSettings.UseBusinessCalendar = serverSettings2.ServerSettings.WorkAllocationSettings.UseBusinessCalendar;
            currentServerSettings.ServerSettings.ServerEntity.EnforceUniqueEmailForResources = serverSettings2.ServerSettings.ServerEntity.EnforceUniqueEmailForResources;
            currentServerSettings.ServerSettings.ServerEntity.EnableMultilingualProcesses = serverSettings2.ServerSettings.ServerEntity.EnableMultilingualProcesses;
            currentServerSettings.ServerSettings.JobAccess = serverSettings2.ServerSettings.JobAccess;
            currentServerSettings.ServerSettings.ServerEntity.RejectDocumentsOnExceptions = serverSettings2.ServerSettings.ServerEntity.RejectDocumentsOnExceptions;
            currentServerSettings.ServerSettings.ServerEntity.ActivityResetLimit = serverSettings2.ServerSettings.ServerEntity.ActivityResetLimit;
            currentServerSettings.ServerSettings.ServerEntity.MaximumLoopCount = serverSettings2.ServerSettings.ServerEntity.MaximumLoopCount;
            currentServerSettings.ServerSettings.ServerEntity.CustomSorting = serverSettings2.ServerSettings.ServerEntity.CustomSorting;
            currentServerSettings.ServerSettings.ServerEntity.NonSystemTaskRetryCount = serverSettings2.ServerSettings.ServerEntity.NonSystemTaskRetryCount;
            currentServerSettings.ServerSettings.ServerEntity.HeartbeatInactiveInterval = serverSettings2.ServerSettings.ServerEntity.HeartbeatInactiveInterval;
            currentServerSettings.ServerSettings.ServerEntity.InactiveMachineRetentionInDays = serverSettings2.ServerSettings.ServerEntity.InactiveMachineRetentionInDays;
            currentServerSettings.ServerSettings.ServerEntity.MaximumJobRows = serverSettings2.ServerSettings.ServerEntity.MaximumJobRows;
            currentServerSettings.ServerSettings.ServerEntity.FavIconName = serverSettings2.ServerSettings.ServerEntity.FavIconName;
            currentServerSettings.ServerSettings.WQSettings.MaxWorkQueueRows = serverSettings2.ServerSettings.WQSettings.MaxWorkQueueRows;
            currentServerSettings.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerTimeLimit = serverSettings2.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerTimeLimit;
            currentServerSettings.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerChunkSize = serverSettings2.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerChunkSize;
            currentServerSettings.ServerSettings.ServerEntity.TelemetryDataOptOut = serverSettings2.ServerSettings.ServerEntity.TelemetryDataOptOut;
            currentServerSettings.ServerSettings.ServerEntity.RTTSWarmUpSettings = serverSettings2.ServerSettings.ServerEntity.RTTSWarmUpSettings;
            currentServerSettings.ServerSettings.ServerEntity.EnableAutomaticDocumentTypeImprovement = serverSettings2.ServerSettings.ServerEntity.EnableAutomaticDocumentTypeImprovement;
            currentServerSettings.ServerSettings.ServerEntity.DesignerListPageSize = serverSettings2.ServerSettings.ServerEntity.DesignerListPageSize;
            currentServerSettings.ServerSettings.ServerEntity.HideDuplicateActivities = serverSettings2.ServerSettings.ServerEntity.HideDuplicateActivities;
            currentServerSettings.ServerSettings.ServerEntity.QuerySettings = serverSettings2.ServerSettings.ServerEntity.QuerySettings;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Copies skill, SLA and work allocation fields. It leaves UseBusinessCalendar on the same
        /// WorkAllocationSettings object alone, because the system settings section owns it.
        /// </summary>
        private void PopulateWorkProcessSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.WorkAllocationSettings.SkillLevel = serverSettings2.ServerSettings.WorkAllocationSettings.SkillLevel;
            currentServerSettings.ServerSettings.ResourceSkillUsage = serverSettings2.ServerSettings.ResourceSkillUsage;
            currentServerSettings.ServerSettings.ServerEntity.SLA = serverSettings2.ServerSettings.ServerEntity.SLA;
            currentServerSettings.ServerSettings.WorkAllocationSettings.AssignWorkAllocation = serverSettings2.ServerSettings.WorkAllocationSettings.AssignWorkAllocation;
            currentServerSettings.ServerSettings.WorkAllocationSettings.AllocationAlgorithm = serverSettings2.ServerSettings.WorkAllocationSettings.AllocationAlgorithm;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Replaces the whole QuickAppsSettings value and stamps the QuickApps section identity.
        /// </summary>
        private void PopulateQuickAppsSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.QuickAppsSettings = serverSettings2.ServerSettings.ServerEntity.QuickAppsSettings;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Copies the one auto-arrange flag for processes and stamps the section identity.
        /// </summary>
        private void PopulateAutoArrangeSettingSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.ProcessAutoArrange = serverSettings2.ServerSettings.ServerEntity.ProcessAutoArrange;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Copies the one solution rollback flag and stamps the section identity.
        /// </summary>
        private void PopulateSolutionRollbackSettingSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.AllowSolutionRollback = serverSettings2.ServerSettings.ServerEntity.AllowSolutionRollback;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Copies the capture preload list and the web capture download and compatibility fields
        /// for the capture groups section.
        /// </summary>
        private void PopulateConfigureCaptureGroupsSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CaptureProjectsToPreload = serverSettings2.ServerSettings.ServerEntity.CaptureProjectsToPreload;
            currentServerSettings.ServerSettings.ServerEntity.WebCaptureDownloadUrl = serverSettings2.ServerSettings.ServerEntity.WebCaptureDownloadUrl;
            currentServerSettings.ServerSettings.ServerEntity.WebCaptureCompatibilityMode = serverSettings2.ServerSettings.ServerEntity.WebCaptureCompatibilityMode;
            currentServerSettings.ServerSettings.ServerEntity.WebCaptureSkipCompatibilityModeAlert = serverSettings2.ServerSettings.ServerEntity.WebCaptureSkipCompatibilityModeAlert;
            // Only the two thumbnail dimensions are written into the existing
            // CaptureThumbnailSettings object, which is not replaced, so any other members it has
            // keep their current values.
            currentServerSettings.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxHeight = serverSettings2.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxHeight;
            currentServerSettings.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxWidth = serverSettings2.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxWidth;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Sends the update to the copy method for the given section and returns true if the
        /// section is handled, false from the default branch otherwise. currentServerSettings is
        /// passed on by ref, but the copy methods shown here only assign into its nested objects
        /// and never replace the variable. updateCachedSettings is only ever set to false, in the
        /// ResourceExtension case; every other case leaves the caller's value as it was.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        private bool PopulateServerSettingsForSpecifiedSection(ServerSettingsSection section, ServerSettings2 serverSettings2, ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ref bool updateCachedSettings)
        {
            // Each case passes the same section value on, so the identity stamped by the copy
            // method is always the section that was asked for.
            switch (section)
            {
                case ServerSettingsSection.Database:
                {
                    PopulateForUpdateDatabaseSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.NodeColors:
                {
                    PopulateForUpdateNodecolorSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.Miscellaneous:
                {
                    PopulateForUpdateRetentionPolicySettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.Reporting:
                {
                    PopulateForUpdateReportingServerSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ProcessExceptions:
                {
                    PopulateForUpdateProcessExceptionsSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.PasswordWindowsLogon:
                {
                    PopulateForUpdatePasswordLogonSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.Mfa:
                {
                    PopulateForUpdateMFASettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.Forms:
                {
                    PopulateForUpdateFormsSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ScanLogin:
                {
                    PopulateForUpdateScanFormsSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ActivityForms:
                {
                    PopulateForUpdateActivityFormsSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ThreadPools:
                {
                    PopulateForUpdateThreadPoolSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.WhiteList:
                {
                    PopulateForUpdateWhitelistSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.Email:
                {
                    PopulateForUpdateEmailSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ResourceExtension:
                {
                    PopulateForUpdateResourceExtensionId(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    //The server settings which are loaded to the cache doesn't have the ResourceExtensionId and hence skipping the section
                    updateCachedSettings = false;
                    break;
                }
                case ServerSettingsSection.Scripting:
                {
                    PopulateForUpdateScriptingSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.LicenseServer:
                {
                    PopulateForUpdateLicenseServerSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.DocumentConversionProfile:
                {
                    PopulateDocumentConversionProfileServerSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ScanVrsProfile:
                {
                    PopulateScanVrsProfileServerSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ConfigureCaptureGroups:
                {
                    PopulateConfigureCaptureGroupsSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.PdfConversionProfile:
                {
                    PopulatePdfGenerationProfileServerSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.SplitProfile:
                {
                    PopulateSeparationProfileServerSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.CaptureConfigureKeys:
                {
                    PopulateCaptureConfigureKeysSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.LicenseStatistics:
                {
                    PopulateLicenseStatisticsSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.SystemAndUserSessions:
                {
                    PopulateSystemAndUserSessionsSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.SystemSettings:
                {
                    PopulateSystemSettingsSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.WorkProcessSettings:
                {
                    PopulateWorkProcessSettingsSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.QuickApps:
                {
                    PopulateQuickAppsSettingsSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.AutoArrangeSettings:
                {
                    PopulateAutoArrangeSettingSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.SolutionRollback:
                {
                    PopulateSolutionRollbackSettingSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.IntegrationVault:
                {
                    PopulateForUpdateIntegrationVaultSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.QueryDefault:
                {
                    PopulateQueryDefaultSettingsSection(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.CustomFormsAcl:
                {
                    PopulateForUpdateCustomFormsAclSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.AIProvierRegionSettings:
                {
                    populateAIProviderRegionSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                case ServerSettingsSection.ChunkingSettings:
                {
                    PopulateForUpdateChunkingSettings(serverSettings2, ref currentServerSettings, updateTime, callerResource, section);
                    break;
                }
                // For a section with no case here, nothing is copied and no identity is stamped;
                // the false result lets the caller tell that apart from a successful copy.
                default:
                    return false;
            }

            // Reached only after one of the handled cases has run its copy method without
            // throwing.
            return true;
        }

        /// <summary>
        /// Keeps one identity entry per section in ServerSettingsSectionIdentityCollection and uses
        /// it as an optimistic concurrency check. The incoming LastModifiedDate must equal the
        /// stored LastModifiedTime of the section; if it does, the entry is stamped with the
        /// caller's Id and updateTime. A section with no entry yet skips the check and gets a new
        /// entry.
        /// </summary>
        private void SetSectionIdentity(ServerSettings2 serverSettings2, ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection serverSettingsSection)
        {
            //Note : We don't need to check in serverSettings2 whether the sections are different. 
            //The call is only made for Settings given by UX. So if a setting is given, it has been changed.        
            ServerSettingsSectionIdentity serverSettingsSectionIdentity = currentServerSettings.ServerSettings.ServerEntity.ServerSettingsSectionIdentityCollection.Find(x => x.Section == serverSettingsSection);
            // An existing entry means the section has been saved before, so the caller must prove
            // it read the latest version.
            if (serverSettingsSectionIdentity != null)
            {
                // Both times are rebuilt from their parts down to the millisecond, so
                // sub-millisecond ticks are dropped before comparing. For example, a stored
                // 10:15:30.1234567 and an incoming 10:15:30.1230000 both become 10:15:30.123 and
                // count as equal.
                DateTime truncatedTime = new DateTime(serverSettingsSectionIdentity.LastModifiedTime.Year, serverSettingsSectionIdentity.LastModifiedTime.Month, serverSettingsSectionIdentity.LastModifiedTime.Day,
                    serverSettingsSectionIdentity.LastModifiedTime.Hour, serverSettingsSectionIdentity.LastModifiedTime.Minute, serverSettingsSectionIdentity.LastModifiedTime.Second, serverSettingsSectionIdentity.LastModifiedTime.Millisecond);
                DateTime truncatedLastModifiedDate = new DateTime(serverSettings2.ServerSettings.LastModifiedDate.Year, serverSettings2.ServerSettings.LastModifiedDate.Month, serverSettings2.ServerSettings.LastModifiedDate.Day,
                        serverSettings2.ServerSettings.LastModifiedDate.Hour, serverSettings2.ServerSettings.LastModifiedDate.Minute, serverSettings2.ServerSettings.LastModifiedDate.Second, serverSettings2.ServerSettings.LastModifiedDate.Millisecond);
                // Any mismatch means another save touched this section after the caller loaded it,
                // so the update is rejected with ServerSettingsConcurrentUpdate rather than
                // overwriting that change.
                if (truncatedTime != truncatedLastModifiedDate)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ServerSettingsConcurrentUpdate, null);
                }

                // Stamping with updateTime moves the section's version forward, so a second client
                // still holding the old LastModifiedDate will now fail the check above.
                serverSettingsSectionIdentity.LastModifiedByUser = callerResource.Id;
                serverSettingsSectionIdentity.LastModifiedTime = updateTime;
            }
            else
            {
                // First save of this section: there is no earlier timestamp to compare against, so
                // the entry is created and stamped without a check.
                serverSettingsSectionIdentity = new ServerSettingsSectionIdentity();
                serverSettingsSectionIdentity.Section = serverSettingsSection;
                serverSettingsSectionIdentity.LastModifiedByUser = callerResource.Id;
                serverSettingsSectionIdentity.LastModifiedTime = updateTime;
                currentServerSettings.ServerSettings.ServerEntity.ServerSettingsSectionIdentityCollection.Add(serverSettingsSectionIdentity);
            }
        }

        /// <summary>
        /// Runs only when ConfigSettings.IsAzure() is false. It resets the license count for every
        /// old API key that was removed or whose value changed, then saves the primary and backup
        /// license servers. Any exception is caught and passed to
        /// ExceptionHandler.ProcessException, and the method itself does not rethrow.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private void UpdateLicensingData(ServerSettings2 serverSettings2, LicenseAPIKeyCollection oldLicenseAPIKeys)
        {
            // On Azure the method does nothing, so neither the key resets nor the license server
            // save happen there.
            if (ConfigSettings.IsAzure() == false)
            {
                var productLicenseHelper = new ProductLicenseHelper();
                LicenseServers licenseServers = new LicenseServers();
                licenseServers.PrimaryLicenseServer = serverSettings2.PrimaryLicenseServer;
                licenseServers.BackupLicenseServer = serverSettings2.BackupLicenseServer;

                // Resets and the save share one try block: if a reset throws, the rest of the keys
                // and SaveLicenseServers are skipped.
                try
                {

                    //Deactivate License if the key has changed.  This counter is set by the new key.
                    foreach (var oldLicenseAPIKey in oldLicenseAPIKeys)
                    {
                        // Old and new keys are matched by Id. A key whose Id is no longer in the
                        // new collection gives null.
                        var newLicenseAPIKey = serverSettings2.ServerSettings.ServerEntity.LicenseAPIKeys.FirstOrDefault(x => x.Id == oldLicenseAPIKey.Id);
                        // Reset happens when the key is gone or its Value differs. For example,
                        // old key Id A with value X becomes Id A with value Y, so A's count is
                        // reset. Keys that are new in the incoming collection are not visited,
                        // because the loop runs over the old keys only.
                        if (newLicenseAPIKey == null || (newLicenseAPIKey != null && newLicenseAPIKey.Value != oldLicenseAPIKey.Value))
                        {
                            //Deactivate OLD
                            productLicenseHelper.ResetLicenseCountOnRegeneration(oldLicenseAPIKey);
                        }
                    }

                    // Saved after the key loop with the servers taken from serverSettings2, and
                    // only if no reset threw.
                    productLicenseHelper.SaveLicenseServers(licenseServers);
                }
                catch (System.Exception exp)
                {
                    ExceptionHandler.ProcessException(exp);
                }
            }
        }

        /// <summary>
        /// Adds one to the main form's version and copies the result onto the mobile and tablet
        /// forms, so all three end up with the same version. For example, main 2 and mobile 5
        /// become main 3 and mobile 3.
        /// </summary>
        private void IncrementFormVersion(Form form)
        {
            //Form version is a double value and we observed a stange floating behaviour with this double value.
            //eg: initial value 2.4, 30 iterations could increment the value to 2.4 ... 31. But we expected it to be 2.4..32.
            //To solve this, instead of incrementing the form version by using the version double value, we should do it by canonical version.
            form.FormIdentity.Version += 1;
            // The mobile and tablet forms, and their identities, may be absent, and each is
            // updated only when both exist.
            if (form.MobileForm != null && form.MobileForm.FormIdentity != null)
            {
                form.MobileForm.FormIdentity.Version = form.FormIdentity.Version;
            }
            if (form.TabletForm != null && form.TabletForm.FormIdentity != null)
            {
                form.TabletForm.FormIdentity.Version = form.FormIdentity.Version;
            }
        }

        /// <summary>
        /// Records the given process as the reporting server's configuration-setting process
        /// reference. The reference uses a fixed Id and name, and it is written inside a
        /// transaction. Nothing is written when the process Id is null or empty.
        /// </summary>
        private void AddProcessReferenceForReportingServer(ProcessIdentity processIdentity)
        {
            // An empty Id means no reporting process is set, so no reference is added.
            if (!string.IsNullOrEmpty(processIdentity.Id))
            {
                //Set reporting server as primary process reference
                var reportingServerProcessReference = new ProcessReference
                {
                    Id = "5135536A8F9B7C74A597A0B26E44AE2B",
                    Name = "Report Server System Settings",
                    //This will not allow reporting staging process to get archived as the process will have references.
                    ReferenceType = ProcessReferenceType.ConfigSettingProcess,
                    ProcessIdentity = processIdentity
                };

                var processReferenceCollection = new ProcessReferenceCollection();
                processReferenceCollection.Add(reportingServerProcessReference);

                // TransactionScopeOption.Required joins an ambient transaction if one exists, so
                // this write commits or rolls back together with the caller's work.
                using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
                {
                    //A new entry will be created only if no entry exist for the ReportingServerProcessId.
                    RepositoryFactory.CreateProcessRepository().AddProcessReferences(processReferenceCollection, false);                                                            
                    // If AddProcessReferences throws, Complete is never reached and disposing the
                    // scope rolls the write back.
                    scope.Complete();
                }
            }
            return;
        }

        /// <summary>
        /// Removes the reporting server's process reference through the repository inside a
        /// Required transaction, so it joins any ambient transaction the caller has open.
        /// </summary>
        private void DeleteProcessReferenceForReportingServer()
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessRepository().DeleteProcessReferenceForReportingServer();              
                scope.Complete();
            }
            return;
        }

        /// <summary>
        /// Returns the users whose passwords must be reset to the configured default after a
        /// hashing algorithm change, each with the default already hashed. The out flag is true
        /// exactly when DefaultPasswordForChangedHashingAlgorithm is non-empty. When it is false
        /// the method returns null, and UpdateResourcesWithDefaultPassword treats that null as
        /// nothing to do.
        /// </summary>
        private UserSummaryCollection GetResourcesToBeUpdatedWithDefaultPassword(ServerSettings serverSettings, ResourceIdentity callerResource, out bool isPasswordHashingAlgorithmChanged)
        {
            var userServerSettings = serverSettings.ServerEntity;
            // The out parameter is set first, so it is assigned on every path, including the early
            // null return.
            isPasswordHashingAlgorithmChanged = !string.IsNullOrEmpty(userServerSettings.DefaultPasswordForChangedHashingAlgorithm);
            if (!isPasswordHashingAlgorithmChanged)
            {
                return null;
            }
            // The default password must meet the server's password rule; without a rule no check
            // is made. A failure throws InvalidDefaultPasswordValue before any user is read or
            // hashed.
            if (userServerSettings.PasswordRegularExpression != null && !DoesValueMatchRegularExpression(userServerSettings.PasswordRegularExpression, userServerSettings.DefaultPasswordForChangedHashingAlgorithm))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDefaultPasswordValue, null);
            }

            var resourcesToBeUpdated = new UserSummaryCollection();
            // AllUsers loads every resource that has a password, and None adds only the caller.
            // Any other filter value matches no case and leaves the collection empty, so an empty
            // collection is returned.
            switch (serverSettings.ResourcesToUpdatePassword)
            {
                case ResourceFilterType.AllUsers:
                    resourcesToBeUpdated = new ResourceReader().GetAllResourcesHavingPasswords();
                    break;
                // The caller's entry is built by hand with a new UserIdentityWithPassword so the
                // hashing loop below has a place to store the hash.
                case ResourceFilterType.None:
                    var userSummary = new UserSummary();
                    //Currently, only the rest api specifies this. Hence, in this case, while populating the collection of 
                    //resources, we will only add the current user
                    userSummary.ResourceIdentity = new ResourceIdentity { Id = callerResource.Id };
                    userSummary.UserIdentityWithPassword = new UserIdentityWithPassword();
                    resourcesToBeUpdated.Add(userSummary);
                    break;
            }

            //Encrypt the default password of user resources
            foreach (var user in resourcesToBeUpdated)
            {
                // The hash takes the user's own resource Id and the newly selected algorithm, so
                // each user gets a different stored value for the same default password.
                user.UserIdentityWithPassword.Password = PasswordEncryption.HashPassword(userServerSettings.DefaultPasswordForChangedHashingAlgorithm, user.ResourceIdentity.Id, userServerSettings.PasswordHashingAlgorithm, "");
            }
            // Only the hashed values are returned, and nothing is saved here;
            // UpdateResourcesWithDefaultPassword does the write.
            return resourcesToBeUpdated;
        }

        /// <summary>
        /// Saves the hashed default passwords from GetResourcesToBeUpdatedWithDefaultPassword
        /// through ResourceWriter.
        /// </summary>
        private void UpdateResourcesWithDefaultPassword(UserSummaryCollection resourcesToBeUpdated)
        {
            // A null collection (no algorithm change) and an empty one (no matching users) both
            // skip the write.
            if (resourcesToBeUpdated != null && resourcesToBeUpdated.Count > 0)
            {
                new ResourceWriter().UpdateResourcesWithNewPassword(resourcesToBeUpdated, true);
            }
        }

        /// <summary>
        /// Works out the pattern to use and tests the value against it. A referenced stored
        /// expression takes priority over the inline Expression, and no pattern at all counts as a
        /// match.
        /// </summary>
        private bool DoesValueMatchRegularExpression(RegularExpression regularExpression, string value)
        {
            var pattern = string.Empty;
            // When the identity has an Id, the pattern is always fetched from the server, even if
            // an inline Expression is also set.
            if (regularExpression.Identity != null && !string.IsNullOrEmpty(regularExpression.Identity.Id))
            {
                var serverReader = new ServerReader();
                pattern = serverReader.GetRegularExpression(regularExpression.Identity).Expression;
            }
            else if (!string.IsNullOrEmpty(regularExpression.Expression))
            {
                pattern = regularExpression.Expression;
            }
            // An empty pattern places no rule on the value, which is why the method returns true
            // at the end.
            if (!string.IsNullOrEmpty(pattern))
            {
                // Regex.Match finds the pattern anywhere in the value unless the pattern is
                // anchored. For example, the pattern \d matches "abc1". An invalid pattern makes
                // Regex throw ArgumentException.
                var match = Regex.Match(value, pattern);
                return match != null && match.Success;
            }
            return true;
        }

        /// <summary>
        /// Builds the ServerSettingsCacheExpiryMessage text, filled in with
        /// ApplicationSettings.CacheExpirationIntervalInSeconds.
        /// </summary>
        private string GenerateCachedSettingsUpdateMessage()
        {
            return ErrorStrings.GetErrorString(ErrorCode.ServerSettingsCacheExpiryMessage, ApplicationSettings.CacheExpirationIntervalInSeconds);
        }

        /// <summary>
        /// This method adds a worker task
        /// </summary>
        /// <param name="workerTask"></param>
        /// <param name="retryTask"> if true - deletes exsiting task on primary key error and creates new task </param>
        /// <param name="ignorePrimaryKeyError">Should we ignore the primary key constraint violation 2627 error</param>
        /// <returns></returns>
        private bool InternalAddWorkerTask(WorkerTask workerTask, bool retryTask, bool ignorePrimaryKeyError)
        {
            // successStatus becomes false only when a duplicate-checked task hits the fatal
            // database error on insert. addNewWorkerTask becomes false only when an existing task
            // is retried in place.
            var successStatus = true;
            var addNewWorkerTask = true;
            // The complete-then-add steps share one Required transaction, so a rethrown error
            // rolls back the completion together with the insert.
            using (TransactionScope sc = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                // Tasks that do not check for duplicates skip the retry handling and always go
                // straight to the insert.
                if (workerTask.CheckForDuplicateTasks())
                {
                    // Without retryTask a duplicate-checked task also goes straight to the insert,
                    // and the repository's primary key handling decides the outcome.
                    if (retryTask)
                    {
                        // These are one off tasks and should no longer be Retried then a new one added.
                        if (workerTask.TaskType == WorkerTaskType.RecalculateLicenseStatistics ||
                            workerTask.TaskType == WorkerTaskType.CaptureLearnDocParameterizedTagsTask ||
                            workerTask.TaskType == WorkerTaskType.CaptureLearnCsvDownloadTask)
                        {
                            // For these three one-off task types the existing task is completed
                            // with null as its second argument, and a fresh task is then inserted.
                            // For example, a retried RecalculateLicenseStatistics task ends the
                            // old row and adds a new one.
                            serverRepository.CompleteWorkerTask(workerTask, null, false);
                        }
                        else
                        {
                            // Every other retried task type is completed with itself as the second
                            // argument and no new task is inserted, so the method returns true
                            // without calling AddWorkerTask.
                            serverRepository.CompleteWorkerTask(workerTask, workerTask, false);
                            addNewWorkerTask = false;
                        }
                    }
                }

                if (addNewWorkerTask)
                {
                    try
                    {
                        // ignorePrimaryKeyError is passed straight to the repository, which
                        // decides whether a key clash raises an error.
                        serverRepository.AddWorkerTask(workerTask, ignorePrimaryKeyError);
                    }
                    catch (UserException ex)
                    {
                        // A FatalDataBaseException from a duplicate-checked task is taken as the
                        // task already existing. It is reported through the false result rather
                        // than thrown.
                        if (((int)ErrorCode.FatalDataBaseException) == (int)ex.ErrorCode &&
                            workerTask.CheckForDuplicateTasks())
                        {
                            successStatus = false;
                        }
                        else
                        {
                            // Any other UserException, or the same error code from a task that
                            // does not check for duplicates, propagates, and the transaction is
                            // not completed.
                            throw;
                        }
                    }
                }

                // Also reached after a swallowed duplicate error, so any earlier completion in
                // this scope is still committed.
                sc.Complete();
            }

            // True unless the duplicate-insert case above occurred.
            return successStatus;
        }
    }
}
