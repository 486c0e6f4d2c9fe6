namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Error codes that the server and its repositories share for general failures.
    /// </summary>
    public static class CommonErrorCodes
    {
        /// <summary>An unexpected failure of the system.</summary>
        public const ErrorCode SYSTEM_EXCEPTION_CODE = ErrorCode.SystemException;

        /// <summary>A value that is not a member of the enumeration asked for.</summary>
        public const ErrorCode InvalidEnumArgumentError = ErrorCode.InvalidEnumValue;
    }
}
