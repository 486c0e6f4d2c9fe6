/*
 * Return codes of an executor process. Success is 0, EventNameNotFound through AddressNotReserved
 * are -1 down to -8, and Fail through Unknown are 1 to 5.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExecutorProcessReturnCode
    {
        [EnumMember]
        Success = 0x00000000,
        /// <summary>
        /// These hex literals are larger than int.MaxValue, so unchecked is needed to cast them to
        /// the int underlying type; for example, 0xFFFFFFFF becomes -1.
        /// </summary>
        [EnumMember]
        EventNameNotFound = unchecked((int)0xFFFFFFFF),
        [EnumMember]
        EventAccessError = unchecked((int)0xFFFFFFFE),
        [EnumMember]
        CriticalEventError = unchecked((int)0xFFFFFFFD),
        [EnumMember]
        DependencyLoadError = unchecked((int)0xFFFFFFFC),
        [EnumMember]
        CriticalError = unchecked((int)0xFFFFFFFB),
        [EnumMember]
        AddressAlreadyInUse = unchecked((int)0xFFFFFFFA),
        [EnumMember]
        UnknwonError = unchecked((int)0xFFFFFFF9),
        [EnumMember]
        AddressNotReserved = unchecked((int)0xFFFFFFF8),
        /// <summary>
        /// 0x80008083 has its high bit set, so it is also negative.
        /// </summary>
        [EnumMember]
        DotNetCoreRuntimeNotInstalled = unchecked((int)0x80008083),
        [EnumMember]
        Fail = 1,
        [EnumMember]
        ScriptNotFound = 2,
        [EnumMember]
        TransactionAbortFailure = 3,
        [EnumMember]
        TransactionEscalationFailure = 4,
        [EnumMember]
        Unknown = 5,
    }
}
