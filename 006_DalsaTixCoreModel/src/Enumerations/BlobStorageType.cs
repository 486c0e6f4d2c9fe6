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
        AzureBlob = 3,
        BLOB = 4,
        None = 5,
    }
}
