namespace DalsaTix.Core.Exception
{
    using DalsaTix.Core.Model.Constants;

    /// <summary>
    /// The exception codes that the custom exception processor raises, by their code.
    /// </summary>
    public static class CustomExceptionConstants
    {
        /// <summary>
        /// Job cost overrun.
        /// </summary>
        public const string EXP0004 = ExceptionConstants.JobCostOverrunExceptionCodeExceptionCode;

        /// <summary>
        /// Job duration overrun.
        /// </summary>
        public const string EXP0005 = ExceptionConstants.JobDurationOverrunExceptionCodeExceptionCode;

        /// <summary>
        /// Process stalled.
        /// </summary>
        public const string EXP0010 = ExceptionConstants.ProcessStalledExceptionCode;
    }
}
