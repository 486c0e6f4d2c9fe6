/*
 * A data contract holding server-wide retention settings. Versioned artefact kinds such as forms,
 * business processes, rules and packages each get a keep-all flag paired with a short version
 * count. Users, the audit log, documents and CCM packs each get a keep-forever flag paired with a
 * RetentionPolicyDuration. The remaining members are a job deletion cap, a chunk size and a list
 * of per-document-type policies. The constructor fills every member except the version counts,
 * which stay at zero. A duration can be turned into a cutoff date with
 * RetentionPolicyHelper.GetRetentionDate.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    /// <summary>
    ///     RetentionPolicy
    /// </summary>
    [DataContract]
    public class RetentionPolicyServerSettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RetentionPolicyServerSettings()
        {
            // Each period gets its own RetentionPolicyDuration, so editing one period never
            // changes another.
            InternalUserRetentionPeriod                                         = new RetentionPolicyDuration();
            ExternalUserRetentionPeriod                                         = new RetentionPolicyDuration();
            // Every new duration starts at one year and zero for the rest, so GetRetentionDate
            // moves its input back exactly one year. That helper subtracts Days, then Months, then
            // Years, and ignores Hours and Minutes.
            AuditLogRetentionPeriod                                             = new RetentionPolicyDuration();
            DocumentsRetentionPeriod                                            = new RetentionPolicyDuration();
            // A null period is not guarded against here, but GetRetentionDate handles null by
            // returning the input date unchanged.
            CCMPacksRetentionPeriod                                             = new RetentionPolicyDuration();

            // Every keep-all and keep-forever flag in this constructor starts true. The matching
            // NumberOf...Versions shorts are never assigned, so they stay at zero.
            KeepAllFormVersions                                                 = true;
            KeepAllBusinessProcessVersions                                      = true;
            KeepAllBusinessRuleVersions                                         = true;
            KeepAllExtractionGroupVersions                                      = true;
            KeepAllClassificationGroupVersions                                  = true;
            // These keep-forever flags pair with the duration properties assigned above. The
            // duration values are filled even though the flags start true, so a caller that clears
            // a flag finds a one-year period already in place.
            KeepInternalUsersForever                                            = true;
            KeepExternalUsersForever                                            = true;
            KeepAuditLogForever                                                 = true;
            KeepDocumentsForever                                                = true;
            // No member ties a flag to its duration, so setting a flag to false leaves the
            // duration as it is.
            KeepCCMPacksForever                                                 = true;

            // The cap is a plain int set to 1000. Nothing here rejects zero or negative values.
            MaxNumberOfJobsToDelete                                             = 1000;
            // Starts empty rather than null, so callers can use AddUnique or AddUniqueRange
            // directly. AddUniqueRange skips a null or empty argument. AddUnique compares
            // DocumentTypeId with ==, so a second policy with a null id counts as a duplicate of
            // the first.
            DocumentTypeRetentionPolicies                                       = new DocumentTypeRetentionPolicyCollection();
            // Default chunk size is 250. As with the job cap, no range check is made.
            DefaultRetentionChunkSize                                           = 250;
            // These flags are set after the collection, but each assignment is independent, so
            // their order has no effect.
            KeepAllFolderTypeVersions                                           = true;
            KeepAllActivityVariantVersions                                      = true;
            KeepAllDataModelVersions                                            = true;
            KeepAllPackageVersions                                              = true;
            KeepAllTestSuiteVersions                                            = true;
            // Like the flags above, this one starts true, and NumberOfQuickAppVersions stays at
            // zero.
            KeepAllQuickAppVersions                                             = true;
        }

        /// <summary>
        /// KeepAllFormVersions
        /// </summary>
        [DataMember]
        public bool KeepAllFormVersions { get; set; }

        /// <summary>
        /// NumberOfFormVersions
        /// </summary>
        [DataMember]
        public short NumberOfFormVersions { get; set; }

        /// <summary>
        /// KeepAllBusinessProcessVersions
        /// </summary>
        [DataMember]
        public bool KeepAllBusinessProcessVersions { get; set; }

        /// <summary>
        /// NumberOfBusinessProcessVersions
        /// </summary>
        [DataMember]
        public short NumberOfBusinessProcessVersions { get; set; }

        /// <summary>
        /// KeepAllBusinessRuleVersions
        /// </summary>
        [DataMember]
        public bool KeepAllBusinessRuleVersions { get; set; }

        /// <summary>
        /// NumberOfBusinessRuleVersions
        /// </summary>
        [DataMember]
        public short NumberOfBusinessRuleVersions { get; set; }

        /// <summary>
        /// KeepAllExtractionGroupVersions
        /// </summary>
        [DataMember]
        public bool KeepAllExtractionGroupVersions { get; set; }

        /// <summary>
        /// NumberOfExtractionGroupVersions
        /// </summary>
        [DataMember]
        public short NumberOfExtractionGroupVersions { get; set; }

        /// <summary>
        /// KeepAllClassificationGroupVersions
        /// </summary>
        [DataMember]
        public bool KeepAllClassificationGroupVersions { get; set; }

        /// <summary>
        /// NumberOfClassificationGroupVersions
        /// </summary>
        [DataMember]
        public short NumberOfClassificationGroupVersions { get; set; }

        /// <summary>
        /// KeepInternalUsersForever
        /// </summary>
        [DataMember]
        public bool KeepInternalUsersForever { get; set; }

        /// <summary>
        /// InternalUserRetentionPeriod
        /// </summary>
        [DataMember]
        public RetentionPolicyDuration InternalUserRetentionPeriod { get; set; }

        /// <summary>
        /// KeepExternalUsersForever
        /// </summary>
        [DataMember]
        public bool KeepExternalUsersForever { get; set; }

        /// <summary>
        /// ExternalUserRetentionPeriod
        /// </summary>
        [DataMember]
        public RetentionPolicyDuration ExternalUserRetentionPeriod { get; set; }

        /// <summary>
        /// KeepAuditLogForever
        /// </summary>
        [DataMember]
        public bool KeepAuditLogForever { get; set; }

        /// <summary>
        /// AuditLogRetentionPeriod
        /// </summary>
        [DataMember]
        public RetentionPolicyDuration AuditLogRetentionPeriod { get; set; }

        /// <summary>
        /// KeepDocumentsForever
        /// </summary>
        [DataMember]
        public bool KeepDocumentsForever { get; set; }

        /// <summary>
        /// DocumentsRetentionPeriod
        /// </summary>
        [DataMember]
        public RetentionPolicyDuration DocumentsRetentionPeriod { get; set; }

        /// <summary>
        /// KeepCCMPacksForever
        /// </summary>
        [DataMember]
        public bool KeepCCMPacksForever { get; set; }

        /// <summary>
        /// CCMPacksRetentionPeriod
        /// </summary>
        [DataMember]
        public RetentionPolicyDuration CCMPacksRetentionPeriod { get; set; }

        /// <summary>
        /// MaxNumberOfJobsToDelete
        /// </summary>
        [DataMember]
        public int MaxNumberOfJobsToDelete { get; set; }

        /// <summary>
        /// DocumentTypeRetentionPolicies
        /// </summary>
        [DataMember]
        public DocumentTypeRetentionPolicyCollection DocumentTypeRetentionPolicies { get; set; }

        /// <summary>
        /// DefaultRetentionChunkSize
        /// </summary>
        [DataMember]
        public int DefaultRetentionChunkSize { get; set; }

        /// <summary>
        /// KeepAllFolderTypeVersions
        /// </summary>
        [DataMember]
        public bool KeepAllFolderTypeVersions { get; set; }

        /// <summary>
        /// NumberOfFolderTypeVersions
        /// </summary>
        [DataMember]
        public short NumberOfFolderTypeVersions { get; set; }

        /// <summary>
        /// KeepAllActivityVariantVersions
        /// </summary>
        [DataMember]
        public bool KeepAllActivityVariantVersions { get; set; }

        /// <summary>
        /// NumberOfActivityVariantVersions
        /// </summary>
        [DataMember]
        public short NumberOfActivityVariantVersions { get; set; }

        /// <summary>
        /// KeepAllDataModelVersions
        /// </summary>
        [DataMember]
        public bool KeepAllDataModelVersions { get; set; }

        /// <summary>
        /// NumberOfDataModelVersions
        /// </summary>
        [DataMember]
        public short NumberOfDataModelVersions { get; set; }

        /// <summary>
        /// KeepAllPackageVersions
        /// </summary>
        [DataMember]
        public bool KeepAllPackageVersions { get; set; }

        /// <summary>
        /// NumberOfPackageVersions
        /// </summary>
        [DataMember]
        public short NumberOfPackageVersions { get; set; }

        /// <summary>
        /// KeepAllTestSuiteVersions
        /// </summary>
        [DataMember]
        public bool KeepAllTestSuiteVersions { get; set; }

        /// <summary>
        /// NumberOfTestSuiteVersions
        /// </summary>
        [DataMember]
        public short NumberOfTestSuiteVersions { get; set; }

        /// <summary>
        /// KeepAllQuickAppVersions
        /// </summary>
        [DataMember]
        public bool KeepAllQuickAppVersions { get; set; }

        /// <summary>
        /// NumberOfQuickAppVersions
        /// </summary>
        [DataMember]
        public short NumberOfQuickAppVersions { get; set; }
    }
}
