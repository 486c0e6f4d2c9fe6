/*
 * Carries server-wide configuration as a WCF data contract and converts it to and from the core
 * ServerSettings2 object. Scalar settings are copied one by one between this flat class and the
 * core object's ServerSettings part. Nested settings objects, thread pools, process exceptions and
 * the primary and backup license data are handled by their own ConvertToCoreModel and
 * ConvertFromCoreModel methods. ConvertToCoreModel builds a fresh core object, while
 * ConvertFromCoreModel writes into the nested objects this instance already holds, so those
 * objects must be present for their parts to be filled. Several short fields are cast to and from
 * core enumerations in both directions.
 */
namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Model = DalsaTix.Core.Model;
    using Agility.Common.Validation;
    using SdkModel = Agility.Sdk.Model;
    using System.ComponentModel;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.License;


    /// <summary>
    /// The contract name and namespace set the identity of this type on the wire, so changing
    /// either one breaks clients that were built against the current contract.
    /// </summary>
    [DataContract(Name = "ServerSettings3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ServerSettings3 : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<Model.Server.ServerSettings2>
    {
        /// <summary>
        /// Creates every nested settings object so that a new instance can be filled at once by
        /// ConvertFromCoreModel, which skips any nested object that is null. DataContractSerializer
        /// does not run this constructor when it deserializes, so a received instance holds null or
        /// zero for every member that the payload leaves out. This is why both conversions test
        /// nested objects for null.
        /// </summary>
        public ServerSettings3()
        {
            this.CacheSettings = new CacheSettings();
            this.BusinessProcessException = new ProcessExceptionCollection();
            this.PiSettings = new PISettings();
            this.ScriptSettings = new ScriptingSettings();
            this.ServerEntity = new ServerSettingsServerEntity();
            this.ThreadPool = new ThreadPoolCollection();
            this.TimeframeSettings = new Sdk.Model.TimeframeSettings2();
            this.WorkAllocationSettings = new Sdk.Model.Server.WorkAllocationSettings();
            this.WQSettings = new WorkQueueSettings();
            // CaptureSettings is a plain string, not an object, and it starts as null; both
            // conversions copy it unchanged.
            this.CaptureSettings = null;
            this.EmailPasswordChanged = false;
            this.ReportingSettings = new ReportingSettings();
            this.PrimaryLicenseServer = new LicenseServer();
            this.BackupLicenseServer = new LicenseServer();
            this.BackupProductLicenses = new ProductLicenses();
            this.PrimaryProductLicenses = new ProductLicenses();
            // These raw numbers are defaults for values that ConvertToCoreModel casts to core
            // enumerations, so 1 and -1 reach the core object as enum values with those same
            // numbers.
            this.ResourcesToUpdatePassword = 1;
            this.BlobStorageType = -1;

        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised only by the BusinessProcessException setter; all other properties are
        /// auto-properties and change without notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached, so the assignment in the constructor raises no
        /// visible event.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }
        #endregion INotifyPropertyChanged Members

        #region IExtensibleDataObject Members

        /// <summary>
        /// DataContractSerializer stores payload members that this contract does not know here and
        /// writes them back out on serialization, so newer data survives a round trip; neither
        /// conversion reads or changes it.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every member is marked IsRequired = false, so a payload may leave any of them out, and
        /// the property then keeps its default value. The Order values fix the sequence of the
        /// elements on the wire.
        /// </summary>
        [DataMember(Name = "ServerId", Order = 1, IsRequired = false)]
        public string ServerId
        {
            get;
            set;
        }

        [DataMember(Name = "DefaultLanguage", Order = 2, IsRequired = false)]
        public string DefaultLanguage
        {
            get;
            set;
        }

        /// <summary>
        /// MonitorTimeHours and MonitorTimeMinutes are not passed to the core model, and
        /// ConvertFromCoreModel sets both of them to zero.
        /// </summary>
        [DataMember(Name = "MonitorTimeHours", Order = 3, IsRequired = false)]
        public int MonitorTimeHours
        {
            get;
            set;
        }

        /// <summary>
        /// The wire name MonitorTimeMins differs from the property name, so the property can be
        /// renamed without changing the wire format, but editing Name would change it.
        /// </summary>
        [DataMember( Name = "MonitorTimeMins", Order = 4, IsRequired = false)]
        public int MonitorTimeMinutes
        {
            get;
            set;
        }

        [DataMember(Name = "DownloadInterval", Order = 5, IsRequired = false)]
        public short DownloadInterval
        {
            get;
            set;
        }

        [DataMember(Name = "AuditLog", Order = 6, IsRequired = false)]
        public bool AuditLog
        {
            get;
            set;
        }

        [DataMember(Name = "PasswordEncryptionProgId", Order = 7, IsRequired = false)]
        public string PasswordEncryptionProgId
        {
            get;
            set;
        }

        [DataMember(Name = "SystemSessionId", Order = 8, IsRequired = false)]
        public string SystemSessionId
        {
            get;
            set;
        }

        [DataMember(Name = "BamSystemSessionId", Order = 9, IsRequired = false)]
        public string BamSystemSessionId
        {
            get;
            set;
        }

        [DataMember(Name = "MultipleLogOn", Order = 10, IsRequired = false)]
        public bool MultipleLogOn
        {
            get;
            set;
        }

        [DataMember(Name = "JobAccess", Order = 11, IsRequired = false)]
        public bool JobAccess
        {
            get;
            set;
        }

        /// <summary>
        /// Held as a short here; ConvertToCoreModel casts it to the core SkillUsage enumeration,
        /// and ConvertFromCoreModel casts it back.
        /// </summary>
        [DataMember(Name = "ResourceSkillUsage", Order = 12, IsRequired = false)]
        public short ResourceSkillUsage
        {
            get;
            set;
        }

        [DataMember(Name = "ServerMachineName", Order = 17, IsRequired = false)]
        public string ServerMachineName
        {
            get;
            set;
        }

        [DataMember(Name = "DatabaseRetryCount", Order = 18, IsRequired = false)]
        public short DatabaseRetryCount
        {
            get;
            set;
        }

        [DataMember(Name = "JobThreadPoolSize", Order = 19, IsRequired = false)]
        public short JobThreadPoolSize
        {
            get;
            set;
        }

        [DataMember(Name = "ProcActsThresholdPoolSize", Order = 20, IsRequired = false)]
        public short ProcActsThresholdPoolSize
        {
            get;
            set;
        }

        [DataMember(Name = "PushActsThresholdPoolSize", Order = 21, IsRequired = false)]
        public short PushActsThresholdPoolSize
        {
            get;
            set;
        }

        /// <summary>
        /// Like the monitor times, this value is not sent to the core model, and
        /// ConvertFromCoreModel resets it to zero.
        /// </summary>
        [DataMember(Name = "JobSchedulerSleepTimeMins", Order = 22, IsRequired = false)]
        public short JobSchedulerSleepTimeInMinutes
        {
            get;
            set;
        }

        [DataMember(Name = "FormsDeployDirectory", Order = 23, IsRequired = false)]
        public string FormsDeployDirectory
        {
            get;
            set;
        }

        [DataMember(Name = "FormsWorkingDirectory", Order = 24, IsRequired = false)]
        public string FormsWorkingDirectory
        {
            get;
            set;
        }

        [DataMember(Name = "AllowDirectoryModification", Order = 25, IsRequired = false)]
        public bool AllowDirectoryModification
        {
            get;
            set;
        }

        [DataMember(Name = "TenantDirectoryPath", Order = 26, IsRequired = false)]
        public string TenantDirectoryPath
        {
            get;
            set;
        }

        [DataMember(Name = "ArchiveFinishedJobs", Order = 27, IsRequired = false)]
        public bool ArchiveFinishedJobs
        {
            get;
            set;
        }

        [DataMember(Name = "ApplyDataLevelAccessRights", Order = 28, IsRequired = false)]
        public short ApplyDataLevelAccessRights
        {
            get;
            set;
        }

        [DataMember(Name = "SubordinateDataLevelAccessRights", Order = 29, IsRequired = false)]
        public short SubordinateDataLevelAccessRights
        {
            get;
            set;
        }

        [DataMember(Name = "ReportAuditLog", Order = 30, IsRequired = false)]
        public bool ReportAuditLog
        {
            get;
            set;
        }

        [DataMember(Name = "MaxUploadLimitInMB", Order = 31, IsRequired = false)]
        public int MaxUploadLimitInMB
        {
            get;
            set;
        }

        [DataMember(Name = "ServerName", Order = 32, IsRequired = false)]
        public string ServerName
        {
            get;
            set;
        }

        [DataMember(Name = "LastModifiedBy", Order = 33, IsRequired = false)]
        public string LastModifiedBy
        {
            get;
            set;
        }

        [DataMember(Name = "LastModifiedDate", Order = 34, IsRequired = false)]
        public DateTime LastModifiedDate
        {
            get;
            set;
        }

        /// <summary>
        /// This member has no Name or Order, so it is serialized under its property name. Because
        /// it has no Order, DataContractSerializer places it before all the members that do have
        /// one.
        /// </summary>
        [DataMember]
        public bool EmailPasswordChanged
        {
            get;
            set;
        }

        /// <summary>
        /// A backing field is used, unlike the other properties, so that the setter can raise
        /// PropertyChanged.
        /// </summary>
        private SdkModel.Processes.ProcessExceptionCollection businessProcessException;

        [DataMember(Name = "BusinessProcessException", Order = 35, IsRequired = false)]
        public ProcessExceptionCollection BusinessProcessException
        {
            get
            {
                return this.businessProcessException;
            }
            set
            {
                // Notification fires only when the whole collection is replaced; adding to or
                // removing from the existing collection does not pass through this setter.
                this.businessProcessException = value;
                this.OnPropertyChanged("BusinessProcessException");
            }
        }

        /// <summary>
        /// This member shares Order 35 with BusinessProcessException. DataContractSerializer orders
        /// members with equal Order by name, so BusinessProcessException is written first.
        /// </summary>
        [DataMember(Name = "ThreadPool", Order = 35, IsRequired = false)]
        public ThreadPoolCollection ThreadPool
        {
            get;
            set;
        }

        [DataMember(Name = "ScriptSettings", Order = 36, IsRequired = false)]
        public ScriptingSettings ScriptSettings
        {
            get;
            set;
        }

        [DataMember(Name = "PiSettings", Order = 37, IsRequired = false)]
        public PISettings PiSettings
        {
            get;
            set; 
        }

        /// <summary>
        /// The wire name TimeframeSettings2 differs from the property name TimeframeSettings.
        /// </summary>
        [DataMember(Name = "TimeframeSettings2", Order = 38, IsRequired = false)]
        public SdkModel.TimeframeSettings2 TimeframeSettings
        {
            get;
            set;
        }

        [DataMember(Name = "WorkAllocationSettings", Order = 39, IsRequired = false)]
        public SdkModel.Server.WorkAllocationSettings WorkAllocationSettings
        {
            get;
            set;
        }

        [DataMember(Name = "CacheSettings", Order = 40, IsRequired = false)]
        public CacheSettings CacheSettings
        {
            get;
            set;
        }

        [DataMember(Name = "WQSettings", Order = 41, IsRequired = false)]
        public WorkQueueSettings WQSettings
        {
            get;
            set;
        }

        [DataMember(Name = "ServerEntity", Order = 42, IsRequired = false)]
        public ServerSettingsServerEntity ServerEntity
        {
            get;
            set;
        }

        [DataMember(Name = "RequiredResources", Order = 43, IsRequired = false)]
        public bool RequiredResources
        {
            get;
            set;
        }

        [DataMember(Name = "AutomaticAllocation", Order = 44, IsRequired = false)]
        public bool AutomaticAllocation
        {
            get;
            set;
        }

        [DataMember(Name = "SkillLevel", Order = 45, IsRequired = false)]
        public int SkillLevel
        {
            get;
            set;
        }

        [DataMember(Name = "CaptureSettings", Order = 46, IsRequired = false)]
        public string CaptureSettings
        {
            get;
            set;
        }

        [DataMember(Name = "ReportingSettings", Order =47, IsRequired = false)]
        public ReportingSettings ReportingSettings
        {
            get;
            set;
        }

        [DataMember(Name = "UseFederatedSecurity", Order = 48, IsRequired = false)]
        public bool UseFederatedSecurity { get; set; }


        /// <summary>
        /// The license server and product license members map to the top level of the core
        /// ServerSettings2 object, not to its ServerSettings part.
        /// </summary>
        [DataMember(Name = "PrimaryLicenseServer", Order = 49, IsRequired = false)]
        public LicenseServer PrimaryLicenseServer
        {
            get;
            set;
        }

        [DataMember(Name = "BackupLicenseServer", Order = 50, IsRequired = false)]
        public LicenseServer BackupLicenseServer
        {
            get;
            set;
        }

        [DataMember(Name = "PrimaryProductLicenses", Order = 51, IsRequired = false)]
        public ProductLicenses PrimaryProductLicenses
        {
            get;
            set;
        }
        [DataMember(Name = "BackupProductLicenses", Order = 52, IsRequired = false)]
        public ProductLicenses BackupProductLicenses
        {
            get;
            set;
        }

        [DataMember(Name = "ResourcesToUpdatePassword", Order = 53, IsRequired = false)]
        public short ResourcesToUpdatePassword
        {
            get;
            set;
        }

        /// <summary>
        /// Cast to the core BlobStorageType enumeration on conversion; the constructor default of
        /// -1 reaches the core object as -1.
        /// </summary>
        [DataMember(Name = "BlobStorageType", Order = 54, IsRequired = false)]
        public short BlobStorageType
        {
            get;
            set;
        }


        #endregion


        #region ICoreModelConvertible Members

        /// <summary>
        /// Builds a new core ServerSettings2 from this instance. Scalars are copied directly, and
        /// each non-null nested object is converted by its own ConvertToCoreModel. A null nested
        /// object is skipped, so the core object keeps whatever value it held after its own
        /// construction.
        /// </summary>
        public Model.Server.ServerSettings2 ConvertToCoreModel()
        {
            var sdkModel = new Model.Server.ServerSettings2();

            // Almost every setting goes into the core object's nested ServerSettings part; only
            // the license members further down are set on the top-level object.
            sdkModel.ServerSettings.AllowDirectoryModification = this.AllowDirectoryModification;
            sdkModel.ServerSettings.ApplyDataLevelAccessRights = this.ApplyDataLevelAccessRights;
            sdkModel.ServerSettings.ArchiveFinishedJobs = this.ArchiveFinishedJobs;
            sdkModel.ServerSettings.AuditLog = this.AuditLog;
            sdkModel.ServerSettings.BamSystemSessionId = this.BamSystemSessionId;
            if( BusinessProcessException != null)
            {
                // The converted process exceptions are appended one by one to the core object's
                // existing collection with Add, instead of replacing that collection.
                foreach (Model.Processes.ProcessException value in BusinessProcessException.ConvertToCoreModel())
                {
                    sdkModel.ServerSettings.BusinessProcessException.Add(value);
                }
            }
            if (this.CacheSettings != null)
            {
                sdkModel.ServerSettings.CacheSettings = this.CacheSettings.ConvertToCoreModel();
            }
            // JobSchedulerSleepTimeInMinutes, MonitorTimeHours and MonitorTimeMinutes have no
            // counterpart here and are left out.
            sdkModel.ServerSettings.DatabaseRetryCount = this.DatabaseRetryCount;
            sdkModel.ServerSettings.DefaultLanguage = this.DefaultLanguage;
            sdkModel.ServerSettings.DownloadInterval = this.DownloadInterval;
            sdkModel.ServerSettings.FormsDeployDirectory = this.FormsDeployDirectory;
            sdkModel.ServerSettings.FormsWorkingDirectory = this.FormsWorkingDirectory;
            sdkModel.ServerSettings.JobAccess = this.JobAccess;
            sdkModel.ServerSettings.JobThreadPoolSize = this.JobThreadPoolSize;
            sdkModel.ServerSettings.LastModifiedBy = this.LastModifiedBy;
            sdkModel.ServerSettings.LastModifiedDate = this.LastModifiedDate;
            sdkModel.ServerSettings.MaxUploadLimitInMB = this.MaxUploadLimitInMB;
            sdkModel.ServerSettings.MultipleLogOn = this.MultipleLogOn;
            sdkModel.ServerSettings.PasswordEncryptionProgId = this.PasswordEncryptionProgId;
            if (this.PiSettings != null)
            {
                sdkModel.ServerSettings.PiSettings = this.PiSettings.ConvertToCoreModel();
            }
            sdkModel.ServerSettings.ProcActsThresholdPoolSize = this.ProcActsThresholdPoolSize;
            sdkModel.ServerSettings.PushActsThresholdPoolSize = this.PushActsThresholdPoolSize;
            sdkModel.ServerSettings.ReportAuditLog = this.ReportAuditLog;
            // The short is cast straight to the enumeration without checking that it names a
            // defined member. For example, a value of 7 becomes the SkillUsage value 7 whether or
            // not a member has that number.
            sdkModel.ServerSettings.ResourceSkillUsage = (Model.Enumerations.SkillUsage)this.ResourceSkillUsage;
            if (this.ScriptSettings != null)
            {
                sdkModel.ServerSettings.ScriptSettings = this.ScriptSettings.ConvertToCoreModel();
            }
            if (this.ServerEntity != null)
            {
                sdkModel.ServerSettings.ServerEntity = this.ServerEntity.ConvertToCoreModel();
            }
            sdkModel.ServerSettings.ServerId = this.ServerId;
            sdkModel.ServerSettings.ServerMachineName = this.ServerMachineName;
            sdkModel.ServerSettings.ServerName = this.ServerName;
            sdkModel.ServerSettings.SubordinateDataLevelAccessRights = this.SubordinateDataLevelAccessRights;
            sdkModel.ServerSettings.SystemSessionId = this.SystemSessionId;
            sdkModel.ServerSettings.TenantDirectoryPath = this.TenantDirectoryPath;
            if (this.ThreadPool != null)
            {
                // Thread pools follow the same pattern as the process exceptions: the collection
                // converts its items, and each item is added to the core collection.
                foreach (Model.Processes.ThreadPool value in ThreadPool.ConvertToCoreModel())
                {
                    sdkModel.ServerSettings.ThreadPool.Add(value);
                }
            }
            if (this.TimeframeSettings != null)
            {
                sdkModel.ServerSettings.TimeframeSettings = this.TimeframeSettings.ConvertToCoreModel();
            }
            if (this.WorkAllocationSettings != null)
            {
                sdkModel.ServerSettings.WorkAllocationSettings = this.WorkAllocationSettings.ConvertToCoreModel();
            }
            if (this.WQSettings != null)
            {
                sdkModel.ServerSettings.WQSettings = this.WQSettings.ConvertToCoreModel();
            }
            sdkModel.ServerSettings.RequiredResources = this.RequiredResources;
            sdkModel.ServerSettings.AutomaticAllocation = this.AutomaticAllocation;
            sdkModel.ServerSettings.SkillLevel = this.SkillLevel;
            // CaptureSettings is a string, so it is copied by value and may be null.
            sdkModel.ServerSettings.CaptureSettings = this.CaptureSettings;
            sdkModel.ServerSettings.EmailPasswordChanged = this.EmailPasswordChanged;
            if (this.ReportingSettings != null)
            {
                sdkModel.ServerSettings.ReportingSettings = this.ReportingSettings.ConvertToCoreModel();
            }
            sdkModel.ServerSettings.UseFederatedSecurity = this.UseFederatedSecurity;

            // Each license object is converted only when present; a null one leaves the matching
            // top-level core member as it was after construction.
            if (this.PrimaryLicenseServer != null)
            {
                sdkModel.PrimaryLicenseServer = this.PrimaryLicenseServer.ConvertToCoreModel();
            }
            if (this.BackupLicenseServer != null)
            {
                sdkModel.BackupLicenseServer = this.BackupLicenseServer.ConvertToCoreModel();
            }
            if (this.PrimaryProductLicenses != null)
            {
                sdkModel.PrimaryProductLicenses = this.PrimaryProductLicenses.ConvertToCoreModel();
            }
            if (this.BackupProductLicenses != null)
            {
                sdkModel.BackupProductLicenses = this.BackupProductLicenses.ConvertToCoreModel();
            }
            // Both shorts are cast to core enumerations without range checks, so the default
            // BlobStorageType of -1 arrives as the enum value -1.
            sdkModel.ServerSettings.ResourcesToUpdatePassword = (Model.Enumerations.ResourceFilterType)this.ResourcesToUpdatePassword;
            sdkModel.ServerSettings.BlobStorageType = (Model.Enumerations.BlobStorageType)this.BlobStorageType;
            // This step runs after ServerEntity was replaced by its converted copy, so the cast
            // value set here is the one that remains. If it ran before that conversion, it would
            // set the value on an object that is then discarded.
            if (this.ServerEntity != null)
            {
                sdkModel.ServerSettings.ServerEntity.FormMinificationType = (global::DalsaTix.Common.FormMinificationType)this.ServerEntity.FormMinificationType;
            }

            return sdkModel;
        }

        /// <summary>
        /// Fills this existing instance from the core object instead of creating a new one. Scalars
        /// are overwritten, and nested objects that this instance already holds are updated in
        /// place. The argument is checked for null before any property changes.
        /// </summary>
        public void ConvertFromCoreModel(Model.Server.ServerSettings2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AllowDirectoryModification = coreModelObject.ServerSettings.AllowDirectoryModification;
            this.ApplyDataLevelAccessRights = coreModelObject.ServerSettings.ApplyDataLevelAccessRights;
            this.ArchiveFinishedJobs = coreModelObject.ServerSettings.ArchiveFinishedJobs;
            this.AuditLog = coreModelObject.ServerSettings.AuditLog;
            this.BamSystemSessionId = coreModelObject.ServerSettings.BamSystemSessionId;
            // Both sides are checked here. If either the core collection or this collection is
            // null, the step is skipped and this instance keeps its previous process exceptions.
            if (coreModelObject.ServerSettings.BusinessProcessException != null && this.BusinessProcessException != null)
            {
                this.BusinessProcessException.ConvertFromCoreModel(coreModelObject.ServerSettings.BusinessProcessException);
            }
            if (coreModelObject.ServerSettings.CacheSettings != null && this.CacheSettings != null)
            {
                 this.CacheSettings.ConvertFromCoreModel(coreModelObject.ServerSettings.CacheSettings);
            }
            this.DatabaseRetryCount = coreModelObject.ServerSettings.DatabaseRetryCount;
            this.DefaultLanguage = coreModelObject.ServerSettings.DefaultLanguage;
            this.DownloadInterval = coreModelObject.ServerSettings.DownloadInterval;
            this.FormsDeployDirectory = coreModelObject.ServerSettings.FormsDeployDirectory;
            this.FormsWorkingDirectory = coreModelObject.ServerSettings.FormsWorkingDirectory;
            this.JobAccess = coreModelObject.ServerSettings.JobAccess;
            // The core model has no source for this value or for the two monitor times, so all
            // three are set to zero on every call.
            this.JobSchedulerSleepTimeInMinutes = 0;
            this.JobThreadPoolSize = coreModelObject.ServerSettings.JobThreadPoolSize;
            this.LastModifiedBy = coreModelObject.ServerSettings.LastModifiedBy;
            this.LastModifiedDate = coreModelObject.ServerSettings.LastModifiedDate;
            this.MaxUploadLimitInMB = coreModelObject.ServerSettings.MaxUploadLimitInMB;
            this.MonitorTimeHours = 0;
            this.MonitorTimeMinutes = 0;
            this.MultipleLogOn = coreModelObject.ServerSettings.MultipleLogOn;
            this.PasswordEncryptionProgId = coreModelObject.ServerSettings.PasswordEncryptionProgId;
            // Only this side is checked; the core PiSettings is passed on exactly as it is. The
            // same pattern applies to ScriptSettings, ServerEntity, ThreadPool, TimeframeSettings,
            // WorkAllocationSettings, WQSettings and ReportingSettings below.
            if (this.PiSettings != null)
            {
                this.PiSettings.ConvertFromCoreModel(coreModelObject.ServerSettings.PiSettings);
            }
            this.ProcActsThresholdPoolSize = coreModelObject.ServerSettings.ProcActsThresholdPoolSize;
            this.PushActsThresholdPoolSize = coreModelObject.ServerSettings.PushActsThresholdPoolSize;
            this.ReportAuditLog = coreModelObject.ServerSettings.ReportAuditLog;
            // The core enumeration value is stored as a short, which is the reverse of the cast in
            // ConvertToCoreModel.
            this.ResourceSkillUsage = (short)coreModelObject.ServerSettings.ResourceSkillUsage;
            if (this.ScriptSettings != null)
            {
                this.ScriptSettings.ConvertFromCoreModel(coreModelObject.ServerSettings.ScriptSettings);
            }
            if (this.ServerEntity != null)
            {
                this.ServerEntity.ConvertFromCoreModel(coreModelObject.ServerSettings.ServerEntity);
            }
            this.ServerId = coreModelObject.ServerSettings.ServerId;
            this.ServerMachineName = coreModelObject.ServerSettings.ServerMachineName;
            this.ServerName = coreModelObject.ServerSettings.ServerName;
            this.SubordinateDataLevelAccessRights = coreModelObject.ServerSettings.SubordinateDataLevelAccessRights;
            this.SystemSessionId = coreModelObject.ServerSettings.SystemSessionId;
            this.TenantDirectoryPath = coreModelObject.ServerSettings.TenantDirectoryPath;
            if (this.ThreadPool != null)
            {
                this.ThreadPool.ConvertFromCoreModel(coreModelObject.ServerSettings.ThreadPool);
            }
            if (this.TimeframeSettings != null)
            {
                this.TimeframeSettings.ConvertFromCoreModel(coreModelObject.ServerSettings.TimeframeSettings);
            }
            if (this.WorkAllocationSettings != null)
            {
                this.WorkAllocationSettings.ConvertFromCoreModel(coreModelObject.ServerSettings.WorkAllocationSettings);
            }
            if (this.WQSettings != null)
            {
                this.WQSettings.ConvertFromCoreModel(coreModelObject.ServerSettings.WQSettings);
            }
            this.RequiredResources = coreModelObject.ServerSettings.RequiredResources;
            this.AutomaticAllocation = coreModelObject.ServerSettings.AutomaticAllocation;
            this.SkillLevel = coreModelObject.ServerSettings.SkillLevel;
            // CaptureSettings and EmailPasswordChanged are copied as they are, so a null capture
            // string in the core object replaces any string held here.
            this.CaptureSettings = coreModelObject.ServerSettings.CaptureSettings;
            this.EmailPasswordChanged = coreModelObject.ServerSettings.EmailPasswordChanged;
            if (this.ReportingSettings != null)
            {
                this.ReportingSettings.ConvertFromCoreModel(coreModelObject.ServerSettings.ReportingSettings);
            }
            this.UseFederatedSecurity = coreModelObject.ServerSettings.UseFederatedSecurity;

            // Each license object is updated only when both the core value and this instance's
            // object exist; otherwise its previous contents stay. The backup licenses are handled
            // before the primary ones, which has no effect because the four are independent.
            if (coreModelObject.PrimaryLicenseServer != null && this.PrimaryLicenseServer != null)
            {
                this.PrimaryLicenseServer.ConvertFromCoreModel(coreModelObject.PrimaryLicenseServer);
            }
            if (coreModelObject.BackupLicenseServer != null && this.BackupLicenseServer != null)
            {
                this.BackupLicenseServer.ConvertFromCoreModel(coreModelObject.BackupLicenseServer);
            }
            if (coreModelObject.BackupProductLicenses != null && this.BackupProductLicenses != null)
            {
                this.BackupProductLicenses.ConvertFromCoreModel(coreModelObject.BackupProductLicenses);
            }
            if (coreModelObject.PrimaryProductLicenses != null && this.PrimaryProductLicenses != null)
            {
                this.PrimaryProductLicenses.ConvertFromCoreModel(coreModelObject.PrimaryProductLicenses);
            }
            // Both core enumerations are cast back to shorts, so a round trip through
            // ConvertToCoreModel returns the same numbers, including -1.
            this.ResourcesToUpdatePassword = (short)coreModelObject.ServerSettings.ResourcesToUpdatePassword;
            this.BlobStorageType = (short)coreModelObject.ServerSettings.BlobStorageType;
            // This runs after ServerEntity has been filled from the core object, so
            // FormMinificationType ends up as the core value cast to a short, whatever that nested
            // conversion set.
            if (this.ServerEntity != null)
            {
                this.ServerEntity.FormMinificationType = (short)coreModelObject.ServerSettings.ServerEntity.FormMinificationType;
            }
        }

        #endregion

    }
}
