namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// The error codes that rule formatting reports for a value its data type cannot hold.
    /// </summary>
    public static class DataSourceErrorCode
    {
        public const ErrorCode NullValueIncompatibleWithDataType = ErrorCode.NullValueIncompatibleWithDataType;
    }
}
