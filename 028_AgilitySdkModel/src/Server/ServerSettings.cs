namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ServerSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ServerSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ServerSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ServerSettings>
    {
        /// <summary>
        /// Gets or sets the server id.
        /// </summary>
        [DataMember(Name = "ServerId", Order = 1, IsRequired = false)]
        public string ServerId { get; set; }

        /// <summary>
        /// Gets or sets the default language.
        /// </summary>
        [DataMember(Name = "DefaultLanguage", Order = 2, IsRequired = false)]
        public string DefaultLanguage { get; set; }

        /// <summary>
        /// Gets or sets the download interval.
        /// </summary>
        [DataMember(Name = "DownloadInterval", Order = 3, IsRequired = false)]
        public short DownloadInterval { get; set; }

        /// <summary>
        /// Gets or sets the audit log.
        /// </summary>
        [DataMember(Name = "AuditLog", Order = 4, IsRequired = false)]
        public bool AuditLog { get; set; }

        /// <summary>
        /// Gets or sets the password encryption prog id.
        /// </summary>
        [DataMember(Name = "PasswordEncryptionProgId", Order = 5, IsRequired = false)]
        public string PasswordEncryptionProgId { get; set; }

        /// <summary>
        /// Gets or sets the system session id.
        /// </summary>
        [DataMember(Name = "SystemSessionId", Order = 6, IsRequired = false)]
        public string SystemSessionId { get; set; }

        /// <summary>
        /// Gets or sets the bam system session id.
        /// </summary>
        [DataMember(Name = "BamSystemSessionId", Order = 7, IsRequired = false)]
        public string BamSystemSessionId { get; set; }

        /// <summary>
        /// Gets or sets the multiple log on.
        /// </summary>
        [DataMember(Name = "MultipleLogOn", Order = 8, IsRequired = false)]
        public bool MultipleLogOn { get; set; }

        /// <summary>
        /// Gets or sets the job access.
        /// </summary>
        [DataMember(Name = "JobAccess", Order = 9, IsRequired = false)]
        public bool JobAccess { get; set; }

        /// <summary>
        /// Gets or sets the resource skill usage.
        /// </summary>
        [DataMember(Name = "ResourceSkillUsage", Order = 10, IsRequired = false)]
        public Int16 ResourceSkillUsage { get; set; }

        /// <summary>
        /// Gets or sets the server machine name.
        /// </summary>
        [DataMember(Name = "ServerMachineName", Order = 11, IsRequired = false)]
        public string ServerMachineName { get; set; }

        /// <summary>
        /// Gets or sets the database retry count.
        /// </summary>
        [DataMember(Name = "DatabaseRetryCount", Order = 12, IsRequired = false)]
        public short DatabaseRetryCount { get; set; }

        /// <summary>
        /// Gets or sets the azure cache retry count.
        /// </summary>
        [DataMember(Name = "AzureCacheRetryCount", Order = 13, IsRequired = false)]
        public short AzureCacheRetryCount { get; set; }

        /// <summary>
        /// Gets or sets the azure storage retry count.
        /// </summary>
        [DataMember(Name = "AzureStorageRetryCount", Order = 14, IsRequired = false)]
        public short AzureStorageRetryCount { get; set; }

        /// <summary>
        /// Gets or sets the job thread pool size.
        /// </summary>
        [DataMember(Name = "JobThreadPoolSize", Order = 15, IsRequired = false)]
        public short JobThreadPoolSize { get; set; }

        /// <summary>
        /// Gets or sets the proc acts threshold pool size.
        /// </summary>
        [DataMember(Name = "ProcActsThresholdPoolSize", Order = 16, IsRequired = false)]
        public short ProcActsThresholdPoolSize { get; set; }

        /// <summary>
        /// Gets or sets the push acts threshold pool size.
        /// </summary>
        [DataMember(Name = "PushActsThresholdPoolSize", Order = 17, IsRequired = false)]
        public short PushActsThresholdPoolSize { get; set; }

        /// <summary>
        /// Gets or sets the forms deploy directory.
        /// </summary>
        [DataMember(Name = "FormsDeployDirectory", Order = 18, IsRequired = false)]
        public string FormsDeployDirectory { get; set; }

        /// <summary>
        /// Gets or sets the forms working directory.
        /// </summary>
        [DataMember(Name = "FormsWorkingDirectory", Order = 19, IsRequired = false)]
        public string FormsWorkingDirectory { get; set; }

        /// <summary>
        /// Gets or sets the allow directory modification.
        /// </summary>
        [DataMember(Name = "AllowDirectoryModification", Order = 20, IsRequired = false)]
        public bool AllowDirectoryModification { get; set; }

        /// <summary>
        /// Gets or sets the tenant directory path.
        /// </summary>
        [DataMember(Name = "TenantDirectoryPath", Order = 21, IsRequired = false)]
        public string TenantDirectoryPath { get; set; }

        /// <summary>
        /// Gets or sets the archive finished jobs.
        /// </summary>
        [DataMember(Name = "ArchiveFinishedJobs", Order = 22, IsRequired = false)]
        public bool ArchiveFinishedJobs { get; set; }

        /// <summary>
        /// Gets or sets the apply data level access rights.
        /// </summary>
        [DataMember(Name = "ApplyDataLevelAccessRights", Order = 23, IsRequired = false)]
        public short ApplyDataLevelAccessRights { get; set; }

        /// <summary>
        /// Gets or sets the subordinate data level access rights.
        /// </summary>
        [DataMember(Name = "SubordinateDataLevelAccessRights", Order = 24, IsRequired = false)]
        public short SubordinateDataLevelAccessRights { get; set; }

        /// <summary>
        /// Gets or sets the report audit log.
        /// </summary>
        [DataMember(Name = "ReportAuditLog", Order = 25, IsRequired = false)]
        public bool ReportAuditLog { get; set; }

        /// <summary>
        /// Gets or sets the max upload limit in MB.
        /// </summary>
        [DataMember(Name = "MaxUploadLimitInMB", Order = 26, IsRequired = false)]
        public int MaxUploadLimitInMB { get; set; }

        /// <summary>
        /// Gets or sets the server name.
        /// </summary>
        [DataMember(Name = "ServerName", Order = 27, IsRequired = false)]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 28, IsRequired = false)]
        public string LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 29, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the business process exception.
        /// </summary>
        [DataMember(Name = "BusinessProcessException", Order = 30, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessExceptionCollection BusinessProcessException { get; set; }

        /// <summary>
        /// Gets or sets the thread pool.
        /// </summary>
        [DataMember(Name = "ThreadPool", Order = 31, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ThreadPoolCollection ThreadPool { get; set; }

        /// <summary>
        /// Gets or sets the pi settings.
        /// </summary>
        [DataMember(Name = "PiSettings", Order = 32, IsRequired = false)]
        public Agility.Sdk.Model.Server.PISettings PiSettings { get; set; }

        /// <summary>
        /// Gets or sets the timeframe settings.
        /// </summary>
        [DataMember(Name = "TimeframeSettings", Order = 33, IsRequired = false)]
        public Agility.Sdk.Model.Server.TimeframeSettings TimeframeSettings { get; set; }

        /// <summary>
        /// Gets or sets the work allocation settings.
        /// </summary>
        [DataMember(Name = "WorkAllocationSettings", Order = 34, IsRequired = false)]
        public Agility.Sdk.Model.Server.WorkAllocationSettings WorkAllocationSettings { get; set; }

        /// <summary>
        /// Gets or sets the cache settings.
        /// </summary>
        [DataMember(Name = "CacheSettings", Order = 35, IsRequired = false)]
        public Agility.Sdk.Model.Server.CacheSettings CacheSettings { get; set; }

        /// <summary>
        /// Gets or sets the wQsettings.
        /// </summary>
        [DataMember(Name = "WQSettings", Order = 36, IsRequired = false)]
        public Agility.Sdk.Model.Server.WorkQueueSettings WQSettings { get; set; }

        /// <summary>
        /// Gets or sets the server entity.
        /// </summary>
        [DataMember(Name = "ServerEntity", Order = 37, IsRequired = false)]
        public Agility.Sdk.Model.Server.ServerSettingsServerEntity ServerEntity { get; set; }

        /// <summary>
        /// Gets or sets the capture settings.
        /// </summary>
        [DataMember(Name = "CaptureSettings", Order = 38, IsRequired = false)]
        public string CaptureSettings { get; set; }

        /// <summary>
        /// Gets or sets the push status.
        /// </summary>
        [DataMember(Name = "PushStatus", Order = 39, IsRequired = false)]
        public short PushStatus { get; set; }

        /// <summary>
        /// Gets or sets the required resource status.
        /// </summary>
        [DataMember(Name = "RequiredResourceStatus", Order = 40, IsRequired = false)]
        public short RequiredResourceStatus { get; set; }

        /// <summary>
        /// Gets or sets the due date interval in hours.
        /// </summary>
        [DataMember(Name = "DueDateIntervalInHours", Order = 41, IsRequired = false)]
        public short DueDateIntervalInHours { get; set; }

        /// <summary>
        /// Gets or sets the maximum due date intervals in hours.
        /// </summary>
        [DataMember(Name = "MaximumDueDateIntervalsInHours", Order = 42, IsRequired = false)]
        public short MaximumDueDateIntervalsInHours { get; set; }

        /// <summary>
        /// Gets or sets the max activity rows to retrieve.
        /// </summary>
        [DataMember(Name = "MaxActivityRowsToRetrieve", Order = 43, IsRequired = false)]
        public short MaxActivityRowsToRetrieve { get; set; }

        /// <summary>
        /// Gets or sets the use business calendar.
        /// </summary>
        [DataMember(Name = "UseBusinessCalendar", Order = 44, IsRequired = false)]
        public bool UseBusinessCalendar { get; set; }

        /// <summary>
        /// Gets or sets the required resources.
        /// </summary>
        [DataMember(Name = "RequiredResources", Order = 45, IsRequired = false)]
        public bool RequiredResources { get; set; }

        /// <summary>
        /// Gets or sets the automatic allocation.
        /// </summary>
        [DataMember(Name = "AutomaticAllocation", Order = 46, IsRequired = false)]
        public bool AutomaticAllocation { get; set; }

        /// <summary>
        /// Gets or sets the skill level.
        /// </summary>
        [DataMember(Name = "SkillLevel", Order = 47, IsRequired = false)]
        public int SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the product version details.
        /// </summary>
        [DataMember(Name = "ProductVersionDetails", Order = 48, IsRequired = false)]
        public Agility.Sdk.Model.Server.ProductVersionDetails ProductVersionDetails { get; set; }

        /// <summary>
        /// Gets or sets the email password changed.
        /// </summary>
        [DataMember(Name = "EmailPasswordChanged", Order = 49, IsRequired = false)]
        public bool EmailPasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the reporting settings.
        /// </summary>
        [DataMember(Name = "ReportingSettings", Order = 50, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ReportingSettings ReportingSettings { get; set; }

        /// <summary>
        /// Gets or sets the authentication providers.
        /// </summary>
        [DataMember(Name = "AuthenticationProviders", Order = 51, IsRequired = false)]
        public Agility.Sdk.Model.Authentication.AuthenticationProviderCollection AuthenticationProviders { get; set; }

        /// <summary>
        /// Gets or sets the is source control enabled.
        /// </summary>
        [DataMember(Name = "IsSourceControlEnabled", Order = 52, IsRequired = false)]
        public bool IsSourceControlEnabled { get; set; }

        /// <summary>
        /// Gets or sets the use federated security.
        /// </summary>
        [DataMember(Name = "UseFederatedSecurity", Order = 53, IsRequired = false)]
        public bool UseFederatedSecurity { get; set; }

        /// <summary>
        /// Gets or sets the resources to update password.
        /// </summary>
        [DataMember(Name = "ResourcesToUpdatePassword", Order = 54, IsRequired = false)]
        public Int16 ResourcesToUpdatePassword { get; set; }

        /// <summary>
        /// Gets or sets the blob storage type.
        /// </summary>
        [DataMember(Name = "BlobStorageType", Order = 55, IsRequired = false)]
        public Int16 BlobStorageType { get; set; }

        /// <summary>
        /// Gets or sets the license tier.
        /// </summary>
        [DataMember(Name = "LicenseTier", Order = 56, IsRequired = false)]
        public string LicenseTier { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.ServerSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.ServerSettings();
            coreModelObject.ServerId = this.ServerId;
            coreModelObject.DefaultLanguage = this.DefaultLanguage;
            coreModelObject.DownloadInterval = this.DownloadInterval;
            coreModelObject.AuditLog = this.AuditLog;
            coreModelObject.PasswordEncryptionProgId = this.PasswordEncryptionProgId;
            coreModelObject.SystemSessionId = this.SystemSessionId;
            coreModelObject.BamSystemSessionId = this.BamSystemSessionId;
            coreModelObject.MultipleLogOn = this.MultipleLogOn;
            coreModelObject.JobAccess = this.JobAccess;
            coreModelObject.ResourceSkillUsage = (DalsaTix.Core.Model.Enumerations.SkillUsage)this.ResourceSkillUsage;
            coreModelObject.ServerMachineName = this.ServerMachineName;
            coreModelObject.DatabaseRetryCount = this.DatabaseRetryCount;
            coreModelObject.AzureCacheRetryCount = this.AzureCacheRetryCount;
            coreModelObject.AzureStorageRetryCount = this.AzureStorageRetryCount;
            coreModelObject.JobThreadPoolSize = this.JobThreadPoolSize;
            coreModelObject.ProcActsThresholdPoolSize = this.ProcActsThresholdPoolSize;
            coreModelObject.PushActsThresholdPoolSize = this.PushActsThresholdPoolSize;
            coreModelObject.FormsDeployDirectory = this.FormsDeployDirectory;
            coreModelObject.FormsWorkingDirectory = this.FormsWorkingDirectory;
            coreModelObject.AllowDirectoryModification = this.AllowDirectoryModification;
            coreModelObject.TenantDirectoryPath = this.TenantDirectoryPath;
            coreModelObject.ArchiveFinishedJobs = this.ArchiveFinishedJobs;
            coreModelObject.ApplyDataLevelAccessRights = this.ApplyDataLevelAccessRights;
            coreModelObject.SubordinateDataLevelAccessRights = this.SubordinateDataLevelAccessRights;
            coreModelObject.ReportAuditLog = this.ReportAuditLog;
            coreModelObject.MaxUploadLimitInMB = this.MaxUploadLimitInMB;
            coreModelObject.ServerName = this.ServerName;
            coreModelObject.LastModifiedBy = this.LastModifiedBy;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.BusinessProcessException != null)
            {
                coreModelObject.BusinessProcessException = new DalsaTix.Core.Model.Processes.ProcessExceptionCollection();
                this.BusinessProcessException.ConvertCollectionToCoreModel(coreModelObject.BusinessProcessException);
            }
            if (this.ThreadPool != null)
            {
                coreModelObject.ThreadPool = new DalsaTix.Core.Model.Processes.ThreadPoolCollection();
                this.ThreadPool.ConvertCollectionToCoreModel(coreModelObject.ThreadPool);
            }
            if (this.PiSettings != null)
            {
                coreModelObject.PiSettings = this.PiSettings.ConvertToCoreModel();
            }
            if (this.TimeframeSettings != null)
            {
                coreModelObject.TimeframeSettings = this.TimeframeSettings.ConvertToCoreModel();
            }
            if (this.WorkAllocationSettings != null)
            {
                coreModelObject.WorkAllocationSettings = this.WorkAllocationSettings.ConvertToCoreModel();
            }
            if (this.CacheSettings != null)
            {
                coreModelObject.CacheSettings = this.CacheSettings.ConvertToCoreModel();
            }
            if (this.WQSettings != null)
            {
                coreModelObject.WQSettings = this.WQSettings.ConvertToCoreModel();
            }
            if (this.ServerEntity != null)
            {
                coreModelObject.ServerEntity = this.ServerEntity.ConvertToCoreModel();
            }
            coreModelObject.CaptureSettings = this.CaptureSettings;
            coreModelObject.PushStatus = this.PushStatus;
            coreModelObject.RequiredResourceStatus = this.RequiredResourceStatus;
            coreModelObject.DueDateIntervalInHours = this.DueDateIntervalInHours;
            coreModelObject.MaximumDueDateIntervalsInHours = this.MaximumDueDateIntervalsInHours;
            coreModelObject.MaxActivityRowsToRetrieve = this.MaxActivityRowsToRetrieve;
            coreModelObject.UseBusinessCalendar = this.UseBusinessCalendar;
            coreModelObject.RequiredResources = this.RequiredResources;
            coreModelObject.AutomaticAllocation = this.AutomaticAllocation;
            coreModelObject.SkillLevel = this.SkillLevel;
            if (this.ProductVersionDetails != null)
            {
                coreModelObject.ProductVersionDetails = this.ProductVersionDetails.ConvertToCoreModel();
            }
            coreModelObject.EmailPasswordChanged = this.EmailPasswordChanged;
            if (this.ReportingSettings != null)
            {
                coreModelObject.ReportingSettings = this.ReportingSettings.ConvertToCoreModel();
            }
            if (this.AuthenticationProviders != null)
            {
                coreModelObject.AuthenticationProviders = new DalsaTix.Core.Model.Authentication.AuthenticationProviderCollection();
                this.AuthenticationProviders.ConvertCollectionToCoreModel(coreModelObject.AuthenticationProviders);
            }
            coreModelObject.IsSourceControlEnabled = this.IsSourceControlEnabled;
            coreModelObject.UseFederatedSecurity = this.UseFederatedSecurity;
            coreModelObject.ResourcesToUpdatePassword = (DalsaTix.Core.Model.Enumerations.ResourceFilterType)this.ResourcesToUpdatePassword;
            coreModelObject.BlobStorageType = (DalsaTix.Core.Model.Enumerations.BlobStorageType)this.BlobStorageType;
            coreModelObject.LicenseTier = this.LicenseTier;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ServerSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ServerId = coreModelObject.ServerId;
            this.DefaultLanguage = coreModelObject.DefaultLanguage;
            this.DownloadInterval = coreModelObject.DownloadInterval;
            this.AuditLog = coreModelObject.AuditLog;
            this.PasswordEncryptionProgId = coreModelObject.PasswordEncryptionProgId;
            this.SystemSessionId = coreModelObject.SystemSessionId;
            this.BamSystemSessionId = coreModelObject.BamSystemSessionId;
            this.MultipleLogOn = coreModelObject.MultipleLogOn;
            this.JobAccess = coreModelObject.JobAccess;
            this.ResourceSkillUsage = (Int16)coreModelObject.ResourceSkillUsage;
            this.ServerMachineName = coreModelObject.ServerMachineName;
            this.DatabaseRetryCount = coreModelObject.DatabaseRetryCount;
            this.AzureCacheRetryCount = coreModelObject.AzureCacheRetryCount;
            this.AzureStorageRetryCount = coreModelObject.AzureStorageRetryCount;
            this.JobThreadPoolSize = coreModelObject.JobThreadPoolSize;
            this.ProcActsThresholdPoolSize = coreModelObject.ProcActsThresholdPoolSize;
            this.PushActsThresholdPoolSize = coreModelObject.PushActsThresholdPoolSize;
            this.FormsDeployDirectory = coreModelObject.FormsDeployDirectory;
            this.FormsWorkingDirectory = coreModelObject.FormsWorkingDirectory;
            this.AllowDirectoryModification = coreModelObject.AllowDirectoryModification;
            this.TenantDirectoryPath = coreModelObject.TenantDirectoryPath;
            this.ArchiveFinishedJobs = coreModelObject.ArchiveFinishedJobs;
            this.ApplyDataLevelAccessRights = coreModelObject.ApplyDataLevelAccessRights;
            this.SubordinateDataLevelAccessRights = coreModelObject.SubordinateDataLevelAccessRights;
            this.ReportAuditLog = coreModelObject.ReportAuditLog;
            this.MaxUploadLimitInMB = coreModelObject.MaxUploadLimitInMB;
            this.ServerName = coreModelObject.ServerName;
            this.LastModifiedBy = coreModelObject.LastModifiedBy;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.BusinessProcessException != null)
            {
                this.BusinessProcessException = new Agility.Sdk.Model.Processes.ProcessExceptionCollection();
                this.BusinessProcessException.ConvertFromCoreModel(coreModelObject.BusinessProcessException);
            }
            if (coreModelObject.ThreadPool != null)
            {
                this.ThreadPool = new Agility.Sdk.Model.Processes.ThreadPoolCollection();
                this.ThreadPool.ConvertFromCoreModel(coreModelObject.ThreadPool);
            }
            if (coreModelObject.PiSettings != null)
            {
                this.PiSettings = new Agility.Sdk.Model.Server.PISettings();
                this.PiSettings.ConvertFromCoreModel(coreModelObject.PiSettings);
            }
            if (coreModelObject.TimeframeSettings != null)
            {
                this.TimeframeSettings = new Agility.Sdk.Model.Server.TimeframeSettings();
                this.TimeframeSettings.ConvertFromCoreModel(coreModelObject.TimeframeSettings);
            }
            if (coreModelObject.WorkAllocationSettings != null)
            {
                this.WorkAllocationSettings = new Agility.Sdk.Model.Server.WorkAllocationSettings();
                this.WorkAllocationSettings.ConvertFromCoreModel(coreModelObject.WorkAllocationSettings);
            }
            if (coreModelObject.CacheSettings != null)
            {
                this.CacheSettings = new Agility.Sdk.Model.Server.CacheSettings();
                this.CacheSettings.ConvertFromCoreModel(coreModelObject.CacheSettings);
            }
            if (coreModelObject.WQSettings != null)
            {
                this.WQSettings = new Agility.Sdk.Model.Server.WorkQueueSettings();
                this.WQSettings.ConvertFromCoreModel(coreModelObject.WQSettings);
            }
            if (coreModelObject.ServerEntity != null)
            {
                this.ServerEntity = new Agility.Sdk.Model.Server.ServerSettingsServerEntity();
                this.ServerEntity.ConvertFromCoreModel(coreModelObject.ServerEntity);
            }
            this.CaptureSettings = coreModelObject.CaptureSettings;
            this.PushStatus = coreModelObject.PushStatus;
            this.RequiredResourceStatus = coreModelObject.RequiredResourceStatus;
            this.DueDateIntervalInHours = coreModelObject.DueDateIntervalInHours;
            this.MaximumDueDateIntervalsInHours = coreModelObject.MaximumDueDateIntervalsInHours;
            this.MaxActivityRowsToRetrieve = coreModelObject.MaxActivityRowsToRetrieve;
            this.UseBusinessCalendar = coreModelObject.UseBusinessCalendar;
            this.RequiredResources = coreModelObject.RequiredResources;
            this.AutomaticAllocation = coreModelObject.AutomaticAllocation;
            this.SkillLevel = coreModelObject.SkillLevel;
            if (coreModelObject.ProductVersionDetails != null)
            {
                this.ProductVersionDetails = new Agility.Sdk.Model.Server.ProductVersionDetails();
                this.ProductVersionDetails.ConvertFromCoreModel(coreModelObject.ProductVersionDetails);
            }
            this.EmailPasswordChanged = coreModelObject.EmailPasswordChanged;
            if (coreModelObject.ReportingSettings != null)
            {
                this.ReportingSettings = new Agility.Sdk.Model.Capture.ReportingSettings();
                this.ReportingSettings.ConvertFromCoreModel(coreModelObject.ReportingSettings);
            }
            if (coreModelObject.AuthenticationProviders != null)
            {
                this.AuthenticationProviders = new Agility.Sdk.Model.Authentication.AuthenticationProviderCollection();
                this.AuthenticationProviders.ConvertFromCoreModel(coreModelObject.AuthenticationProviders);
            }
            this.IsSourceControlEnabled = coreModelObject.IsSourceControlEnabled;
            this.UseFederatedSecurity = coreModelObject.UseFederatedSecurity;
            this.ResourcesToUpdatePassword = (Int16)coreModelObject.ResourcesToUpdatePassword;
            this.BlobStorageType = (Int16)coreModelObject.BlobStorageType;
            this.LicenseTier = coreModelObject.LicenseTier;
        }
    }
}
