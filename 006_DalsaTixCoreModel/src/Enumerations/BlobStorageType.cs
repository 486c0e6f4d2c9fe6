namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Blob Storage types.
    /// </summary>
    [DataContract]
    public enum BlobStorageType : int
    {
        /// <summary>
        /// SqlServer storage.
        /// </summary>
        [EnumMember]
        SQLServer = -1,

        /// <summary>
        /// Azure.
        /// </summary>
        [EnumMember]
        Azure = 0,

        /// <summary>
        /// Amazon Web Service.
        /// </summary>
        [EnumMember]
        AWS = 1,

        /// <summary>
        /// SQL FileStream.
        /// </summary>
        [EnumMember]
        SqlFileStream = 2,
        // Members the repositories (017, 037, 054) name.
        Amazon = AWS,
        AzureStorage = 4,
        FileStorage = 5,
        FileSystem = 6,
        None = 7,
        SqlServer = 8,
        AzureBlob = 9,
        BLOB = 10,
        [EnumMember]
        AzureAsync = 11,
        [EnumMember]
        AzureBlobStorageWithDBLocation = 12,
        [EnumMember]
        Generic = 13,
        [EnumMember]
        Local = 14,
        [EnumMember]
        Quick = 15,
        [EnumMember]
        SqlStream = 16,
        FileStream = SqlFileStream
    }
}
