/*
 * Gives the tenant services one place for database naming and install script names. The script
 * names are copied from the install library's values once, when the class is first used.
 */
using Galtarix.TaldeRo.Install.Common;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Names the tenant services install a tenant's databases with: the database name prefix, the
    /// scripts folder under TenantManagement, the prefix of binary ids, and the SQL script files
    /// (the install's own, from AgilityConstants).
    /// </summary>
    internal static class TenantConstants
    {
        /// <summary>
        /// Joined directly to a tenant code, so code ACME gives TaldeRo_ACME. The
        /// additional-environment upgrade builds names in this same form and may add an environment
        /// suffix, as in TaldeRo_ACME_Dev.
        /// </summary>
        public const string DBPrefix = "TaldeRo_";
        /// <summary>
        /// Ends in a backslash, so appending a file name directly gives Scripts\ followed by that
        /// name, with no extra separator.
        /// </summary>
        public const string TenantScriptsLocation = @"Scripts\";
        /// <summary>
        /// The usual hexadecimal literal prefix, the form SQL Server uses to write binary values.
        /// </summary>
        public const string BinaryIdPrefix = "0x";

        /// <summary>
        /// Set during type initialization, so these fields read the install library's values at run
        /// time rather than having them fixed in callers' compiled code.
        /// </summary>
        public static readonly string CreateMainSqlFile = AgilityConstants.MainDBScriptCreate;
        public static readonly string DropMainSqlFile = AgilityConstants.MainDBScriptDrop;
        public static readonly string InitializeMainSqlFile = AgilityConstants.MainDBScriptInit;
        public static readonly string CreateFormsSqlFile = AgilityConstants.FormsDBScriptCreate;
        public static readonly string DropFormsSqlFile = AgilityConstants.FormsDBScriptDrop;
        public static readonly string InitializeFormsSqlFile = AgilityConstants.FormsDBScriptInit;
        public static readonly string CreateAuditSqlFile = AgilityConstants.AuditDBScriptCreate;
        public static readonly string DropAuditSqlFile = AgilityConstants.AuditDBScriptDrop;
        public static readonly string InitializeAuditSqlFile = AgilityConstants.AuditDBScriptInit;
        /// <summary>
        /// The finished-jobs database has create and drop scripts here, but no initialize script.
        /// </summary>
        public static readonly string CreateFinishedJobsSqlFile = AgilityConstants.FinishedJobsDBScriptCreate;
        public static readonly string DropFinishedJobsSqlFile = AgilityConstants.FinishedJobsDBScriptDrop;
        /// <summary>
        /// Reporting and its staging database have create and initialize scripts here, but no drop
        /// script.
        /// </summary>
        public static readonly string CreateReportingSqlFile = AgilityConstants.ReportingAnalyticsSqlTablesCreate;
        public static readonly string InitializeReportingSqlFile = AgilityConstants.ReportingAnalyticsSqlInitialize;
        public static readonly string CreateReportingStagingSqlFile = AgilityConstants.ReportingAnalyticsStagingSqlTablesCreate;
        public static readonly string InitializeReportingStagingSqlFile = AgilityConstants.ReportingAnalyticsStagingSqlInitialize;
        public static readonly string CreateDataSqlFile = AgilityConstants.DataLayerScriptCreate;
        public static readonly string CreateGaltarixFrontOfficeServerSqlFile = AgilityConstants.GaltarixFrontOfficeCreateScript;
        public static readonly string InitializeGaltarixFrontOfficeServerSqlFile = AgilityConstants.GaltarixFrontOfficeInitScript;
    }
}
