namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Error codes that the job writer raises and checks by these names.
    /// </summary>
    public static class ErrorHandlingConstants
    {
        /// <summary>The job id is not a valid id.</summary>
        public const ErrorCode InvalidJobID = ErrorCode.InvalidJobId;

        /// <summary>No data was found for what was asked.</summary>
        public const ErrorCode NotValidData = ErrorCode.DataNotFound;
    }
}
