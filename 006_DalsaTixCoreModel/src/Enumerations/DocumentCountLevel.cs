namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// How a folder's document count is compared with the threshold of its validation rule.
    /// </summary>
    [DataContract]
    public enum DocumentCountLevel
    {
        /// <summary>
        /// At least the threshold.
        /// </summary>
        [EnumMember]
        AtLeast,

        /// <summary>
        /// At most the threshold.
        /// </summary>
        [EnumMember]
        AtMost,

        /// <summary>
        /// Exactly the threshold.
        /// </summary>
        [EnumMember]
        Exactly
    }
}
