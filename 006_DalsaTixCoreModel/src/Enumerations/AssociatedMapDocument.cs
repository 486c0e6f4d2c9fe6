namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AssociatedMapDocument.
    /// </summary>
    [DataContract]
    public enum AssociatedMapDocument
    {
        /// <summary>
        /// None.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Basic.
        /// </summary>
        [EnumMember]
        Basic,

        /// <summary>
        /// All.
        /// </summary>
        [EnumMember]
        All,
        [EnumMember] Display = 3,
        [EnumMember] ProcessFile = 4,
    }
}
