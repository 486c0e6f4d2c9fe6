/*
 * Compares the stored retention policy settings with the incoming ones and writes an audit entry,
 * attributed to the calling resource, for each setting whose value changed. The public method
 * walks the settings in a fixed order. Five version counts go through AuditLogForVersions and four
 * retention periods through AuditLogForTime. The default document period is handled inline or by
 * AuditLogForRetainDocuments, and the per-document-type overrides by
 * AuditLogForSpecificDocumentsettings. Chunk size and job limit are handled inline at the end.
 * Each setting gets its own new AuditEntry, except the per-type overrides, which reuse the
 * default-document entry. Unchanged settings produce no entry, and the class holds no state
 * between calls.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Common.RetentionPolicy
{
    using DalsaTix.Common;
    using System;
    using System.Collections.Generic;

    public class RetentionPolicyAuditLogger
    {
        /// <summary>
        ///     Add RetentionPolicy Settings to Audit Log
        /// </summary>
        /// <param name="currentServerSettings"></param>
        /// <param name="serverSettings2"></param>
        /// <param name="callerResource"></param>
        public void AddAuditLogForRetentionPolicySettings(ServerSettings2 currentServerSettings, ServerSettings2 serverSettings2, ResourceIdentity callerResource)
        {
            // Only the three arguments are checked. The chain
            // ServerSettings.ServerEntity.RetentionPolicyServerSettings and each retention period
            // object are dereferenced directly, so both settings objects must have them populated.
            ArgumentValidator.ValidateForNotNull("currentServerSettings", currentServerSettings);
            ArgumentValidator.ValidateForNotNull("serverSettings2", serverSettings2);
            ArgumentValidator.ValidateForNotNull("callerResource", callerResource);

            // The first argument is treated as the old state and the second as the new one; every
            // entry written carries values taken from the second.
            RetentionPolicyServerSettings existingRetentionPolicySettings = currentServerSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings;
            RetentionPolicyServerSettings retentionPolicySettings = serverSettings2.ServerSettings.ServerEntity.RetentionPolicyServerSettings;

            // Used only for the inline writes in this method; each helper creates its own
            // AuditWriter.
            var auditWriter = new AuditWriter();

            // A fresh entry per setting keeps a description that one helper replaced from carrying
            // over into the next setting's entry. Example: form versions going from keep-all to
            // keep-all off with a count of 10 writes one entry with parameter 10.
            AuditEntry auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyFormVersions, callerResource);

            this.AuditLogForVersions(
                                    existingRetentionPolicySettings.KeepAllFormVersions,
                                    retentionPolicySettings.KeepAllFormVersions,
                                    existingRetentionPolicySettings.NumberOfFormVersions,
                                    retentionPolicySettings.NumberOfFormVersions,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyBusinessProcessVersions, callerResource);

            this.AuditLogForVersions(
                                    existingRetentionPolicySettings.KeepAllBusinessProcessVersions,
                                    retentionPolicySettings.KeepAllBusinessProcessVersions,
                                    existingRetentionPolicySettings.NumberOfBusinessProcessVersions,
                                    retentionPolicySettings.NumberOfBusinessProcessVersions,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyBusinessRuleVersions, callerResource);
            this.AuditLogForVersions(
                                    existingRetentionPolicySettings.KeepAllBusinessRuleVersions,
                                    retentionPolicySettings.KeepAllBusinessRuleVersions,
                                    existingRetentionPolicySettings.NumberOfBusinessRuleVersions,
                                    retentionPolicySettings.NumberOfBusinessRuleVersions,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyClassificationGroupVersions, callerResource);
            this.AuditLogForVersions(
                                    existingRetentionPolicySettings.KeepAllClassificationGroupVersions,
                                    retentionPolicySettings.KeepAllClassificationGroupVersions,
                                    existingRetentionPolicySettings.NumberOfClassificationGroupVersions,
                                    retentionPolicySettings.NumberOfClassificationGroupVersions,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyExtractionGroupVersions, callerResource);
            this.AuditLogForVersions(
                                    existingRetentionPolicySettings.KeepAllExtractionGroupVersions,
                                    retentionPolicySettings.KeepAllExtractionGroupVersions,
                                    existingRetentionPolicySettings.NumberOfExtractionGroupVersions,
                                    retentionPolicySettings.NumberOfExtractionGroupVersions,
                                    auditEntry);

            // Time settings also pass the matching Indefinitely entry type, which AuditLogForTime
            // uses only when the keep-forever flag turns on.
            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyInternalUserRetentionPeriod, callerResource);
            this.AuditLogForTime(
                                    existingRetentionPolicySettings.KeepInternalUsersForever,
                                    retentionPolicySettings.KeepInternalUsersForever,
                                    existingRetentionPolicySettings.InternalUserRetentionPeriod.Years,
                                    existingRetentionPolicySettings.InternalUserRetentionPeriod.Months,
                                    existingRetentionPolicySettings.InternalUserRetentionPeriod.Days,
                                    retentionPolicySettings.InternalUserRetentionPeriod.Years,
                                    retentionPolicySettings.InternalUserRetentionPeriod.Months,
                                    retentionPolicySettings.InternalUserRetentionPeriod.Days,
                                    AuditEntryType.RetentionPolicyInternalUserRetentionPeriodIndefinitely,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyExternalUserRetentionPeriod, callerResource);
            this.AuditLogForTime(
                                    existingRetentionPolicySettings.KeepExternalUsersForever,
                                    retentionPolicySettings.KeepExternalUsersForever,
                                    existingRetentionPolicySettings.ExternalUserRetentionPeriod.Years,
                                    existingRetentionPolicySettings.ExternalUserRetentionPeriod.Months,
                                    existingRetentionPolicySettings.ExternalUserRetentionPeriod.Days,
                                    retentionPolicySettings.ExternalUserRetentionPeriod.Years,
                                    retentionPolicySettings.ExternalUserRetentionPeriod.Months,
                                    retentionPolicySettings.ExternalUserRetentionPeriod.Days,
                                    AuditEntryType.RetentionPolicyExternalUserRetentionPeriodIndefinitely,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyAuditLogRetentionPeriod, callerResource);
            this.AuditLogForTime(
                                    existingRetentionPolicySettings.KeepAuditLogForever,
                                    retentionPolicySettings.KeepAuditLogForever,
                                    existingRetentionPolicySettings.AuditLogRetentionPeriod.Years,
                                    existingRetentionPolicySettings.AuditLogRetentionPeriod.Months,
                                    existingRetentionPolicySettings.AuditLogRetentionPeriod.Days,
                                    retentionPolicySettings.AuditLogRetentionPeriod.Years,
                                    retentionPolicySettings.AuditLogRetentionPeriod.Months,
                                    retentionPolicySettings.AuditLogRetentionPeriod.Days,
                                    AuditEntryType.RetentionPolicyAuditLogRetentionPeriodIndefinitely,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyCCMPackRetentionPeriod, callerResource);
            this.AuditLogForTime(
                                    existingRetentionPolicySettings.KeepCCMPacksForever,
                                    retentionPolicySettings.KeepCCMPacksForever,
                                    existingRetentionPolicySettings.CCMPacksRetentionPeriod.Years,
                                    existingRetentionPolicySettings.CCMPacksRetentionPeriod.Months,
                                    existingRetentionPolicySettings.CCMPacksRetentionPeriod.Days,
                                    retentionPolicySettings.CCMPacksRetentionPeriod.Years,
                                    retentionPolicySettings.CCMPacksRetentionPeriod.Months,
                                    retentionPolicySettings.CCMPacksRetentionPeriod.Days,
                                    AuditEntryType.RetentionPolicyCCMPackRetentionPeriodIndefinitely,
                                    auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyDefaultDocumentRetentionDuration, callerResource);
            // A flag change is logged on its own. The period is compared only when the flag is
            // unchanged, and then whether the flag is on or off. Example: flag false on both sides
            // and period 1/0/0 becoming 1/6/0 writes years 1, months 6, days 0.
            if (existingRetentionPolicySettings.KeepDocumentsForever != retentionPolicySettings.KeepDocumentsForever)
            {
                this.AuditLogForRetainDocuments(retentionPolicySettings, auditEntry);
            }
            else if (existingRetentionPolicySettings.DocumentsRetentionPeriod.Years != retentionPolicySettings.DocumentsRetentionPeriod.Years || existingRetentionPolicySettings.DocumentsRetentionPeriod.Months != retentionPolicySettings.DocumentsRetentionPeriod.Months || existingRetentionPolicySettings.DocumentsRetentionPeriod.Days != retentionPolicySettings.DocumentsRetentionPeriod.Days)
            {
                object[] param = new object[] { retentionPolicySettings.DocumentsRetentionPeriod.Years, retentionPolicySettings.DocumentsRetentionPeriod.Months, retentionPolicySettings.DocumentsRetentionPeriod.Days };
                auditWriter.AddAuditEntry(auditEntry, param);
            }

            // Runs on every call and reuses the document-duration entry object. Every write inside
            // it sets its own description first.
            this.AuditLogForSpecificDocumentsettings(existingRetentionPolicySettings, retentionPolicySettings, auditEntry);

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyDefaultRetentionChunkSize, callerResource);
            // Chunk size and the job limit each log only the new value, and only when it differs.
            if (existingRetentionPolicySettings.DefaultRetentionChunkSize != retentionPolicySettings.DefaultRetentionChunkSize)
            {
                object[] param = new object[] { retentionPolicySettings.DefaultRetentionChunkSize };
                auditWriter.AddAuditEntry(auditEntry, param);
            }

            auditEntry = new AuditEntry(AuditEntryType.RetentionPolicyMaxNumberJobsToDelete, callerResource);
            if (existingRetentionPolicySettings.MaxNumberOfJobsToDelete != retentionPolicySettings.MaxNumberOfJobsToDelete)
            {
                object[] param = new object[] { retentionPolicySettings.MaxNumberOfJobsToDelete };
                auditWriter.AddAuditEntry(auditEntry, param);
            }
        }

        /// <summary>
        /// Called only when the keep-forever flag changed. Turning the flag on swaps in the
        /// Indefinitely description with "Indefinitely" as the parameter. Turning it off writes
        /// years, months and days under the entry's existing description.
        /// </summary>
        private void AuditLogForRetainDocuments(RetentionPolicyServerSettings retentionPolicySettings, AuditEntry auditEntry)
        {
            AuditWriter auditWriter = new AuditWriter();

            if (retentionPolicySettings.KeepDocumentsForever)
            {
                var param = new object[] { "Indefinitely" };
                auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.RetentionPolicyDefaultDocumentRetentionDurationIndefinitely, param);
                auditWriter.AddAuditEntry(auditEntry, param);
            }
            else
            {
                object[] param = new object[] { retentionPolicySettings.DocumentsRetentionPeriod.Years, retentionPolicySettings.DocumentsRetentionPeriod.Months, retentionPolicySettings.DocumentsRetentionPeriod.Days };
                auditWriter.AddAuditEntry(auditEntry, param);
            }
        }

        /// <summary>
        /// Audits the per-document-type overrides, matching them by Id. Additions and changes write
        /// one entry per affected policy through AddRetentionPolicySpecificDocumentSettings;
        /// removals write at most one generic entry. Example: old ids {a, b} and new ids {b, c}: b
        /// is compared field by field, c is logged as added, and a, missing from the new list,
        /// raises the single removal entry.
        /// </summary>
        private void AuditLogForSpecificDocumentsettings(RetentionPolicyServerSettings existingRetentionPolicySettings, RetentionPolicyServerSettings retentionPolicySettings, AuditEntry auditEntry)
        {
            AuditWriter auditWriter = new AuditWriter();

            // New ids are collected as they are, empty or null included. Old ids skip null and
            // empty values, so a policy without an Id never raises the removal entry.
            var currentDocumentIdsFromConfig = new List<string>();
            var currentDocumentIdsFromAudit = new List<string>();

            // Gzt all id s from Audit config
            foreach (DocumentTypeRetentionPolicy policy in retentionPolicySettings.DocumentTypeRetentionPolicies)
            {
                currentDocumentIdsFromConfig.Add(policy.Id);
            }

            foreach (DocumentTypeRetentionPolicy policy in existingRetentionPolicySettings.DocumentTypeRetentionPolicies)
            {
                if (!string.IsNullOrEmpty(policy.Id))
                {
                    currentDocumentIdsFromAudit.Add(policy.Id);
                }
            }

            // Scenario 1
            // Currently we have some config in audit log table
            // But previously there was no overrides settings
            // It was reset. So, AddNew settings
            if (retentionPolicySettings.DocumentTypeRetentionPolicies.Count > 0 && existingRetentionPolicySettings.DocumentTypeRetentionPolicies.Count == 0)
            {
                // Create Audit for each
                foreach (DocumentTypeRetentionPolicy policy in retentionPolicySettings.DocumentTypeRetentionPolicies)
                {
                    this.AddRetentionPolicySpecificDocumentSettings(policy, auditEntry);
                }
            }
            else if (existingRetentionPolicySettings.DocumentTypeRetentionPolicies.Count > 0 && retentionPolicySettings.DocumentTypeRetentionPolicies.Count > 0)
            { // Scenario 2
                // We have some existing records
                // Let us check if there are new records
                // First lets try to Add records
                // Only iterate all ids in the source. You can not add records when they are not in the source i.e new
                for (int i = 0; i < currentDocumentIdsFromConfig.Count; i++)
                {
                    // The flags are reset for each id; if any one of them is set, the new policy
                    // is logged in full.
                    bool compareDocumentId = false;
                    bool compareKeepDocForever = false;
                    bool compareRetentionDuration = false;
                    bool compareRetentionMode = false;
                    bool isPolicyRemoved = false;

                    string idToSearch = currentDocumentIdsFromConfig[i];

                    // Find returns the first policy whose Id matches by ordinal, case-sensitive
                    // equality. newPolicy is never null here, since idToSearch was read from that
                    // same list.
                    DocumentTypeRetentionPolicy existingPolicy = existingRetentionPolicySettings.DocumentTypeRetentionPolicies.Find(x => x.Id == idToSearch);
                    DocumentTypeRetentionPolicy newPolicy = retentionPolicySettings.DocumentTypeRetentionPolicies.Find(x => x.Id == idToSearch);

                    // Document type ids are compared ignoring case, so a change only in letter
                    // case is not logged; the other three checks compare the keep-forever flag,
                    // the years/months/days and the mode.
                    if (existingPolicy != null && newPolicy != null)
                    {
                        // If not same document id create audit
                        if (!string.Equals(existingPolicy.DocumentTypeId, newPolicy.DocumentTypeId, StringComparison.OrdinalIgnoreCase))
                        {
                            compareDocumentId = true;
                        }

                        if (existingPolicy.KeepDocumentsForever != newPolicy.KeepDocumentsForever)
                        {
                            compareKeepDocForever = true;
                        }

                        if (existingPolicy.RetentionDuration.Years != newPolicy.RetentionDuration.Years || existingPolicy.RetentionDuration.Months != newPolicy.RetentionDuration.Months || existingPolicy.RetentionDuration.Days != newPolicy.RetentionDuration.Days)
                        {
                            compareRetentionDuration = true;
                        }

                        if (existingPolicy.RetentionMode != newPolicy.RetentionMode)
                        {
                            compareRetentionMode = true;
                        }
                    }
                    else if (existingPolicy == null && newPolicy != null && currentDocumentIdsFromAudit.Count > 0)
                    {
                        // An id absent from the old list is logged the same way as a changed
                        // policy. This needs at least one non-empty old id, which holds in this
                        // branch unless every old policy lacks an Id.
                        isPolicyRemoved = true;
                    }

                    if (compareDocumentId || compareKeepDocForever || compareRetentionDuration || compareRetentionMode || isPolicyRemoved)
                    {
                        this.AddRetentionPolicySpecificDocumentSettings(newPolicy, auditEntry);
                    }
                }
            }

            // Runs after both branches, including when the new list is empty and neither branch
            // ran. It stops at the first old id missing from the new list, so one entry covers any
            // number of removals.
            bool shouldRaiseRemoveEvent = false;
            for (int i = 0; i < currentDocumentIdsFromAudit.Count; i++)
            {
                string idToSearch = currentDocumentIdsFromAudit[i];
                DocumentTypeRetentionPolicy docTypePolicy = retentionPolicySettings.DocumentTypeRetentionPolicies.Find(x => x.Id == idToSearch);
                if (docTypePolicy == null)
                {
                    shouldRaiseRemoveEvent = true;
                    break;
                }
            }

            if (shouldRaiseRemoveEvent)
            {
                // The removal description takes no parameters, so the entry does not say which
                // types were removed.
                auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.RetentionPolicyRemoveSpecificDocumentSettings);
                auditWriter.AddAuditEntry(auditEntry);
            }
        }

        /// <summary>
        /// A change of the keep-all flag logs "All" when the flag turns on, or the new count when
        /// it turns off. With the flag unchanged, any count change logs the new count, even while
        /// keep-all is on. The entry's description is left as built.
        /// </summary>
        private void AuditLogForVersions(bool existingKeepVersion, bool newKeepVersion, short existingVersion, short newVersion, AuditEntry auditEntry)
        {
            AuditWriter auditWriter = new AuditWriter();

            if (existingKeepVersion != newKeepVersion)
            {
                if (newKeepVersion == true)
                {
                    object[] param = new object[] { "All" };
                    auditWriter.AddAuditEntry(auditEntry, param);
                }
                else
                {
                    object[] param = new object[] { newVersion };
                    auditWriter.AddAuditEntry(auditEntry, param);
                }
            }
            else
            {
                if (existingVersion != newVersion)
                {
                    object[] param = new object[] { newVersion };
                    auditWriter.AddAuditEntry(auditEntry, param);
                }
            }
        }

        /// <summary>
        /// Follows the AuditLogForVersions pattern for a years/months/days period. Example: flag
        /// false on both sides and 0/6/0 becoming 1/0/0 writes 1, 0, 0. A change from false to true
        /// writes "Indefinitely" under the description of auditEntryType.
        /// </summary>
        private void AuditLogForTime(bool existingOption, bool newOption, int existingyears, int exisitngMonths, int existingDays, int newYears, int newMonths, int newDays, AuditEntryType auditEntryType, AuditEntry auditEntry)
        {
            AuditWriter auditWriter = new AuditWriter();

            if (existingOption != newOption)
            {
                if (newOption == true)
                {
                    var param = new object[] { "Indefinitely" };
                    auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(auditEntryType, param);
                    auditWriter.AddAuditEntry(auditEntry, param);
                }
                else
                {
                    object[] param = new object[] { newYears, newMonths, newDays };
                    auditWriter.AddAuditEntry(auditEntry, param);
                }
            }
            else
            {
                if ((existingyears != newYears) || (exisitngMonths != newMonths) || (existingDays != newDays))
                {
                    object[] param = new object[] { newYears, newMonths, newDays };
                    auditWriter.AddAuditEntry(auditEntry, param);
                }
            }
        }

        /// <summary>
        /// Looks up the document type named by policy.DocumentTypeId, and its group, through
        /// CaptureConfigurationReader. Both results are dereferenced without checks, so the lookups
        /// must return objects.
        /// </summary>
        private void AddRetentionPolicySpecificDocumentSettings(DocumentTypeRetentionPolicy policy, AuditEntry auditEntry)
        {
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
            AuditWriter auditWriter = new AuditWriter();

            DocumentTypeIdentity documentIdentity = new DocumentTypeIdentity();
            documentIdentity.Id = policy.DocumentTypeId;

            DocumentType docType = captureConfigurationReader.GetDocumentType(documentIdentity);
            // An empty type name is replaced on the returned object by the label
            // "RootDocumentType" before it goes into the entry.
            if (string.IsNullOrEmpty(docType.Name))
            {
                docType.Name = "RootDocumentType";
            }

            DocumentGroupIdentity docGroupIdentity = captureConfigurationReader.GetDocumentGroupIdentity(documentIdentity);

            if (policy.KeepDocumentsForever)
            {
                // Parameter order is type name, group name, then "Indefinitely". The retention
                // branch uses type, group, years, months, days and the mode text.
                var param = new object[] { docType.Name, docGroupIdentity.Name, "Indefinitely" };
                auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.RetentionPolicyAddSpecificDocumentKeepForever, param);
                auditWriter.AddAuditEntry(auditEntry, param);
            }
            else
            {
                var retentionMode = string.Empty;

                // BasedOnAccessTime is written as "Last Accessed"; every other mode value is
                // written as "Finished".
                if (policy.RetentionMode == Core.Model.Enumerations.RetentionMode.BasedOnAccessTime)
                {
                    retentionMode = "Last Accessed";
                }
                else
                {
                    retentionMode = "Finished";
                }

                var param = new object[] { docType.Name, docGroupIdentity.Name, policy.RetentionDuration.Years, policy.RetentionDuration.Months, policy.RetentionDuration.Days, retentionMode };
                auditEntry.AuditEntryDescription = AuditEntries.GetAuditEntryDescription(AuditEntryType.RetentionPolicyAddSpecificDocumentRetention, param);
                auditWriter.AddAuditEntry(auditEntry, param);
            }
        }
    }
}
