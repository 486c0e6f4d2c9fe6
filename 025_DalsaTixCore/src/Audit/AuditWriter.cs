using System;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Common;
using System.Collections.Generic;
using DalsaTix.Core.Model.Interfaces.Repository;
using static DalsaTix.Core.Model.GlobalSettings;

namespace DalsaTix.Core.Audit
{
    /// <summary>
    /// Provides methods for writing historical information related to the server.
    /// </summary>
    public class AuditWriter
    {
        /// <summary>
        /// Adds an entry to the audit log with infomration regarding the given event that occured on the server.
        /// </summary>
        /// <param name="auditEntry">An <see cref="DalsaTix.Core.Model.Audit.AuditEntry"/> representing an event that has occured on the server.</param>
        /// <param name="auditEntryParameters">A string representing the path of the file that is the target of the change - Pass NULL if this audit item doesn't relate to a file.</param>
        public void AddAuditEntry(AuditEntry auditEntry, params object[] auditEntryParameters)
        {
            // When audit logging is switched off in the server settings, nothing is written and no
            // name lookup runs.
            if (ServerSettings.AuditLog)
            {
                // The missing name is filled in before the write scope opens, so the lookup is not
                // part of the audit write's transaction.
                PopulateAuditResourceName(auditEntry);

                // RequiresNew gives the entry its own transaction, so it commits apart from any
                // transaction the caller holds.
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                {
                    RepositoryFactory.CreateAuditRepository().AddAuditEntry(auditEntry, auditEntryParameters);
                    transactionScope.Complete();
                }
            }
        }

        /// <summary>
        /// Writes the entries in chunks of 230, all inside one new transaction. Nothing happens
        /// when audit logging is off.
        /// </summary>
        public void AddAuditEntries(AuditEntryBulkDataCollection auditEntryBulkDataCollection)
        {
            if (ServerSettings.AuditLog)
            {
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                {
                    // For example, 500 entries give chunks of 230, 230 and 40, in input order. An
                    // empty collection gives no chunks and no repository calls.
                    var collections = ChunkAuditEntryBulkDataCollection(auditEntryBulkDataCollection, 230);

                    for (var i = 0; i < collections.Count; i++)
                    {
                        AuditEntryBulkDataCollection entryBulkDataCollection = new AuditEntryBulkDataCollection();
                        // The group is copied into a collection of the type the repository takes.
                        entryBulkDataCollection.AddRange(collections[i].ToList());
                        // If any chunk's write throws, Complete is never reached and disposing the
                        // scope rolls back the chunks already written.
                        RepositoryFactory.CreateAuditRepository().AddAuditEntries(entryBulkDataCollection);
                    }

                    transactionScope.Complete();
                }
            }
        }

        /// <summary>
        /// Removes log entries of specific type from server for a given period.
        /// </summary>
        /// <param name="auditType">The audit type.</param>
        /// <param name="fromDate">The from date to specify the start time period.</param>
        /// <param name="toDate">The to date to specify the end time period.</param>
        public void RemoveAuditLogEntries(AuditEntryType auditType, DateTime fromDate, DateTime toDate)
        {
            bool executed = true;

            do
            {
                // Each pass runs in its own transaction, so entries removed by earlier passes stay
                // removed if a later pass throws. The loop ends only when the repository returns
                // false.
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                {
                    // execute the sql command and capture the return value
                    executed = RepositoryFactory.CreateAuditRepository().RemoveAuditLogEntries(auditType, fromDate, toDate);

                    transactionScope.Complete();
                }
            }
            while (executed);
        }

        /// <summary>
        /// Removes all log entries from server.
        /// </summary>
        public void RemoveAllAuditLogEntries()
        {
            // The whole purge runs in a single transaction, with no batching and no check of the
            // audit log setting.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
            {
                RepositoryFactory.CreateAuditRepository().RemoveAllAuditLogEntries();

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add audit log entry for a resource - logs entry of the parent for the resource being updated.
        /// </summary>
        /// <param name="auditEntryType">Type of service operation which has been executed.</param>
        /// <param name="resource">Ancestor resource for the one being updated.</param>        
        /// <param name="lastModifiedResource">Resource being updated.</param>
        public void AddResourceAuditLog(AuditEntryType auditEntryType, ResourceIdentity resource, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            // Nothing is logged when the ancestor is an office, department or site, when the
            // updated resource has no id or has the fixed id, or when audit logging is off.
            if ((resource.ResourceType != ResourceType.Office) &&
                (resource.ResourceType != ResourceType.Department) &&
                (resource.ResourceType != ResourceType.Site) &&
                (!string.IsNullOrEmpty(lastModifiedResource.Id)) &&
                (lastModifiedResource.Id != "7DF43CCDF24611D2804B00104B71BD10") &&
                ServerSettings.AuditLog)
            {
                //only log for user/group lists
                AuditEntry auditEntry = new AuditEntry(auditEntryType, lastModifiedResource);
                PopulateAuditResourceName(auditEntry);

                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                {
                    var auditRepo = RepositoryFactory.CreateAuditRepository();
                    // The entry carries the updated resource's name, and the ancestor's name is
                    // passed as the entry parameter.
                    if (!string.IsNullOrEmpty(lastModifiedResource.Name))
                        auditEntry.ResourceName = lastModifiedResource.Name;
                    auditRepo.AddAuditEntry(auditEntry, resource.Name);
                    transactionScope.Complete();
                }
            }
        }

        /// <summary>
        /// Add audit log entry for a resource - logs entry for the system resource being updated.
        /// </summary>
        /// <param name="auditEntryType">Type of service operation which has been executed.</param>
        /// <param name="resource">Ancestor resource for the one being updated.</param>        
        /// <param name="lastModifiedResource">Resource being updated.</param>
        public void AddResourceAuditLogIncludingSystemResource(AuditEntryType auditEntryType, ResourceIdentity resource, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            // These are the same checks as in AddResourceAuditLog, except that the fixed id is not
            // excluded here.
            if ((resource.ResourceType != ResourceType.Office) &&
                (resource.ResourceType != ResourceType.Department) &&
                (resource.ResourceType != ResourceType.Site) &&
                (!string.IsNullOrEmpty(lastModifiedResource.Id)) &&
                ServerSettings.AuditLog)
            {
                AuditEntry auditEntry = new AuditEntry(auditEntryType, lastModifiedResource);
                PopulateAuditResourceName(auditEntry);
                // The ancestor's name is filled in here because it is passed as the entry
                // parameter below.
                PopulateResourceName(resource);
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                {
                    var auditRepo = RepositoryFactory.CreateAuditRepository();
                    if (!string.IsNullOrEmpty(lastModifiedResource.Name))
                        auditEntry.ResourceName = lastModifiedResource.Name;
                    auditRepo.AddAuditEntry(auditEntry, resource.Name);
                    transactionScope.Complete();
                }
            }
        }

        /// <summary>
        /// Deletes log entries of the server.
        /// </summary>
        /// <param name="currentDateTime">Current date/time of the server</param>
        /// <param name="retentionPolicyDuration">Duration enum for the retention policy.</param>        
        public void DeleteAuditLogEntries(DateTime currentDateTime, RetentionPolicyDuration retentionPolicyDuration)
        {
            bool executed = true;

            do
            {
                // This uses the same batching as RemoveAuditLogEntries. Each pass commits on its
                // own, and the loop repeats until the repository returns false.
                using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                {
                    // execute the sql command and capture the return value
                    executed = RepositoryFactory.CreateAuditRepository().DeleteAuditLogEntries(currentDateTime, retentionPolicyDuration);

                    transactionScope.Complete();
                }
            }
            while (executed);
        }

        /// <summary>
        /// populates resource name its missing from the the passed resource
        /// </summary>
        /// <param name="resource"></param>
        public void PopulateResourceName(ResourceIdentity resource)
        {
            InternalPopulateResourceName(resource);
        }

        /// <summary>
        /// Fills Name only when Id is set and Name is empty. A null resource, or one that already
        /// has a name, is left alone and an empty string is returned.
        /// </summary>
        private string InternalPopulateResourceName(ResourceIdentity resource)
        {
            string fileName = string.Empty;
            //retrieve the display name of the resource if its empty.
            if (resource != null)
            {
                if (!string.IsNullOrEmpty(resource.Id) && string.IsNullOrEmpty(resource.Name))
                {
                    // The fixed id gets a fixed display name without a repository lookup.
                    if (resource.Id == "7DF43CCDF24611D2804B00104B71BD10")
                    {
                        fileName = "TaldeRo";
                    }
                    else
                    {
                        fileName = RepositoryFactory.CreateResourceRepository().GetResourceName(resource);
                    }
                    // Whatever the lookup returns, null included, becomes the resource's Name.
                    resource.Name = fileName;
                }
            }
            return fileName;
        }

        private void PopulateAuditResourceName(AuditEntry auditEntry)
        {
            // A null entry is ignored.
            if (auditEntry != null)
            {
                // The lookup works on a temporary identity built from the entry's fields, and its
                // name is copied back. An entry that already has a name keeps it.
                var resource = new ResourceIdentity { Id = auditEntry.ResourceId, Name = auditEntry.ResourceName };
                InternalPopulateResourceName(resource);

                auditEntry.ResourceName = resource.Name;
            }
        }

        /// <summary>
        /// Splits the sequence into groups of at most maximumLimit items each.
        /// </summary>
        private List<IEnumerable<AuditEntryBulkData>> ChunkAuditEntryBulkDataCollection(IEnumerable<AuditEntryBulkData> auditEntryBulkDataCollection, int maximumLimit)
        {
            // Integer division of the index puts items 0–229 in group 0 and items 230–459 in group
            // 1 when the limit is 230. GroupBy keeps groups in order of first appearance, so items
            // stay in input order.
            return auditEntryBulkDataCollection
                .Select((auditEntry, i) => new { Index = i, Value = auditEntry })
                .GroupBy(auditEntry => auditEntry.Index / maximumLimit)
                .Select(auditEntry => auditEntry.Select(v => v.Value)).ToList();
        }
    }
}
