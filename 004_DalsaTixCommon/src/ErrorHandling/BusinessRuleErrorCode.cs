namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// The error codes that rule formatting reports for a misplaced document set field.
    /// </summary>
    public static class BusinessRuleErrorCode
    {
        public const ErrorCode DocumentSetFromWithinFunction = ErrorCode.DocumentSetFieldWithinFunctionError;

        public const ErrorCode DocumentSetField = ErrorCode.DocumentSetFieldToDocumentSetFieldComparisonError;

        public const ErrorCode DocumentSetFieldOnRHS = ErrorCode.DocumentSetFieldOnRightOfExpressionError;

        public const ErrorCode DocumentSetInvalidFormat = ErrorCode.InvalidDocumentSetFieldExpressionError;

        public const ErrorCode FullStopFollowedByDocumentSetField = ErrorCode.FullStopFollowedByDocumentSetField;
    }
}
