using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Integration.Common.Constants
{
    /// <summary>
    /// Windows and .NET error codes used to detect file-locking failures and search failures.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "HResult is a well known word in windows world")]
    public static class HresultConstants
    {
        /// <summary>
        /// Declared as long because the unsigned value is larger than int.MaxValue; an int HResult
        /// has to be widened as unsigned before it is compared with these.
        /// </summary>
        public const long LockViolation = 2147942433L; // 0x80070021 as an unsigned number.
        public const long SharingViolation = 2147942432L; // 0x80070020 as an unsigned number.
        public const int FileNameOrExtensionTooLarge = -2146233088; // This is equivalent to error code 0x80131500, which is reported by .Net, when file name is too long or extension is too long.
        /// <summary>
        /// The int constants below are signed, so they compare directly with an int HResult without
        /// conversion.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Ok")]
        public const int CmisInvalidSearchCriteria = -2146233087; // This is equivalent to error code 0x80131501, which is reported by .Net, when CMIS Query is incorrect.
    }
}
