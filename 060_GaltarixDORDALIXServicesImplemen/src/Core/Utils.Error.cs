using System;

namespace Galtarix.DORDALIX.Utils.Error
{
    /// <summary>
    /// Result codes of the device sign-in and scan operations.
    /// </summary>
    public enum TASvrErrors
    {
        TA_SUCCESS,
        TA_RegisterError,
        TA_LogonError,
        TA_LicNotLicensed,
        TA_AccountLockedError,
    }

    /// <summary>
    /// An error of the server that is reported to the caller with its message and code.
    /// </summary>
    [Serializable]
    public class DORDALIXException : Exception
    {
        public DORDALIXException(string message)
            : base(message)
        {
        }

        public DORDALIXException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public int ErrorCode { get; set; }
    }
}
