/*
 * Serves single sections of the server settings and a few stand-alone reads of stored settings.
 * Each private copy helper takes a fully loaded ServerSettings2 as its source and writes one group
 * of values into a target ServerSettings2. Every copy helper except PopulateVolumeLicenseUsedCount
 * then calls PopulateSettingsLastModifiedData, which stamps the target with the user and time of
 * the last edit recorded for that section. The public readers each open a scope from
 * TransactionFactory with TransactionScopeOption.Suppress, call one repository, complete the scope
 * and return what the repository produced.
 */
#region Using directives

using System.Collections.Generic;
using System.Data.SqlClient;
using System.Management;
using System.ServiceModel;
using System.Transactions;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Model.DeploymentSchedules;
using DalsaTix.Core.Model.JobSchedulers;
using System.ServiceModel.Description;

#endregion

namespace DalsaTix.Core.Server
{
    public partial class ServerReader
    {
        /// <summary>
        /// Copies the activity form behaviour flags from the source's ServerEntity to the target's
        /// and stamps the result as ActivityFormsSettings. Both objects must already have non-null
        /// ServerSettings and ServerEntity, or the first assignment throws NullReferenceException;
        /// the same precondition holds for every copy helper below.
        /// </summary>
        private void PopulateActivityFormsSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.AllowSave = serverSettings2.ServerSettings.ServerEntity.AllowSave;
            specifiedSection.ServerSettings.ServerEntity.ActivityFormDisplayInActionBar = serverSettings2.ServerSettings.ServerEntity.ActivityFormDisplayInActionBar;
            specifiedSection.ServerSettings.ServerEntity.AllowCompleteAndNext = serverSettings2.ServerSettings.ServerEntity.AllowCompleteAndNext;
            specifiedSection.ServerSettings.ServerEntity.EndOfActivityBehaviors = serverSettings2.ServerSettings.ServerEntity.EndOfActivityBehaviors;
            specifiedSection.ServerSettings.ServerEntity.AllowPreserveOcrDataOnRotate = serverSettings2.ServerSettings.ServerEntity.AllowPreserveOcrDataOnRotate;
            specifiedSection.ServerSettings.ServerEntity.EnableDigitalAssistant = serverSettings2.ServerSettings.ServerEntity.EnableDigitalAssistant;
            specifiedSection.ServerSettings.ServerEntity.AllowRequestAutomationRule = serverSettings2.ServerSettings.ServerEntity.AllowRequestAutomationRule;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.ActivityFormsSettings);
        }

        /// <summary>
        /// Copies the default job list and work queue query identities and fills in a missing
        /// display name. A name is looked up only when the identity has an Id but no Name. With Id
        /// "q1" and Name null, GetQueryName("q1") supplies the name. With an empty Id, no lookup
        /// happens even if Name is empty. A Name that is already set is kept. Both identities must
        /// be non-null, because their Id is read directly.
        /// </summary>
        private void PopulateQueryDefaultSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.DefaultJobListQueryIdentity = serverSettings2.ServerSettings.ServerEntity.DefaultJobListQueryIdentity;
            if (!string.IsNullOrEmpty(specifiedSection.ServerSettings.ServerEntity.DefaultJobListQueryIdentity.Id) && string.IsNullOrEmpty(specifiedSection.ServerSettings.ServerEntity.DefaultJobListQueryIdentity.Name))
            {
                // A QueryReader is created only inside this branch, so settings whose names are
                // already stored never reach GetQueryName.
                QueryReader qReader = new QueryReader();
                specifiedSection.ServerSettings.ServerEntity.DefaultJobListQueryIdentity.Name = qReader.GetQueryName(specifiedSection.ServerSettings.ServerEntity.DefaultJobListQueryIdentity.Id);
            }

            // The work queue identity follows the same Id-without-Name rule, checked on its own
            // and unaffected by what happened to the job list identity.
            specifiedSection.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity = serverSettings2.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity;
            if (!string.IsNullOrEmpty(specifiedSection.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity.Id) && string.IsNullOrEmpty(specifiedSection.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity.Name))
            {
                QueryReader qReader = new QueryReader();
                specifiedSection.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity.Name = qReader.GetQueryName(specifiedSection.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity.Id);
            }

            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.QueryDefaultSettings);
        }

        /// <summary>
        /// Copies the thread pool configuration together with ProcActsThresholdPoolSize, so one
        /// ThreadPools response carries both values, and stamps them as ThreadPools.
        /// </summary>
        private void PopulateThreadPoolsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ThreadPool = serverSettings2.ServerSettings.ThreadPool;
            specifiedSection.ServerSettings.ProcActsThresholdPoolSize = serverSettings2.ServerSettings.ProcActsThresholdPoolSize;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.ThreadPools);
        }

        /// <summary>
        /// Copies the whitelist entries as one property and stamps them as WhitelistSettings.
        /// </summary>
        private void PopulateWhitelistSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.Whitelists = serverSettings2.ServerSettings.ServerEntity.Whitelists;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.WhitelistSettings);
        }

        /// <summary>
        /// Copies only CustomSecureStorageProcesses and reads the edit record stored under
        /// IntegrationVaultSettings.
        /// </summary>
        private void PopulateIntegrationVaultSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CustomSecureStorageProcesses = serverSettings2.ServerSettings.ServerEntity.CustomSecureStorageProcesses;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.IntegrationVaultSettings);
        }

        /// <summary>
        /// Copies the same CustomSecureStorageProcesses property as the integration vault helper,
        /// plus the resource-password key flag. The record is read under SecurityKeySettings, so
        /// the same property can report a different last editor depending on which section was
        /// requested.
        /// </summary>
        private void PopulateSecurityKeySettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CustomSecureStorageProcesses = serverSettings2.ServerSettings.ServerEntity.CustomSecureStorageProcesses;
            specifiedSection.ServerSettings.ServerEntity.UseSecurityKeyForResourcePasswords = serverSettings2.ServerSettings.ServerEntity.UseSecurityKeyForResourcePasswords;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.SecurityKeySettings);
        }

        /// <summary>
        /// The four AI proxy values (service list, region, secondary provider and the async-call
        /// flag) travel together and are stamped under one section, AIProxyServiceRegionSettings.
        /// </summary>
        private void PopulateAIProxyServiceRegionSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.AIProxyServices = serverSettings2.ServerSettings.ServerEntity.AIProxyServices;
            specifiedSection.ServerSettings.ServerEntity.AIProxyServiceRegion = serverSettings2.ServerSettings.ServerEntity.AIProxyServiceRegion;
            specifiedSection.ServerSettings.ServerEntity.SecondaryAIProvider = serverSettings2.ServerSettings.ServerEntity.SecondaryAIProvider;
            specifiedSection.ServerSettings.ServerEntity.AIProxyServiceUseAsyncCalls = serverSettings2.ServerSettings.ServerEntity.AIProxyServiceUseAsyncCalls;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.AIProxyServiceRegionSettings);
        }

        /// <summary>
        /// AIRagSettings is copied here, and its edit record is looked up under
        /// ServerSettingsSection.ChunkingSettings rather than under a value named after the
        /// property.
        /// </summary>
        private void PopulateChunkingSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.AIRagSettings = serverSettings2.ServerSettings.ServerEntity.AIRagSettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.ChunkingSettings);
        }

        /// <summary>
        /// Copies the whole Email settings object and stamps it as EmailSettings.
        /// </summary>
        private void PopulateEmailSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.Email = serverSettings2.ServerSettings.ServerEntity.Email;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.EmailSettings);
        }

        /// <summary>
        /// Script settings live on ServerSettings itself, not on ServerEntity, so only the target's
        /// ServerSettings needs to exist here.
        /// </summary>
        private void PopulateScriptingSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ScriptSettings = serverSettings2.ServerSettings.ScriptSettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.Scripting);
        }

        /// <summary>
        /// Copies the ResourceExtensionId and stamps it under its own section value,
        /// ResourceExtensionId.
        /// </summary>
        private void PopulateResourceExtensionId(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.ResourceExtensionId = serverSettings2.ServerSettings.ServerEntity.ResourceExtensionId;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.ResourceExtensionId);
        }

        /// <summary>
        /// Unlike the other helpers, this one assigns no property directly. It passes the target
        /// and the source's LicenseAPIKeys to PopulateLicensingData and then stamps the target as
        /// LicenseServer.
        /// </summary>
        private void PopulateLicenseServerSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            PopulateLicensingData(specifiedSection, serverSettings2.ServerSettings.ServerEntity.LicenseAPIKeys);

            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.LicenseServer);
        }

        private void PopulateDocumentConversionProfileSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // CaptureProfiles must already exist on both objects, because only its
            // DocConversionProfiles member is replaced; the other capture profile lists on the
            // target are left untouched.
            specifiedSection.ServerSettings.ServerEntity.CaptureProfiles.DocConversionProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.DocConversionProfiles;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.DocumentConversionProfile);
        }

        /// <summary>
        /// Replaces only the ScanVrsProfiles list inside the target's existing CaptureProfiles.
        /// </summary>
        private void PopulateScanVrsProfileSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles;
            // The edit record for this copy is looked up under
            // ServerSettingsSection.TiffConversionProfile.
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.TiffConversionProfile);
        }

        /// <summary>
        /// Replaces only the PdfGenerationProfiles list inside CaptureProfiles and stamps it as
        /// PdfGenerationProfile.
        /// </summary>
        private void PopulatePdfGenerationProfileSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.PdfGenerationProfile);
        }

        /// <summary>
        /// Replaces only the SeparationProfiles list inside CaptureProfiles and stamps it as
        /// SeparationProfile.
        /// </summary>
        private void PopulateSeparationProfileSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CaptureProfiles.SeparationProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.SeparationProfiles;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.SeparationProfile);
        }

        /// <summary>
        /// Copies the capture hot key mapping collection and reads its edit record under
        /// CaptureConfigurableHotKeyMapping.
        /// </summary>
        private void PopulateCaptureConfigureKeysSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection = serverSettings2.ServerSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.CaptureConfigurableHotKeyMapping);
        }

        /// <summary>
        /// PopulateLicensingData runs first, on the source and with null keys. Because of that
        /// order, the primary and backup license server and product license values copied
        /// afterwards are whatever that call leaves on the source. The threshold settings and the
        /// LicenseStatistics stamp follow.
        /// </summary>
        private void PopulateLicenseStatisticsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            PopulateLicensingData(serverSettings2, null);
            specifiedSection.BackupLicenseServer = serverSettings2.BackupLicenseServer;
            specifiedSection.BackupProductLicenses = serverSettings2.BackupProductLicenses;
            specifiedSection.PrimaryLicenseServer = serverSettings2.PrimaryLicenseServer;
            specifiedSection.PrimaryProductLicenses = serverSettings2.PrimaryProductLicenses;
            specifiedSection.ServerSettings.ServerEntity.LicenseThresholdSettings = serverSettings2.ServerSettings.ServerEntity.LicenseThresholdSettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.LicenseStatistics);
        }

        /// <summary>
        /// Derives Used for each volume license in the primary and then the backup product licenses
        /// as FullCount minus Remaining. For example, FullCount 500 and Remaining 120 give Used
        /// 380. A null argument, a null license set or a null collection is skipped without error.
        /// The two blocks are independent, so a missing primary set does not stop the backup set
        /// from being updated.
        /// </summary>
        private void PopulateVolumeLicenseUsedCount(ServerSettings2 serverSettings2)
        {
            if (serverSettings2 != null)
            {
                if (serverSettings2.PrimaryProductLicenses != null && serverSettings2.PrimaryProductLicenses.VolumeLicenseCollection != null)
                {
                    foreach (var vl in serverSettings2.PrimaryProductLicenses.VolumeLicenseCollection)
                    {
                        // The checked context makes an overflowing subtraction throw
                        // OverflowException instead of wrapping. The exception leaves earlier
                        // entries already updated. A Remaining larger than FullCount gives a
                        // negative Used without an exception, as long as the result fits the type.
                        vl.Used = checked(vl.FullCount - vl.Remaining);
                    }
                }
                if (serverSettings2.BackupProductLicenses != null && serverSettings2.BackupProductLicenses.VolumeLicenseCollection != null)
                {
                    foreach (var vl in serverSettings2.BackupProductLicenses.VolumeLicenseCollection)
                    {
                        // Same derivation for the backup licenses, under the same overflow rule.
                        vl.Used = checked(vl.FullCount - vl.Remaining);
                    }
                }
            }
        }


        /// <summary>
        /// Gathers session identity and timeout values from three places: ServerSettings,
        /// ServerEntity and WQSettings. WQSettings must be non-null on both objects, and
        /// TimeframeSettings is replaced as a whole.
        /// </summary>
        private void PopulateSystemAndUserSessionsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.SystemSessionId = serverSettings2.ServerSettings.SystemSessionId;
            specifiedSection.ServerSettings.ServerEntity.RecoveryModeSessionId = serverSettings2.ServerSettings.ServerEntity.RecoveryModeSessionId;
            specifiedSection.ServerSettings.ServerEntity.LimitedUserSessionId = serverSettings2.ServerSettings.ServerEntity.LimitedUserSessionId;
            specifiedSection.ServerSettings.WQSettings.SessionTimeoutInterval = serverSettings2.ServerSettings.WQSettings.SessionTimeoutInterval;
            specifiedSection.ServerSettings.ServerEntity.BatchTimeoutIntervalInMins = serverSettings2.ServerSettings.ServerEntity.BatchTimeoutIntervalInMins;
            specifiedSection.ServerSettings.ServerEntity.SessionTimeoutWarningPeriod = serverSettings2.ServerSettings.ServerEntity.SessionTimeoutWarningPeriod;
            specifiedSection.ServerSettings.ServerEntity.SessionTimeoutForm = serverSettings2.ServerSettings.ServerEntity.SessionTimeoutForm;
            specifiedSection.ServerSettings.TimeframeSettings = serverSettings2.ServerSettings.TimeframeSettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.SystemAndUserSessions);
         }

        /// <summary>
        /// The largest group. It spans WorkAllocationSettings, WQSettings, JobAccess and
        /// ServerEntity, so each of these must exist on both objects. The job row limit, the work
        /// queue row limit and the flag that ignores them are copied together, so one
        /// SystemSettings response always shows them from the same source.
        /// </summary>
        private void PopulateSystemSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.WorkAllocationSettings.UseBusinessCalendar = serverSettings2.ServerSettings.WorkAllocationSettings.UseBusinessCalendar;
            specifiedSection.ServerSettings.ServerEntity.EnforceUniqueEmailForResources = serverSettings2.ServerSettings.ServerEntity.EnforceUniqueEmailForResources;
            specifiedSection.ServerSettings.ServerEntity.EnableMultilingualProcesses = serverSettings2.ServerSettings.ServerEntity.EnableMultilingualProcesses;
            specifiedSection.ServerSettings.JobAccess = serverSettings2.ServerSettings.JobAccess;
            specifiedSection.ServerSettings.ServerEntity.RejectDocumentsOnExceptions = serverSettings2.ServerSettings.ServerEntity.RejectDocumentsOnExceptions;
            specifiedSection.ServerSettings.ServerEntity.ActivityResetLimit = serverSettings2.ServerSettings.ServerEntity.ActivityResetLimit;
            specifiedSection.ServerSettings.ServerEntity.MaximumLoopCount = serverSettings2.ServerSettings.ServerEntity.MaximumLoopCount;
            specifiedSection.ServerSettings.ServerEntity.CustomSorting = serverSettings2.ServerSettings.ServerEntity.CustomSorting;
            specifiedSection.ServerSettings.ServerEntity.NonSystemTaskRetryCount = serverSettings2.ServerSettings.ServerEntity.NonSystemTaskRetryCount;
            specifiedSection.ServerSettings.ServerEntity.HeartbeatInactiveInterval = serverSettings2.ServerSettings.ServerEntity.HeartbeatInactiveInterval;
            specifiedSection.ServerSettings.ServerEntity.MaximumJobRows = serverSettings2.ServerSettings.ServerEntity.MaximumJobRows;
            specifiedSection.ServerSettings.WQSettings.MaxWorkQueueRows = serverSettings2.ServerSettings.WQSettings.MaxWorkQueueRows;
            specifiedSection.ServerSettings.ServerEntity.FavIconName = serverSettings2.ServerSettings.ServerEntity.FavIconName;
            specifiedSection.ServerSettings.ServerEntity.IgnoreWQJobListMaxRows = serverSettings2.ServerSettings.ServerEntity.IgnoreWQJobListMaxRows;
            specifiedSection.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerTimeLimit = serverSettings2.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerTimeLimit;
            specifiedSection.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerChunkSize = serverSettings2.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerChunkSize;
            specifiedSection.ServerSettings.ServerEntity.TelemetryDataOptOut = serverSettings2.ServerSettings.ServerEntity.TelemetryDataOptOut;
            specifiedSection.ServerSettings.ServerEntity.RTTSWarmUpSettings = serverSettings2.ServerSettings.ServerEntity.RTTSWarmUpSettings;
            specifiedSection.ServerSettings.ServerEntity.InactiveMachineRetentionInDays = serverSettings2.ServerSettings.ServerEntity.InactiveMachineRetentionInDays;
            specifiedSection.ServerSettings.ServerEntity.EnableAutomaticDocumentTypeImprovement = serverSettings2.ServerSettings.ServerEntity.EnableAutomaticDocumentTypeImprovement;
            specifiedSection.ServerSettings.ServerEntity.DesignerListPageSize = serverSettings2.ServerSettings.ServerEntity.DesignerListPageSize;
            specifiedSection.ServerSettings.ServerEntity.HideDuplicateActivities = serverSettings2.ServerSettings.ServerEntity.HideDuplicateActivities;
            specifiedSection.ServerSettings.ServerEntity.QuerySettings = serverSettings2.ServerSettings.ServerEntity.QuerySettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.SystemSettings);
        }

        /// <summary>
        /// Uses the same WorkAllocationSettings object as the system section but different members.
        /// UseBusinessCalendar is copied there, while skill level, assignment and algorithm are
        /// copied here along with the SLA.
        /// </summary>
        private void PopulateWorkProcessSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.WorkAllocationSettings.SkillLevel = serverSettings2.ServerSettings.WorkAllocationSettings.SkillLevel;
            specifiedSection.ServerSettings.ServerEntity.SLA = serverSettings2.ServerSettings.ServerEntity.SLA;
            specifiedSection.ServerSettings.WorkAllocationSettings.AssignWorkAllocation = serverSettings2.ServerSettings.WorkAllocationSettings.AssignWorkAllocation;
            specifiedSection.ServerSettings.WorkAllocationSettings.AllocationAlgorithm = serverSettings2.ServerSettings.WorkAllocationSettings.AllocationAlgorithm;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.WorkProcessSettings);
        }

        /// <summary>
        /// Copies the whole QuickAppsSettings object and stamps it as QuickAppsSettings.
        /// </summary>
        private void PopulateQuickAppsSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.QuickAppsSettings = serverSettings2.ServerSettings.ServerEntity.QuickAppsSettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.QuickAppsSettings);
        }

        /// <summary>
        /// Copies the ProcessAutoArrange value and stamps it as ProcessAutoArrange.
        /// </summary>
        private void PopulateProcessAutoArrangeSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.ProcessAutoArrange = serverSettings2.ServerSettings.ServerEntity.ProcessAutoArrange;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.ProcessAutoArrange);
        }

        /// <summary>
        /// Copies the AllowSolutionRollback flag and stamps it as SolutionRollback.
        /// </summary>
        private void PopulateSolutionRollbackSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.AllowSolutionRollback = serverSettings2.ServerSettings.ServerEntity.AllowSolutionRollback;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.SolutionRollback);
        }

        /// <summary>
        /// Copies the preload list and the web capture values. Thumbnail height and width are
        /// written member by member into the target's existing CaptureThumbnailSettings, so that
        /// object must already exist on the target; any other members it has keep their values.
        /// </summary>
        private void PopulateConfigureCaptureGroupsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CaptureProjectsToPreload = serverSettings2.ServerSettings.ServerEntity.CaptureProjectsToPreload;
            specifiedSection.ServerSettings.ServerEntity.WebCaptureDownloadUrl = serverSettings2.ServerSettings.ServerEntity.WebCaptureDownloadUrl;
            specifiedSection.ServerSettings.ServerEntity.WebCaptureCompatibilityMode = serverSettings2.ServerSettings.ServerEntity.WebCaptureCompatibilityMode;
            specifiedSection.ServerSettings.ServerEntity.WebCaptureSkipCompatibilityModeAlert = serverSettings2.ServerSettings.ServerEntity.WebCaptureSkipCompatibilityModeAlert;
            specifiedSection.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxHeight = serverSettings2.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxHeight;
            specifiedSection.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxWidth = serverSettings2.ServerSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxWidth;
            // The stamp for this copy is read under CaptureProjectSettings.
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.CaptureProjectSettings);
        }

        /// <summary>
        /// Sets the target's single LastModifiedBy and LastModifiedDate pair from the source's
        /// per-section edit records. If no record matches, the target keeps whatever pair it
        /// already had. Because there is only one pair, calling several helpers on the same target
        /// leaves the record of the last section that matched.
        /// </summary>
        private void PopulateSettingsLastModifiedData(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection , ServerSettingsSection section)
        {
            // The null check avoids a NullReferenceException when the source has no section
            // records; an empty collection is skipped the same way.
            if (serverSettings2.ServerSettings.ServerEntity.ServerSettingsSectionIdentityCollection != null &&
                    serverSettings2.ServerSettings.ServerEntity.ServerSettingsSectionIdentityCollection.Count > 0)
            {
                // Find matches on the Section value alone, so the record used is the one Find
                // returns for the requested section.
                ServerSettingsSectionIdentity serverSettingsSectionIdentity = serverSettings2.ServerSettings.ServerEntity.ServerSettingsSectionIdentityCollection.Find(x => x.Section == section);
                if (serverSettingsSectionIdentity != null)
                {
                    // The user and the time are both taken from the same record, so they always
                    // describe the same edit.
                    specifiedSection.ServerSettings.LastModifiedBy = serverSettingsSectionIdentity.LastModifiedByUser;
                    specifiedSection.ServerSettings.LastModifiedDate = serverSettingsSectionIdentity.LastModifiedTime;
                }

            }
        }


        /// <summary>
        /// Copies CustomFormsAcl and stamps it as CustomFormsAcl.
        /// </summary>
        private void PopulateCustomFormsAclSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            specifiedSection.ServerSettings.ServerEntity.CustomFormsAcl = serverSettings2.ServerSettings.ServerEntity.CustomFormsAcl;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.CustomFormsAcl);
        }


        /// <summary>
        /// Method for getting the Job Scheduler deployment schedule history
        /// </summary>
        /// <returns>List of deployment history schedules</returns>
        public DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(JobScheduleIdentity jobScheduleIdentity)
        {
            // This empty collection is replaced by the repository result once the call succeeds.
            DeploymentScheduleHistoryCollection deploymentScheduleHistories = new DeploymentScheduleHistoryCollection();
            // The scope is requested with TransactionScopeOption.Suppress. The using block
            // disposes it even when the repository call throws, in which case Complete is never
            // reached and the exception propagates.
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                deploymentScheduleHistories = RepositoryFactory.CreateJobSchedulerRepository().GetDeploymentScheduleHistory(jobScheduleIdentity);

                ts.Complete();
            }
            return deploymentScheduleHistories;
        }

        /// <summary>
        /// Builds access settings for quick apps from the stored QuickApps defaults. An empty
        /// permission list is replaced by default entries before the settings are returned, so
        /// callers never receive an empty list from this method.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public QuickAppAccessSettings GetQuickAppAccessSettings(ResourceIdentity resourceIdentity)
        {
            QuickAppAccessSettings quickAppAccessSettings = new QuickAppAccessSettings();
            SystemSettings systemSettings = new SystemSettings();
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The full system settings are loaded, but only
                // QuickAppsSettings.QuickAppAccessDefaultSettings is used. That object and both of
                // its lists must be non-null, because their Count is read directly.
                systemSettings = RepositoryFactory.CreateServerRepository().GetSystemSettings();
                quickAppAccessSettings.QuickAppAccessDefaultSettings = systemSettings.ServerSettings.QuickAppsSettings.QuickAppAccessDefaultSettings;

                // When no one is listed as able to modify quick apps, SetDefaultAccessSettings is
                // called with no resource and false.
                if (quickAppAccessSettings.QuickAppAccessDefaultSettings.WhoCanModifyQuickApp.Count == 0)
                {
                    quickAppAccessSettings.QuickAppAccessDefaultSettings.SetDefaultAccessSettings(null, false);
                }

                // When no one is listed as able to use quick apps, defaults are applied with the
                // given resource and true. This check runs after the modify check and does not
                // depend on its result.
                if (quickAppAccessSettings.QuickAppAccessDefaultSettings.WhoCanUseQuickApp.Count == 0)
                {
                    // The looked-up name is written onto the caller's own ResourceIdentity before
                    // it is passed on. A null identity skips the lookup, but null is still passed
                    // to SetDefaultAccessSettings.
                    if (resourceIdentity != null)
                        resourceIdentity.Name = new ResourceReader().GetResourceName(resourceIdentity);
                    quickAppAccessSettings.QuickAppAccessDefaultSettings.SetDefaultAccessSettings(resourceIdentity, true);
                }

                ts.Complete();
            }
            return quickAppAccessSettings;
        }


        /// <summary>
        /// Returns the GenAIControlStyleSettings object held by the stored server settings. The
        /// instance created on the next line is discarded once the repository value is read, so if
        /// the stored property is null, this method returns null.
        /// </summary>
        public GenAIControlStyleSettings GetGenAIControlStyleSettings()
        {
            GenAIControlStyleSettings settings = new GenAIControlStyleSettings();
            
            using ( TransactionScope ts = TransactionFactory.CreateTransaction( TransactionScopeOption.Suppress ) )
            {
                var systemSettings = RepositoryFactory.CreateServerRepository().GetSystemSettings().ServerSettings;
                settings = systemSettings.GenAIControlStyleSettings;

                ts.Complete();
            }

            return settings;
        }


        /// <summary>
        /// Returns the groups that the repository's GetRuntimeAssociatedGroups reports for the
        /// resource. The identity is passed to ArgumentValidator before any scope is opened or any
        /// repository is created.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ResourceSummaryCollection GetResourceQuickAppAccessPermission(ResourceIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);
            ResourceSummaryCollection resources;

            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result is assigned only inside the scope. If the repository throws, nothing
                // is returned and the exception leaves the method after the scope is disposed.
                resources = RepositoryFactory.CreateResourceRepository().GetRuntimeAssociatedGroups(identity);
                ts.Complete();
            }

            return resources;
        }
    }
}
