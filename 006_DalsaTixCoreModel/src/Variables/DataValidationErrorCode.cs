namespace DalsaTix.Core.Model.Variables
{
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Error codes raised when values given for a data list fail its validation.
    /// </summary>
    public static class DataValidationErrorCode
    {
        /// <summary>
        /// The rows or values set for a data list are not valid for its fields.
        /// </summary>
        public const ErrorCode InvalidDataList = ErrorCode.InvalidDataListRowsSet;
    }
}
