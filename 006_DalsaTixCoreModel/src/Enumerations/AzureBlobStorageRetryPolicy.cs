namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AzureBlobStorageRetryPolicy.
    /// </summary>
    [DataContract]
    public enum AzureBlobStorageRetryPolicy
    {
        /// <summary>
        /// None.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Linear.
        /// </summary>
        [EnumMember]
        Linear,

        /// <summary>
        /// Exponential.
        /// </summary>
        [EnumMember]
        Exponential,
    }
}
