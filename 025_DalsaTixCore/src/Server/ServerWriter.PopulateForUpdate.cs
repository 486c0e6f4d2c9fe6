/*
 * Merges incoming server settings and OAuth server links into stored configuration. Two helpers
 * collect the OAuth servers used by an import connection or a web service, build an
 * IntegrationReferenceCollection from them and hand it to a new IntegrationWriter under the
 * owner's id and integration type. The other private methods each handle one settings section.
 * They copy that section's fields from the incoming ServerSettings2 onto the current
 * ServerSettings2 and end by calling SetSectionIdentity with the update time, caller and section.
 * The forms section also compares old and new style values before copying, so that it can call
 * UpdateFormsInternalLastModifiedDate when the look of forms changes.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Core;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.References.Integration;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Scripting;

#endregion

namespace DalsaTix.Core.Server
{
    public partial class ServerWriter
    {
        /// <summary>
        /// Rebuilds the OAuth server references of an import connection from its email import
        /// sources and sends the whole set to IntegrationWriter for IntegrationType.Import.
        /// </summary>
        private void UpdateIntegrationReferencesForImportConnection(ImportConnection importConnection)
        {
            // A source qualifies only when its settings are EmailImportSourceSettings with a
            // non-null OAuthServer whose Id is not null or empty. For example, take three sources:
            // an email source with a server Id, an email source with no server, and a source of
            // another settings type. Only the first yields a reference. The query is deferred, so
            // it is evaluated when AddUniqueRange enumerates it.
            var oAuthServers = importConnection.ImportSources.Where(x => x.Settings is EmailImportSourceSettings && ((EmailImportSourceSettings)x.Settings).OAuthServer is not null
                && !string.IsNullOrEmpty(((EmailImportSourceSettings)x.Settings).OAuthServer.Id))
                .Select(x => ((EmailImportSourceSettings)x.Settings).OAuthServer);


            var integrationReferences = new IntegrationReferenceCollection();

            // Each qualifying server becomes an IntegrationReference of type OAuthServer carrying
            // its Id and Name. Several sources that share one server all pass through this call.
            integrationReferences.AddUniqueRange(oAuthServers
               .Select(x => new IntegrationReference(x.Id, x.Name, IntegrationReferenceType.OAuthServer)));

            var integrationWriter = new IntegrationWriter();

            // The update runs even when no source qualifies, in which case an empty collection is
            // passed for the connection's identity id.
            integrationWriter.UpdateIntegrationReferences(importConnection.Identity.Id, IntegrationType.Import, integrationReferences);
        }

        /// <summary>
        /// Builds at most one OAuth server reference for a web service, taken from its settings
        /// entity, and passes it to IntegrationWriter for IntegrationType.WebService.
        /// </summary>
        private void UpdateIntegrationReferencesForWebService(WebService webService)
        {
            var oAuthServer = webService.WebServiceSettingsEntity.OAuthServerIdentity;
            var integrationReferences = new IntegrationReferenceCollection();
            if (webService.WebServiceSettingsEntity.OAuthServerIdentity is not null
                && !string.IsNullOrEmpty(webService.WebServiceSettingsEntity.OAuthServerIdentity.Id))
            {
                integrationReferences.Add(new IntegrationReference()
                {
                    ReferenceId = oAuthServer.Id,
                    ReferenceName = oAuthServer.Name,
                    ReferenceType = IntegrationReferenceType.OAuthServer
                });
            }

            var integrationWriter = new IntegrationWriter();
            integrationWriter.UpdateIntegrationReferences(webService.WebServiceIdentity.Id, IntegrationType.WebService, integrationReferences);
        }

        /// <summary>
        /// Database section: copies the job-archiving setting, the audit log settings and the
        /// audit-record license usage flag onto the current settings, then stamps the section.
        /// </summary>
        private void PopulateForUpdateDatabaseSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ArchiveFinishedJobs = serverSettings2.ServerSettings.ArchiveFinishedJobs;
            currentServerSettings.ServerSettings.AuditLog = serverSettings2.ServerSettings.AuditLog;
            currentServerSettings.ServerSettings.ServerEntity.AuditRecordLicenseUsage = serverSettings2.ServerSettings.ServerEntity.AuditRecordLicenseUsage;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Query defaults section: takes the default job list and work queue query identities from
        /// the incoming settings.
        /// </summary>
        private void PopulateQueryDefaultSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.DefaultJobListQueryIdentity = serverSettings2.ServerSettings.ServerEntity.DefaultJobListQueryIdentity;
            currentServerSettings.ServerSettings.ServerEntity.DefaultJobListQueryIdentity.Name = string.Empty;
            currentServerSettings.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity = serverSettings2.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity;
            currentServerSettings.ServerSettings.ServerEntity.DefaultWorkQueueQueryIdentity.Name = string.Empty;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Node colour section: replaces the whole NodeColors value on the current server entity.
        /// </summary>
        private void PopulateForUpdateNodecolorSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.NodeColors = serverSettings2.ServerSettings.ServerEntity.NodeColors;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Process exception section: replaces the BusinessProcessException settings on the current
        /// ServerSettings.
        /// </summary>
        private void PopulateForUpdateProcessExceptionsSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.BusinessProcessException = serverSettings2.ServerSettings.BusinessProcessException;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Retention policy section: replaces the server entity's RetentionPolicyServerSettings as
        /// one value.
        /// </summary>
        private void PopulateForUpdateRetentionPolicySettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings = serverSettings2.ServerSettings.ServerEntity.RetentionPolicyServerSettings;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Reporting section: replaces ReportingSettings on the current ServerSettings.
        /// </summary>
        private void PopulateForUpdateReportingServerSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ReportingSettings = serverSettings2.ServerSettings.ReportingSettings;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Password and logon section: copies the multiple-logon and password-update resource
        /// settings from ServerSettings. It then copies the password rules, hashing algorithm,
        /// default password for a changed algorithm, passwordless logon flag, reset notification
        /// process, unsuccessful logon and logon form settings, and session cookie flag from the
        /// server entity.
        /// </summary>
        private void PopulateForUpdatePasswordLogonSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.MultipleLogOn = serverSettings2.ServerSettings.MultipleLogOn;
            currentServerSettings.ServerSettings.ResourcesToUpdatePassword = serverSettings2.ServerSettings.ResourcesToUpdatePassword;
            currentServerSettings.ServerSettings.ServerEntity.PasswordRegularExpression = serverSettings2.ServerSettings.ServerEntity.PasswordRegularExpression;
            currentServerSettings.ServerSettings.ServerEntity.PasswordHashingAlgorithm = serverSettings2.ServerSettings.ServerEntity.PasswordHashingAlgorithm;
            currentServerSettings.ServerSettings.ServerEntity.DefaultPasswordForChangedHashingAlgorithm = serverSettings2.ServerSettings.ServerEntity.DefaultPasswordForChangedHashingAlgorithm;
            currentServerSettings.ServerSettings.ServerEntity.DisableLogOnWithoutPassword = serverSettings2.ServerSettings.ServerEntity.DisableLogOnWithoutPassword;
            currentServerSettings.ServerSettings.ServerEntity.ResetPasswordNotificationProcess = serverSettings2.ServerSettings.ServerEntity.ResetPasswordNotificationProcess;
            currentServerSettings.ServerSettings.ServerEntity.UnsuccessfulLogonSettings = serverSettings2.ServerSettings.ServerEntity.UnsuccessfulLogonSettings;
            currentServerSettings.ServerSettings.ServerEntity.LogonStateFormSettings = serverSettings2.ServerSettings.ServerEntity.LogonStateFormSettings;
            currentServerSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie = serverSettings2.ServerSettings.ServerEntity.SessionIdStoredAsCookie;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// MFA section: copies the on/off flag and the settings object separately for internal
        /// users and for external users, so all four values come from the incoming settings.
        /// </summary>
        private void PopulateForUpdateMFASettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForInternalUsers = serverSettings2.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForInternalUsers;
            currentServerSettings.ServerSettings.ServerEntity.MFASettingsForInternalUsers = serverSettings2.ServerSettings.ServerEntity.MFASettingsForInternalUsers;
            currentServerSettings.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForExternalUsers = serverSettings2.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForExternalUsers;
            currentServerSettings.ServerSettings.ServerEntity.MFASettingsForExternalUsers = serverSettings2.ServerSettings.ServerEntity.MFASettingsForExternalUsers;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Forms section: copies the form display and behaviour values. It also detects changes to
        /// the GenAI control style and to form minification, and when either changed it calls
        /// UpdateFormsInternalLastModifiedDate before the section is stamped.
        /// </summary>
        private void PopulateForUpdateFormsSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.FormControlSettings = serverSettings2.ServerSettings.ServerEntity.FormControlSettings;
            currentServerSettings.ServerSettings.ServerEntity.FormWidthMode = serverSettings2.ServerSettings.ServerEntity.FormWidthMode;
            currentServerSettings.ServerSettings.ServerEntity.FormCacheSettings = serverSettings2.ServerSettings.ServerEntity.FormCacheSettings;
            currentServerSettings.ServerSettings.ServerEntity.UseBackgroundDocumentLoading = serverSettings2.ServerSettings.ServerEntity.UseBackgroundDocumentLoading;
            currentServerSettings.ServerSettings.ServerEntity.BaseImageUrl = serverSettings2.ServerSettings.ServerEntity.BaseImageUrl;
            currentServerSettings.ServerSettings.ServerEntity.ImageRefreshDurationInMinutes = serverSettings2.ServerSettings.ServerEntity.ImageRefreshDurationInMinutes;
            currentServerSettings.ServerSettings.ServerEntity.CustomPageRefreshDurationInMinutes = serverSettings2.ServerSettings.ServerEntity.CustomPageRefreshDurationInMinutes;
            currentServerSettings.ServerSettings.ServerEntity.ConfirmOrValidateWithTabKey = serverSettings2.ServerSettings.ServerEntity.ConfirmOrValidateWithTabKey;
            currentServerSettings.ServerSettings.ServerEntity.AutoValidateAfterOcrLassoing = serverSettings2.ServerSettings.ServerEntity.AutoValidateAfterOcrLassoing;
            currentServerSettings.ServerSettings.ServerEntity.HighlightEntireCaptureField = serverSettings2.ServerSettings.ServerEntity.HighlightEntireCaptureField;
            currentServerSettings.ServerSettings.ServerEntity.DefaultDesktopTheme = serverSettings2.ServerSettings.ServerEntity.DefaultDesktopTheme;
            currentServerSettings.ServerSettings.ServerEntity.DefaultTouchTheme = serverSettings2.ServerSettings.ServerEntity.DefaultTouchTheme;
            currentServerSettings.ServerSettings.ServerEntity.ScrollImageViewerWithMouseWheel = serverSettings2.ServerSettings.ServerEntity.ScrollImageViewerWithMouseWheel;
            currentServerSettings.ServerSettings.ServerEntity.ScrollAcrossPagesAndDocuments = serverSettings2.ServerSettings.ServerEntity.ScrollAcrossPagesAndDocuments;
            // Set to true by the GenAI style comparison or by the minification check. It decides
            // whether the forms last-modified date is updated.
            bool styleChanged = false;

            var currentGenAIControlStyleSettings = currentServerSettings.ServerSettings.ServerEntity.GenAIControlStyleSettings;
            var serverSettings2GenAIControlStyleSettings = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings;
            // Any difference in gradient, header colour, fade colour, icon Id or header font
            // colour counts as a change. Icons are compared by Id only, so two different Icon
            // values with the same Id are treated as unchanged. For example, if only HeaderColor
            // differs, styleChanged becomes true.
            if ((currentGenAIControlStyleSettings.ApplyGradient != serverSettings2GenAIControlStyleSettings.ApplyGradient)
                || currentGenAIControlStyleSettings.HeaderColor != serverSettings2GenAIControlStyleSettings.HeaderColor
                || currentGenAIControlStyleSettings.FadeToColor != serverSettings2GenAIControlStyleSettings.FadeToColor
                || currentGenAIControlStyleSettings.Icon.Id != serverSettings2GenAIControlStyleSettings.Icon.Id
                || currentGenAIControlStyleSettings.HeaderFontColor != serverSettings2GenAIControlStyleSettings.HeaderFontColor)
            {
                styleChanged = true;
            }

            // The five GenAI style properties are set one by one on the current settings object
            // instead of replacing that object. Any of its other members keep their current
            // values.
            currentServerSettings.ServerSettings.ServerEntity.GenAIControlStyleSettings.ApplyGradient = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.ApplyGradient;
            currentServerSettings.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderColor = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderColor;
            currentServerSettings.ServerSettings.ServerEntity.GenAIControlStyleSettings.FadeToColor = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.FadeToColor;
            currentServerSettings.ServerSettings.ServerEntity.GenAIControlStyleSettings.Icon = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.Icon;
            currentServerSettings.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderFontColor = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderFontColor;

            // The minification type is assigned only when it differs, and a difference also counts
            // as a style change.
            if (serverSettings2.ServerSettings.ServerEntity.FormMinificationType != currentServerSettings.ServerSettings.ServerEntity.FormMinificationType)
            {
                currentServerSettings.ServerSettings.ServerEntity.FormMinificationType = serverSettings2.ServerSettings.ServerEntity.FormMinificationType;
                styleChanged = true;
            }

            // UpdateFormsInternalLastModifiedDate runs at most once per call, whether the style,
            // the minification type or both changed.
            if (styleChanged)
            {
                UpdateFormsInternalLastModifiedDate();
            }

            // These two flags are copied after the style handling. They do not affect
            // styleChanged.
            currentServerSettings.ServerSettings.ServerEntity.UseAlertsForCaptureFieldErrors = serverSettings2.ServerSettings.ServerEntity.UseAlertsForCaptureFieldErrors;
            currentServerSettings.ServerSettings.ServerEntity.RequireSessionIdForUploadControl = serverSettings2.ServerSettings.ServerEntity.RequireSessionIdForUploadControl;

            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);

        }

        /// <summary>
        /// Scan forms section: copies the upload chunk size in KB, the maximum number of upload
        /// requests, the UseGaltarixVrsEliteProfile flag, the scan session retention interval in
        /// days and the abandoned-sessions flag. The values are copied without any range check
        /// here.
        /// </summary>
        private void PopulateForUpdateScanFormsSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.MaximumBinaryChunkSizeKb = serverSettings2.ServerSettings.ServerEntity.MaximumBinaryChunkSizeKb;
            currentServerSettings.ServerSettings.ServerEntity.MaximumNumberOfUploadRequests = serverSettings2.ServerSettings.ServerEntity.MaximumNumberOfUploadRequests;
            currentServerSettings.ServerSettings.ServerEntity.UseGaltarixVrsEliteProfile = serverSettings2.ServerSettings.ServerEntity.UseGaltarixVrsEliteProfile;
            currentServerSettings.ServerSettings.ServerEntity.ScanSessionsRetentionIntervalInDays = serverSettings2.ServerSettings.ServerEntity.ScanSessionsRetentionIntervalInDays;
            currentServerSettings.ServerSettings.ServerEntity.EnableAbandonedSessions = serverSettings2.ServerSettings.ServerEntity.EnableAbandonedSessions;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Activity forms section: copies the seven activity form options, covering save, action
        /// bar display, complete-and-next, end-of-activity behaviours, OCR data on rotate, the
        /// digital assistant and automation rule requests.
        /// </summary>
        private void PopulateForUpdateActivityFormsSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.AllowSave = serverSettings2.ServerSettings.ServerEntity.AllowSave;
            currentServerSettings.ServerSettings.ServerEntity.ActivityFormDisplayInActionBar = serverSettings2.ServerSettings.ServerEntity.ActivityFormDisplayInActionBar;
            currentServerSettings.ServerSettings.ServerEntity.AllowCompleteAndNext = serverSettings2.ServerSettings.ServerEntity.AllowCompleteAndNext;
            currentServerSettings.ServerSettings.ServerEntity.EndOfActivityBehaviors = serverSettings2.ServerSettings.ServerEntity.EndOfActivityBehaviors;
            currentServerSettings.ServerSettings.ServerEntity.AllowPreserveOcrDataOnRotate = serverSettings2.ServerSettings.ServerEntity.AllowPreserveOcrDataOnRotate;
            currentServerSettings.ServerSettings.ServerEntity.EnableDigitalAssistant = serverSettings2.ServerSettings.ServerEntity.EnableDigitalAssistant;
            currentServerSettings.ServerSettings.ServerEntity.AllowRequestAutomationRule = serverSettings2.ServerSettings.ServerEntity.AllowRequestAutomationRule;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Thread pool section: copies the ThreadPool settings and ProcActsThresholdPoolSize, both
        /// held on ServerSettings rather than on the server entity.
        /// </summary>
        private void PopulateForUpdateThreadPoolSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ThreadPool = serverSettings2.ServerSettings.ThreadPool;
            currentServerSettings.ServerSettings.ProcActsThresholdPoolSize = serverSettings2.ServerSettings.ProcActsThresholdPoolSize;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Whitelist section: replaces the Whitelists value on the current server entity as a
        /// whole.
        /// </summary>
        private void PopulateForUpdateWhitelistSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.Whitelists = serverSettings2.ServerSettings.ServerEntity.Whitelists;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Integration vault section: replaces CustomSecureStorageProcesses on the current server
        /// entity.
        /// </summary>
        private void PopulateForUpdateIntegrationVaultSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses = serverSettings2.ServerSettings.ServerEntity.CustomSecureStorageProcesses;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Custom forms ACL section: replaces CustomFormsAcl on the current server entity.
        /// </summary>
        private void PopulateForUpdateCustomFormsAclSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CustomFormsAcl = serverSettings2.ServerSettings.ServerEntity.CustomFormsAcl;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// AI provider section: copies the proxy service region, the secondary provider and the
        /// async-call flag from the incoming settings.
        /// </summary>
        private void populateAIProviderRegionSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.AIProxyServiceRegion = serverSettings2.ServerSettings.ServerEntity.AIProxyServiceRegion;

            currentServerSettings.ServerSettings.ServerEntity.SecondaryAIProvider = serverSettings2.ServerSettings.ServerEntity.SecondaryAIProvider;
            // The API key is never taken from the incoming settings. The current entity's
            // AIProxyServiceAPIKey is set to string.Empty whenever this section is merged.
            currentServerSettings.ServerSettings.ServerEntity.AIProxyServiceAPIKey = string.Empty;

            currentServerSettings.ServerSettings.ServerEntity.AIProxyServiceUseAsyncCalls = serverSettings2.ServerSettings.ServerEntity.AIProxyServiceUseAsyncCalls;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Chunking section: only MimeTypeChunkingConfiguration inside AIRagSettings is replaced,
        /// and the other AIRagSettings members keep their current values.
        /// </summary>
        private void PopulateForUpdateChunkingSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.AIRagSettings.MimeTypeChunkingConfiguration = serverSettings2.ServerSettings.ServerEntity.AIRagSettings.MimeTypeChunkingConfiguration;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Email section: records whether the SMTP password changed, then replaces the whole Email
        /// settings object.
        /// </summary>
        private void PopulateForUpdateEmailSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            if (string.Compare(currentServerSettings.ServerSettings.ServerEntity.Email.SmtpCredentials.Password, serverSettings2.ServerSettings.ServerEntity.Email.SmtpCredentials.Password, StringComparison.Ordinal) != 0)
            {
                // The flag is only ever raised here, never cleared, so a value set earlier on the
                // same object survives a later merge with an unchanged password.
                currentServerSettings.ServerSettings.EmailPasswordChanged = true;
            }

            currentServerSettings.ServerSettings.ServerEntity.Email = serverSettings2.ServerSettings.ServerEntity.Email;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Resource extension section: copies ResourceExtensionId onto the current server entity.
        /// </summary>
        private void PopulateForUpdateResourceExtensionId(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.ResourceExtensionId = serverSettings2.ServerSettings.ServerEntity.ResourceExtensionId;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Scripting section: replaces ScriptSettings on the current ServerSettings as one value.
        /// </summary>
        private void PopulateForUpdateScriptingSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime,
            ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ScriptSettings = serverSettings2.ServerSettings.ScriptSettings;

            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// License server section: the primary and backup license servers sit on ServerSettings2
        /// itself, while the license API keys sit on the server entity. All three are copied.
        /// </summary>
        private void PopulateForUpdateLicenseServerSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime,
           ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.PrimaryLicenseServer = serverSettings2.PrimaryLicenseServer;
            currentServerSettings.BackupLicenseServer = serverSettings2.BackupLicenseServer;
            currentServerSettings.ServerSettings.ServerEntity.LicenseAPIKeys = serverSettings2.ServerSettings.ServerEntity.LicenseAPIKeys;

            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Document conversion section: replaces only DocConversionProfiles within CaptureProfiles.
        /// The scan, PDF and separation profiles are each handled by their own method below and are
        /// left unchanged here.
        /// </summary>
        private void PopulateDocumentConversionProfileServerSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CaptureProfiles.DocConversionProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.DocConversionProfiles;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Scan VRS profile section: replaces only ScanVrsProfiles within CaptureProfiles.
        /// </summary>
        private void PopulateScanVrsProfileServerSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// PDF generation profile section: replaces only PdfGenerationProfiles within
        /// CaptureProfiles.
        /// </summary>
        private void PopulatePdfGenerationProfileServerSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Separation profile section: replaces only SeparationProfiles within CaptureProfiles.
        /// </summary>
        private void PopulateSeparationProfileServerSettings(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CaptureProfiles.SeparationProfiles = serverSettings2.ServerSettings.ServerEntity.CaptureProfiles.SeparationProfiles;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// Capture hot key section: replaces the configurable hot key mapping collection on the
        /// current server entity.
        /// </summary>
        private void PopulateCaptureConfigureKeysSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection = serverSettings2.ServerSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }

        /// <summary>
        /// License statistics section: replaces LicenseThresholdSettings on the current server
        /// entity, then stamps the section like every other section method.
        /// </summary>
        private void PopulateLicenseStatisticsSection(ServerSettings2 serverSettings2, ref ServerSettings2 currentServerSettings, DateTime updateTime, ResourceIdentity callerResource, ServerSettingsSection section)
        {
            currentServerSettings.ServerSettings.ServerEntity.LicenseThresholdSettings = serverSettings2.ServerSettings.ServerEntity.LicenseThresholdSettings;
            SetSectionIdentity(serverSettings2, currentServerSettings, updateTime, callerResource, section);
        }
    }
}
