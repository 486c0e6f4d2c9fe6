/*
 * Collects storage settings for captured content: which cloud store is used, connection details
 * for Azure Blob or Amazon S3, and file group and root path names. The constructor gives the type,
 * path, file group and authentication fields starting values, while the Azure and S3 connection
 * strings stay null until set.
 */
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.TaldeRo.Install.Common
{
    public class CaptureConfigurationEntity
    {
        public CaptureConfigurationEntity()
        {
            // Casting -1 to BlobStorageType and calling ToString yields that member's name if the
            // enum defines -1, otherwise the text "-1".
            this.CloudStorageType = ((BlobStorageType)(-1)).ToString();
            this.TenantFileStorageRootPath = string.Empty;
            this.FileStreamFileGroup = string.Empty;
            this.TrainingSetsFileGroup = string.Empty;
            // Explicit, though 0 is already the default for short.
            this.AmazonS3AuthenticationType = 0;
        }
        public string CloudStorageType { get; set; }
        public string AzureBlobStorageConnectionString { get; set; }
        public string AzureBlobStorageContainerName { get; set; }
        public string AmazonS3AccessKey { get; set; }
        public string AmazonS3SecretKey { get; set; }
        /// <summary>
        /// Free text; nothing here checks it against the codes in
        /// AmazonS3Region.GetAmazonS3Regions.
        /// </summary>
        public string AmazonS3RegionName { get; set; }
        public string AmazonS3BucketName { get; set; }
        public short AmazonS3AuthenticationType { get; set; }
        public string FileStreamFileGroup { get; set; }
        public string TrainingSetsFileGroup { get; set; }
        public string TenantFileStorageRootPath { get; set; }
    }
}
