namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the execution type.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [DataContract]
    public enum XpdlExecutionMode
    {
        /// <summary>
        /// Represents asynchronous mode.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ASYNCHR", Justification = "Xpdl map has string in this way so can not change")]
        ASYNCHR,

        /// <summary>
        /// Represents synchronous mode.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SYNCHR", Justification = "Xpdl map has string in this way so can not change")]
        SYNCHR,

        /// <summary>
        /// Represents none.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "NONE", Justification = "Xpdl map has string in this way so can not change")]
        NONE
    }
}
