using System;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Processes;
namespace DalsaTix.Core.Audit
{
    /// <summary>
    /// Provides methods for retrieving historical information related to the server.
    /// </summary>
    public class AuditReader
    {
        /// <summary>
        /// Gets the skill level history.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>returns the skill level history</returns>
        public SkillLevelHistoryCollection GetSkillLevelHistory(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity)
        {
            // Only resourceIdentity is checked; processIdentity goes to the repository as given,
            // null included.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            SkillLevelHistoryCollection skillLevelHistoryCollection = new SkillLevelHistoryCollection();

            // The read is requested with Suppress, so the query takes no part in any transaction
            // the caller has open.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository's result replaces the empty collection created above.
                skillLevelHistoryCollection = RepositoryFactory.CreateAuditRepository().GetSkillLevelHistory(resourceIdentity, processIdentity);

                transactionScope.Complete();
            }

            return skillLevelHistoryCollection;
        }

        /// <summary>
        /// Returns information about events that occured on the server.
        /// </summary>
        /// <param name="filter">  The <see cref="AuditEntriesFilter"/> to use to filter the results.</param>
        /// <returns> A collection of audit entries representing events that occured on the server.</returns>
        /// <exception cref="DalsaTix.Core.Model.Audit.AuditCategorisationNotFoundException"/>
        public AuditEntryCollection GetAuditEntries(AuditEntriesFilter filter)
        {
            AuditEntryCollection auditEntries = new AuditEntryCollection();

            // This is the same suppressed read as GetSkillLevelHistory. The filter goes through
            // unchecked, and any exception from the repository leaves the using block with the
            // scope disposed.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                auditEntries = RepositoryFactory.CreateAuditRepository().GetAuditEntries(filter);

                transactionScope.Complete();
            }

            return auditEntries;
        }

        /// <summary>
        /// Reads the max number of users at a time on a per user count basis in a specified period.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The max number of users at a time on a per user count basis in a specified period.</returns>
        public int GetMaxNumberOfConcurrentLoggedOnUserCount(AuditEntriesFilter filter)
        {
            int userCount = 0;

            // This is a suppressed read like the others. The count is whatever the repository
            // returns for the filter.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                userCount = RepositoryFactory.CreateAuditRepository().GetMaxNumberOfConcurrentLoggedOnUserCount(filter);

                transactionScope.Complete();
            }

            return userCount;
        }

        /// <summary>
        /// Returns a Collection of information regarding the type of audit log entries available for querying.
        /// </summary>
        /// <returns>The Collection of audit log entries available for querying.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public AuditTypeCollection GetAuditEntryTypes()
        {
            AuditTypeCollection auditTypes = new AuditTypeCollection();

            // This is a suppressed read; the call takes no parameters and no filtering happens
            // here.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                auditTypes = RepositoryFactory.CreateAuditRepository().GetAuditEntryTypes();

                transactionScope.Complete();
            }

            return auditTypes;
        }

        /// <summary>
        /// Gets the description of the audit entry type.
        /// </summary>
        /// <param name="auditType">Type of the audit.</param>
        /// <returns>Returns description of audit entry type.</returns>
        public string GetAuditEntryTypeDescription(int auditType)
        {
            string auditTypeDesc = string.Empty;
            // The type number is passed to the repository without any range check.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                auditTypeDesc = RepositoryFactory.CreateAuditRepository().GetAuditEntryTypeDescription(auditType);

                transactionScope.Complete();
            }

            return auditTypeDesc;
        }


        /// <summary>
        /// Retrieves a count of user sessions logged by the Audit Repository in our audit log table.
        /// </summary>
        /// <param name="licenseUsageFilter">The filter describing the category and time period.</param>
        /// <returns>The number of user sessions.</returns>
        public int GetUserSessionCountByCategory(LicenseUsageFilter licenseUsageFilter)
        {
            int userSessionCount = 0;

            // This is a suppressed read. The licence usage filter is passed to the repository
            // unchecked.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                userSessionCount = RepositoryFactory.CreateAuditRepository().GetUserSessionCountByCategory(licenseUsageFilter);

                transactionScope.Complete();
            }

            return userSessionCount;
        }

        /// <summary>
        /// Retrieves a count of volume items logged by the Audit Repository in our audit log table.
        /// </summary>
        /// <param name="auditType">The audit Type to be used to retrieve count.</param>
        /// <param name="licenseUsageFilter">The filter describing the time period.</param>
        /// <returns>The license volume used.</returns>
        public int GetLicenseVolumeUsedByCategory(int auditType, LicenseUsageFilter licenseUsageFilter)
        {
            int licenseVolume = 0;

            // This is a suppressed read. Both the audit type number and the filter go to the
            // repository without checks.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                licenseVolume = RepositoryFactory.CreateAuditRepository().GetLicenseVolumeUsedByCategory(auditType, licenseUsageFilter);

                transactionScope.Complete();
            }

            return licenseVolume;
        }


        /// <summary>
        /// Returns information about AuditCategorisations.
        /// </summary>
        /// <returns>A AuditCategorisations, containing historical details regarding Audit Categorisations.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Categorisations", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public AuditCategorisations GetAuditCategorisations()
        {
            var categorisations = new AuditCategorisations();

            // This is a suppressed read. The repository's result replaces the empty instance
            // created above.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categorisations = RepositoryFactory.CreateAuditRepository().GetAuditCategorisations();

                transactionScope.Complete();
            }

            return categorisations;
        }
    }
}
