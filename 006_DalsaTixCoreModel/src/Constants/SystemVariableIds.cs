namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Ids of the system variables that a capture solution's process carries.
    /// </summary>
    public static class SystemVariableIds
    {
        /// <summary>
        /// The variable that tells whether the scanned event was used.
        /// </summary>
        public const string ScannedEventUsed = VariableConstants.QuickCaptureScannedEventUsedVariableId;

        /// <summary>
        /// The job id system variable.
        /// </summary>
        public const string JobId = VariableConstants.SystemJobId;

        /// <summary>
        /// The blob URL variable of a solution that exports to blob storage.
        /// </summary>
        public const string BlobUrl = VariableConstants.QuickCaptureBlobURLIdVariable;
    }
}
