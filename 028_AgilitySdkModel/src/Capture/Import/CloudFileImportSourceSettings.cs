namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CloudFileImportSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CloudFileImportSourceSettings : FileSourceSettings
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
        /// Converts this object to the core model: the file source's settings through FileSourceSettings, then its own.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Import.ImportSourceSettings ConvertToCoreModel()
        {
            var coreModelObject = (DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings)this.ConvertToCoreModel(new DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings());
            coreModelObject.StorageType = (DalsaTix.Core.Model.Enumerations.CloudFileStorageType)this.StorageType;
            coreModelObject.CloudFolderUrl = this.CloudFolderUrl;
            coreModelObject.StorageAccount = this.StorageAccount;
            coreModelObject.StorageAccessKey = this.StorageAccessKey;
            coreModelObject.StorageAccountSecret = this.StorageAccountSecret;
            coreModelObject.StorageAccessKeySecret = this.StorageAccessKeySecret;
            coreModelObject.AwsS3StorageAuthenticationType = (DalsaTix.Core.Model.Enumerations.AwsS3StorageAuthenticationType)this.AwsS3StorageAuthenticationType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model: the file source's settings through FileSourceSettings, then its own.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSourceSettings coreSettings)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreSettings);
            base.ConvertFromCoreModel(coreSettings);
            var coreModelObject = (DalsaTix.Core.Model.Capture.Import.CloudFileImportSourceSettings)coreSettings;
            this.StorageType = (Int16)coreModelObject.StorageType;
            this.CloudFolderUrl = coreModelObject.CloudFolderUrl;
            this.StorageAccount = coreModelObject.StorageAccount;
            this.StorageAccessKey = coreModelObject.StorageAccessKey;
            this.StorageAccountSecret = coreModelObject.StorageAccountSecret;
            this.StorageAccessKeySecret = coreModelObject.StorageAccessKeySecret;
            this.AwsS3StorageAuthenticationType = (Int16)coreModelObject.AwsS3StorageAuthenticationType;
        }
    }
}
