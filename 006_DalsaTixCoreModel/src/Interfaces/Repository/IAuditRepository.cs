/*
 * Declares the data-access contract for the audit log. It writes single or bulk entries, reads
 * entries, types and categorisations, and removes entries by type and date range, by retention
 * policy, or all at once. It also returns counts of sessions and license usage over filters.
 * AddAuditEntry and AddAuditDescription both take the entry plus a params array of parameters for
 * it.
 */
using System;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	public interface IAuditRepository
	{
		#region syncontext - addAuditEntry
		void AddAuditEntry(AuditEntry auditEntry, params object[] auditEntryParameters);
		void AddAuditEntries(AuditEntryBulkDataCollection auditEntryBulkDataCollection);
		#endregion

		void AddAuditDescription(AuditEntry auditEntry, params object[] auditEntryParameters);
		void RemoveAllAuditLogEntries();
		/// <summary>
		/// Removes by AuditEntryType within a from and to date range, while DeleteAuditLogEntries
		/// below uses a retention policy instead.
		/// </summary>
		bool RemoveAuditLogEntries(AuditEntryType auditType, DateTime fromDate, DateTime toDate);

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
		Justification = "This should be a method not a property")]
		AuditTypeCollection GetAuditEntryTypes();
		AuditEntryCollection GetAuditEntries(AuditEntriesFilter filter);

		/// <summary>
		/// Returns a single int for the entries matching the filter, not the entries themselves.
		/// </summary>
		int GetMaxNumberOfConcurrentLoggedOnUserCount(AuditEntriesFilter filter);
		SkillLevelHistoryCollection GetSkillLevelHistory(ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);
		bool DeleteAuditLogEntries(DateTime currentDateTime, RetentionPolicyDuration retentionPolicyDuration);
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
		Justification = "This should be a method not a property")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Categorisations", Justification = "Same name is required")]
		AuditCategorisations GetAuditCategorisations();

		/// <summary>
		/// The audit type is a plain int here and in GetLicenseVolumeUsedByCategory, whereas
		/// RemoveAuditLogEntries takes an AuditEntryType.
		/// </summary>
		string GetAuditEntryTypeDescription(int auditType);
        int GetUserSessionCountByCategory(LicenseUsageFilter licenseUsageFilter);
        int GetLicenseVolumeUsedByCategory(int auditType, LicenseUsageFilter licenseUsageFilter);
	}
}
