using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.RetentionPolicy;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using ArgumentValidator = Agility.Common.Validation.ArgumentValidator;

namespace Agility.Sdk.Model.Rest.Tenants
{
    /// <summary>
    /// RetentionPolicyServerSettings class.
    /// </summary>
    [DataContract(Name = "RetentionPolicyServerSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RetentionPolicyServerSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings>
    {
        #region Constructor(s)

        /// <summary>
        /// Default constructor for RetentionPolicyServerSettings class.
        /// </summary>
        public RetentionPolicyServerSettings() 
        {
            // The data contract serializer does not run constructors when deserializing, so these
            // defaults apply only to instances created in code, not to objects received over the
            // wire.
            Initialize();
        }

        #endregion

        #region Data Members
        /// <summary>
        /// Property that determines if all form versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllFormVersions", Order = 0, IsRequired = false)]
        public bool KeepAllFormVersions { get; set; }

        /// <summary>
        /// Property that returns the number of form version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfFormVersions", Order = 1, IsRequired = false)]
        public short NumberOfFormVersions { get; set; }

        /// <summary>
        /// Property that determines if all business process versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllBusinessProcessVersions", Order = 2, IsRequired = false)]
        public bool KeepAllBusinessProcessVersions { get; set; }

        /// <summary>
        /// Property that returns the number of business process version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfBusinessProcessVersions", Order = 3, IsRequired = false)]
        public short NumberOfBusinessProcessVersions { get; set; }

        /// <summary>
        /// Property that determines if all business rule versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllBusinessRuleVersions", Order = 4, IsRequired = false)]
        public bool KeepAllBusinessRuleVersions { get; set; }

        /// <summary>
        /// Property that returns the number of business rule version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfBusinessRuleVersions", Order = 5, IsRequired = false)]
        public short NumberOfBusinessRuleVersions { get; set; }

        /// <summary>
        /// Property that determines if all extraction group versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllExtractionGroupVersions", Order = 6, IsRequired = false)]
        public bool KeepAllExtractionGroupVersions { get; set; }

        /// <summary>
        /// Property that returns the number of extraction group version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfExtractionGroupVersions", Order = 7, IsRequired = false)]
        public short NumberOfExtractionGroupVersions { get; set; }

        /// <summary>
        /// Property that determines if all classification group versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllClassificationGroupVersions", Order = 8, IsRequired = false)]
        public bool KeepAllClassificationGroupVersions { get; set; }

        /// <summary>
        /// Property that returns the number of classification group version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfClassificationGroupVersions", Order = 9, IsRequired = false)]
        public short NumberOfClassificationGroupVersions { get; set; }

        /// <summary>
        /// Property that determines if all folder type versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllFolderTypeVersions", Order = 10, IsRequired = false)]
        public bool KeepAllFolderTypeVersions { get; set; }

        /// <summary>
        /// Property that returns the number of folder type version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfFolderTypeVersions", Order = 11, IsRequired = false)]
        public short NumberOfFolderTypeVersions { get; set; }

        /// <summary>
        /// Property that determines if all activity variant versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllActivityVariantVersions", Order = 12, IsRequired = false)]
        public bool KeepAllActivityVariantVersions { get; set; }

        /// <summary>
        /// Property that returns the number of activity variant version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfActivityVariantVersions", Order = 13, IsRequired = false)]
        public short NumberOfActivityVariantVersions { get; set; }

        /// <summary>
        /// Property that determines if all data model versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllDataModelVersions", Order = 14, IsRequired = false)]
        public bool KeepAllDataModelVersions { get; set; }

        /// <summary>
        /// Property that returns the number of data model version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfDataModelVersions", Order = 15, IsRequired = false)]
        public short NumberOfDataModelVersions { get; set; }

        /// <summary>
        /// Property that determines if all package versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllPackageVersions", Order = 16, IsRequired = false)]
        public bool KeepAllPackageVersions { get; set; }

        /// <summary>
        /// Property that returns the number of package version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfPackageVersions", Order = 17, IsRequired = false)]
        public short NumberOfPackageVersions { get; set; }

        /// <summary>
        /// Property that determines if all test suite versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllTestSuiteVersions", Order = 18, IsRequired = false)]
        public bool KeepAllTestSuiteVersions { get; set; }

        /// <summary>
        /// Property that returns the number of test suite version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfTestSuiteVersions", Order = 19, IsRequired = false)]
        public short NumberOfTestSuiteVersions { get; set; }

        /// <summary>
        /// Property that determines if all quickapp versions should be kept. 
        /// </summary>
        [DataMember(Name = "KeepAllQuickAppVersions", Order = 20, IsRequired = false)]
        public bool KeepAllQuickAppVersions { get; set; }

        /// <summary>
        /// Property that returns the number of quickapp version to keep. 
        /// </summary>
        [DataMember(Name = "NumberOfQuickAppVersions", Order = 21, IsRequired = false)]
        public short NumberOfQuickAppVersions { get; set; }

        /// <summary>
        /// Property that determines if internal users should be kept forever. 
        /// </summary>
        [DataMember(Name = "KeepInternalUsersForever", Order = 22, IsRequired = false)]
        public bool KeepInternalUsersForever { get; set; }

        /// <summary>
        /// Property that returns the internal user retention period. 
        /// </summary>
        [DataMember(Name = "InternalUserRetentionPeriod", Order = 23, IsRequired = false)]
        public RetentionPolicyDuration InternalUserRetentionPeriod { get; set; }

        /// <summary>
        /// Property that determines if external users should be kept forever. 
        /// </summary>
        [DataMember(Name = "KeepExternalUsersForever", Order = 24, IsRequired = false)]
        public bool KeepExternalUsersForever { get; set; }

        /// <summary>
        /// Property that returns the external user retention period. 
        /// </summary>
        [DataMember(Name = "ExternalUserRetentionPeriod", Order = 25, IsRequired = false)]
        public RetentionPolicyDuration ExternalUserRetentionPeriod { get; set; }

        /// <summary>
        /// Property that determines if audit log should be kept forever. 
        /// </summary>
        [DataMember(Name = "KeepAuditLogForever", Order = 26, IsRequired = false)]
        public bool KeepAuditLogForever { get; set; }

        /// <summary>
        /// Property that returns the audit log retention period. 
        /// </summary>
        [DataMember(Name = "AuditLogRetentionPeriod", Order = 27, IsRequired = false)]
        public RetentionPolicyDuration AuditLogRetentionPeriod { get; set; }

        /// <summary>
        /// Property that determines if documents should be kept forever. 
        /// </summary>
        [DataMember(Name = "KeepDocumentsForever", Order = 28, IsRequired = false)]
        public bool KeepDocumentsForever { get; set; }

        /// <summary>
        /// Property that returns the documents retention period. 
        /// </summary>
        [DataMember(Name = "DocumentsRetentionPeriod", Order = 29, IsRequired = false)]
        public RetentionPolicyDuration DocumentsRetentionPeriod { get; set; }

        /// <summary>
        /// Property that determines if CCM packs should be kept forever. 
        /// </summary>
        [DataMember(Name = "KeepCCMPacksForever", Order = 30, IsRequired = false)]
        public bool KeepCCMPacksForever { get; set; }

        /// <summary>
        /// Property that returns the CCM packs retention period. 
        /// </summary>
        [DataMember(Name = "CCMPacksRetentionPeriod", Order = 31, IsRequired = false)]
        public RetentionPolicyDuration CCMPacksRetentionPeriod { get; set; }

        /// <summary>
        /// The maximum number of jobs part of a file system retention operation
        /// </summary>
        [DataMember(Name = "MaxNumberOfJobsToDelete", Order = 31, IsRequired = false)]
        public int MaxNumberOfJobsToDelete { get; set; }

        /// <summary>
        /// Data member Document type retention policies.
        /// </summary>
        [DataMember(Name = "DocumentTypeRetentionPolicies", Order = 32, IsRequired = false)]
        public DocumentTypeRetentionPolicyCollection DocumentTypeRetentionPolicies { get; set; }

        /// <summary>
        /// The size of the default number of jobs actioned by the retention poilicy
        /// </summary>
        [DataMember(Name = "DefaultRetentionChunkSize", Order = 33, IsRequired = false)]
        public int DefaultRetentionChunkSize { get; set; }

        /// <summary>
        /// Data member used for storing extended (unmapped) data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Convert RetentionPolicyServerSettings to the core object
        /// </summary>
        /// <returns>RetentionPolicyServerSettings Core Object.</returns>
        public DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings ConvertToCoreModel()
        {
            // Every retention period that is null and a null document type collection are skipped,
            // so the core object keeps whatever its own constructor gave those members.
            DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings 
                retentionPolicySettings = new  DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings();
            retentionPolicySettings.KeepAllFormVersions = KeepAllFormVersions;
            retentionPolicySettings.NumberOfFormVersions = NumberOfFormVersions;
            retentionPolicySettings.KeepAllBusinessRuleVersions = KeepAllBusinessRuleVersions;
            retentionPolicySettings.NumberOfBusinessRuleVersions = NumberOfBusinessRuleVersions;
            retentionPolicySettings.KeepAllBusinessProcessVersions = KeepAllBusinessProcessVersions;
            retentionPolicySettings.NumberOfBusinessProcessVersions = NumberOfBusinessProcessVersions;
            retentionPolicySettings.KeepInternalUsersForever = KeepInternalUsersForever;
            // A client can send the period as null, so each period is checked before it is
            // converted.
            if (InternalUserRetentionPeriod != null)
            {
                retentionPolicySettings.InternalUserRetentionPeriod = InternalUserRetentionPeriod.ConvertToCoreModel();
            }
            retentionPolicySettings.KeepExternalUsersForever = KeepExternalUsersForever;
            if (ExternalUserRetentionPeriod != null)
            {
                retentionPolicySettings.ExternalUserRetentionPeriod = ExternalUserRetentionPeriod.ConvertToCoreModel();
            }
            retentionPolicySettings.KeepAuditLogForever = KeepAuditLogForever;
            if (AuditLogRetentionPeriod != null)
            {
                retentionPolicySettings.AuditLogRetentionPeriod = AuditLogRetentionPeriod.ConvertToCoreModel();
            }
            retentionPolicySettings.KeepAllExtractionGroupVersions = KeepAllExtractionGroupVersions;
            retentionPolicySettings.NumberOfExtractionGroupVersions = NumberOfExtractionGroupVersions;
            retentionPolicySettings.KeepAllClassificationGroupVersions = KeepAllClassificationGroupVersions;
            retentionPolicySettings.NumberOfClassificationGroupVersions = NumberOfClassificationGroupVersions;
            retentionPolicySettings.KeepAllFolderTypeVersions = KeepAllFolderTypeVersions;
            retentionPolicySettings.NumberOfFolderTypeVersions = NumberOfFolderTypeVersions;
            retentionPolicySettings.KeepAllActivityVariantVersions = KeepAllActivityVariantVersions;
            retentionPolicySettings.NumberOfActivityVariantVersions = NumberOfActivityVariantVersions;
            retentionPolicySettings.KeepAllDataModelVersions = KeepAllDataModelVersions;
            retentionPolicySettings.NumberOfDataModelVersions = NumberOfDataModelVersions;
            retentionPolicySettings.KeepAllPackageVersions = KeepAllPackageVersions;
            retentionPolicySettings.NumberOfPackageVersions = NumberOfPackageVersions;
            retentionPolicySettings.KeepAllTestSuiteVersions = KeepAllTestSuiteVersions;
            retentionPolicySettings.NumberOfTestSuiteVersions = NumberOfTestSuiteVersions;
            retentionPolicySettings.KeepAllQuickAppVersions = KeepAllQuickAppVersions;
            retentionPolicySettings.NumberOfQuickAppVersions = NumberOfQuickAppVersions;
            retentionPolicySettings.KeepDocumentsForever = KeepDocumentsForever;
            if (DocumentsRetentionPeriod != null)
            {
                retentionPolicySettings.DocumentsRetentionPeriod = DocumentsRetentionPeriod.ConvertToCoreModel();
            }
            retentionPolicySettings.KeepCCMPacksForever = KeepCCMPacksForever;            
            if (CCMPacksRetentionPeriod != null)
            {
                retentionPolicySettings.CCMPacksRetentionPeriod = CCMPacksRetentionPeriod.ConvertToCoreModel();
            }
            // The chunk size and job limit are passed through unchanged; no range is checked here,
            // so zero or a negative value reaches the core object as sent.
            retentionPolicySettings.DefaultRetentionChunkSize = DefaultRetentionChunkSize;
            retentionPolicySettings.MaxNumberOfJobsToDelete = MaxNumberOfJobsToDelete;
            if (DocumentTypeRetentionPolicies != null)
            {
                // The core object's existing collection is filled in place, so this relies on the
                // core constructor having created it.
                this.DocumentTypeRetentionPolicies.ConvertCollectionToCoreModel(retentionPolicySettings.DocumentTypeRetentionPolicies);
            }
            return retentionPolicySettings;
        }

        /// <summary>
        /// Convert core model back to Retention Policy Settings
        /// </summary>
        /// <param name="coreModelObject">Core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings coreModelObject)
        {
            // A null core object throws before any field changes; a failure in a later step leaves
            // this object partly updated.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.KeepAllFormVersions = coreModelObject.KeepAllFormVersions;
            this.NumberOfFormVersions = coreModelObject.NumberOfFormVersions;
            this.KeepAllBusinessRuleVersions = coreModelObject.KeepAllBusinessRuleVersions;
            this.NumberOfBusinessRuleVersions = coreModelObject.NumberOfBusinessRuleVersions;
            this.KeepAllBusinessProcessVersions = coreModelObject.KeepAllBusinessProcessVersions;
            this.NumberOfBusinessProcessVersions = coreModelObject.NumberOfBusinessProcessVersions;
            this.KeepInternalUsersForever = coreModelObject.KeepInternalUsersForever;
            // This converts into the existing duration instance and does not replace it, so it
            // needs the instance Initialize created and fails if a caller or a deserialized
            // message set it to null.
            this.InternalUserRetentionPeriod.ConvertFromCoreModel(coreModelObject.InternalUserRetentionPeriod);
            this.KeepExternalUsersForever = coreModelObject.KeepExternalUsersForever;
            this.ExternalUserRetentionPeriod.ConvertFromCoreModel(coreModelObject.ExternalUserRetentionPeriod);
            this.KeepAuditLogForever = coreModelObject.KeepAuditLogForever;
            this.AuditLogRetentionPeriod.ConvertFromCoreModel(coreModelObject.AuditLogRetentionPeriod);
            this.KeepAllExtractionGroupVersions = coreModelObject.KeepAllExtractionGroupVersions;
            this.NumberOfExtractionGroupVersions = coreModelObject.NumberOfExtractionGroupVersions;
            this.KeepAllClassificationGroupVersions = coreModelObject.KeepAllClassificationGroupVersions;
            this.NumberOfClassificationGroupVersions = coreModelObject.NumberOfClassificationGroupVersions;
            this.KeepAllFolderTypeVersions = coreModelObject.KeepAllFolderTypeVersions;
            this.NumberOfFolderTypeVersions = coreModelObject.NumberOfFolderTypeVersions;
            this.KeepAllActivityVariantVersions = coreModelObject.KeepAllActivityVariantVersions;
            this.NumberOfActivityVariantVersions = coreModelObject.NumberOfActivityVariantVersions;
            this.KeepAllDataModelVersions = coreModelObject.KeepAllDataModelVersions;
            this.NumberOfDataModelVersions = coreModelObject.NumberOfDataModelVersions;
            this.KeepAllPackageVersions = coreModelObject.KeepAllPackageVersions;
            this.NumberOfPackageVersions = coreModelObject.NumberOfPackageVersions;
            this.KeepAllTestSuiteVersions = coreModelObject.KeepAllTestSuiteVersions;
            this.NumberOfTestSuiteVersions = coreModelObject.NumberOfTestSuiteVersions;
            this.KeepAllQuickAppVersions = coreModelObject.KeepAllQuickAppVersions;
            this.NumberOfQuickAppVersions = coreModelObject.NumberOfQuickAppVersions;
            this.KeepDocumentsForever = coreModelObject.KeepDocumentsForever;
            // The same in-place conversion as the user periods, so it has the same requirement
            // that the instance is not null.
            this.DocumentsRetentionPeriod.ConvertFromCoreModel(coreModelObject.DocumentsRetentionPeriod);
            this.KeepCCMPacksForever = coreModelObject.KeepCCMPacksForever;
            this.CCMPacksRetentionPeriod.ConvertFromCoreModel(coreModelObject.CCMPacksRetentionPeriod);
            this.DefaultRetentionChunkSize = coreModelObject.DefaultRetentionChunkSize;
            this.MaxNumberOfJobsToDelete = coreModelObject.MaxNumberOfJobsToDelete;
            // The core collection is converted into the existing instance here, and a null core
            // collection leaves the current entries unchanged.
            if (coreModelObject.DocumentTypeRetentionPolicies != null)
            {
                this.DocumentTypeRetentionPolicies.ConvertFromCoreModel(coreModelObject.DocumentTypeRetentionPolicies);
            }
        }

        /// <summary>
        /// This method is used to initialize the properties of Retention Policy Settings
        /// </summary>
        private void Initialize()
        {
            // The five duration objects are created here because ConvertFromCoreModel calls
            // ConvertFromCoreModel on each of them without a null check; setting any of them to
            // null before that call makes it throw.
            this.InternalUserRetentionPeriod = new RetentionPolicyDuration();
            this.ExternalUserRetentionPeriod = new RetentionPolicyDuration();
            this.AuditLogRetentionPeriod = new RetentionPolicyDuration();
            this.DocumentsRetentionPeriod = new RetentionPolicyDuration();
            this.CCMPacksRetentionPeriod = new RetentionPolicyDuration();
            this.KeepAllFormVersions = false;
            this.KeepAllBusinessProcessVersions = false;
            this.KeepAllBusinessRuleVersions = false;
            this.KeepAllExtractionGroupVersions = false;
            this.KeepAllClassificationGroupVersions = false;
            this.KeepAllFolderTypeVersions = false;
            this.KeepAllActivityVariantVersions = false;
            this.KeepAllDataModelVersions = false;
            this.KeepAllPackageVersions = false;
            this.KeepAllTestSuiteVersions = false;
            this.KeepAllQuickAppVersions = false;
            this.KeepInternalUsersForever = false;
            this.KeepExternalUsersForever = false;
            this.KeepAuditLogForever = false;
            this.KeepDocumentsForever = false;
            this.KeepCCMPacksForever = false;
            // The collection is created here because ConvertFromCoreModel fills it in place and
            // does not create it itself.
            this.DocumentTypeRetentionPolicies = new DocumentTypeRetentionPolicyCollection();
        }
        #endregion
    }
}
