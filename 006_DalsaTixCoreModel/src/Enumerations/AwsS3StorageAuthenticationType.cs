namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration for AwsS3StorageAuthenticationType.
    /// </summary>
    public enum AwsS3StorageAuthenticationType
    {
        /// <summary>
        /// AccessKey enum value
        /// </summary>
        [EnumMember]
        AccessKey,

        /// <summary>
        /// IAM Assume Role enum value
        /// </summary>
        [EnumMember]
        IAMAssumeRole,
        InstanceProfile,
        KeyPair,
        [EnumMember]
        Keyvale,
    }
}
