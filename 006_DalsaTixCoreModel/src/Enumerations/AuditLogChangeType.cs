namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the change type from the audit log.
    /// </summary>
    [DataContract]
    public enum AuditLogChangeType
    {
        /// <summary>
        /// Instance being Added.
        /// </summary>
        [EnumMember]
        AddInstance,

        /// <summary>
        /// Instance being Modified.
        /// </summary>
        [EnumMember]
        ModifyInstance,

        /// <summary>
        /// Instance being Deleted.
        /// </summary>
        [EnumMember]
        DeleteInstance,
        // Members the repositories (017, 037, 054) name.
    }
}
