namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AssociatedProcessDataToDocument.
    /// </summary>
    [DataContract]
    public enum AssociatedProcessDataToDocument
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
    }
}
