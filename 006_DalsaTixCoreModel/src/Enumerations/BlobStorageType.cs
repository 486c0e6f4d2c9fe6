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
        [EnumMember]
        Amazon = AWS,
        [EnumMember]
        AzureStorage = 4,
        [EnumMember]
        FileStorage = 5,
        [EnumMember]
        FileSystem = 6,
        [EnumMember]
        None = SQLServer,
        // As a CUSTOMER_ASSET storage id (017 AssetCommonRepository): 0, the data kept in the row, as 025 AssetWriter and AssetReader read it.
        [EnumMember]
        SqlServer = 0,
        [EnumMember]
        AzureBlob = 9,
        [EnumMember]
        BLOB = 10,
        [EnumMember]
        AzureAsync = 11,
        [EnumMember]
        AzureBlobStorageWithDBLocation = 12,
        [EnumMember]
        Generic = 13,
        [EnumMember]
        Local = SQLServer,
        [EnumMember]
        Quick = 15,
        [EnumMember]
        SqlStream = 16,
        [EnumMember]
        FileStream = SqlFileStream
    }
}
