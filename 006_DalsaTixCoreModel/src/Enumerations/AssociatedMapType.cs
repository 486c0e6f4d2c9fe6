namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AssociatedMapType.
    /// </summary>
    [DataContract]
    public enum AssociatedMapType
    {
        /// <summary>
        /// CreateNewJobMap.
        /// </summary>
        [EnumMember]
        CreateNewJobMap,

        /// <summary>
        /// ExceptionMap.
        /// </summary>
        [EnumMember]
        ExceptionMap,
    }
}
