namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the Audit types.
    /// </summary>
    /// <remarks>
    /// WARNING! Do not add any new enums to the end of the list - Sort alphabetically
    /// This enum is saved to the database as an integer and associated to an AuditTypeID - so changing
    /// a value will break anything using audit events
    /// </remarks>
    [DataContract]
    public enum AuditType
    {
        /// <summary>
        /// None.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// AddProcess.
        /// </summary>
        [EnumMember]
        AddProcess = 14,

        /// <summary>
        /// UpdateActivity.
        /// </summary>
        [EnumMember]
        UpdateActivity = 133,

        /// <summary>
        /// BusinessRuleRelease.
        /// Rules table has overall release timestamp which candidates and scripts share.
        /// </summary>
        [EnumMember]
        BusinessRuleRelease = 136,

        /// <summary>
        /// UpdateActivityResource.
        /// </summary>
        [EnumMember]
        UpdateActivityResource = 90,

        /// <summary>
        /// UpdateProcessProperty.
        /// </summary>
        [EnumMember]
        UpdateProcessProperty = 137,

        /// <summary>
        /// UpdateActivityProperty.
        /// </summary>
        [EnumMember]
        UpdateActivityProperty = 138,

        /// <summary>
        /// UpdateJobProperty.
        /// </summary>
        [EnumMember]
        UpdateJobProperty = 139,
    }
}
