using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Overrun Exception Indicator
    /// </summary>
    public enum OverrunExceptionIndicator
    {
        /// <summary>
        ///  Overrun without exception map
        /// </summary>
        [EnumMember]
        OverrunWithoutExceptionMap = -1,

        /// <summary>
        /// Overrun with exception map
        /// </summary>
        [EnumMember]
        OverrunWithExceptionMap = 0,

        /// <summary>
        /// Overrun exception job created
        /// </summary>
        [EnumMember]
        OverrunExceptionJobCreated = 1,
        [EnumMember]
        ExceptionRaised = 2,
        [EnumMember]
        ExceptionRaisedKnockedOff = 3,
        [EnumMember]
        NoExceptionDefinedForOverrun = 4,
        [EnumMember]
        Normal = 5,
    }
}
