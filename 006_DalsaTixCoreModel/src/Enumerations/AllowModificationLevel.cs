namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum of <see cref="AllowModificationLevel"/>
    /// </summary>
    [DataContract]
    public enum AllowModificationLevel
    {
        /// <summary>
        /// No modification allowed
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Process level
        /// </summary>
        [EnumMember]
        Process,

        /// <summary>
        /// Activity level
        /// </summary>
        [EnumMember]
        Activity
    }
}
