namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Counts taken from the reporting staging store. IsDataLossImminent returns an int that is
    /// documented as 1 or 0, not a bool.
    /// </summary>
    public interface IReportingStagingRepository
    {
        /// <summary>
        /// Gets a count of messages in the wsa_messages Reporting Staging table
        /// </summary>
        /// <returns>Count</returns>
        int GetWsaMessageCount();


        /// <summary>
        /// Checks if data loss is imminent.
        /// </summary>
        /// <returns>1 if data loss is imminent, 0 if not.</returns>
        int IsDataLossImminent();
    }
}
