namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum of state of <see cref="ActionIfBlobExists"/>
    /// </summary>
    [DataContract]
    public enum ActionIfBlobExists
    {
        /// <summary>
        /// Overwrite
        /// </summary>
        [EnumMember]
        Overwrite,
        /// <summary>
        /// Rename mode, e.g. This.png...
        /// </summary>
        [EnumMember]
        Rename,
        /// <summary>
        /// Suspend job
        /// </summary>
        [EnumMember]
        SuspendJob
    }
}
