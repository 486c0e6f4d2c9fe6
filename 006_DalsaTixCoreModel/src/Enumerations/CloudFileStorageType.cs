using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Cloud file storage type
    /// </summary>
    [DataContract]
    public enum CloudFileStorageType
    {
        /// <summary>
        /// Azure /File 
        /// </summary>
        [EnumMember]
        MicrosoftAzureFileType,

        /// <summary>
        /// MS Azure Blob Storage
        /// </summary>
        [EnumMember]
        MicrosoftAzureBlobStorage,

        /// <summary>
        /// Amazon S3 bucket
        /// </summary>
        [EnumMember]
        AwsS3Bucket,
    }
}
