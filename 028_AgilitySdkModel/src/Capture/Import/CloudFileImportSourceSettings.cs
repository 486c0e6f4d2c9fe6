namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CloudFileImportSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CloudFileImportSourceSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings>
    {
        /// <summary>
        /// Gets or sets the storage type.
        /// </summary>
        [DataMember(Name = "StorageType", Order = 1, IsRequired = false)]
        public Int16 StorageType { get; set; }

        /// <summary>
        /// Gets or sets the cloud folder url.
        /// </summary>
        [DataMember(Name = "CloudFolderUrl", Order = 2, IsRequired = false)]
        public string CloudFolderUrl { get; set; }

        /// <summary>
        /// Gets or sets the storage account.
        /// </summary>
        [DataMember(Name = "StorageAccount", Order = 3, IsRequired = false)]
        public string StorageAccount { get; set; }

        /// <summary>
        /// Gets or sets the storage access key.
        /// </summary>
        [DataMember(Name = "StorageAccessKey", Order = 4, IsRequired = false)]
        public string StorageAccessKey { get; set; }

        /// <summary>
        /// Gets or sets the storage account secret.
        /// </summary>
        [DataMember(Name = "StorageAccountSecret", Order = 5, IsRequired = false)]
        public string StorageAccountSecret { get; set; }

        /// <summary>
        /// Gets or sets the storage access key secret.
        /// </summary>
        [DataMember(Name = "StorageAccessKeySecret", Order = 6, IsRequired = false)]
        public string StorageAccessKeySecret { get; set; }

        /// <summary>
        /// Gets or sets the aws S3 storage authentication type.
        /// </summary>
        [DataMember(Name = "AwsS3StorageAuthenticationType", Order = 7, IsRequired = false)]
        public Int16 AwsS3StorageAuthenticationType { get; set; }

        /// <summary>
        /// Gets or sets the watched folder.
        /// </summary>
        [DataMember(Name = "WatchedFolder", Order = 8, IsRequired = false)]
        public string WatchedFolder { get; set; }

        /// <summary>
        /// Gets or sets the process subfolders.
        /// </summary>
        [DataMember(Name = "ProcessSubfolders", Order = 9, IsRequired = false)]
        public bool ProcessSubfolders { get; set; }

        /// <summary>
        /// Gets or sets the include watched folder.
        /// </summary>
        [DataMember(Name = "IncludeWatchedFolder", Order = 10, IsRequired = false)]
        public bool IncludeWatchedFolder { get; set; }

        /// <summary>
        /// Gets or sets the subfolder as separate document.
        /// </summary>
        [DataMember(Name = "SubfolderAsSeparateDocument", Order = 11, IsRequired = false)]
        public bool SubfolderAsSeparateDocument { get; set; }

        /// <summary>
        /// Gets or sets the trigger mask.
        /// </summary>
        [DataMember(Name = "TriggerMask", Order = 12, IsRequired = false)]
        public string TriggerMask { get; set; }

        /// <summary>
        /// Gets or sets the file extension mask.
        /// </summary>
        [DataMember(Name = "FileExtensionMask", Order = 13, IsRequired = false)]
        public string FileExtensionMask { get; set; }

        /// <summary>
        /// Gets or sets the trigger file extension rename.
        /// </summary>
        [DataMember(Name = "TriggerFileExtensionRename", Order = 14, IsRequired = false)]
        public string TriggerFileExtensionRename { get; set; }

        /// <summary>
        /// Gets or sets the file not modified since time.
        /// </summary>
        [DataMember(Name = "FileNotModifiedSinceTime", Order = 15, IsRequired = false)]
        public int FileNotModifiedSinceTime { get; set; }

        /// <summary>
        /// Gets or sets the trigger file handling.
        /// </summary>
        [DataMember(Name = "TriggerFileHandling", Order = 16, IsRequired = false)]
        public short TriggerFileHandling { get; set; }

        /// <summary>
        /// Gets or sets the trigger file mode.
        /// </summary>
        [DataMember(Name = "TriggerFileMode", Order = 17, IsRequired = false)]
        public short TriggerFileMode { get; set; }

        /// <summary>
        /// Gets or sets the file detection mode.
        /// </summary>
        [DataMember(Name = "FileDetectionMode", Order = 18, IsRequired = false)]
        public short FileDetectionMode { get; set; }

        /// <summary>
        /// Gets or sets the import trigger file.
        /// </summary>
        [DataMember(Name = "ImportTriggerFile", Order = 19, IsRequired = false)]
        public bool ImportTriggerFile { get; set; }

        /// <summary>
        /// Gets or sets the import xml as binary content.
        /// </summary>
        [DataMember(Name = "ImportXmlAsBinaryContent", Order = 20, IsRequired = false)]
        public bool ImportXmlAsBinaryContent { get; set; }

        /// <summary>
        /// Gets or sets the treat email body as attachment.
        /// </summary>
        [DataMember(Name = "TreatEmailBodyAsAttachment", Order = 21, IsRequired = false)]
        public bool TreatEmailBodyAsAttachment { get; set; }

        /// <summary>
        /// Gets or sets the keep folder tree after importing files.
        /// </summary>
        [DataMember(Name = "KeepFolderTreeAfterImportingFiles", Order = 22, IsRequired = false)]
        public bool KeepFolderTreeAfterImportingFiles { get; set; }

        /// <summary>
        /// Gets or sets the maximum subfolder level to poll.
        /// </summary>
        [DataMember(Name = "MaximumSubfolderLevelToPoll", Order = 23, IsRequired = false)]
        public int MaximumSubfolderLevelToPoll { get; set; }

        /// <summary>
        /// Gets or sets the poll cycle in seconds.
        /// </summary>
        [DataMember(Name = "PollCycleInSeconds", Order = 24, IsRequired = false)]
        public int PollCycleInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        [DataMember(Name = "UserName", Order = 25, IsRequired = false)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [DataMember(Name = "Password", Order = 26, IsRequired = false)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the user name secret.
        /// </summary>
        [DataMember(Name = "UserNameSecret", Order = 27, IsRequired = false)]
        public string UserNameSecret { get; set; }

        /// <summary>
        /// Gets or sets the password secret.
        /// </summary>
        [DataMember(Name = "PasswordSecret", Order = 28, IsRequired = false)]
        public string PasswordSecret { get; set; }

        /// <summary>
        /// Gets or sets the credential storage type.
        /// </summary>
        [DataMember(Name = "CredentialStorageType", Order = 29, IsRequired = false)]
        public Int16 CredentialStorageType { get; set; }

        /// <summary>
        /// Gets or sets the password changed.
        /// </summary>
        [DataMember(Name = "PasswordChanged", Order = 30, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the passive input id.
        /// </summary>
        [DataMember(Name = "PassiveInputId", Order = 31, IsRequired = false)]
        public string PassiveInputId { get; set; }

        /// <summary>
        /// Gets or sets the normalize images.
        /// </summary>
        [DataMember(Name = "NormalizeImages", Order = 32, IsRequired = false)]
        public bool NormalizeImages { get; set; }

        /// <summary>
        /// Gets or sets the max concurrent poll size.
        /// </summary>
        [DataMember(Name = "MaxConcurrentPollSize", Order = 33, IsRequired = false)]
        public short MaxConcurrentPollSize { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings();
            coreModelObject.StorageType = (DalsaTix.Core.Model.Enumerations.CloudFileStorageType)this.StorageType;
            coreModelObject.CloudFolderUrl = this.CloudFolderUrl;
            coreModelObject.StorageAccount = this.StorageAccount;
            coreModelObject.StorageAccessKey = this.StorageAccessKey;
            coreModelObject.StorageAccountSecret = this.StorageAccountSecret;
            coreModelObject.StorageAccessKeySecret = this.StorageAccessKeySecret;
            coreModelObject.AwsS3StorageAuthenticationType = (DalsaTix.Core.Model.Enumerations.AwsS3StorageAuthenticationType)this.AwsS3StorageAuthenticationType;
            coreModelObject.WatchedFolder = this.WatchedFolder;
            coreModelObject.ProcessSubfolders = this.ProcessSubfolders;
            coreModelObject.IncludeWatchedFolder = this.IncludeWatchedFolder;
            coreModelObject.SubfolderAsSeparateDocument = this.SubfolderAsSeparateDocument;
            coreModelObject.TriggerMask = this.TriggerMask;
            coreModelObject.FileExtensionMask = this.FileExtensionMask;
            coreModelObject.TriggerFileExtensionRename = this.TriggerFileExtensionRename;
            coreModelObject.FileNotModifiedSinceTime = this.FileNotModifiedSinceTime;
            coreModelObject.TriggerFileHandling = this.TriggerFileHandling;
            coreModelObject.TriggerFileMode = this.TriggerFileMode;
            coreModelObject.FileDetectionMode = this.FileDetectionMode;
            coreModelObject.ImportTriggerFile = this.ImportTriggerFile;
            coreModelObject.ImportXmlAsBinaryContent = this.ImportXmlAsBinaryContent;
            coreModelObject.TreatEmailBodyAsAttachment = this.TreatEmailBodyAsAttachment;
            coreModelObject.KeepFolderTreeAfterImportingFiles = this.KeepFolderTreeAfterImportingFiles;
            coreModelObject.MaximumSubfolderLevelToPoll = this.MaximumSubfolderLevelToPoll;
            coreModelObject.PollCycleInSeconds = this.PollCycleInSeconds;
            coreModelObject.UserName = this.UserName;
            coreModelObject.Password = this.Password;
            coreModelObject.UserNameSecret = this.UserNameSecret;
            coreModelObject.PasswordSecret = this.PasswordSecret;
            coreModelObject.CredentialStorageType = (DalsaTix.Core.Model.Enumerations.CredentialStorageType)this.CredentialStorageType;
            coreModelObject.PasswordChanged = this.PasswordChanged;
            coreModelObject.PassiveInputId = this.PassiveInputId;
            coreModelObject.NormalizeImages = this.NormalizeImages;
            coreModelObject.MaxConcurrentPollSize = this.MaxConcurrentPollSize;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.StorageType = (Int16)coreModelObject.StorageType;
            this.CloudFolderUrl = coreModelObject.CloudFolderUrl;
            this.StorageAccount = coreModelObject.StorageAccount;
            this.StorageAccessKey = coreModelObject.StorageAccessKey;
            this.StorageAccountSecret = coreModelObject.StorageAccountSecret;
            this.StorageAccessKeySecret = coreModelObject.StorageAccessKeySecret;
            this.AwsS3StorageAuthenticationType = (Int16)coreModelObject.AwsS3StorageAuthenticationType;
            this.WatchedFolder = coreModelObject.WatchedFolder;
            this.ProcessSubfolders = coreModelObject.ProcessSubfolders;
            this.IncludeWatchedFolder = coreModelObject.IncludeWatchedFolder;
            this.SubfolderAsSeparateDocument = coreModelObject.SubfolderAsSeparateDocument;
            this.TriggerMask = coreModelObject.TriggerMask;
            this.FileExtensionMask = coreModelObject.FileExtensionMask;
            this.TriggerFileExtensionRename = coreModelObject.TriggerFileExtensionRename;
            this.FileNotModifiedSinceTime = coreModelObject.FileNotModifiedSinceTime;
            this.TriggerFileHandling = coreModelObject.TriggerFileHandling;
            this.TriggerFileMode = coreModelObject.TriggerFileMode;
            this.FileDetectionMode = coreModelObject.FileDetectionMode;
            this.ImportTriggerFile = coreModelObject.ImportTriggerFile;
            this.ImportXmlAsBinaryContent = coreModelObject.ImportXmlAsBinaryContent;
            this.TreatEmailBodyAsAttachment = coreModelObject.TreatEmailBodyAsAttachment;
            this.KeepFolderTreeAfterImportingFiles = coreModelObject.KeepFolderTreeAfterImportingFiles;
            this.MaximumSubfolderLevelToPoll = coreModelObject.MaximumSubfolderLevelToPoll;
            this.PollCycleInSeconds = coreModelObject.PollCycleInSeconds;
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
            this.UserNameSecret = coreModelObject.UserNameSecret;
            this.PasswordSecret = coreModelObject.PasswordSecret;
            this.CredentialStorageType = (Int16)coreModelObject.CredentialStorageType;
            this.PasswordChanged = coreModelObject.PasswordChanged;
            this.PassiveInputId = coreModelObject.PassiveInputId;
            this.NormalizeImages = coreModelObject.NormalizeImages;
            this.MaxConcurrentPollSize = coreModelObject.MaxConcurrentPollSize;
        }
    }
}
