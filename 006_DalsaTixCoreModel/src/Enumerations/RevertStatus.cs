namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the values of revert status.
    /// </summary>
    [DataContract]
    public enum RevertStatus
    {
        /// <summary>
        /// Indicates revert status as saved.
        /// </summary>
        [EnumMember]
        Saved = 0,

        /// <summary>
        ///  Indicates revert status as released.
        /// </summary>
        [EnumMember]
        Released = 1
    }
}
