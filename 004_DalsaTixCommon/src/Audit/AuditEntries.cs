using System;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Common.Audit
{
    /// <summary>
    /// Defines a collection of <see ref="AuditEntryType">auditing entries</see> which has the
    /// text associated with the <see ref="AuditEntryType">AuditEntryType</see>.
    /// </summary>
    public static class AuditEntries
    {
        /// <summary>
        /// Returns the string that defines the <c>AuditEntryType</c> contained
        /// in the supplied <c>enumAuditEntry</c> parameter.
        /// </summary>
        /// <param name="auditEntryType">The audit entry in a <see ref="AuditEntryType"/></param>
        public static string GetAuditEntryDescription(AuditEntryType auditEntryType)
        {
            // The resource key is the enum member name, so renaming a member detaches it from its
            // text; a missing key gives null.
            return AuditEntryResources.ResourceManager.GetString(auditEntryType.ToString());
        }

        /// <summary>
        /// Returns the string that defines the <c>AuditEntryType</c> contained
        /// in the supplied <c>enumAuditEntry</c> parameter, substituting the
        /// supplied string values for the parameters contained within the auditing
        /// entry.
        /// </summary>
        /// <param name="auditEntryType">The audit entry in a <see ref="AuditEntryType"/></param>
        /// <param name="auditEntryParameters">
        /// The string parameters to be substituted in the correct position.
        /// </param>
        public static string GetAuditEntryDescription(AuditEntryType auditEntryType, params object[] auditEntryParameters)
        {
            // Add the associated description
            string auditEntryServerString = AuditEntryResources.ResourceManager.GetString(auditEntryType.ToString());

            // A missing or empty resource, or a null parameter array, gives the text as is,
            // without formatting.
            if (!String.IsNullOrEmpty(auditEntryServerString))
            {
                if (auditEntryParameters != null)
                {
                    // Placeholders are filled by position with invariant culture, so numbers and
                    // dates read the same on every server.
                    auditEntryServerString = String.Format(
                        CultureInfo.InvariantCulture,
                        auditEntryServerString,
                        auditEntryParameters);
                }
            }

            return auditEntryServerString;
        }

        /// <summary>
        /// Returns the string that defines the <c>AuditEntryLevel</c> contained
        /// in the supplied <c>enumAuditEntryLevel</c> parameter.
        /// </summary>
        /// <param name="auditEntryLevel">The audit entry level in a <see ref="AuditEntryLevel"/></param>
        public static string GetAuditLevelDescription(AuditEntryLevel auditEntryLevel)
        {
            // Levels and entry types share one resource table, so their member names must not
            // collide.
            return AuditEntryResources.ResourceManager.GetString(auditEntryLevel.ToString());
        }

        /// <summary>
        /// Returns the string that defines the <c>AuditEntryCategory</c> contained
        /// in the supplied <c>enumAuditEntryCategory</c> parameter.
        /// </summary>
        /// <param name="auditEntryCategory">The audit entry level in a <see ref="AuditEntryCategory"/></param>
        public static string GetAuditCategoryDescription(AuditEntryCategory auditEntryCategory)
        {
            return AuditEntryResources.ResourceManager.GetString(auditEntryCategory.ToString());
        }
    }
}
