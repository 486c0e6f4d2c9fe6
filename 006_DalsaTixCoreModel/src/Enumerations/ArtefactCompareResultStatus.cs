namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The result of compare
    /// </summary>
    /// <remarks>New flags should always be added to the end of the list to ensure compatibility with WCF serialization</remarks>
    [DataContract]
    public enum ArtefactCompareResultStatus
    {
        /// <summary>
        /// The source object is added
        /// </summary>
        [EnumMember]
        Added,

        /// <summary>
        /// The source object is changed
        /// </summary>
        [EnumMember]
        Changed,

        /// <summary>
        /// The source object is removed
        /// </summary>
        [EnumMember]
        Removed,

        /// <summary>
        /// The source object is the same
        /// </summary>
        [EnumMember]
        Same
    }
}
