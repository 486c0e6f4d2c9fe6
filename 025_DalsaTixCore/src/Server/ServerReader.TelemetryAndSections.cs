/*
 * Builds telemetry metrics from audit entries and user statistics, refreshes display names held in
 * logon-state form settings and navigation access lists, builds entity instance identities from
 * key field mappings, fills licensing data, and copies single settings sections from a full
 * ServerSettings2 into a section-specific one. Each telemetry builder queries AuditReader or
 * UserReader and wraps every value through BuildMetric, which stamps the tenant code and the
 * current local time. Each section populator copies one group of properties from the full settings
 * and then calls PopulateSettingsLastModifiedData with the matching ServerSettingsSection value.
 * The target's ServerSettings and ServerEntity must already exist, because the populators write
 * into them rather than creating them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Telemetry;
using DalsaTix.Core.Personas;
using DalsaTix.Core.Users;
using AuditType = DalsaTix.Core.Model.Audit.AuditType;

namespace DalsaTix.Core.Server
{
    /// <summary>
    /// The Server Reader class.
    /// </summary>
    public partial class ServerReader
    {
        /// <summary>
        /// builds telemetry data
        /// </summary>
        /// <returns>MetricCollection</returns>
        /// ///<param name="fromDate">From Date</param>
        /// /// <param name="toDate">To Date</param>
        private MetricCollection BuildPredefinedDocumentTypeLocatorTelemetryData(DateTime fromDate, DateTime toDate, string tenantCode)
        {
            // The collection stays empty when no migration audit entries fall within the range,
            // because metrics are added only per distinct type name found.
            MetricCollection metrics = new MetricCollection();
            AuditReader auditReader = new AuditReader();
            // Only audit entries of the document definition migration type inside the given date
            // range are read; the tenant code plays no part in the filter and is used only to tag
            // the resulting metrics.
            var filter = new AuditEntriesFilter
            {
                AuditTypes = new AuditTypeCollection()
                {
                        new AuditType() { AuditEntryType = DalsaTix.Common.Audit.AuditEntryType.SPPDocumentDefinitionMigration }
                },
                FromDateTime = fromDate,
                ToDateTime = toDate
            };
            // The entries are enumerated once below, and each one adds to the per-type count.
            var results = auditReader.GetAuditEntries(filter);
            // The dictionary is keyed by predefined document type name with the number of
            // migration entries seen for it as the value; keys compare with the default ordinal,
            // case-sensitive string comparison.
            var predefinedDocTypeToItsCountMapping = new Dictionary<string, int>();
            foreach (AuditEntry auditEntry in results)
            {
                // UnFormat matches the entry description against the description template for this
                // audit type and returns the values that were substituted into it; index 1 is
                // taken as the document type name, so every description must yield at least two
                // values.
                var unFormat = StringHelper.UnFormat(auditEntry.AuditEntryDescription, AuditEntries.GetAuditEntryDescription(AuditEntryType.SPPDocumentDefinitionMigration));
                // Counting example: entries whose extracted names are A, A and B leave the
                // dictionary as A to 2 and B to 1.
                if (predefinedDocTypeToItsCountMapping.ContainsKey(unFormat[1]))
                {
                    predefinedDocTypeToItsCountMapping[unFormat[1]]++;
                }
                else
                {
                    predefinedDocTypeToItsCountMapping.Add(unFormat[1], 1);
                }
            }
            // One metric is produced per distinct type name, so the A, A, B example gives two
            // metrics, one carrying A with 2 and one carrying B with 1.
            foreach (KeyValuePair<string, int> keyValuePair in predefinedDocTypeToItsCountMapping)
            {
                // Every metric shares the same name and differs only in its two fields, the type
                // name and its document count.
                metrics.Add(BuildMetric("Capture predefined document type locator executed", tenantCode, new MetricFieldCollection()
                {
                    new MetricField() { Name = "Predefined document type name", Value = keyValuePair.Key },
                    new MetricField() { Name = "Number of documents", Value = keyValuePair.Value }
                }));
            }
            return metrics;
        }
        /// <summary>
        /// builds telemetry data
        /// </summary>
        /// <returns>MetricCollection</returns>
        /// ///<param name="fromDate">From Date</param>
        /// /// <param name="toDate">To Date</param>
        private MetricCollection BuildMaxNumberOfConcurrentLoggedOnUserCountTelemetryData(DateTime fromDate, DateTime toDate, string tenantCode)
        {
            // Unlike the document type builder, this one always returns exactly one metric, even
            // when no log-on entries exist in the range.
            MetricCollection metrics = new MetricCollection();
            AuditReader auditReader = new AuditReader();
            // The filter selects log-on audit entries only; how concurrency is worked out from
            // them is left to AuditReader.
            var filter = new AuditEntriesFilter
            {
                AuditTypes = new AuditTypeCollection()
                {
                        new AuditType() { AuditEntryType = DalsaTix.Common.Audit.AuditEntryType.LogOn }
                },
                FromDateTime = fromDate,
                ToDateTime = toDate
            };
            // The reader returns a single peak value for the whole range rather than a series, so
            // one number is reported.
            int maxNumberOfConcurrentLoggedOnUserCount = auditReader.GetMaxNumberOfConcurrentLoggedOnUserCount(filter);
            metrics.Add(BuildMetric("Max concurrent logged on sessions", tenantCode, new MetricFieldCollection()
                {
                    new MetricField() { Name = "Number of concurrent logged on sessions", Value =maxNumberOfConcurrentLoggedOnUserCount }
                }));
            return metrics;
        }

        /// <summary>
        /// get user related telemetry data
        /// </summary>
        /// <returns>Metric collection</returns>
        private MetricCollection BuildUserTelemetryData(string tenantCode)
        {
            // None of these statistics take a date range, so they describe the user data as it
            // stands when the method runs, not a reporting period.
            MetricCollection metrics = new MetricCollection();
            UserReader userReader = new UserReader();
            // Each figure comes from a separate UserReader call, so the four values are not read
            // as one consistent snapshot.
            int numberOfUsers = userReader.GetNumberOfUsers();
            // The total is a long and the average a double; both are passed through as field
            // values without conversion or unit change.
            long totalUsersLogOnTime = userReader.GetTotalUsersLogOnTime();
            double averageUsersLogOnTime = userReader.GetAverageUsersLogOnTime();
            int numberOfLoggedOnUsers = userReader.GetNumberOfLoggedOnUsers();

            // Four metrics are always added in this fixed order: user count, total log-on time,
            // average log-on time, logged-on user count.
            metrics.Add(BuildMetric("Number of users defined", tenantCode, new MetricFieldCollection()
                {
                    new MetricField() { Name = "Number of users", Value = numberOfUsers }
                }));
            metrics.Add(BuildMetric("Total login time across users", tenantCode, new MetricFieldCollection()
            {
                new MetricField() { Name = "Total login time", Value = totalUsersLogOnTime }
            }));
            metrics.Add(BuildMetric("Average login time per user", tenantCode, new MetricFieldCollection()
            {
                new MetricField() { Name = "Average login time", Value = averageUsersLogOnTime }
            }));
            metrics.Add(BuildMetric("Distinct number of logged in users", tenantCode, new MetricFieldCollection()
            {
                new MetricField() { Name = "Number of logged in users", Value = numberOfLoggedOnUsers }
            }));

            return metrics;
        }

        /// <summary>
        /// Builds the Metric Object
        /// </summary>
        /// <param name="name">Metric Name</param>
        /// <param name="tenantCode">tenant code</param>
        /// <param name="fields">The list of metric fields to set</param>
        /// <returns>Metric object</returns>
        private Metric BuildMetric(string name, string tenantCode, MetricFieldCollection fields)
        {
            // Shared by every telemetry builder so that all metrics are shaped the same way.
            Metric metric = new Metric { MetricName = name };
            // A null tenant code is stored as an empty string so the metric never carries a null
            // tenant.
            metric.TenantCode = tenantCode ?? string.Empty;
            // The supplied fields are appended to the metric's own field collection, which must
            // already exist on a new Metric.
            metric.MetricFields.AddRange(fields);
            // DateTime.Now gives local server time, not UTC, so metrics raised on servers in
            // different time zones carry differently based timestamps.
            metric.DateTimeRaised = DateTime.Now;
            return metric;
        }

        private Persona GetPersonaForUser(string sessionId, string resourceId)
        {
            // The default is a new, empty Persona, which is what callers get when either argument
            // is null.
            Persona persona = new Persona();
            // The session id is only checked for null; the lookup itself uses just the resource
            // id.
            if (sessionId != null && resourceId != null)
            {
                PersonaReader personaReader = new PersonaReader();
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity.Id = resourceId;
                // The persona is read for the resource identity built from the resource id.
                persona = personaReader.GetPersonaForResource(resourceIdentity);
            }
            return persona;
        }

        private LogonStateFormSettings GetLogonStateFormSettings()
        {
            // The settings come from the global server settings, and the name refresh below writes
            // into the form objects reachable from them before they are returned.
            LogonStateFormSettings settings = GlobalSettings.ServerSettings.ServerEntity.LogonStateFormSettings;
            // The method name is spelled as declared and must stay so unless both the call and the
            // declaration change.
            PopoulateLogonStateFormsWithLatestFormNames(settings);
            return settings;
        }

        // DN-55010: This function takes logon state forms. It populates the forms names using latest names for forms (by Form IDs).
        private void PopoulateLogonStateFormsWithLatestFormNames(LogonStateFormSettings logonStateFormSettings)
        {
            // Get list of target forms that have non-empty ids
            var logonStateForms = logonStateFormSettings.GetListOfLogonStateForms().Where(logonStateForm => logonStateForm != null && logonStateForm.TargetForm != null && !string.IsNullOrEmpty(logonStateForm.TargetForm.Id)).Select(logonStateForm => logonStateForm.TargetForm);

            // We are getting list of Ids and then calling function to get list of forms in one call
            StringCollection formIds = new StringCollection();
            // The filtered sequence is a deferred LINQ query, so this ToList and the foreach below
            // each enumerate GetListOfLogonStateForms and rerun the filter.
            logonStateForms.ToList().ForEach(x => formIds.Add(x.Id));

            // One batched call fetches the latest identities for every collected id instead of one
            // lookup per form.
            FormIdentityCollection latestformIdentities = new FormReader().GetLatestFormIdentities(formIds);

            // Looping through all the logon state forms and updating latest name from the above formIdentity list
            foreach (var targetForm in logonStateForms)
            {
                // A linear search per form matches on Id; if several identities share an id, the
                // first one wins.
                FormIdentity latestFormIdentity = latestformIdentities.FirstOrDefault(x => x.Id == targetForm.Id);
                // Forms whose id has no latest identity keep the name they already had.
                if (latestFormIdentity != null)
                {
                    targetForm.Name = latestFormIdentity.Name;
                }
            }
        }

        private SPPEntityInstancesIdentity CreateInstancesIdentityFromFieldMappings(EntityFieldMappingCollection keyFields, string entityId)
        {
            // The returned identity always carries the entity definition identity; the key fields
            // are set only when their flags allow.
            var instances = new SPPEntityInstancesIdentity();
            // The full entity definition is read with DataFormat.None and a null third argument
            // just to take its Identity.
            instances.Identity = GetEntityDefinition(new SPPEntityDefinitionIdentity { ID = entityId }, DataFormat.None, null).Identity;
            // Key fields are read as pairs, the value at an even index and a flag at the next odd
            // index, and the value is used only when its flag converts to true; Convert.ToBoolean
            // accepts true or false strings in any case and throws FormatException on other text.
            if (keyFields.Count >= 2 && keyFields[1].Value != null && Convert.ToBoolean(keyFields[1].Value, System.Globalization.CultureInfo.InvariantCulture))
            {
                //value of KeyField1 entity was retrieved by ID
                instances.KeyField1 = keyFields[0].Value.ToString();
            }
            // Example: with four entries whose flags at index 1 and 3 are true and False,
            // KeyField1 is set from entry 0 and KeyField2 stays unset.
            if (keyFields.Count >= 4 && keyFields[3].Value != null && Convert.ToBoolean(keyFields[3].Value, System.Globalization.CultureInfo.InvariantCulture))
            {
                //value of KeyField2 entity was retrieved by ID
                instances.KeyField2 = keyFields[2].Value.ToString();
            }
            // The third pair needs exactly six entries, while the first two need at least two and
            // four, so a list of seven entries never sets KeyField3.
            if (keyFields.Count == 6 && keyFields[5].Value != null && Convert.ToBoolean(keyFields[5].Value, System.Globalization.CultureInfo.InvariantCulture))
            {
                //value of KeyField3 entity was retrieved by ID
                instances.KeyField3 = keyFields[4].Value.ToString();
            }
            return instances;
        }

        private void UpdateResourceNamesOfNavigationMenuAccessList(DalsaTix.Core.Model.Navigation.NavigationMenu navigationMenu)
        {
            // Nothing happens for a null menu, missing navigation data or an empty node list.
            if (navigationMenu != null && navigationMenu.NavigationData != null && navigationMenu.NavigationData.treenode.Count > 0)
            {
                var toBeupdatedresources = new ResourceIdentityCollection();
                // Only the first top-level node and its subtree are walked; any further top-level
                // nodes are left untouched.
                DalsaTix.Core.Model.Navigation.treenode rootNodeOfTree = navigationMenu.NavigationData.treenode[0];
                //Collect all resource ids for which resource name needs to updated.
                GetResourcesMappedIntheNavigationACL(rootNodeOfTree, toBeupdatedresources);

                // The repository is created only when at least one access list group entry was
                // found.
                if (toBeupdatedresources.Count > 0)
                {
                    // The call's result is not assigned, so any name update has to happen through
                    // the collection passed to it.
                    var resourceRepository = RepositoryFactory.CreateResourceRepository();
                    //Get Resource Name of each resource id independently
                    resourceRepository.GetResourceNamesUsingIds(toBeupdatedresources);
                }
            }

        }

        /// <summary>
        /// Walks the tree depth-first, parent before children, appending every group entry from
        /// each node's access list into the shared collection.
        /// </summary>
        private void GetResourcesMappedIntheNavigationACL(DalsaTix.Core.Model.Navigation.treenode node, ResourceIdentityCollection toBeupdatedresources)
        {
            if (node != null)
            {
                //Collect resource for update from Node ACL
                if (node.accesslist != null && node.accesslist.group != null)
                {
                    // Entries are appended without checking for duplicates, so a resource listed
                    // on several nodes appears once per node.
                    toBeupdatedresources.AddRange(node.accesslist.group);
                }

                //Loop Through the child and build an array of all those users which needs to be updated.
                if (node.nodes != null && node.nodes.Count > 0)
                {
                    foreach (DalsaTix.Core.Model.Navigation.treenode childNode in node.nodes)
                    {
                        // Recursion depth equals the depth of the navigation tree.
                        GetResourcesMappedIntheNavigationACL(childNode, toBeupdatedresources);
                    }
                }
            }
        }

        /// <summary>
        /// Populates data related to the licensing system.
        /// </summary>
        /// <param name="serverSettings2">Server Settings</param>
        /// <param name="licenseApiKeys">License API keys</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        private void PopulateLicensingData(ServerSettings2 serverSettings2, LicenseAPIKeyCollection licenseApiKeys)
        {
            // All four members are first set to new, empty objects so they are non-null even when
            // lookups are skipped or throw.
            serverSettings2.PrimaryLicenseServer = new LicenseServer();
            serverSettings2.BackupLicenseServer = new LicenseServer();
            serverSettings2.PrimaryProductLicenses = new ProductLicenses();
            serverSettings2.BackupProductLicenses = new ProductLicenses();

            // The helper is only used for reading license servers outside Azure.
            ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
            try
            {
                // CC-1057: Not our concern in the cloud, so short circuit this.
                if (!ConfigSettings.IsAzure())
                {
                    // retrieve the license server info from config
                    LicenseServers licenseServers = productLicenseHelper.GetLicenseServers();
                    // When running in Azure this block is skipped, so both license servers stay
                    // the empty objects created above.
                    serverSettings2.PrimaryLicenseServer = licenseServers.PrimaryLicenseServer;
                    serverSettings2.BackupLicenseServer = licenseServers.BackupLicenseServer;
                }

                //Populate the info for the primary License server
                try
                {
                    // The inner try keeps a failure on the primary server from stopping the backup
                    // lookup and the API key assignment; on failure the empty ProductLicenses
                    // remains.
                    serverSettings2.PrimaryProductLicenses = GetProductLicenses(serverSettings2.PrimaryLicenseServer, false);
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.ProcessException(ex);
                }

                //Populate the info for the backup License server
                if (serverSettings2.BackupLicenseServer != null && !string.IsNullOrEmpty(serverSettings2.BackupLicenseServer.Name))
                {
                    // The backup server is queried only when it has a name; this call has no inner
                    // try, so a failure here moves to the outer catch and skips the API key step.
                    serverSettings2.BackupProductLicenses = GetProductLicenses(serverSettings2.BackupLicenseServer, false);
                }

                // A null key collection leaves the API keys already present on the server entity
                // unchanged.
                if (licenseApiKeys != null)
                {
                    // The keys are written into the server entity of serverSettings2 itself, not
                    // into a separate copy.
                    serverSettings2.ServerSettings.ServerEntity.LicenseAPIKeys = licenseApiKeys;
                }
            }
            catch (System.Exception ex)
            {
                // After any error caught here the settings keep whatever was populated before the
                // failure, plus the empty defaults.
                ExceptionHandler.ProcessException(ex);
            }
        }

        /// <summary>
        /// Although passed by ref, the target is never replaced here or in the other section
        /// populators; only its members are written.
        /// </summary>
        private void PopulateDatabaseSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // These three values, archive finished jobs, audit log and audit record license usage,
            // make up the database section.
            specifiedSection.ServerSettings.ArchiveFinishedJobs = serverSettings2.ServerSettings.ArchiveFinishedJobs;
            specifiedSection.ServerSettings.AuditLog = serverSettings2.ServerSettings.AuditLog;
            specifiedSection.ServerSettings.ServerEntity.AuditRecordLicenseUsage = serverSettings2.ServerSettings.ServerEntity.AuditRecordLicenseUsage;
            // Each populator ends by passing its own section value, so the last-modified data
            // matches the section that was copied.
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.Database);
        }

        private void PopulateNodeColorsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // Node colors are copied as a single value.
            specifiedSection.ServerSettings.ServerEntity.NodeColors = serverSettings2.ServerSettings.ServerEntity.NodeColors;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.NodeColors);
        }

        private void PopulateProcessExceptionsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // Process exceptions are not taken from serverSettings2 but fetched fresh, limited by
            // the server-only filter.
            specifiedSection.ServerSettings.BusinessProcessException = GetExceptions(ExceptionFilter.ServerOnly);
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.BusinessProcessExceptions);
        }

        private void PopulateRetentionPolicySection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // The retention policy settings are assigned as one value.
            specifiedSection.ServerSettings.ServerEntity.RetentionPolicyServerSettings = serverSettings2.ServerSettings.ServerEntity.RetentionPolicyServerSettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.RetentionPolicy);
        }

        private void PopulateReportingServerSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // Reporting settings are taken from ServerSettings, not from ServerEntity.
            specifiedSection.ServerSettings.ReportingSettings = serverSettings2.ServerSettings.ReportingSettings;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.ReportingServer);
        }

        private void PopulatePasswordLogonSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // Password and log-on settings are spread across ServerSettings and ServerEntity, so
            // both levels are written.
            specifiedSection.ServerSettings.MultipleLogOn = serverSettings2.ServerSettings.MultipleLogOn;
            specifiedSection.ServerSettings.ResourcesToUpdatePassword = serverSettings2.ServerSettings.ResourcesToUpdatePassword;
            specifiedSection.ServerSettings.ServerEntity.PasswordRegularExpression = serverSettings2.ServerSettings.ServerEntity.PasswordRegularExpression;
            specifiedSection.ServerSettings.ServerEntity.PasswordHashingAlgorithm = serverSettings2.ServerSettings.ServerEntity.PasswordHashingAlgorithm;
            specifiedSection.ServerSettings.ServerEntity.DefaultPasswordForChangedHashingAlgorithm = serverSettings2.ServerSettings.ServerEntity.DefaultPasswordForChangedHashingAlgorithm;
            specifiedSection.ServerSettings.ServerEntity.DisableLogOnWithoutPassword = serverSettings2.ServerSettings.ServerEntity.DisableLogOnWithoutPassword;
            specifiedSection.ServerSettings.ServerEntity.ResetPasswordNotificationProcess = serverSettings2.ServerSettings.ServerEntity.ResetPasswordNotificationProcess;
            specifiedSection.ServerSettings.ServerEntity.UnsuccessfulLogonSettings = serverSettings2.ServerSettings.ServerEntity.UnsuccessfulLogonSettings;
            // The logon-state form settings are copied as they are, without the form name refresh
            // done by GetLogonStateFormSettings.
            specifiedSection.ServerSettings.ServerEntity.LogonStateFormSettings = serverSettings2.ServerSettings.ServerEntity.LogonStateFormSettings;
            specifiedSection.ServerSettings.ServerEntity.SessionIdStoredAsCookie = serverSettings2.ServerSettings.ServerEntity.SessionIdStoredAsCookie;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.PasswordLogonSettings);
        }

        private void PopulateMFASettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // The internal-user and external-user flags and settings are copied as two separate
            // pairs.
            specifiedSection.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForInternalUsers = serverSettings2.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForInternalUsers;
            specifiedSection.ServerSettings.ServerEntity.MFASettingsForInternalUsers = serverSettings2.ServerSettings.ServerEntity.MFASettingsForInternalUsers;
            specifiedSection.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForExternalUsers = serverSettings2.ServerSettings.ServerEntity.UseMultiFactorAuthenticationForExternalUsers;
            specifiedSection.ServerSettings.ServerEntity.MFASettingsForExternalUsers = serverSettings2.ServerSettings.ServerEntity.MFASettingsForExternalUsers;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.MFASettings);
        }

        private void PopulateFormsSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // The forms section gathers form behaviour, caching, image, theme, scrolling and
            // capture field options.
            specifiedSection.ServerSettings.ServerEntity.FormControlSettings = serverSettings2.ServerSettings.ServerEntity.FormControlSettings;
            specifiedSection.ServerSettings.ServerEntity.FormWidthMode = serverSettings2.ServerSettings.ServerEntity.FormWidthMode;
            specifiedSection.ServerSettings.ServerEntity.FormCacheSettings = serverSettings2.ServerSettings.ServerEntity.FormCacheSettings;
            specifiedSection.ServerSettings.ServerEntity.UseBackgroundDocumentLoading = serverSettings2.ServerSettings.ServerEntity.UseBackgroundDocumentLoading;
            specifiedSection.ServerSettings.ServerEntity.BaseImageUrl = serverSettings2.ServerSettings.ServerEntity.BaseImageUrl;
            specifiedSection.ServerSettings.ServerEntity.ImageRefreshDurationInMinutes = serverSettings2.ServerSettings.ServerEntity.ImageRefreshDurationInMinutes;
            specifiedSection.ServerSettings.ServerEntity.CustomPageRefreshDurationInMinutes = serverSettings2.ServerSettings.ServerEntity.CustomPageRefreshDurationInMinutes;
            specifiedSection.ServerSettings.ServerEntity.AutoValidateAfterOcrLassoing = serverSettings2.ServerSettings.ServerEntity.AutoValidateAfterOcrLassoing;
            specifiedSection.ServerSettings.ServerEntity.ConfirmOrValidateWithTabKey = serverSettings2.ServerSettings.ServerEntity.ConfirmOrValidateWithTabKey;
            specifiedSection.ServerSettings.ServerEntity.HighlightEntireCaptureField = serverSettings2.ServerSettings.ServerEntity.HighlightEntireCaptureField;
            specifiedSection.ServerSettings.ServerEntity.DefaultDesktopTheme = serverSettings2.ServerSettings.ServerEntity.DefaultDesktopTheme;
            specifiedSection.ServerSettings.ServerEntity.DefaultTouchTheme = serverSettings2.ServerSettings.ServerEntity.DefaultTouchTheme;
            specifiedSection.ServerSettings.ServerEntity.ScrollImageViewerWithMouseWheel = serverSettings2.ServerSettings.ServerEntity.ScrollImageViewerWithMouseWheel;
            specifiedSection.ServerSettings.ServerEntity.ScrollAcrossPagesAndDocuments = serverSettings2.ServerSettings.ServerEntity.ScrollAcrossPagesAndDocuments;
            specifiedSection.ServerSettings.ServerEntity.FormMinificationType = serverSettings2.ServerSettings.ServerEntity.FormMinificationType;
            specifiedSection.ServerSettings.ServerEntity.UseAlertsForCaptureFieldErrors = serverSettings2.ServerSettings.ServerEntity.UseAlertsForCaptureFieldErrors;
            // The style settings are copied member by member into the existing object on the
            // target, so that object must already exist and any other members of it keep their
            // values.
            specifiedSection.ServerSettings.ServerEntity.GenAIControlStyleSettings.ApplyGradient = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.ApplyGradient;
            specifiedSection.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderColor = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderColor;
            specifiedSection.ServerSettings.ServerEntity.GenAIControlStyleSettings.FadeToColor = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.FadeToColor;
            specifiedSection.ServerSettings.ServerEntity.GenAIControlStyleSettings.Icon = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.Icon;
            specifiedSection.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderFontColor = serverSettings2.ServerSettings.ServerEntity.GenAIControlStyleSettings.HeaderFontColor;
            // The upload control session id requirement is part of the forms section, not the
            // password and log-on section.
            specifiedSection.ServerSettings.ServerEntity.RequireSessionIdForUploadControl = serverSettings2.ServerSettings.ServerEntity.RequireSessionIdForUploadControl;
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.FormsSettings);
        }

        private void PopulateScanFormsSettingsSection(ServerSettings2 serverSettings2, ref ServerSettings2 specifiedSection)
        {
            // Upload chunk size and request limits are copied as stored, with no range checks.
            specifiedSection.ServerSettings.ServerEntity.MaximumBinaryChunkSizeKb = serverSettings2.ServerSettings.ServerEntity.MaximumBinaryChunkSizeKb;
            specifiedSection.ServerSettings.ServerEntity.MaximumNumberOfUploadRequests = serverSettings2.ServerSettings.ServerEntity.MaximumNumberOfUploadRequests;
            specifiedSection.ServerSettings.ServerEntity.UseGaltarixVrsEliteProfile = serverSettings2.ServerSettings.ServerEntity.UseGaltarixVrsEliteProfile;
            specifiedSection.ServerSettings.ServerEntity.ScanSessionsRetentionIntervalInDays = serverSettings2.ServerSettings.ServerEntity.ScanSessionsRetentionIntervalInDays;
            specifiedSection.ServerSettings.ServerEntity.EnableAbandonedSessions = serverSettings2.ServerSettings.ServerEntity.EnableAbandonedSessions;
            // The scan forms section ends like the others, with its own section value for the
            // last-modified data.
            PopulateSettingsLastModifiedData(serverSettings2, ref specifiedSection, ServerSettingsSection.ScanFormsSettings);
        }
    }
}
