/*
 * Holds the server-wide retention settings as a serializable object that raises change
 * notifications, and converts them to and from the core model type. Each versioned artifact has a
 * keep-all flag paired with a version count. Internal users, external users, the audit log,
 * documents and CCM packs each have a keep-forever flag paired with a RetentionPolicyDuration. For
 * the flags with backing fields, setting true resets the partner, either to a count of 10 or to a
 * new duration. The constructor turns every keep flag on and creates the durations and an empty
 * document type policy collection. ConvertFromCoreModel depends on those objects existing, because
 * it fills them in place.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.RetentionPolicy
{
    /// <summary>
    /// Used to hold the server-level retention settings.
    /// </summary>
    [DataContract(Name = "RetentionPolicyServerSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RetentionPolicyServerSettings: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings>
    {
        #region Event Handlers
        /// <summary>
        /// Raised through OnPropertyChanged by every setter that has a backing field. The
        /// auto-implemented properties and ExtensionData never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Member Variables
        /// <summary>
        /// Backing fields exist only for the properties that notify. The keep flags and counts for
        /// folder types, activity variants, data models, packages, test suites and quick apps are
        /// auto-properties and have no field here.
        /// </summary>
        private bool keepAllFormVersions;
        private Int16 numberOfFormVersions;
        private bool keepAllBusinessRules;
        private Int16 numberOfBusinessRuleVersions;
        private bool keepAllBusinessProcesses;
        private Int16 numberOfBusinessProcessVersions;
        private bool keepInternalUsersForever;
        private RetentionPolicyDuration internalUserRetentionPeriod;
        private bool keepExternalUsersForever;
        private RetentionPolicyDuration externalUserRetentionPeriod;
        private bool keepAuditLogForever;
        private RetentionPolicyDuration auditLogRetentionPeriod;
        private bool keepAllExtractionGroups;
        private Int16 numberOfExtractionGroups;
        private bool keepAllClassificationGroups;
        private Int16 numberOfClassificationGroups;
        private bool keepDocumentsForever;
        private RetentionPolicyDuration documentsRetentionPeriod;
        private bool keepCCMPacksForever;
        private RetentionPolicyDuration ccmPacksRetentionPeriod;
        private int maxNumberOfJobsToDelete;
        private DocumentTypeRetentionPolicyCollection documentTypeRetentionPolicies;
        private int defaultRetentionChunkSize;
        #endregion

        #region Constructor
        /// <summary>
        /// Initialize runs while no handler can be attached yet, so none of the change events
        /// raised by its setters reach a listener.
        /// </summary>
        public RetentionPolicyServerSettings()
        {
            Initialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The flag's own change event fires before NumberOfFormVersions is reset, so a listener
        /// sees two events in that order. Setting true always overwrites the count with 10; for
        /// example, a stored count of 3 becomes 10. Setting false leaves the current count
        /// untouched.
        /// </summary>
        [DataMember()]
        public bool KeepAllFormVersions
        {
            get { return this.keepAllFormVersions; }
            set 
            {
                this.keepAllFormVersions = value; 
                this.OnPropertyChanged("KeepAllFormVersions");
                if (value)
                { 
                    this.NumberOfFormVersions = 10;
                }
            }
        }


        /// <summary>
        /// There is no range check, so zero or negative counts are stored and converted as given.
        /// </summary>
        [DataMember()]
        public Int16 NumberOfFormVersions
        {
            get { return this.numberOfFormVersions; }
            set
            {

                this.numberOfFormVersions = value;
                this.OnPropertyChanged("NumberOfFormVersions");
            }
        }
 
        /// <summary>
        /// Backed by keepAllBusinessProcesses. Setting true raises this property's event, then sets
        /// NumberOfBusinessProcessVersions to 10, which raises a second event; setting false keeps
        /// the count.
        /// </summary>
        [DataMember()]
        public bool KeepAllBusinessProcessVersions
        {
            get { return this.keepAllBusinessProcesses; }
            set
            {
                this.keepAllBusinessProcesses = value;
                this.OnPropertyChanged("KeepAllBusinessProcessVersions");
                if (value)
                {
                    this.NumberOfBusinessProcessVersions = 10;
                }
            }
        }

 
        /// <summary>
        /// Like the other counts, this is stored without validation and raises its own change
        /// event.
        /// </summary>
        [DataMember()]
        public Int16 NumberOfBusinessProcessVersions
        {
            get { return this.numberOfBusinessProcessVersions; }
            set
            { 
                this.numberOfBusinessProcessVersions = value;
                this.OnPropertyChanged("NumberOfBusinessProcessVersions");
            }
        }

 
        /// <summary>
        /// Backed by keepAllBusinessRules. Setting true forces NumberOfBusinessRuleVersions to 10
        /// after this property's change event; setting false keeps the count.
        /// </summary>
        [DataMember()]
        public bool KeepAllBusinessRuleVersions
        {
            get { return this.keepAllBusinessRules; }
            set
            {
                this.keepAllBusinessRules = value;
                this.OnPropertyChanged("KeepAllBusinessRuleVersions");
                if (value)
                {
                    this.NumberOfBusinessRuleVersions = 10;
                }
            }
        }

        [DataMember()]
        public Int16 NumberOfBusinessRuleVersions
        {
            get { return this.numberOfBusinessRuleVersions; }
            set
            {
                this.numberOfBusinessRuleVersions = value;
                this.OnPropertyChanged("NumberOfBusinessRuleVersions");
            }
        }

 
        /// <summary>
        /// Backed by keepAllExtractionGroups. Setting true forces NumberOfExtractionGroupVersions
        /// to 10; setting false keeps the current count.
        /// </summary>
        [DataMember()]
        public bool KeepAllExtractionGroupVersions
        {
            get { return this.keepAllExtractionGroups; }
            set
            {
                this.keepAllExtractionGroups = value;
                this.OnPropertyChanged("KeepAllExtractionGroupVersions");
                if (value)
                {
                    this.NumberOfExtractionGroupVersions = 10;
                }
            }
        }

        [DataMember()]
        public Int16 NumberOfExtractionGroupVersions
        {
            get { return this.numberOfExtractionGroups; }
            set
            {
                this.numberOfExtractionGroups = value;
                this.OnPropertyChanged("NumberOfExtractionGroupVersions");
            }
        }

 
        /// <summary>
        /// Backed by keepAllClassificationGroups. Setting true forces
        /// NumberOfClassificationGroupVersions to 10; setting false keeps the current count.
        /// </summary>
        [DataMember()]
        public bool KeepAllClassificationGroupVersions
        {
            get { return this.keepAllClassificationGroups; }
            set
            {

                this.keepAllClassificationGroups = value;
                this.OnPropertyChanged("KeepAllClassificationGroupVersions");
                if (value)
                {
                    this.NumberOfClassificationGroupVersions = 10;
                }
            }
        }

        [DataMember()]
        public Int16 NumberOfClassificationGroupVersions
        {
            get { return this.numberOfClassificationGroups; }
            set
            {
                this.numberOfClassificationGroups = value;
                this.OnPropertyChanged("NumberOfClassificationGroupVersions");
            }
        }

        /// <summary>
        /// From here through NumberOfQuickAppVersions the properties are plain auto-properties.
        /// They raise no change events, and setting one of their keep flags to true does not touch
        /// its count. Each of these counts starts at 0 and stays 0 until it is assigned.
        /// </summary>
        [DataMember()]
        public bool KeepAllFolderTypeVersions { 
            get; 
            set; 
        }

        [DataMember()]
        public Int16 NumberOfFolderTypeVersions { 
            get; 
            set; 
        }

        [DataMember()]
        public bool KeepAllActivityVariantVersions {
            get;
            set;
        }

        [DataMember()]
        public Int16 NumberOfActivityVariantVersions {
            get;
            set;
        }

        [DataMember()]
        public bool KeepAllDataModelVersions {
            get;
            set;
        }

        [DataMember()]
        public Int16 NumberOfDataModelVersions {
            get;
            set;
        }

        [DataMember()]
        public bool KeepAllPackageVersions {
            get;
            set;
        }

        [DataMember()]
        public Int16 NumberOfPackageVersions {
            get;
            set;
        }

        [DataMember()]
        public bool KeepAllTestSuiteVersions {
            get;
            set;
        }

        [DataMember()]
        public Int16 NumberOfTestSuiteVersions {
            get;
            set;
        }

        [DataMember()]
        public bool KeepAllQuickAppVersions {
            get;
            set;
        }

        [DataMember()]
        public Int16 NumberOfQuickAppVersions {
            get;
            set;
        }

        /// <summary>
        /// Setting true replaces InternalUserRetentionPeriod with a new RetentionPolicyDuration,
        /// discarding whatever duration was held, and that replacement raises its own change event.
        /// Setting false keeps the existing duration.
        /// </summary>
        [DataMember()]
        public bool KeepInternalUsersForever
        {
            get { return this.keepInternalUsersForever; }
            set
            {
                this.keepInternalUsersForever = value;
                this.OnPropertyChanged("KeepInternalUsersForever");
                if (value)
                {
                    this.InternalUserRetentionPeriod = new RetentionPolicyDuration();
                }
            }
        }


        /// <summary>
        /// The setter accepts null. ConvertToCoreModel skips a null duration, but
        /// ConvertFromCoreModel calls into this object directly, so it needs a non-null value
        /// there.
        /// </summary>
        [DataMember()]
        public RetentionPolicyDuration InternalUserRetentionPeriod
        {
            get { return this.internalUserRetentionPeriod; }
            set
            {
                this.internalUserRetentionPeriod = value;
                this.OnPropertyChanged("InternalUserRetentionPeriod");
            }
        }

        /// <summary>
        /// Setting true swaps in a new ExternalUserRetentionPeriod after this property's change
        /// event; setting false keeps the current one.
        /// </summary>
        [DataMember()]
        public bool KeepExternalUsersForever
        {
            get { return this.keepExternalUsersForever; }
            set
            {
                this.keepExternalUsersForever = value;
                this.OnPropertyChanged("KeepExternalUsersForever");
                if (value)
                {
                    this.ExternalUserRetentionPeriod = new RetentionPolicyDuration();
                }
            }
        }


        /// <summary>
        /// ConvertFromCoreModel fills this object in place instead of assigning a new one, so it
        /// must be non-null at that point.
        /// </summary>
        [DataMember()]
        public RetentionPolicyDuration ExternalUserRetentionPeriod
        {
            get { return this.externalUserRetentionPeriod; }
            set
            {
                this.externalUserRetentionPeriod = value;
                this.OnPropertyChanged("ExternalUserRetentionPeriod");
            }
        }


        /// <summary>
        /// Setting true swaps in a new AuditLogRetentionPeriod after this property's change event;
        /// setting false keeps the current one.
        /// </summary>
        [DataMember()]
        public bool KeepAuditLogForever
        {
            get { return this.keepAuditLogForever; }
            set
            {
                this.keepAuditLogForever = value;
                this.OnPropertyChanged("KeepAuditLogForever");
                if (value)
                {
                    this.AuditLogRetentionPeriod = new RetentionPolicyDuration();
                }
            }
        }

        /// <summary>
        /// Treated the same way as the other durations: it is skipped when null on the way out and
        /// filled in place on the way in.
        /// </summary>
        [DataMember()]
        public RetentionPolicyDuration AuditLogRetentionPeriod
        {
            get { return this.auditLogRetentionPeriod; }
            set
            {
                this.auditLogRetentionPeriod = value;
                this.OnPropertyChanged("AuditLogRetentionPeriod");
            }
        }

 
        /// <summary>
        /// Setting true swaps in a new DocumentsRetentionPeriod after this property's change event;
        /// setting false keeps the current one.
        /// </summary>
        [DataMember()]
        public bool KeepDocumentsForever
        {
            get { return this.keepDocumentsForever; }
            set
            {
                this.keepDocumentsForever = value;
                this.OnPropertyChanged("KeepDocumentsForever");
                if (value)
                {
                    this.DocumentsRetentionPeriod = new RetentionPolicyDuration();
                }
            }
        }


        [DataMember()]
        public RetentionPolicyDuration DocumentsRetentionPeriod
        {
            get { return this.documentsRetentionPeriod; }
            set
            {
                this.documentsRetentionPeriod = value;
                this.OnPropertyChanged("DocumentsRetentionPeriod");
            }
        }

 
        /// <summary>
        /// Setting true swaps in a new CCMPacksRetentionPeriod after this property's change event;
        /// setting false keeps the current one.
        /// </summary>
        [DataMember()]
        public bool KeepCCMPacksForever
        {
            get { return this.keepCCMPacksForever; }
            set
            {
                this.keepCCMPacksForever = value;
                this.OnPropertyChanged("KeepCCMPacksForever");
                if (value)
                {
                    this.CCMPacksRetentionPeriod = new RetentionPolicyDuration();
                }
            }
        }


        [DataMember()]
        public RetentionPolicyDuration CCMPacksRetentionPeriod
        {
            get { return this.ccmPacksRetentionPeriod; }
            set
            {
                this.ccmPacksRetentionPeriod = value;
                this.OnPropertyChanged("CCMPacksRetentionPeriod");
            }
        }


        /// <summary>
        /// Initialize does not set this, so it starts at 0. Any int, including zero or a negative
        /// value, is stored and passed to the core model unchanged.
        /// </summary>
        [DataMember()]
        public int MaxNumberOfJobsToDelete
        {
            get { return this.maxNumberOfJobsToDelete; }
            set
            {
                this.maxNumberOfJobsToDelete = value;
                this.OnPropertyChanged("MaxNumberOfJobsToDelete");
            }
        }


        /// <summary>
        /// Marked optional in the data contract, so a payload without it still deserializes. The
        /// constructor supplies an empty collection. ConvertFromCoreModel fills the existing
        /// instance rather than assigning a new one.
        /// </summary>
        [DataMember(Name = "DocumentTypeRetentionPolicies", IsRequired = false)]
        public DocumentTypeRetentionPolicyCollection DocumentTypeRetentionPolicies
        {
            get { return this.documentTypeRetentionPolicies; }
            set
            {
                this.documentTypeRetentionPolicies = value;
                this.OnPropertyChanged("DocumentTypeRetentionPolicies");
            }
        }


        /// <summary>
        /// This has no keep flag and Initialize does not set it, so it starts at 0. There is no
        /// validation.
        /// </summary>
        [DataMember()]
        public int DefaultRetentionChunkSize
        {
            get { return this.defaultRetentionChunkSize; }
            set
            {
                this.defaultRetentionChunkSize = value;
                this.OnPropertyChanged("DefaultRetentionChunkSize");
            }
        }

        /// <summary>
        /// Stores data members that are not recognised during deserialization so they can be
        /// written back out, as IExtensibleDataObject provides.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Builds a new core model object field by field. Each duration is converted only when it
        /// is non-null; otherwise the core object keeps whatever duration it was created with. The
        /// chunk size is read from the field rather than the property, which gives the same value.
        /// No change events are raised, because only the new core object is written to.
        /// </summary>
        public DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings();

            coreModelObject.KeepAllFormVersions = this.KeepAllFormVersions;
            coreModelObject.NumberOfFormVersions = this.NumberOfFormVersions;
            coreModelObject.KeepAllBusinessRuleVersions = this.KeepAllBusinessRuleVersions;
            coreModelObject.NumberOfBusinessRuleVersions = this.NumberOfBusinessRuleVersions;
            coreModelObject.KeepAllBusinessProcessVersions = this.KeepAllBusinessProcessVersions;
            coreModelObject.NumberOfBusinessProcessVersions = this.NumberOfBusinessProcessVersions;
            coreModelObject.KeepInternalUsersForever = this.KeepInternalUsersForever;
            if (this.InternalUserRetentionPeriod != null)
            {
                coreModelObject.InternalUserRetentionPeriod = this.InternalUserRetentionPeriod.ConvertToCoreModel();
            }

            coreModelObject.KeepExternalUsersForever = this.KeepExternalUsersForever;
            if (this.ExternalUserRetentionPeriod != null)
            {
                coreModelObject.ExternalUserRetentionPeriod = this.ExternalUserRetentionPeriod.ConvertToCoreModel();
            }

            coreModelObject.KeepAuditLogForever = this.KeepAuditLogForever;
            if (this.AuditLogRetentionPeriod != null)
            {
                coreModelObject.AuditLogRetentionPeriod = this.AuditLogRetentionPeriod.ConvertToCoreModel();
            }

            coreModelObject.KeepAllExtractionGroupVersions = this.KeepAllExtractionGroupVersions;
            coreModelObject.NumberOfExtractionGroupVersions = this.NumberOfExtractionGroupVersions;
            coreModelObject.KeepAllClassificationGroupVersions = this.KeepAllClassificationGroupVersions;
            coreModelObject.NumberOfClassificationGroupVersions = this.NumberOfClassificationGroupVersions;
            coreModelObject.KeepAllFolderTypeVersions = this.KeepAllFolderTypeVersions;
            coreModelObject.NumberOfFolderTypeVersions = this.NumberOfFolderTypeVersions;
            coreModelObject.KeepAllActivityVariantVersions = this.KeepAllActivityVariantVersions;
            coreModelObject.NumberOfActivityVariantVersions = this.NumberOfActivityVariantVersions;
            coreModelObject.KeepAllDataModelVersions = this.KeepAllDataModelVersions;
            coreModelObject.NumberOfDataModelVersions = this.NumberOfDataModelVersions;
            coreModelObject.KeepAllPackageVersions = this.KeepAllPackageVersions;
            coreModelObject.NumberOfPackageVersions = this.NumberOfPackageVersions;
            coreModelObject.KeepAllTestSuiteVersions = this.KeepAllTestSuiteVersions;
            coreModelObject.NumberOfTestSuiteVersions = this.NumberOfTestSuiteVersions;
            coreModelObject.KeepAllQuickAppVersions = this.KeepAllQuickAppVersions;
            coreModelObject.NumberOfQuickAppVersions = this.NumberOfQuickAppVersions;

            coreModelObject.KeepDocumentsForever = this.KeepDocumentsForever;
            if (this.DocumentsRetentionPeriod != null)
            {
                coreModelObject.DocumentsRetentionPeriod = this.DocumentsRetentionPeriod.ConvertToCoreModel();
            }

            coreModelObject.KeepCCMPacksForever = this.KeepCCMPacksForever;
            if (this.CCMPacksRetentionPeriod != null)
            {
                coreModelObject.CCMPacksRetentionPeriod = this.CCMPacksRetentionPeriod.ConvertToCoreModel();
            }

            coreModelObject.DefaultRetentionChunkSize = this.defaultRetentionChunkSize;
            coreModelObject.MaxNumberOfJobsToDelete = this.MaxNumberOfJobsToDelete;

            // The policies are written into the collection the new core object already exposes,
            // rather than a new collection being assigned to it.
            if (this.DocumentTypeRetentionPolicies != null)
            {
                // For the documentTypeRetentionPolicies, only convert non-null objects.
                this.DocumentTypeRetentionPolicies.ConvertCollectionToCoreModel(coreModelObject.DocumentTypeRetentionPolicies);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Rejects null, then copies every field through the public setters, so each notifying
        /// property raises PropertyChanged. Each keep flag is set before its partner. When a flag
        /// is true, the reset to 10 or to a new duration is then overwritten by the core value. For
        /// example, KeepAllFormVersions true with a stored count of 5 ends at 5, not 10.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.KeepAllFormVersions = coreModelObject.KeepAllFormVersions;
            this.NumberOfFormVersions = coreModelObject.NumberOfFormVersions;
            this.KeepAllBusinessRuleVersions = coreModelObject.KeepAllBusinessRuleVersions;
            this.NumberOfBusinessRuleVersions = coreModelObject.NumberOfBusinessRuleVersions;
            this.KeepAllBusinessProcessVersions = coreModelObject.KeepAllBusinessProcessVersions;
            this.NumberOfBusinessProcessVersions = coreModelObject.NumberOfBusinessProcessVersions;

            // When the flag is true, the setter first swaps in a new duration and the next line
            // fills that new instance. A reference taken to the old duration before this call does
            // not see the core values.
            this.KeepInternalUsersForever = coreModelObject.KeepInternalUsersForever;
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


            // Works like the user and audit log pairs: the flag is set first, then whichever
            // duration instance is current is filled from the core duration.
            this.KeepDocumentsForever = coreModelObject.KeepDocumentsForever;
            this.DocumentsRetentionPeriod.ConvertFromCoreModel(coreModelObject.DocumentsRetentionPeriod);

            this.KeepCCMPacksForever = coreModelObject.KeepCCMPacksForever;
            this.CCMPacksRetentionPeriod.ConvertFromCoreModel(coreModelObject.CCMPacksRetentionPeriod);

            // The chunk size and the maximum number of jobs to delete have no keep flag and are
            // copied straight across.
            this.DefaultRetentionChunkSize = coreModelObject.DefaultRetentionChunkSize;
            this.MaxNumberOfJobsToDelete = coreModelObject.MaxNumberOfJobsToDelete;

            // The current DocumentTypeRetentionPolicies instance is filled in place. When the core
            // collection is null, the entries already held here stay unchanged.
            if (coreModelObject.DocumentTypeRetentionPolicies != null)
            {
                // For the documentTypeRetentionPolicies, only convert non-null objects.
                this.DocumentTypeRetentionPolicies.ConvertFromCoreModel(coreModelObject.DocumentTypeRetentionPolicies);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Copies the event delegate into a local before the null test, so the handler that was
        /// checked is the one invoked even if another thread unsubscribes in between.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eventHandler = this.PropertyChanged;

            if (eventHandler != null)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                eventHandler(this, eventArgs);
            }
        }

        /// <summary>
        /// After this runs, every keep flag is true and every duration holds a fresh
        /// RetentionPolicyDuration, the one created by the flag setter. The five counts with
        /// backing fields are 10, set through their flag setters. The six auto-property counts
        /// remain 0, and the document type policy collection is empty.
        /// </summary>
        private void Initialize()
        {
            this.InternalUserRetentionPeriod = new RetentionPolicyDuration();
            this.ExternalUserRetentionPeriod = new RetentionPolicyDuration();
            this.AuditLogRetentionPeriod = new RetentionPolicyDuration();
            this.DocumentsRetentionPeriod = new RetentionPolicyDuration();
            this.CCMPacksRetentionPeriod = new RetentionPolicyDuration();

            this.KeepAllFormVersions = true;
            this.KeepAllBusinessProcessVersions = true;
            this.KeepAllBusinessRuleVersions = true;
            this.KeepAllExtractionGroupVersions = true;
            this.KeepAllClassificationGroupVersions = true;
            this.KeepAllFolderTypeVersions = true;
            this.KeepAllActivityVariantVersions = true;
            this.KeepAllDataModelVersions = true;
            this.KeepAllPackageVersions = true;
            this.KeepAllTestSuiteVersions = true;
            this.KeepAllQuickAppVersions = true;
            this.KeepInternalUsersForever = true;
            this.KeepExternalUsersForever = true;
            this.KeepAuditLogForever = true;
            this.KeepDocumentsForever = true;
            this.KeepCCMPacksForever = true;
            this.DocumentTypeRetentionPolicies = new DocumentTypeRetentionPolicyCollection();
        }
        #endregion
    }
}
