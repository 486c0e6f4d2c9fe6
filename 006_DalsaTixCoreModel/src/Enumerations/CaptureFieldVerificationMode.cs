/*
 * Lists field verification modes as data-contract enum members numbered implicitly from Confirm at
 * 0.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureFieldVerificationMode.
    /// </summary>
    [DataContract]
    public enum CaptureFieldVerificationMode
    {
        /// <summary>
        /// Confirm.
        /// </summary>
        [EnumMember]
        Confirm,

        /// <summary>
        /// BlindDoubleKeying.
        /// </summary>
        [EnumMember]
        BlindDoubleKeying,

        /// <summary>
        /// ReadOnly.
        /// </summary>
        [EnumMember]
        ReadOnly,
        /// <summary>
        /// Verify, VerifyNoValueChange and VerifyWithLockToValue take 3, 4 and 5 by position after
        /// ReadOnly at 2.
        /// </summary>
        [EnumMember]
        Verify,
        [EnumMember]
        VerifyNoValueChange,
        [EnumMember]
        VerifyWithLockToValue,
    }
}
